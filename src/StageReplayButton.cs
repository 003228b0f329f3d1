using UnityEngine;
//
//stage pass panel replay button
//
public class StageReplayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Replays by showing the game view without changing Stage, unlike the next button, which increments
	/// Stage first.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_GAME);
	}
}
