using UnityEngine;

public class GameScore : MonoBehaviour {

	UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label	= GetComponent (typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {
		// Reads the score every frame, so the label follows GameView without needing events.
		_label.text = GameView.GetInstance().Score.ToString();
	}
}
