/*
 * Animates a star shrinking from three times TargetScale down to it while fading in. When the
 * animation ends, it tells StagePassPanel and destroys itself.
 */
using UnityEngine;

public class StarScaleInEffect : MonoBehaviour {
	private const float SCALE_STEP = 0.1f;
	private const float ALPHA_STEP = 0.05f;

	private float scaleAmt = 3.0f;
	private float alphaAmt = 0;
	private Vector3 targetScale;
	private UISprite _sprite;
	
	// Use this for initialization
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
	}
	
	// Update is called once per frame
	void Update () {
		scaleAmt -= SCALE_STEP;
		// Alpha rises as scale falls by 0.1 each frame: after 5 frames scaleAmt is 2.5 and alpha
		// 0.25; at scale 1, alpha reaches 1.
		alphaAmt = (3.0f-scaleAmt)/2;
		// DestroyObject is deferred, so the alpha and scale lines below still run on the finishing
		// frame.
		if(scaleAmt <= 1){
			StagePassPanel.GetInstance().StageStarScaleFinish();
			DestroyObject(this.gameObject);	
		}

		_sprite.alpha = alphaAmt;
		transform.localScale = new Vector3(targetScale.x * scaleAmt,targetScale.y * scaleAmt, targetScale.z * scaleAmt);
	}
	
	/// <summary>
	/// Must be set before the first Update, because the rendered scale is this vector times
	/// scaleAmt; at its default zero vector the star has no size.
	/// </summary>
	public Vector3 TargetScale{
		get{
			return targetScale;	
		}
		set{
			targetScale = value;	
		}
	}
}
