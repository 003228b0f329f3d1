using UnityEngine;
//
//achievement button
//
public class AchievementButton : MonoBehaviour {

	/// <summary>
	/// Hands off to GameCenterConnection to show the achievements.
	/// </summary>
	void OnClick () {
		GameCenterConnection.GetInstance().ShowAchievements();
	}
}
