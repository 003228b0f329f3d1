using UnityEngine;

/// <summary>
/// The UI root. Its scale turns UI pixels into world units.
/// </summary>
public class MyUIRoot : MonoBehaviour
{
	static MyUIRoot _instance;
	
	void Start()
	{
		_instance = this;
	}
	
	public static MyUIRoot GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// World units per UI pixel.
	/// </summary>
	public float PixelDist
	{
		get
		{
			return transform.localScale.y;
		}
	}
}
