/*
 * Grows a sprite from its starting scale while fading it out, then destroys the object; nothing
 * else is notified when it finishes.
 */
using UnityEngine;

public class StarScaleOutEffect : MonoBehaviour {
	private const float ALPHA_STEP = 0.04f;
	private const float SCALE_STEP = 0.1f;
	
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
		scaleAmt += SCALE_STEP;
		// Alpha drops 0.04 per frame, so it reaches zero after about 25 frames, by which time
		// scale has grown to about 3.5 times the original.
		alphaAmt -= ALPHA_STEP;
		if(alphaAmt <= 0)
			DestroyObject(this.gameObject);	
		
		transform.localScale = new Vector3(origScale.x * scaleAmt,origScale.y * scaleAmt, origScale.z * scaleAmt);
		_sprite.alpha = alphaAmt;
	}
}
