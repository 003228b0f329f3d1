/*
 * Opens the pause window and pauses the game on click, unless the game is already pending its end.
 */
using UnityEngine;
//
//in-game system menu button
//
public class SystemButton : MonoBehaviour {
	void OnClick () {
		if( GameEngine.GetInstance().GamePendingEnd() )
			return;
		PauseWindow.GetInstance().Show();
		GameEngine.GetInstance().GamePause();	
	}
}
