/*
 * Drives the top game banner: the timer or move counter, the stage target widgets, the score
 * slider and three star meters. Start registers the instance and records each target widget's
 * authored local position. ShowWindow uses those positions to lay out the widgets for the current
 * stage mode, resets the stars and slider, tweens the banner to local y 0 and fills the target
 * labels through UpdateTargetObj. UpdateTime and UpdateTimeEx set the clock, UpdateMoves sets the
 * move counter, and UpdateStars refreshes the targets, stars and slider from a score.
 * GetStageStars reads back the star meters that UpdateStars filled.
 */
using UnityEngine;

public class GameTopBannerView : MonoBehaviour {

	/// <summary>
	/// The local y the banner slides to when hidden; ShowWindow slides it to local y 0.
	/// </summary>
	private const int HIDE_POS_Y = 250;

	/// <summary>
	/// Set in Start, so GetInstance returns null before this component has started.
	/// </summary>
	private static GameTopBannerView _instance = null;

	public GameObject coinsBulletPrefab;
	public GameObject coinsBulletTargetObj;
	public GameObject targetMovesObj;
	public GameObject targetTimeObj;
	
	/// <summary>
	/// The clock fill and its mm:ss label, both set by UpdateTime and UpdateTimeEx.
	/// </summary>
	public UIFilledSprite _timeClockFilledSprite;
	public UILabel _timeClockLabel;
	
	public GameObject targetScoreObj;
	/// <summary>
	/// The score bar and the marker that slides along it, both filled from score over TargetScore
	/// in UpdateStars.
	/// </summary>
	public UIFilledSprite	_scoreSLider;
	public UIFilledSprite	_scoreFill;
	public UILabel			_stageScoreLabel;
	
	public GameObject targetMudObj;
	public UILabel	_mudLabel;
	
	public GameObject targetGatherObj;
	public UISprite _gatherFruit1;
	public UISprite _gatherFruit2;
	public UISprite _gatherFruit3;
	public UILabel _gatherNumLabel1;
	public UILabel _gatherNumLabel2;
	public UILabel _gatherNumLabel3;
	public UISprite _gatherOK1;
	public UISprite _gatherOK2;
	public UISprite _gatherOK3;
	
	public GameObject targetDiamondObj;
	public UILabel _diamondLabel;
	public UISprite	_diamondSprite;

	public GameObject targetMushroomObj;
	public UILabel	_mushroomLabel;
	
	public GameObject targetRescueObj;
	public UILabel	_rescueLabel;
	public UIFilledSprite _rescueFillSprite;

	/// <summary>
	/// Star meters; a fill of 1 or more counts as earned in GetStageStars and UpdateStars.
	/// </summary>
	public UIFilledSprite _star1;
	public UIFilledSprite _star2;
	public UIFilledSprite _star3;

	public UILabel _movesLabel;
	
	/// <summary>
	/// Authored local positions, captured in Start, so that single-target modes can undo the shift
	/// and shrink that combined modes apply.
	/// </summary>
	Vector3 targetScoreObjOrigPos;
	Vector3 targetMudObjOrigPos;
	Vector3 targetGatherObjOrigPos;
	Vector3 targetDiamondObjOrigPos;
	Vector3 targetMushroomObjOrigPos;
	Vector3 targetRescueObjOrigPos;
	
	/// <summary>
	/// The last countdown second UpdateTime handled, so each second's tick runs once however often
	/// the method is called within that second.
	/// </summary>
	int _lastSecond =0;
	
	public float tweenTime = 1.0f;

