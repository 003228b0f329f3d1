/*
 * Plays the click sound, then hides the shared message window.
 */
using UnityEngine;

public class MessageNOButton : MonoBehaviour {

	void OnClick()
	{
		Debug.Log("MessageOKButton  enter");
		
		MusicManager.GetInstance().PlayButtonClickSound();
		
		MessageWindow.GetInstance().Hide();
	}
}
