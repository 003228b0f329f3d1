using UnityEngine;

public class SettingButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Plays the click sound, then opens the settings window.
	/// </summary>
	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().ShowSettingWindow();
	}
}
