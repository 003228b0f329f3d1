using UnityEngine;

/// <summary>
/// Blinks its sprite while on: every few frames the sprite is hidden, then given back its alpha.
/// Turning it off gives the alpha back if the sprite is hidden at that moment.
/// </summary>
public class ScoreFactorSplash : MonoBehaviour
{
	const int BLINK_FRAMES = 6;
	
	UISprite _sprite;
	bool _splashing;
	bool _hidden;
	float _savedAlpha;
	int _frameIndex;
	
	void Start()
	{
		FindSprite();
	}
	
	void Update()
	{
		if (!_splashing || _sprite == null)
		{
			return;
		}
		
		_frameIndex++;
		if (_frameIndex % BLINK_FRAMES != 0)
		{
			return;
		}
		
		if (_hidden)
		{
			_sprite.alpha = _savedAlpha;
			_hidden = false;
		}
		else
		{
			_savedAlpha = _sprite.alpha;
			_sprite.alpha = 0.0f;
			_hidden = true;
		}
	}
	
	/// <summary>
	/// May be called every frame; only a change from off to on or on to off does anything.
	/// </summary>
	public void Splash(bool on)
	{
		FindSprite();
		if (on == _splashing)
		{
			return;
		}
		
		_splashing = on;
		_frameIndex = 0;
		if (!on && _hidden && _sprite != null)
		{
			_sprite.alpha = _savedAlpha;
		}
		_hidden = false;
	}
	
	void FindSprite()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent(typeof(UISprite)) as UISprite;
		}
	}
}
