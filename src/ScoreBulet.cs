/*
 * Shows a score on its child ScoreLabel and shrinks a little every frame. Frame n has scale
 * 0.99^n, so after 100 frames it is about 0.37.
 */
using UnityEngine;

public class ScoreBulet : MonoBehaviour {
	private const float SCALE_STEP = 0.99f;
	private int _score;
	private UILabel _scoreLabel;
	private float scaleFactor;
	
	// Use this for initialization
	void Start () {
		// A child named ScoreLabel with a UILabel must exist, or Start fails.
		_scoreLabel = (UILabel)this.transform.FindChild("ScoreLabel").GetComponent(typeof(UILabel));
		scaleFactor = SCALE_STEP;
	}
	
	// Update is called once per frame
	void Update () {
		// The label is refreshed every frame, so SetScore can be called at any time.
		_scoreLabel.text = _score.ToString();
		this.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		scaleFactor *= SCALE_STEP;
	}
	
	public void SetScore(int score){
		_score = score;
	}
	
	public int GetScore()
	{
		return _score;
	}
}
