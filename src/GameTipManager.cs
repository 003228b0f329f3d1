/*
 * Returns a trimmed language string at a random index; integer Random.Range excludes its maximum,
 * so indices run from 60 to 88.
 */
using UnityEngine;

public class GameTipManager {

	private static GameTipManager _instance = null;
	
	private GameTipManager () {
	}
	
	public static GameTipManager GetInstance () {
		if (_instance == null ) {
			_instance 		= new GameTipManager();
		}
		return _instance;
	}
	
	
	public string GetRandomTip () {
		int index 	= Random.Range(60, 89);
		return LangManager.GetInstance ().GetString(index).Trim();
	}
}
