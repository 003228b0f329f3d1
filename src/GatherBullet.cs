using UnityEngine;

/// <summary>
/// A gathered fruit or diamond flying to its goal on the top banner. On arrival it counts the
/// gather and destroys itself.
/// </summary>
public class GatherBullet : MonoBehaviour
{
	/// <summary>
	/// About 20 frames.
	/// </summary>
	const float FLY_TIME = 20.0f / 60.0f;
	
	public Transform targetTransform;
	public int cubeType;
	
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
		
		if (targetTransform != null)
		{
			Vector3 target = targetTransform.position;
			Vector3 pos = _startPos + (target - _startPos) * t;
			transform.position = new Vector3(pos.x, pos.y, _startPos.z);
		}
		
		if (t >= 1.0f)
		{
			StageManager.GetInstance().AddGatherType(cubeType);
			Destroy(gameObject);
		}
	}
}
