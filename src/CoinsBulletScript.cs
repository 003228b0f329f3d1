using UnityEngine;

/// <summary>
/// A coin flying to a world position, with a small random sideways push at the start when asked.
/// On arrival it adds its value to the player's coins and destroys itself.
/// </summary>
public class CoinsBulletScript : MonoBehaviour
{
	/// <summary>
	/// About 30 frames.
	/// </summary>
	const float FLY_TIME = 30.0f / 60.0f;
	/// <summary>
	/// Widest sideways swing, as a share of the flight's length.
	/// </summary>
	const float MAX_PUSH = 0.3f;
	
	Vector3 _targetPos;
	int _coinsValue;
	float _push;
	
	Vector3 _startPos;
	float _elapsed;
	
	void Start()
	{
		_startPos = transform.position;
	}
	
	void Update()
	{
		_elapsed += Time.deltaTime;
		float t = _elapsed / FLY_TIME;
		// Frame times added up may fall a hair short of FLY_TIME.
		if (t > 0.999f)
		{
			t = 1.0f;
		}
		
		Vector3 path = _targetPos - _startPos;
		Vector3 pos = _startPos + path * t;
		// The push swings the coin aside early in the flight and fades out before arrival.
		float side = _push * path.magnitude * 4.0f * t * (1.0f - t);
		transform.position = new Vector3(pos.x + side, pos.y, _startPos.z);
		
		if (t >= 1.0f)
		{
			UserManager.GetInstance().AddCorns(_coinsValue);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// World position.
	/// </summary>
	public void SetTarget(Vector3 target)
	{
		_targetPos = target;
	}
	
	public void SetCoinsValue(int value)
	{
		_coinsValue = value;
	}
	
	public void SetRandomDirection()
	{
		_push = Random.Range(-MAX_PUSH, MAX_PUSH);
	}
}
