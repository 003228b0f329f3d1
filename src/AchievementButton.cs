using UnityEngine;
//
//achievement button
//
public class AchievementButton : MonoBehaviour {

	/// <summary>
	/// Empty handler; clicking does nothing.
	/// </summary>
	void OnClick () {
	}
}
