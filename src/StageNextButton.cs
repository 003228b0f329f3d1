using UnityEngine;
//
//stage pass next button, goto next stage
//
public class StageNextButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Plays the click sound first so the press is heard even when the last stage blocks the move.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		// Stage equal to MAX_STAGE_NUM means the player is on the last stage, so no next stage exists
		// and the counter is left as it is.
		if( UserManager.GetInstance().Stage == StageManager.MAX_STAGE_NUM){
			MessageWindow.GetInstance().ShowWarning("More levels will be update in the next release.");
			return;
		}
		//
		UserManager.GetInstance().Stage++;
		StageManager.GetInstance().GotoNextStage();
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_GAME);
	}
}
