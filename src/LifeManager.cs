using UnityEngine;

/// <summary>
/// The player's lives limits, kept in PlayerPrefs. MaxLives starts at 5 and only rises.
/// </summary>
public class LifeManager
{
	const string MAX_LIVES_RECORD = "MaxLivesRecord";
	const string NO_LIMIT_LIFE_RECORD = "NoLimitLifeRecord";
	const int DEFAULT_MAX_LIVES = 5;
	
	static LifeManager _instance;
	
	private LifeManager()
	{
	}
	
	public static LifeManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new LifeManager();
		}
		
		return _instance;
	}
	
	public int MaxLives
	{
		get
		{
			return PlayerPrefs.GetInt(MAX_LIVES_RECORD, DEFAULT_MAX_LIVES);
		}
	}
	
	public bool NoLimitLife
	{
		get
		{
			return PlayerPrefs.GetInt(NO_LIMIT_LIFE_RECORD, 0) == 1;
		}
	}
	
	/// <summary>
	/// A value not above the current maximum changes nothing.
	/// </summary>
	public void ExpandMaxLivesTo(int lives)
	{
		if (lives <= MaxLives)
		{
			return;
		}
		
		PlayerPrefs.SetInt(MAX_LIVES_RECORD, lives);
		PlayerPrefs.Save();
	}
	
	public void EnalbeNoLimitLife()
	{
		PlayerPrefs.SetInt(NO_LIMIT_LIFE_RECORD, 1);
		PlayerPrefs.Save();
	}
}
