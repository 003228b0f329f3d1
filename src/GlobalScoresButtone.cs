using UnityEngine;
using UnityEngine.SocialPlatforms;
//
//goto global level leaderboard
//
public class GlobalScoresButtone : MonoBehaviour {
	// Use this for initialization

	void Start ()
    {
		
    }
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Builds the list before showing view 9, so the panel already holds its rows when it opens.
	/// </summary>
	void OnClick () {
		GlobalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();
		UIManager.GetInstance().ShowView(9);
	}
}
