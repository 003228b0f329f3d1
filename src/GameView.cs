using UnityEngine;

/// <summary>
/// The game view: keeps the stage score and ends the stage, won or lost.
/// </summary>
public class GameView : MonoBehaviour
{
	static GameView _instance;
	
	int _score;
	
	void Start()
	{
		_instance = this;
	}
	
	public static GameView GetInstance()
	{
		return _instance;
	}
	
	public int Score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
		}
	}
	
	public int Stage
	{
		get
		{
			return UserManager.GetInstance().Stage;
		}
	}
	
	public void AddScore(int points)
	{
		_score += points;
		GameTopBannerView.GetInstance().UpdateStars(_score);
	}
	
	/// <summary>
	/// Records score and stars, and the score as the high score when it beats it, unlocks the next
	/// stage, tears the board down and shows the victory view with its stars.
	/// </summary>
	public void StageVictory()
	{
		int stars = GameTopBannerView.GetInstance().GetStageStars();
		
		if (_score > UserManager.GetInstance().GetHighScore())
		{
			UserManager.GetInstance().SetNewHighScore(_score);
		}
		StageManager.SetStageScore(Stage, _score);
		StageManager.SetStageStars(Stage, stars);
		StageManager.SetStageLocked(Stage + 1, false);
		
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_LEVEL_VICTORY);
		StagePassPanel.GetInstance().ShowStars(stars);
	}
	
	public void StageLose()
	{
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_LEVEL_FAILED);
	}
	
	public void TimeUp()
	{
		MessageWindow.GetInstance().ShowTimeUp();
	}
}
