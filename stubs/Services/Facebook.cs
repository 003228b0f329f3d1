// Stand-in for the Facebook sign-in service (FacebookLeaderboardPannel, FacebookPlayer,
// UserProfileImageManager): every member the game calls is a Facebook call, so each whole class is
// the stand-in. Nobody is signed in: there are no friends and no profile pictures.
using UnityEngine;

public class FacebookLeaderboardPannel
{
	static FacebookLeaderboardPannel _instance;

	FacebookLeaderboardPannel() { }

	public static FacebookLeaderboardPannel GetInstance()
	{
		if (_instance == null)
			_instance = new FacebookLeaderboardPannel();
		return _instance;
	}

	/// <summary>Tells the friends the stage was passed: there are none.</summary>
	public void NotifyStageFinished(int stage) { }

	/// <summary>Sends a life to a friend: there are none.</summary>
	public void GiveFriendLife(string facebookId) { }

	/// <summary>No friends: no name.</summary>
	public string GetFriendNameByFacebookId(string facebookId) { return string.Empty; }
}

public class FacebookPlayer
{
	static FacebookPlayer _instance;

	FacebookPlayer() { }

	public static FacebookPlayer GetInstance()
	{
		if (_instance == null)
			_instance = new FacebookPlayer();
		return _instance;
	}

	/// <summary>The default profile picture's material: no pictures, so none.</summary>
	public Material _playerMDefault;
}

public class UserProfileImageManager
{
	static UserProfileImageManager _instance;

	UserProfileImageManager() { }

	public static UserProfileImageManager GetInstance()
	{
		if (_instance == null)
			_instance = new UserProfileImageManager();
		return _instance;
	}

	/// <summary>No pictures: null, and the caller falls back to the default.</summary>
	public Texture2D GetProfile(string facebookId) { return null; }
}
