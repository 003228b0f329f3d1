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
	/// Replays by showing view 12 without changing Stage, unlike the next button, which increments
	/// Stage first.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		UIManager.GetInstance().ShowView(12);
	}
}
