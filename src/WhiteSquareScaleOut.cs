/*
 * Expands a white sprite from its starting scale while fading it out, then destroys the object.
 */
using UnityEngine;

public class WhiteSquareScaleOut : MonoBehaviour {
	private const float ALPHA_STEP = 0.04f;
	private const float SCALE_STEP = 0.04f;
	
	private Vector3 origScale;
	
	private float scaleAmt = 1.0f;
	private float alphaAmt = 1.0f;
	
	private UISprite _sprite;
	// Use this for initialization
	void Start () {
		origScale = transform.localScale;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
	}
	
	// Update is called once per frame
	void Update () {
		// Both steps are 0.04, so alpha reaches zero after about 25 frames, when scale is about
		// twice the original (1 + 25 × 0.04 = 2).
		scaleAmt += SCALE_STEP;
		alphaAmt -= ALPHA_STEP;
		if(alphaAmt <= 0)
			DestroyObject(this.gameObject);	
		
		transform.localScale = new Vector3(origScale.x * scaleAmt,origScale.y * scaleAmt, origScale.z * scaleAmt);
		_sprite.alpha = alphaAmt;
	}
}
