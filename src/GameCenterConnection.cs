/*
 * Connects the game to the platform's social service through Unity's Social API: when the
 * component starts, it registers itself as the shared instance and asks to authenticate the local
 * user. Achievement progress and the achievements screen are passed on only while the user is
 * authenticated. The leaderboard screen opens from the callback of a new authentication request,
 * so it appears only after that request succeeds. The callbacks log their outcome.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterConnection : MonoBehaviour 
{
	static GameCenterConnection _instance;
	
	string _leaderBoardID;
	long _score;
	
	void Start()
	{
		_instance = this;
		InitGameCenter();
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Returns null until Start has run on an instance in the scene; if a second instance starts,
	/// it replaces the stored one.
	/// </summary>
	public static GameCenterConnection GetInstance()
	{
		return _instance;
	}
	
	public void InitGameCenter()
	{
		Debug.Log("*** InitGameCenter: start = ");
		Social.localUser.Authenticate(HandleAuthenticated);
	}

	void HandleAuthenticated(bool success)
	{
		Debug.Log("*** HandleAuthenticated: success = " + success);
		
		if (success)
		{
		}
	}
	
	public void ReportProgress(string achievementId, double progress)
	{
		if(Social.localUser.authenticated)
		{
			Social.ReportProgress(achievementId, progress, HandleProgressReported);
		}
	}
	
	void HandleProgressReported(bool success)
	{
		Debug.Log("*** HandleProgressReported: success = " + success);
	}	
	
	public void ShowAchievements()
	{
		if(Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}
	
	public void ReportScore(string leaderboardId, long score)
	{
	}

	void HandleAuthenticatedReportScore(bool success)
	{
		if (success)
		{
			ReportScore(_leaderBoardID, _score);
		}
	}
	
	public void HandleScoreReported(bool success)
	{
		Debug.Log("*** HandleScoreReported: success = " + success);
	}
	
	void HandleAuthenticatedShowLeaderboard(bool success)
	{
		if (success)
		{
			Social.ShowLeaderboardUI();
		}
	}
	
	public void ShowLeaderboard()
	{
		Social.localUser.Authenticate(HandleAuthenticatedShowLeaderboard);
	}
}
