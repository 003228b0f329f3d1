/*
 * Shows a score multiplier badge that fades out over ten seconds, counted from scoreSetTime.
 * Update picks the x2 to x5 sprite from scoreFactor and turns the splash effect on, then resets
 * the factor to zero once the time has passed. GetScoreFactor returns at least 1, so callers can
 * multiply by it directly. ShowTotem has an empty body.
 */
using UnityEngine;
using System;

//
//when jewels onle be linked five in one chain, will show a totem on the panel. totem is a simple ani
//
public class TotemPanel : MonoBehaviour {
	/// <summary>
	/// Lifetime of a multiplier in milliseconds, compared against the elapsed time since
	/// scoreSetTime.
	/// </summary>
	private const int FACTOR_LAST_TIME = 10000;
	
	private static TotemPanel _instance;
	private UISprite _totemSprite;
	private ParticleEmitter _totemEye1;
	private ParticleEmitter _totemEye2;
	
	private int scoreFactor;
	private DateTime scoreSetTime;
	
	private UISprite _scoreFactorSprite;
	private ScoreFactorSplash _splashSprite;
	
	// Use this for initialization
	void Start () {
		_instance = this;
		_totemSprite = transform.FindChild("Sprite (TotemGreen)").GetComponent(typeof(UISprite)) as UISprite;
		_totemEye1 = transform.FindChild("TotemEyeFireLeft").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
		_totemEye2 = transform.FindChild("TotemEyeFireRight").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;

		_scoreFactorSprite = transform.FindChild("Sprite (x2)").GetComponent(typeof(UISprite)) as UISprite;
		scoreFactor = 0;
		_scoreFactorSprite.alpha = 0;
		_splashSprite = ( _scoreFactorSprite.GetComponent(typeof(ScoreFactorSplash)) as ScoreFactorSplash );
		
		_splashSprite.Splash(false);
		
		ShowTotem(-1);
	}
	
	// Update is called once per frame
	void Update () {
        // Elapsed time is measured against the wall clock, not frame time.
        float timespan = (float) DateTime.Now.Subtract(scoreSetTime).TotalMilliseconds;
		if(timespan > FACTOR_LAST_TIME) {
			_scoreFactorSprite.alpha = 0;
			scoreFactor = 0;
			_splashSprite.Splash(false);
		}
		else{
			// Alpha starts at 1.2 and falls linearly: at 6000 ms it is 1.2 - 0.6 = 0.6, and it
			// nears 0.2 just before the reset.
			_scoreFactorSprite.alpha = 1.2f - timespan/FACTOR_LAST_TIME;
			switch(scoreFactor){
				case 2:
					_scoreFactorSprite.spriteName = "x2";
					_splashSprite.Splash(true);
					break;
				case 3:
					_scoreFactorSprite.spriteName = "x3";
					_splashSprite.Splash(true);
					break;
				case 4:
					_scoreFactorSprite.spriteName = "x4";
					_splashSprite.Splash(true);
					break;
				case 5:
					_scoreFactorSprite.spriteName = "x5";
					_splashSprite.Splash(true);
					break;
				// Any factor other than 2 to 5, including the reset value 0, hides the badge and
				// stops the splash.
				default:
					_scoreFactorSprite.alpha = 0;
					_splashSprite.Splash(false);
					break;
			}
		}
	}
	
	public static TotemPanel GetInstance(){
		return _instance;	
	}
	
	public int GetScoreFactor(){
		// A factor of 0 means no bonus is active and is reported as 1.
		return scoreFactor > 0 ? scoreFactor : 1;
	}
	
	public void ShowTotem(int type){
		
	}
}
