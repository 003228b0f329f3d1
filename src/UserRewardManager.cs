using UnityEngine;

/// <summary>
/// Whether the player was already rewarded for a review; a PlayerPrefs flag, false until set.
/// </summary>
public class UserRewardManager
{
	const string REVIEW_REWARDED_RECORD = "ReviewRewardedRecord";
	
	static UserRewardManager _instance;
	
	private UserRewardManager()
	{
	}
	
	public static UserRewardManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new UserRewardManager();
		}
		
		return _instance;
	}
	
	public bool ReviewRewarded
	{
		get
		{
			return PlayerPrefs.GetInt(REVIEW_REWARDED_RECORD, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(REVIEW_REWARDED_RECORD, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
