/*
 * Shows the goal text for the current stage. UpdateTarget first moves all six goal boxes
 * off-screen, then reads StageManager's stage mode and brings one box back to the local origin
 * with a matching sentence. The mud, gather and stone boxes each serve more than one mode. When
 * the stage's move count is above zero, the string from GameEngine.GetStageLimitString is appended
 * to the sentence. Start registers the instance that GetInstance returns.
 */
using UnityEngine;
//
//show in-game passtarget info box. temp version
//
public class StageTargetObj : MonoBehaviour {
	
	/// <summary>
	/// Set in Start; GetInstance returns null until that has run.
	/// </summary>
	private static StageTargetObj _instance;
	
	/// <summary>
	/// Each box pairs a GameObject, moved on or off screen, with the label whose text is set; all
	/// twelve fields are assigned in the inspector and are used by HideObjs and UpdateTarget.
	/// </summary>
	public GameObject targetScoreObj;
	public UILabel targetScoreLabel;
	
	public GameObject targetMudObj;
	public UILabel targetMudLabel;
	
	public GameObject targetGatherObj;
	public UILabel targetGatherLabel;
	
	public GameObject targetDiamondObj;
	public UILabel targetDiamondLabel;
	
	public GameObject targetMushroomObj;
	public UILabel targetMushroomLabel;
	
	public GameObject targetRescueObj;
	public UILabel targetRescueLabel;
	

	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static StageTargetObj GetInstance(){
		return _instance;	
	}
	
	public void UpdateTarget(){
		// Hiding first means a box shown for a previous stage can't stay visible after the mode
		// changes; a mode that matches no case leaves every box hidden.
		HideObjs();
		
		switch(StageManager.GetInstance().StageMode){
			case StageManager.STAGE_MODE_SCORE:
				targetScoreObj.transform.localPosition = new Vector3(0,0,0);
				// Example: a target score of 5000 gives "Get score : 5000", followed by the limit
				// text only when StageMoves is positive.
				targetScoreLabel.text = "Get score : " + StageManager.GetInstance().TargetScore;
				if(StageManager.GetInstance().StageMoves > 0){
					targetScoreLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			// The mud box is also used by the mud-with-score, mud-with-gather and the two
			// three-goal mud modes below, each of which overwrites its label.
			case StageManager.STAGE_MODE_MUD_CLEAR:
				targetMudObj.transform.localPosition = new Vector3(0,0,0);
				targetMudLabel.text = "Break all the glasses";
				if(StageManager.GetInstance().StageMoves > 0){
					targetMudLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			// The gather box is used again by the score-with-gather mode.
			case StageManager.STAGE_MODE_GATHER:
				targetGatherObj.transform.localPosition = new Vector3(0,0,0);
				targetGatherLabel.text = "Collect jewels";
				if(StageManager.GetInstance().StageMoves > 0){
					targetGatherLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_DIAMOND:
				targetDiamondObj.transform.localPosition = new Vector3(0,0,0);
				targetDiamondLabel.text = "Bring " + StageManager.GetInstance().TargetDiamondNum + " diamonds to the bottom.";
				if(StageManager.GetInstance().StageMoves > 0){
					targetDiamondLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			// The stone box also serves the stone-with-glass, stone-with-gather and
			// stone-with-score modes.
			case StageManager.STAGE_MODE_MUSHROOM:
				targetMushroomObj.transform.localPosition = new Vector3(0,0,0);
				targetMushroomLabel.text = "Break all stones";	
				if(StageManager.GetInstance().StageMoves > 0){
					targetMushroomLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_RESCUE:
				targetRescueObj.transform.localPosition = new Vector3(0,0,0);
				targetRescueLabel.text = "Rescue trapped fruits";	
				if(StageManager.GetInstance().StageMoves > 0){
					targetRescueLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_MUSHROOM:
				targetMushroomObj.transform.localPosition = new Vector3(0,0,0);
				targetMushroomLabel.text = "Break all stones and glasses";	
				if(StageManager.GetInstance().StageMoves > 0){
					targetMushroomLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_GATHER_MUSHROOM:
				targetMushroomObj.transform.localPosition = new Vector3(0,0,0);
				targetMushroomLabel.text = "Break all stones and gather jewels";	
				if(StageManager.GetInstance().StageMoves > 0){
					targetMushroomLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			// Example: a target score of 3000 gives "Break all the glasses and get score : 3000",
			// with the limit text appended when moves are set.
			case StageManager.STAGE_MODE_MUD_SCORE:
				targetMudObj.transform.localPosition = new Vector3(0,0,0);
				targetMudLabel.text = "Break all the glasses and get score : " +
					StageManager.GetInstance().TargetScore;
				if(StageManager.GetInstance().StageMoves > 0){
					targetMudLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUSHROOM_SCORE:
				targetMushroomObj.transform.localPosition = new Vector3(0,0,0);
				targetMushroomLabel.text = "Break all stones and get score : " +
					StageManager.GetInstance().TargetScore;	
				if(StageManager.GetInstance().StageMoves > 0){
					targetMushroomLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_GATHER:
				targetMudObj.transform.localPosition = new Vector3(0,0,0);
				targetMudLabel.text = "Break all the glasses and gather jewels";
				if(StageManager.GetInstance().StageMoves > 0){
					targetMudLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_SCORE_GATHER:
				targetGatherObj.transform.localPosition = new Vector3(0,0,0);
				targetGatherLabel.text = "Collect jewels and get score : " + StageManager.GetInstance().TargetScore;
				if(StageManager.GetInstance().StageMoves > 0){
					targetGatherLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_SCORE_GATHER:
				targetMudObj.transform.localPosition = new Vector3(0,0,0);
				targetMudLabel.text = "Break all the glasses and gather jewels and get score : " +
					StageManager.GetInstance().TargetScore;
				if(StageManager.GetInstance().StageMoves > 0){
					targetMudLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			// This three-goal mode uses the mud box rather than the stone box, even though stones
			// are part of the goal.
			case StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER:
				targetMudObj.transform.localPosition = new Vector3(0,0,0);
				targetMudLabel.text = "Break all the glasses and stones and gather jewels";	
				if(StageManager.GetInstance().StageMoves > 0){
					targetMudLabel.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
		}
	}
	
	/// <summary>
	/// Setting local position 10000,10000 hides a box by placing it outside the visible area rather
	/// than deactivating it, so the objects and labels stay active for the next UpdateTarget.
	/// </summary>
	private void HideObjs(){
		targetScoreObj.transform.localPosition = new Vector3(10000,10000,0);
		targetMudObj.transform.localPosition = new Vector3(10000,10000,0);
		targetGatherObj.transform.localPosition = new Vector3(10000,10000,0);
		targetDiamondObj.transform.localPosition = new Vector3(10000,10000,0);
		targetMushroomObj.transform.localPosition = new Vector3(10000,10000,0);
		targetRescueObj.transform.localPosition = new Vector3(10000,10000,0);
	}
}