	// Use this for initialization
	void Start () {
		_instance			= this;
		
		// Every target widget must be assigned here, and Start must run before ShowWindow, or the
		// saved positions stay at zero.
		targetScoreObjOrigPos		= targetScoreObj.transform.localPosition;
		targetMudObjOrigPos			= targetMudObj.transform.localPosition;
		targetGatherObjOrigPos		= targetGatherObj.transform.localPosition;
		targetDiamondObjOrigPos		= targetDiamondObj.transform.localPosition;
		targetMushroomObjOrigPos	= targetMushroomObj.transform.localPosition;
		targetRescueObjOrigPos		= targetRescueObj.transform.localPosition;
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	public static GameTopBannerView GetInstance () {
		return _instance;
	}
	
	/// <summary>
	/// Spawns one coin bullet at the timer widget and sends it toward coinsBulletTargetObj, giving
	/// it a value of 1.
	/// </summary>
	public void AddCoinsBonus (int c) {
		GameObject coinsBulletObj 	= (GameObject) Instantiate (coinsBulletPrefab);
		// The bullet is parented to the engine before it is scaled, so the scale of 40 is relative
		// to the engine's transform.
		coinsBulletObj.transform.parent		= GameEngine.GetInstance().transform;
		coinsBulletObj.transform.localScale 	= new Vector3 (40.0f, 40.0f, 1.0f);
		
		// The timer widget's world position, 0.05 lower in z.
		coinsBulletObj.transform.position	= new Vector3 (targetTimeObj.transform.position.x, 
		                                              targetTimeObj.transform.position.y, 
		                                              targetTimeObj.transform.position.z - 0.05f);
		
		CoinsBulletScript coinsBulletScript = coinsBulletObj.GetComponent(typeof(CoinsBulletScript)) as CoinsBulletScript;
		// Vector3 is a value type, so the target is the position at spawn time; later moves of
		// that object are not picked up here.
		coinsBulletScript.SetTarget (coinsBulletTargetObj.transform.position);
		coinsBulletScript.SetCoinsValue (1);
	}
	
	public void UpdateTimeEx (double mSecs, int totalTime) {
		// Fill is the elapsed fraction and the label shows the whole seconds left. Example: 45000
		// ms of a 60 second stage gives fill 0.75, secs 60 - 45 = 15 and "00:15"; 125 seconds left
		// would show "02:05". UpdateTimeEx does this without the warning sound.
		_timeClockFilledSprite.fillAmount = ((float)(mSecs / (totalTime * 1000)));
		int secs		= totalTime - ((int) Mathf.Floor((float)(mSecs / 1000)));
		// Time past the limit clamps at zero, so the label never shows a negative time.
		if (secs < 0) {
			secs = 0;
		}
		_timeClockLabel.text = (secs / 60).ToString("00") + ":" + (secs % 60).ToString("00");
		
	}
	
	/// <summary>
	/// The same clock update as UpdateTimeEx, plus a warning sound in the last 30 seconds of stages
	/// after stage 2.
	/// </summary>
	public void UpdateTime (double mSecs, int totalTime) {
		_timeClockFilledSprite.fillAmount = ((float)(mSecs / (totalTime * 1000)));
		int secs		= totalTime - ((int) Mathf.Floor((float)(mSecs / 1000)));
		
		if (secs < 0) {
			secs = 0;
		}
		_timeClockLabel.text = (secs / 60).ToString("00") + ":" + (secs % 60).ToString("00");
		
		// The check passes once per distinct second, and the sound plays only on even nonzero
		// seconds; with a call every second that is 30, 28 and so on down to 2, fifteen sounds in
		// all.
		if (secs <= 30 && secs != _lastSecond && StageManager.GetInstance ().CurrentStage > 2) {
			_lastSecond = secs;		
			if (secs % 2 == 0 && secs != 0) {			
				MusicManager.GetInstance().PlaySE (17, 100, 2);
			}
		}
		
	}
	
	/// <summary>
	/// Counts the stars whose fill is full; for example, fills of 1, 1 and 0.4 give 2.
	/// </summary>
	public int GetStageStars () {
		int stars = 0;
		
		if (_star1.fillAmount >= 1.0f) {
			stars += 1;
		}
		
		if (_star2.fillAmount >= 1.0f) {
			stars += 1;
		}
		
		if (_star3.fillAmount >= 1.0f) {
			stars += 1;
		}
		
		return stars;
	}
	
	public void HideWindow () {
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.localPosition.x, HIDE_POS_Y, transform.localPosition.z),
		                                      "time",tweenTime,
		                                      "islocal", true,
		                                      "onComplete", "OnWindowHideComplete",
		                                      "onCompleteTarget", gameObject
		                                     ));
	}
	
	void OnWindowHideComplete () {
	}
	
	public void ShowWindow () {
		
		// A negative move count hides both the moves and time widgets; otherwise TimeMode picks
		// which one shows. Scaling a widget to zero hides it while leaving it active.
		if (StageManager.GetInstance ().StageMoves < 0) {
			targetMovesObj.transform.localScale 	= new Vector3 (0.0f, 0.0f, 0.0f);
			targetTimeObj.transform.localScale 		= new Vector3 (0.0f, 0.0f, 0.0f);
		}
		else {
			if (GameEngine.GetInstance ().TimeMode) {
				targetMovesObj.transform.localScale 	= new Vector3 (0.0f, 0.0f, 0.0f);
				targetTimeObj.transform.localScale 		= new Vector3 (1.0f, 1.0f, 1.0f);
			}
			else {
				targetTimeObj.transform.localScale 		= new Vector3 (0.0f, 0.0f, 0.0f);
				targetMovesObj.transform.localScale 	= new Vector3 (1.0f, 1.0f, 1.0f);
			}
		}
		
		// The stars and both score bars restart empty, so UpdateStars treats each star as newly
		// filled when it reaches full.
		_star1.fillAmount	= 0.0f;
		_star2.fillAmount	= 0.0f;
		_star3.fillAmount	= 0.0f;
		
		_scoreSLider.fillAmount	= 0.0f;
		_scoreFill.fillAmount	= 0.0f;
		
		_stageScoreLabel.text	= StageManager.GetInstance().TargetScore.ToString();
		// UpdateStars positions the slider at scale.x * fill - scale.x / 2. With a scale of 200
		// that is -100 at fill 0 and 100 at fill 1; here it is set to the fill-0 position of -100.
		_scoreSLider.transform.localPosition	= new Vector3 (-_scoreSLider.transform.localScale.x/2, _scoreSLider.transform.localPosition.y, _scoreSLider.transform.localPosition.z);
		
		// Moves only the local y, to 0; OnWindowShowComplete runs when the move ends.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(transform.localPosition.x, 0, transform.localPosition.z),
		                                      "time",tweenTime,
		                                      "islocal", true,
		                                      "onComplete", "OnWindowShowComplete",
		                                      "onCompleteTarget", gameObject
		                                     ));
		
		// Each case activates exactly the widgets its mode needs and deactivates the rest.
		// Single-target modes restore scale 1 and the authored position. Combined modes shrink the
		// widgets and offset them from their authored positions so that they fit side by side. A
		// mode with no case keeps the activation and layout left by the previous call.
		switch (StageManager.GetInstance().StageMode) {
		case StageManager.STAGE_MODE_SCORE:
			targetScoreObj.SetActive(true);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetScoreObj.transform.localScale	= new Vector3 (1.0f, 1.0f, 1.0f);
			targetScoreObj.transform.localPosition	= targetScoreObjOrigPos;
			break;
		case StageManager.STAGE_MODE_MUD_CLEAR:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(true);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetMudObj.transform.localScale	= new Vector3 (1.0f, 1.0f, 1.0f);
			targetMudObj.transform.localPosition	= targetMudObjOrigPos;
			break;
		case StageManager.STAGE_MODE_GATHER:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(true);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetGatherObj.transform.localScale	= new Vector3 (1.0f, 1.0f, 1.0f);
			targetGatherObj.transform.localPosition	= targetGatherObjOrigPos;
			break;
		case StageManager.STAGE_MODE_DIAMOND:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(true);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetDiamondObj.transform.localScale	= new Vector3 (1.0f, 1.0f, 1.0f);
			targetDiamondObj.transform.localPosition	= targetDiamondObjOrigPos;
			break;
		case StageManager.STAGE_MODE_MUSHROOM:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(true);
			targetRescueObj.SetActive(false);
			
			targetMushroomObj.transform.localScale	= new Vector3 (1.0f, 1.0f, 1.0f);
			targetMushroomObj.transform.localPosition	= targetMushroomObjOrigPos;

			break;
		case StageManager.STAGE_MODE_RESCUE:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(true);

			targetRescueObj.transform.localScale	= new Vector3 (1.0f, 1.0f, 1.0f);
			targetRescueObj.transform.localPosition	= targetRescueObjOrigPos;
			break;
		// Example: the mushroom widget sits at half scale 20 left of its authored spot, and the
		// mud widget at half scale 80 right of its own.
		case StageManager.STAGE_MODE_MUD_MUSHROOM:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(true);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(true);
			targetRescueObj.SetActive(false);
			
			targetMushroomObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetMushroomObj.transform.localPosition	= new Vector3(targetMushroomObjOrigPos.x - 20, targetMushroomObjOrigPos.y, targetMushroomObjOrigPos.z);
			
			targetMudObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetMudObj.transform.localPosition	= new Vector3(targetMudObjOrigPos.x + 80, targetMudObjOrigPos.y, targetMudObjOrigPos.z);
			break;
		case StageManager.STAGE_MODE_GATHER_MUSHROOM:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(true);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(true);
			targetRescueObj.SetActive(false);
			
			targetMushroomObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetMushroomObj.transform.localPosition	= new Vector3(targetMushroomObjOrigPos.x - 50, targetMushroomObjOrigPos.y, targetMushroomObjOrigPos.z);
			
			targetGatherObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetGatherObj.transform.localPosition	= new Vector3(targetGatherObjOrigPos.x + 90, targetGatherObjOrigPos.y, targetGatherObjOrigPos.z);
			break;
		// Two-target modes that include score shrink it to 0.6 or 0.7 and move it 50 left, placing
		// the other widget 90 to 110 to the right.
		case StageManager.STAGE_MODE_MUD_SCORE:
			targetScoreObj.SetActive(true);
			targetMudObj.SetActive(true);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetScoreObj.transform.localScale	= new Vector3 (0.7f, 0.7f, 0.7f);
			targetScoreObj.transform.localPosition	= new Vector3(targetScoreObjOrigPos.x - 50, targetScoreObjOrigPos.y, targetScoreObjOrigPos.z);
			
			targetMudObj.transform.localScale	= new Vector3 (0.6f, 0.6f, 0.6f);
			targetMudObj.transform.localPosition	= new Vector3(targetMudObjOrigPos.x + 90, targetMudObjOrigPos.y, targetMudObjOrigPos.z);
			break;
		case StageManager.STAGE_MODE_MUSHROOM_SCORE:
			targetScoreObj.SetActive(true);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(false);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(true);
			targetRescueObj.SetActive(false);
			
			targetScoreObj.transform.localScale	= new Vector3 (0.7f, 0.7f, 0.7f);
			targetScoreObj.transform.localPosition	= new Vector3(targetScoreObjOrigPos.x - 50, targetScoreObjOrigPos.y, targetScoreObjOrigPos.z);
			
			targetMushroomObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetMushroomObj.transform.localPosition	= new Vector3(targetMushroomObjOrigPos.x + 90, targetMushroomObjOrigPos.y, targetMushroomObjOrigPos.z);
			break;
		case StageManager.STAGE_MODE_MUD_GATHER:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(true);
			targetGatherObj.SetActive(true);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetMudObj.transform.localScale	= new Vector3 (0.6f, 0.6f, 0.6f);
			targetMudObj.transform.localPosition	= new Vector3(targetMudObjOrigPos.x - 50, targetMudObjOrigPos.y, targetMudObjOrigPos.z);
			
			targetGatherObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetGatherObj.transform.localPosition	= new Vector3(targetGatherObjOrigPos.x + 100, targetGatherObjOrigPos.y, targetGatherObjOrigPos.z);
			break;
		case StageManager.STAGE_MODE_SCORE_GATHER:
			targetScoreObj.SetActive(true);
			targetMudObj.SetActive(false);
			targetGatherObj.SetActive(true);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetScoreObj.transform.localScale	= new Vector3 (0.6f, 0.6f, 0.6f);
			targetScoreObj.transform.localPosition	= new Vector3(targetScoreObjOrigPos.x - 50, targetScoreObjOrigPos.y, targetScoreObjOrigPos.z);
			
			targetGatherObj.transform.localScale	= new Vector3 (0.5f, 0.5f, 0.5f);
			targetGatherObj.transform.localPosition	= new Vector3(targetGatherObjOrigPos.x + 110, targetGatherObjOrigPos.y, targetGatherObjOrigPos.z);
			break;
		// Three-target modes shrink the widgets to 0.4 or 0.6, raise one by 20, lower the gather
		// widget by 20 so they stack, and push mud 80 to the right.
		case StageManager.STAGE_MODE_MUD_SCORE_GATHER:
			targetScoreObj.SetActive(true);
			targetMudObj.SetActive(true);
			targetGatherObj.SetActive(true);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(false);
			targetRescueObj.SetActive(false);
			
			targetScoreObj.transform.localScale	= new Vector3 (0.6f, 0.6f, 0.6f);
			targetScoreObj.transform.localPosition	= new Vector3(targetScoreObjOrigPos.x - 30, targetScoreObjOrigPos.y + 20, targetScoreObjOrigPos.z);
			
			targetMudObj.transform.localScale	= new Vector3 (0.4f, 0.4f, 0.4f);
			targetMudObj.transform.localPosition	= new Vector3(targetMudObjOrigPos.x + 80, targetMudObjOrigPos.y, targetMudObjOrigPos.z);
			
			targetGatherObj.transform.localScale	= new Vector3 (0.4f, 0.4f, 0.4f);
			targetGatherObj.transform.localPosition	= new Vector3(targetGatherObjOrigPos.x, targetGatherObjOrigPos.y - 20, targetGatherObjOrigPos.z);
			break;
		// Uses the same stacking, with mushroom in the raised spot instead of score.
		case StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER:
			targetScoreObj.SetActive(false);
			targetMudObj.SetActive(true);
			targetGatherObj.SetActive(true);
			targetDiamondObj.SetActive(false);
			targetMushroomObj.SetActive(true);
			targetRescueObj.SetActive(false);
			
			targetMushroomObj.transform.localScale	= new Vector3 (0.4f, 0.4f, 0.4f);
			targetMushroomObj.transform.localPosition	= new Vector3(targetMushroomObjOrigPos.x - 30, targetMushroomObjOrigPos.y + 20, targetMushroomObjOrigPos.z);
			
			targetMudObj.transform.localScale	= new Vector3 (0.4f, 0.4f, 0.4f);
			targetMudObj.transform.localPosition	= new Vector3(targetMudObjOrigPos.x + 80, targetMudObjOrigPos.y, targetMudObjOrigPos.z);
			
			targetGatherObj.transform.localScale	= new Vector3 (0.4f, 0.4f, 0.4f);
			targetGatherObj.transform.localPosition	= new Vector3(targetGatherObjOrigPos.x, targetGatherObjOrigPos.y - 20, targetGatherObjOrigPos.z);
			break;
		}
		
		// Labels and gather marks are filled only after the active widgets are chosen.
		UpdateTargetObj ();
	}
	
	/// <summary>
	/// Stages 2 and 3 call MoveViewWindowTo(-1) once the banner is in place.
	/// </summary>
	void OnWindowShowComplete () {
		if (StageManager.GetInstance().CurrentStage ==  2 || StageManager.GetInstance().CurrentStage ==  3) {
			GameEngine.GetInstance ().MoveViewWindowTo (-1);
		}
		
		// The target banner shows only while StageManager's move count equals StageData's.
		if (StageData.GetInstance().GetStageMoves() == StageManager.GetInstance().StageMoves) {
			MessageWindow.GetInstance().ShowStageTargetBanner();
		}
	}
	
	/// <summary>
	/// Mud and mushroom labels show done/target, where done is target minus remaining. Example:
	/// target 20 with 5 left shows "15/20". Gather, diamond and rescue labels show
	/// collected/target directly. Fruit sprites are named "Cube" plus the gather type.
	/// </summary>
	public void UpdateTargetObj () {
		int numMud			= StageManager.GetInstance ().GetMudNum();
		int targetNumMud	= StageManager.GetInstance ().GetTargetMud();
		_mudLabel.text		= (targetNumMud - numMud).ToString() + "/" + targetNumMud.ToString();
		
		int curNumMushroom	= StageManager.GetInstance ().MushroomNum;
		int targetNumMushroom	= StageManager.GetInstance ().TargetMushroomNum;
		_mushroomLabel.text		= (targetNumMushroom - curNumMushroom).ToString() + "/" + targetNumMushroom.ToString();
		_diamondLabel.text		= StageManager.GetInstance().DiamondNum.ToString() + "/" + StageManager.GetInstance().TargetDiamondNum.ToString();
		_rescueLabel.text		= StageManager.GetInstance().RescueNum.ToString() + "/" + StageManager.GetInstance().TargetRescueNum.ToString();
		
		_gatherFruit1.spriteName = "Cube" + GameEngine.GetInstance().GetGatherType(1);
		_gatherFruit2.spriteName = "Cube" + GameEngine.GetInstance().GetGatherType(2);
		_gatherFruit3.spriteName = "Cube" + GameEngine.GetInstance().GetGatherType(3);
		
		// Gather slots are numbered 1 to 3 for both the type and the count lookups.
		_gatherNumLabel1.text = StageManager.GetInstance().GetGatherNum(1).ToString() + "/" + StageManager.GetInstance().GetGatherTarget(1).ToString();
		_gatherNumLabel2.text = StageManager.GetInstance().GetGatherNum(2).ToString() + "/" + StageManager.GetInstance().GetGatherTarget(2).ToString();
		_gatherNumLabel3.text = StageManager.GetInstance().GetGatherNum(3).ToString() + "/" + StageManager.GetInstance().GetGatherTarget(3).ToString();
		
		if (StageManager.GetInstance().GetGatherNum(1) >= StageManager.GetInstance().GetGatherTarget(1))
		{
			// The sound plays only when a mark goes from hidden to shown, so a goal that stays met
			// does not replay it on each update. Dropping below the target hides the mark again
			// and allows a replay.
			if (_gatherOK1.alpha == 0.0f) {
				MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
			}
			
			_gatherOK1.alpha = 1.0f;
		}
		else
		{
			_gatherOK1.alpha = 0.0f;
		}
		
		if (StageManager.GetInstance().GetGatherNum(2) >= StageManager.GetInstance().GetGatherTarget(2))
		{
			if (_gatherOK2.alpha == 0.0f) {
				MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
			}
			
			_gatherOK2.alpha = 1.0f;
		}
		else
		{
			_gatherOK2.alpha = 0.0f;
		}
		
		if (StageManager.GetInstance().GetGatherNum(3) >= StageManager.GetInstance().GetGatherTarget(3))
		{
			if (_gatherOK3.alpha == 0.0f) {
				MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
			}
			_gatherOK3.alpha = 1.0f;
		}
		else
		{
			_gatherOK3.alpha = 0.0f;
		}
	}

	/// <summary>
	/// Refreshes the target labels, then recomputes the three star meters and the score slider from
	/// currentScore. Bursts and sounds fire only for stars that were under full before the update
	/// and are full after it.
	/// </summary>
	public void UpdateStars (int currentScore) {
		bool star1Animate	= true;
		bool star2Animate	= true;
		bool star3Animate	= true;
		
		UpdateTargetObj();
		
		// Stars already full before this update are excluded from the burst.
		if (_star1.fillAmount >= 1) {
			star1Animate = false;
		}
		if (_star2.fillAmount >= 1) {
			star2Animate = false;
		}
		if (_star3.fillAmount >= 1) {
			star3Animate = false;
		}
		
		// Each star covers a third of FullScore. Example: FullScore 3000 and score 1500 give a
		// ratio of 0.5, so star1 is 1.5, star2 is (0.5 - 0.33333) x 3 = 0.5, and star3 is -0.5,
		// clamped to 0.
		_star1.fillAmount	= ((1.0f * currentScore)/StageManager.GetInstance().FullScore) * 3;
		_star2.fillAmount	= ((1.0f * currentScore)/StageManager.GetInstance().FullScore - 0.33333f) * 3;
		// Only star2 and star3 are floored at 0; star1 stays at 0 or above for any non-negative
		// score.
		if (_star2.fillAmount < 0) {
			_star2.fillAmount	= 0;
		}
		_star3.fillAmount	= ((1.0f * currentScore)/StageManager.GetInstance().FullScore - 0.666667f) * 3;
		if (_star3.fillAmount < 0) {
			_star3.fillAmount	= 0;
		}
		
		// Example: TargetScore 2000, score 500 and scale.x 200 give fill 0.25 and a marker x of 50
		// - 100 = -50.
		_scoreSLider.fillAmount	= ((1.0f * currentScore)/StageManager.GetInstance().TargetScore);
		if (_scoreSLider.fillAmount < 0) {
			_scoreSLider.fillAmount	= 0;
		}
		_scoreSLider.transform.localPosition	= new Vector3 (_scoreSLider.transform.localScale.x * _scoreSLider.fillAmount - _scoreSLider.transform.localScale.x/2, _scoreSLider.transform.localPosition.y, _scoreSLider.transform.localPosition.z);

		_scoreFill.fillAmount	= ((1.0f * currentScore)/StageManager.GetInstance().TargetScore);
		
		// A star under full after the update gets no burst, whatever its state before.
		if (_star1.fillAmount < 1) {
			star1Animate = false;
		}
		if (_star2.fillAmount < 1) {
			star2Animate = false;
		}
		if (_star3.fillAmount < 1) {
			star3Animate = false;
		}
		// Each newly full star gets its own burst, copied from the star's scale and placed at its
		// position 0.1 lower in z, and its own sound; two stars filling in one update give two of
		// each.
		if (star1Animate) {
			GameObject starBurst	= (GameObject) Instantiate (GameEngine.GetInstance().starScaleOutPrefab);
			starBurst.transform.parent	= _star1.transform.parent;
			starBurst.transform.localScale	= new Vector3 (_star1.transform.localScale.x, _star1.transform.localScale.y, _star1.transform.localScale.z);
			starBurst.transform.localPosition	= new Vector3 (_star1.transform.localPosition.x, _star1.transform.localPosition.y, _star1.transform.localPosition.z - 0.1f);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
		}
		if (star2Animate) {
			GameObject starBurst	= (GameObject) Instantiate (GameEngine.GetInstance().starScaleOutPrefab);
			starBurst.transform.parent	= _star2.transform.parent;
			starBurst.transform.localScale	= new Vector3 (_star2.transform.localScale.x, _star2.transform.localScale.y, _star2.transform.localScale.z);
			starBurst.transform.localPosition	= new Vector3 (_star2.transform.localPosition.x, _star2.transform.localPosition.y, _star2.transform.localPosition.z - 0.1f);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
		}
		if (star3Animate) {
			GameObject starBurst	= (GameObject) Instantiate (GameEngine.GetInstance().starScaleOutPrefab);
			starBurst.transform.parent	= _star3.transform.parent;
			starBurst.transform.localScale	= new Vector3 (_star3.transform.localScale.x, _star3.transform.localScale.y, _star3.transform.localScale.z);
			starBurst.transform.localPosition	= new Vector3 (_star3.transform.localPosition.x, _star3.transform.localPosition.y, _star3.transform.localPosition.z - 0.1f);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
		}
	}
	
	/// <summary>
	/// Shows StageManager's current move count and spawns a white flash, 100 by 120, at the label's
	/// position under the same parent, 0.1 lower in z.
	/// </summary>
	public void UpdateMoves () {
		_movesLabel.text	= StageManager.GetInstance().StageMoves.ToString();
		GameObject flash	= (GameObject) Instantiate (GameEngine.GetInstance().whiteSquareScaleOutPrefab);
		flash.transform.parent	= _movesLabel.transform.parent;
		flash.transform.localScale	= new Vector3 (100.0f, 120.0f, 1.0f);
		flash.transform.localPosition	= new Vector3 (_movesLabel.transform.localPosition.x, _movesLabel.transform.localPosition.y, _movesLabel.transform.localPosition.z - 0.1f);
	
	}
}
