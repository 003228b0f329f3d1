using UnityEngine;
//
//main page GamCenterButton goto gamecenter app
//
public class GameCenterButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Hands off to GameCenterConnection to show the leaderboard.
	/// </summary>
	void OnClick(){
		GameCenterConnection.GetInstance().ShowLeaderboard();
	}
}
