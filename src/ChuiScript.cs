using UnityEngine;

/// <summary>
/// The hammer marker sprite; the board moves it onto the cell the hammer will strike.
/// </summary>
public class ChuiScript : MonoBehaviour
{
	static ChuiScript _instance;
	
	void Start()
	{
		_instance = this;
	}
	
	public static ChuiScript GetInstance()
	{
		return _instance;
	}
}
