using UnityEngine;

/// <summary>
/// Only plays the click sound; no other action is shown here.
/// </summary>
public class RestoreButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
	}
}
