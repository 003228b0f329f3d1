/*
 * Runs the game's pop-up layer: alerts, the pause, settings, review, purchase, stage-failed and
 * friend-request windows, and the stage-target, splash-time and training banners. Each window is
 * instantiated from a prefab as a child of this object and kept in its own field; a non-null field
 * means the window is showing and blocks a second copy. Windows enter and leave through two
 * chained iTween moves, each named by a string callback on this GameObject, with a short overshoot
 * past the rest point. Update drives frame-counted auto-closing of banners and the step-by-step
 * training hints for the first stages. Close chains end by destroying the window, calling
 * CloseDialog and, for pause and stage-failed, running a stored follow-up operation on the
 * GameEngine and UIManager.
 */
using UnityEngine;
using System;

public class MessageWindow : MonoBehaviour {
	
	/// <summary>
	/// Values stored in _type and read back through Type; the purchase, friend-request and
	/// stage-failed windows all set MESSAGE_WINDOW_PRUCHASE_CORNS.
	/// </summary>
	public const int MESSAGE_WINDOW_NEW_GAME_CONFIRM = 1;
	public const int MESSAGE_WINDOW_BUY_CORNS_CONFIRM = 2;
	public const int MESSAGE_WINDOW_WARNING = 3;
	public const int MESSAGE_WINDOW_PRUCHASE_CORNS = 4;
	public const int MESSAGE_WINDOW_PURCHASE_IN_GAME	= 5;
	public const int MESSAGE_WINDOW_CUSTOMER_REVIEW	= 6;
	public const int MESSAGE_WINDOW_EXIT_GAME_CONFIRM	= 7;
	public const int MESSAGE_WINDOW_QUIT_GAME	= 8;

	/// <summary>
	/// Number of Update frames a landed stage-target banner stays before auto-closing; the check is
	/// strictly greater, so it closes on the 101st frame.
	/// </summary>
	public const int BANNER_FRAME_MAX = 100;
	
	/// <summary>
	/// Kinds of friend request, stored in friendAppRequestType by ShowFriendAppRequest and read by
	/// ConfirmFriendAppRequest and the window layout code.
	/// </summary>
	public const int FRIEND_APP_REQUEST_TYPE_NONE = 0;
	public const int FRIEND_APP_REQUEST_TYPE_LIFE = 1;
	public const int FRIEND_APP_REQUEST_TYPE_LIFE_CONFIRM = 2;
	
	/// <summary>
	/// Prefabs instantiated by the Show methods; each instance is parented to this transform with
	/// unit local scale.
	/// </summary>
	public GameObject messageWindowPrefab;
	public GameObject warningWindowPrefab;
	public GameObject goldCornsPurchaseWindowPrefab;
	public GameObject lifePurchaseWindowPrefab;	
	public GameObject stageFailedWindowPrefab;
	public GameObject friendAppRequestWindowPrefab;
	public GameObject settingWindowPrefab;
	public GameObject stageTargetBannerPrefab;
	public GameObject splashTimeBannerPrefab;//splash time banner
	public GameObject pauseWindowPrefab;//pause window prefab
	public GameObject reviewWindowPrefab;//customer review window prefab
	

	/// <summary>
	/// Dismissed by CloseDialog, which most close chains call as their last step; ShowWarning and
	/// ShowMessage destroy it at once instead.
	/// </summary>
	private GameObject _dialog = null;//current dialog
	/// <summary>
	/// Each window field is both the live instance and the "is showing" flag: its Show method
	/// returns early while it is non-null, and its close chain sets it back to null after Destroy.
	/// </summary>
	private GameObject _coinsPurchaseWindow = null;
	private GameObject _lifePurchaseWindow = null;
	private GameObject _stageFailedWindow = null;
	private GameObject _stagePlayDialog = null;//this is the animation that played when stage start.
	private GameObject _friendAppRequestWindow = null;
	private GameObject _backupDialog = null;
	private GameObject _settingWindow = null;
	private GameObject _stageTargetBanner = null;
	private GameObject _splashTimeBannerObject = null;
	private GameObject _pauseWindow = null;
	private GameObject _reviewWindow = null;
	/// <summary>
	/// Only Hide destroys this alert window, and almost every Show method calls Hide first, so
	/// opening any other window removes a visible alert.
	/// </summary>
	private GameObject _window = null;//normal dialog used to show alert
	
	
	private GameObject _purchaseWindow = null;

	/// <summary>
	/// Set in Start, so GetInstance returns null until this component's Start has run.
	/// </summary>
	private static MessageWindow _instance;
	
	private int bonus = 0;
	/// <summary>
	/// Last window type set by a Show method; Hide and the close chains do not reset it, so it can
	/// describe a window that is already gone.
	/// </summary>
	private int _type = 0;
	/// <summary>
	/// Operation chosen in ClosePauseWindow, held across the two exit tweens and acted on in
	/// OnPauseWindowOutComplete2; a second call before the tweens end overwrites it.
	/// </summary>
	private int stagePauseOperationPending = 0;
	
	/// <summary>
	/// Set only when the splash-time banner has finished landing; Update then counts frames and
	/// closes it after 50.
	/// </summary>
	private bool _splashTimeBannerTimerRunning = false;
	private int _splashTimeBannerFrameCount = 0;
	/// <summary>
	/// Final local y of the current training banner, reused by CloseTrainingBanner so the exit
	/// starts from the same overshoot point.
	/// </summary>
	private int trainingTargetPos = 0;
	private int trainingStepIndex = 0;//banner teaching.
	
	/// <summary>
	/// tweenTime is the seconds per tween leg and boundValue the overshoot below the rest point.
	/// For example, a window slides from y 1136 to y -40 in 0.8 s, then settles at y 0 in another
	/// 0.8 s; banners use half the time per leg.
	/// </summary>
	private float tweenTime = 0.8f;
	private float boundValue = 40;
	
	/// <summary>
	/// Copied from ShowTrainingBanner's timed argument; only a timed training banner starts the
	/// Update frame counter when it lands.
	/// </summary>
	private bool _trainingBannerTimed = false;
	/// <summary>
	/// Set when a training banner finishes closing; Update holds the next training step until the
	/// GameEngine reports no moving cubes.
	/// </summary>
	private bool _pendingCheckNextTrainingStep = false;
	
	/// <summary>
	/// Shared by the stage-target banner and timed training banners, since both live in
	/// _stageTargetBanner.
	/// </summary>
	private bool _bannerTimerRunning = false;
	private int _bannerFrameCount = 0;
	
	/// <summary>
	/// friendId and friendAppRequestType belong to the last friend-request window shown and are
	/// what ConfirmFriendAppRequest acts on.
	/// </summary>
	private int friendAppRequestType = FRIEND_APP_REQUEST_TYPE_NONE;
	private string friendId;
	private string appRequestMessage;
	
	/// <summary>
	/// Same role as stagePauseOperationPending, for the stage-failed window: 0 close only, 1 play
	/// again, 2 main menu.
	/// </summary>
	private int stageFailedOperationPending = 0;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Registers the singleton; any caller that runs before this gets null from GetInstance.
		_instance = this;
	}
	
	/// <summary>
	/// Runs three independent per-frame checks: the stage-target banner timer, the splash-time
	/// banner timer, and the deferred training step.
	/// </summary>
	void Update () {
		if (_bannerTimerRunning)
		{
			// _bannerFrameCount is reset to 0 when the banner finishes sliding in, so the frame count
			// starts only after the in-animation ends.
			_bannerFrameCount ++;
			if (_bannerFrameCount > BANNER_FRAME_MAX)
			{
				_bannerTimerRunning = false;
				CloseStageTargetBanner();
			}
		}
		
		// The splash banner lasts 50 frames after landing, so it closes on the 51st Update, then
		// its close chain notifies the GameEngine that splash time starts.
		if (_splashTimeBannerTimerRunning)
		{
			_splashTimeBannerFrameCount ++;
			if (_splashTimeBannerFrameCount > 50)
			{
				_splashTimeBannerTimerRunning = false;
				CloseSplashTimeBanner();
			}
		}
		
		// Waiting for the board to stop moving before the next training step keeps the hint and
		// cover calls in CheckNextTrainingStep from acting on a board still in motion.
		if (_pendingCheckNextTrainingStep && (!GameEngine.GetInstance().HaveMovingCubes()))
		{
			_pendingCheckNextTrainingStep = false;
			CheckNextTrainingStep();
		}
	}
	
	public static MessageWindow GetInstance()
	{
		return _instance;
	}
	
	/// <summary>
	/// Replaces any alert and any _dialog at once, with no tween; the label is found by the child
	/// name "Message-Label", so the prefab must contain that child or the lookup fails.
	/// </summary>
	public void ShowWarning (string message)
	{	
		Hide();
		if (_dialog != null)
		{
			Destroy(_dialog);
			_dialog = null;
		}	
		_window = Instantiate(warningWindowPrefab) as GameObject;
		_window.transform.parent = this.transform;
		_window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// The alert sits at z -12, a different depth from the message window's -8.
		_window.transform.localPosition = new Vector3(0.0f, 0.0f, -12.0f);		
		UILabel label = _window.transform.FindChild("Message-Label").GetComponent(typeof (UILabel)) as UILabel;
		label.text = message;
		_type = MESSAGE_WINDOW_WARNING;
	}
	
	/// <summary>
	/// Same steps as ShowWarning but with the message prefab and a caller-chosen type; only the
	/// message text is written to the window.
	/// </summary>
	public void ShowMessage (string title, string message, int type)
	{	
		Hide();
		if (_dialog != null)
		{
			Destroy(_dialog);
			_dialog = null;
		}
		_window = Instantiate(messageWindowPrefab) as GameObject;
		_window.transform.parent = this.transform;
		_window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_window.transform.localPosition = new Vector3(0.0f, 0.0f, -8.0f);		
		UILabel label = _window.transform.FindChild("Message-Label").GetComponent(typeof (UILabel)) as UILabel;
		label.text = message;
		_type = type;
	}
	
	/// <summary>
	/// First leg of the stage-play dialog exit: drop to -40, then OnOutComplete11 moves it up to y
	/// 1136 and OnOutComplete12 destroys it.
	/// </summary>
	public void CloseStagePlayDialog()
	{
		if (_stagePlayDialog != null)
 		{
			iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0.0f, - boundValue, -8.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnOutComplete11", "onCompleteTarget", this.gameObject));
		}
	}
	
	private void OnOutComplete11()
	{
		iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0.0f, 1136.0f, -8.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnOutComplete12", "onCompleteTarget", this.gameObject));
	}
	
	private void OnOutComplete12()
	{
		if (_stagePlayDialog != null)
		{
			Destroy(_stagePlayDialog);
			_stagePlayDialog = null;
		}
	}
	
	public void ShowStagePlayDialog()
	{
	
	}
	
	/// <summary>
	/// Settles the stage-play dialog at y 0 and z -9; it has no onComplete, so nothing follows the
	/// move.
	/// </summary>
	public void OnInComplete11()
	{
		iTween.MoveTo(_stagePlayDialog, iTween.Hash("position", new Vector3(0.0f, 0.0f, -9.0f),
						"time", tweenTime, "islocal", true));
	}
	
	public void ShowGamePassDialog()
	{
		
	}
	
	
	public void AddBonus()
	{
		
	}

	private void OnStagePassInComplete1()
	{
		AddBonus();
	}
	
	/// <summary>
	/// Second leg of a stage-pass entry for _dialog: settles at y 0, then OnStagePassInComplete1
	/// runs AddBonus.
	/// </summary>
	private void OnStagePassInComplete()
	{
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0.0f, 0.0f, -8.0f), 
							"time", tweenTime, "islocal",  true,
							"onComplete", "OnStagePassInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	public void ShowStagePass(int s)
	{
		
	}
	
	/// <summary>
	/// Settles _dialog at y 0 with no further callback.
	/// </summary>
	private void OnInComplete1()
	{
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0.0f, 0.0f, -8.0f), 
							"time", tweenTime, "islocal",  true));
	}
	
	
	public void ShowPauseDialog()
	{	
		
	}
	
	public void ShowStepUp()
	{	
		
	}
	
	public void ShowTimeUp()
	{	
		
	}
	
	
	/// <summary>
	/// Exit chain for _dialog: to -40, then OnOutComplete1 moves it to y 1136 and OnOutComplete2
	/// destroys it. With a null _dialog it does nothing, which is why the close chains can call it
	/// unconditionally.
	/// </summary>
	public void CloseDialog()
	{
		if (_dialog != null)
 		{
			iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0.0f, - boundValue, -8.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnOutComplete1", "onCompleteTarget", this.gameObject));
		}
	}

	private void OnOutComplete1()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_dialog, iTween.Hash("position", new Vector3(0.0f, 1136.0f, -8.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnOutComplete2()
	{
		Debug.Log("OnOutComplete2 enter");
		if (_dialog != null)
		{
			Debug.Log("OnOutComplete2 destroy dialog");
			Destroy(_dialog);
			_dialog = null;
		}		
	}

	/// <summary>
	/// Exit chain for the review window: overshoot to -40, up to y 1400, then destroy and call
	/// CloseDialog.
	/// </summary>
	public void CloseReviewWindow()
	{
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnCloseReviewWindowComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseReviewWindowComplete1()
	{
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0.0f, 1400.0f, -11.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnCloseReviewWindowComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseReviewWindowComplete2()
	{
		if (_reviewWindow != null)
		{
			Destroy(_reviewWindow);
			_reviewWindow = null;
		}	
		CloseDialog();
	}
	
	/// <summary>
	/// Shown from OnCloseBannerComplete2 on every tenth stage until the review reward is given; a
	/// second call while it is showing is ignored.
	/// </summary>
	public void ShowReviewWindow()
	{
		if (_reviewWindow != null)
		{
			return;
		}
		
		Hide();
		_reviewWindow = Instantiate(reviewWindowPrefab) as GameObject;
		_reviewWindow.transform.parent = this.transform;
		_reviewWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// Starts above the view at y 1136 so the first tween slides it down into place.
		_reviewWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -11.0f);
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnReviewWindowInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnReviewWindowInComplete1()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_reviewWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnReviewWindowInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnReviewWindowInComplete2()
	{
		
	}
	
	/// <summary>
	/// Operation 0 resumes the game, 1 restarts the stage and 2 returns to the main menu; any other
	/// value just closes the window. With no pause window the operation is not stored and only
	/// CloseDialog runs.
	/// </summary>
	public void ClosePauseWindow(int operation)
	{
		if (_pauseWindow == null)
		{
			CloseDialog();
			return;
		}
		
		stagePauseOperationPending = operation;
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnPauseWindowOutComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPauseWindowOutComplete1()
	{
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0.0f, 1600.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnPauseWindowOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	/// <summary>
	/// Runs after both exit tweens (1.6 s): destroys the window first, then carries out the stored
	/// operation, so the game stays paused until the window is off screen.
	/// </summary>
	private void OnPauseWindowOutComplete2()
	{
		if (_pauseWindow != null)
		{
			Destroy(_pauseWindow);
			_pauseWindow = null;
		}	
		
		CloseDialog();
		switch (stagePauseOperationPending)
		{
			case 0://resume.
				GameEngine.GetInstance().GameResume();
				break;
			case 1://restart
				GameEngine.GetInstance().GameDestroy();
				// Restart rebuilds the stage by switching to the game view after the engine is torn
				// down. This order matters: GameDestroy must run before the new view starts.
				UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_GAME);
				break;
			case 2://back to main screen
				GameEngine.GetInstance().GameDestroy();
				UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_MAIN_MENU);
				break;
		}
	}
	
	/// <summary>
	/// Opens only once, and only while GameEngine reports game time playing, so it can't pause a
	/// stage that has not started or has ended.
	/// </summary>
	public void ShowPauseWindow()
	{
		if (_pauseWindow != null)
		{
			return;
		}
		if (!GameEngine.GetInstance().GameTimePlaying())
		{
			return;
		}
		
		Hide();
		// Pausing before the window is built keeps play frozen during the 1.6 s slide-in.
		GameEngine.GetInstance().GamePause();
		_pauseWindow = Instantiate(pauseWindowPrefab) as GameObject;
		_pauseWindow.transform.parent = this.transform;
		_pauseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_pauseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -11.0f);
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnPauseWindowInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPauseWindowInComplete1()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_pauseWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnPauseWindowInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPauseWindowInComplete2()
	{
		
	}

	public void CloseSplashTimeBanner()
	{
		// There is no null check here. Update reaches this only after the banner has landed,
		// because that is the only place _splashTimeBannerTimerRunning is set.
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnCloseSplashTimeBannerComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseSplashTimeBannerComplete1()
	{
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, 1400.0f, -11.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnCloseSplashTimeBannerComplete2", "onCompleteTarget", this.gameObject));
	}
	
	/// <summary>
	/// Destroys the splash banner, then calls NotifySplashTimeStart, so splash time starts only
	/// after the banner is fully gone.
	/// </summary>
	private void OnCloseSplashTimeBannerComplete2()
	{
		if (_splashTimeBannerObject != null)
		{
			Destroy(_splashTimeBannerObject);
			_splashTimeBannerObject = null;
		}	
		CloseDialog();
		GameEngine.GetInstance().NotifySplashTimeStart();	
	}
	
	/// <summary>
	/// Ignored while a splash banner exists; plays a sound effect and slides the banner in, and
	/// OnSplashTimeBannerInComplete2 starts the 50-frame close timer.
	/// </summary>
	public void ShowSplashTimeBanner()
	{
		if (_splashTimeBannerObject != null)
		{
			return;
		}
		
		Hide();
		MusicManager.GetInstance().PlaySE(10, 100, 2);
		
		_splashTimeBannerObject = Instantiate(splashTimeBannerPrefab) as GameObject;
		_splashTimeBannerObject.transform.parent = this.transform;
		_splashTimeBannerObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_splashTimeBannerObject.transform.localPosition = new Vector3(0.0f, 1136.0f, -11.0f);
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnSplashTimeBannerInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnSplashTimeBannerInComplete1()
	{
		iTween.MoveTo(_splashTimeBannerObject, iTween.Hash("position", new Vector3(0.0f, 0.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnSplashTimeBannerInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnSplashTimeBannerInComplete2()
	{
		// Resetting the count here means the 50 frames are measured from landing, not from when
		// the banner was requested.
		_splashTimeBannerTimerRunning = true;
		_splashTimeBannerFrameCount = 0;
	}

	/// <summary>
	/// True for any banner in _stageTargetBanner, so a plain stage-target banner counts as a
	/// training window too.
	/// </summary>
	public bool IsTrainingWindowShow()
	{
		return (_stageTargetBanner != null);
	}
	
	/// <summary>
	/// The review window, the splash-time banner and the _window alert are not counted here;
	/// IsMessageWindowOn covers the alert.
	/// </summary>
	public bool IsMessageWindowShow()
	{
		return (_coinsPurchaseWindow != null)
			|| (_lifePurchaseWindow != null)
			|| (_stageFailedWindow != null)
			|| (_friendAppRequestWindow != null)
			|| (_settingWindow != null)
			|| (_stageTargetBanner != null)
			|| (_pauseWindow != null);
	}

	/// <summary>
	/// Shares _stageTargetBanner with the stage-target banner, so neither opens while the other is
	/// showing. An untimed banner stays until CloseTrainingBanner is called; a timed one is closed
	/// by Update after BANNER_FRAME_MAX frames.
	/// </summary>
	public void ShowTrainingBanner(string text, bool timed, int targetY)
	{
		if (_stageTargetBanner != null)
		{
			return;
		}
		
		Hide();
		_trainingBannerTimed = timed;
		// targetY is the banner's final local y. For example, with targetY 200 the banner lands at
		// 160 (200 - 40) and then settles at 200.
		trainingTargetPos = targetY;
		
		_stageTargetBanner = Instantiate(stageTargetBannerPrefab) as GameObject;
		_stageTargetBanner.transform.parent = this.transform;
		_stageTargetBanner.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_stageTargetBanner.transform.localPosition = new Vector3(0.0f, 1136.0f, -11.0f);
		
		UILabel label = _stageTargetBanner.transform.FindChild("Label").GetComponent(typeof (UILabel)) as UILabel;
		label.text = text;
		
		// The white background child is made transparent and inactive, leaving only the label on
		// the training banner; the lookup needs a child with exactly this name.
		UISprite sprite = _stageTargetBanner.transform.FindChild("SlicedSprite (whiteBg)").GetComponent(typeof (UISprite)) as UISprite;
		sprite.alpha = 0;
		sprite.gameObject.SetActive(false);
		
		// Each training leg takes tweenTime/2, 0.4 s, so entry and exit take 0.8 s each.
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, trainingTargetPos - boundValue, -11.0f), 
					"time", tweenTime/2, "islocal",  true, 
					"onComplete", "OnTrainingInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnTrainingInComplete1()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, trainingTargetPos, -10.0f),
						"time", tweenTime/2, "islocal",  true,
						"onComplete", "OnTrainingInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	/// <summary>
	/// Only timed banners start the counter; Update then closes them through
	/// CloseStageTargetBanner, which ends in OnCloseBannerComplete2 rather than
	/// OnCloseTrainingComplete2.
	/// </summary>
	private void OnTrainingInComplete2()
	{
		if (_trainingBannerTimed)
		{
			_bannerTimerRunning = true;
			_bannerFrameCount = 0;
		}
	}
	
	/// <summary>
	/// Exit for an untimed training banner: overshoot to targetY - 40, up to y 1400, then
	/// OnCloseTrainingComplete2 destroys it and requests the next step.
	/// </summary>
	public void CloseTrainingBanner()
	{
		if (_stageTargetBanner == null)
		{
			return;
		}
		
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, trainingTargetPos - boundValue, -11.0f), 
					"time", tweenTime/2, "islocal",  true, 
					"onComplete", "OnCloseTrainingComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseTrainingComplete1()
	{
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, 1400.0f, -11.0f),
						"time", tweenTime/2, "islocal",  true,
						"onComplete", "OnCloseTrainingComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseTrainingComplete2()
	{
		if (_stageTargetBanner != null)
		{
			Destroy(_stageTargetBanner);
			_stageTargetBanner = null;
		}	
		CloseDialog();	
		
		// The next step is not run here; Update calls CheckNextTrainingStep once no cubes are
		// moving.
		_pendingCheckNextTrainingStep = true;
	}
	
	//tell gameengine to close the banner and open next banner.
	public void CheckNextTrainingStep()
	{
		// trainingStepIndex is the training step within the stage. It is set to 1 by
		// ShowStageTargetBanner and moves forward by one each time a banner closes. Each step
		// returns at once, so only one step runs per call.
		if (UserManager.GetInstance().Stage == 1)//stage one hint.
		{	
			if (trainingStepIndex == 1)
			{
				trainingStepIndex = 2;
				ShowTrainingBanner("Match 4 jewels in a row or colum to generate a power jewel!", false, 200);
				// The position list and hint arguments are passed to the GameEngine exactly as
				// written; changing them changes which cubes stay uncovered and which move is
				// hinted.
				int[] indexes = {5,5, 2,5, 3,5, 4,5, 4,6};
				GameEngine.GetInstance().CoverCubesExceptPos(indexes); //to tell the generator do not cause confusing cubes at this stage.
				GameEngine.GetInstance().HintBy(4,5,2);
				return;
			}
			
			if (trainingStepIndex == 2)
			{
				trainingStepIndex = 3;
				// This final stage-one banner is timed, so it closes by itself, and its close path
				// does not set _pendingCheckNextTrainingStep, which ends the training for the
				// stage.
				ShowTrainingBanner("Good job! Go on and collect all required jewels to finish this level!", true, 0);
				GameEngine.GetInstance().UnCoverAllCubes();
				return;
			}
		}
		
		if (UserManager.GetInstance().Stage == 2)//stage two hint.
		{
			if (trainingStepIndex == 1)
			{
				trainingStepIndex = 2;
				ShowTrainingBanner("Match 6 jewels form a '+' to generate a cross power jewel!", false, 300);
				int[] indexes = {5,3,6,3,7,3,8,3,6,4,6,5,6,2};
				GameEngine.GetInstance().CoverCubesExceptPos(indexes); //to tell the generator do not cause confusing cubes at this stage.
				GameEngine.GetInstance().HintBy(6,2,2);
				return;
			}
			
			if (trainingStepIndex == 2)
			{
				trainingStepIndex = 3;
				ShowTrainingBanner("Go on and break all the stones to finish this level!", true, 0);
				GameEngine.GetInstance().UnCoverAllCubes();
				return;
			}
		}
		
		// Stage 3 has a single follow-up step, so trainingStepIndex stops at 2.
		if (UserManager.GetInstance().Stage == 3)
		{
			if (trainingStepIndex == 1)
			{
				trainingStepIndex = 2;
				ShowTrainingBanner("Great! Go on and break all the glasses to finish this level! You have 3 minutes!", true, 0);
				GameEngine.GetInstance().UnCoverAllCubes();
				return;
			}
		}
	}
	
	/// <summary>
	/// Exit chain for the banner in _stageTargetBanner, called by Update when the frame timer runs
	/// out; it overshoots to y -40 whatever the banner's target y.
	/// </summary>
	public void CloseStageTargetBanner()
	{
		
		if (_stageTargetBanner == null)
		{
			return;
		}
		
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime/2, "islocal",  true, 
					"onComplete", "OnCloseBannerComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseBannerComplete1()
	{
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, 1400.0f, -11.0f),
						"time", tweenTime/2, "islocal",  true,
						"onComplete", "OnCloseBannerComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnCloseBannerComplete2()
	{
		if (_stageTargetBanner != null)
		{
			Destroy(_stageTargetBanner);
			_stageTargetBanner = null;
		}	
		CloseDialog();
		
		// Uses the user's stage number: for example, stage 20 shows the review window when the
		// review reward has not been given, while stage 21 does not.
		if ((UserManager.GetInstance().Stage % 10 == 0) && (!UserRewardManager.GetInstance().ReviewRewarded))
		{
			ShowReviewWindow();
		}
		
		// A screenshot is captured every time this banner finishes closing, after the review
		// window may have been opened.
		Application.CaptureScreenshot("FruitSplash-level.png");
		// This check reads StageManager.CurrentStage, while the review check above reads
		// UserManager.Stage.
		if (StageManager.GetInstance().CurrentStage != 2)
		{
			//if it's not stage2, center the screen, ready to start playing
			GameEngine.GetInstance().MoveViewWindowTo(-1);
		}
	}
	
		/// <summary>
	/// Shows the stage target.
	/// </summary>
	public void ShowStageTargetBanner()
	{
		// Returns without showing anything while the view is moving, so the caller has to call
		// again once the move ends.
		if (GameEngine.GetInstance().IsViewWindowMoving())
		{
			return;
		}
		
		// Stages 1 to 4 show a training banner instead of the goal text and set trainingStepIndex
		// to 1 so CheckNextTrainingStep can follow on.
		if (UserManager.GetInstance().Stage == 1)
		{
			trainingStepIndex = 1;
			ShowTrainingBanner("Move jewel to match 3!", false, 160);
			int[] indexes = {1,2,2,2,3,2,4,2};
			GameEngine.GetInstance().CoverCubesExceptPos(indexes);//to tell the generator do not cause confusing cubes at this stage.
			GameEngine.GetInstance().HintBy(4,2,4);
			return;
		}

		if (UserManager.GetInstance().Stage == 2)
		{
			trainingStepIndex = 1;
			ShowTrainingBanner("Match 5 jewels form a '+' to generate a bomb power jewel!", false, 400);
			int[] indexes = {7,1,8,1,9,1,10,1,9,2,9,3};
			GameEngine.GetInstance().CoverCubesExceptPos(indexes);//to tell the generator do not cause confusing cubes at this stage.
			Debug.Log("----ShowStageTargetBanner  stage=2  show training banner");
			GameEngine.GetInstance().HintBy(10,1,4);
			return;
		}

		if (UserManager.GetInstance().Stage == 3)
		{
			trainingStepIndex = 1;
			ShowTrainingBanner("Match 5 jewels in a row or colum to generate a super power jewel!", false, 40);
			int[] indexes = {4,2,4,3,4,4,4,5,4,6,5,4};
			GameEngine.GetInstance().CoverCubesExceptPos(indexes);//to tell the generator do not cause confusing cubes at this stage.
			GameEngine.GetInstance().HintBy(5,4,4);
			return;
		}

		if (UserManager.GetInstance().Stage == 4)
		{
			trainingStepIndex = 1;
			// Stage 4's banner is timed and covers no cubes, and CheckNextTrainingStep has no
			// stage-4 branch, so this is its only training step.
			ShowTrainingBanner("Remember: in each level all the eggs must be destroyed. The egg can only be destroyed by power!", true, 40);
			
			return;
		}
		
		// This guard comes after the training branches, which rely on ShowTrainingBanner's own
		// guard instead.
		if (_stageTargetBanner != null)
		{
			return;
		}
		
		Hide();
		_stageTargetBanner = Instantiate(stageTargetBannerPrefab) as GameObject;
		_stageTargetBanner.transform.parent = this.transform;
		_stageTargetBanner.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_stageTargetBanner.transform.localPosition = new Vector3(0.0f, 1136.0f, -11.0f);
		UILabel label = _stageTargetBanner.transform.FindChild("Label").GetComponent(typeof (UILabel)) as UILabel;
		// Builds the goal text from the stage mode; a mode not listed leaves the prefab's label
		// text. In every listed case the GameEngine's limit string is appended only when
		// StageMoves is above 0.
		switch (StageManager.GetInstance().StageMode)
		{
			case StageManager.STAGE_MODE_SCORE:
				// For example, with TargetScore 5000 the label reads "Get 5000 score." followed by
				// the limit string when the stage has a move limit.
				label.text = "Get " + StageManager.GetInstance().TargetScore + " score."; 
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_CLEAR:
				label.text = "Break all the glasses";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_GATHER:
				label.text = "Collect jewels";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_DIAMOND:
				label.text = "Bring " + StageManager.GetInstance().TargetDiamondNum + " diamonds to the bottom.";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUSHROOM:
				label.text = "Break all stones";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_RESCUE:
				label.text = "Rescue trapped fruits. You must use fruit power to do this!";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_MUSHROOM:
				label.text = "Break all stones and glasses";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_GATHER_MUSHROOM:
				label.text = "Break all stones and gather jewels";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_SCORE:
				label.text = "Break all glasses and get " + StageManager.GetInstance().TargetScore + " score.";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUSHROOM_SCORE:
				label.text = "Break all stones and get " + StageManager.GetInstance().TargetScore + " score.";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_GATHER:
				label.text = "Break all glasses and gather jewels";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_SCORE_GATHER:
				label.text = "Collect jewels and get " + StageManager.GetInstance().TargetScore + " score.";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_SCORE_GATHER:
				label.text = "Break all the glasses and gather jewels and get " + StageManager.GetInstance().TargetScore + " score.";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
			case StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER:
				label.text = "Break all the glasses and stones and gather jewels";
				if (StageManager.GetInstance().StageMoves > 0)
				{
					label.text += GameEngine.GetInstance().GetStageLimitString();
				}
				break;
		}
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, - boundValue, -11.0f), 
					"time", tweenTime/2, "islocal",  true, 
					"onComplete", "OnBannerInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnBannerInComplete1()
	{
		iTween.MoveTo(_stageTargetBanner, iTween.Hash("position", new Vector3(0.0f, 0.0f, -10.0f),
						"time", tweenTime/2, "islocal",  true,
						"onComplete", "OnBannerInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	/// <summary>
	/// Starts the BANNER_FRAME_MAX countdown in Update; the count starts at landing, not at the
	/// Show call.
	/// </summary>
	private void OnBannerInComplete2()
	{
		_bannerTimerRunning = true;
		_bannerFrameCount = 0;
	}
	
	/// <summary>
	/// Exit chain for the settings window: to -40, up to y 1600, then destroy and CloseDialog; with
	/// no settings window only CloseDialog runs.
	/// </summary>
	public void CloseSettingWindow()
	{
		if (_settingWindow == null)
		{
			CloseDialog();
			return;
		}
		
		iTween.MoveTo(_settingWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -10.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnSettingWindowOutComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnSettingWindowOutComplete1()
	{
		iTween.MoveTo(_settingWindow, iTween.Hash("position", new Vector3(0.0f, 1600.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnSettingWindowOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnSettingWindowOutComplete2()
	{
		if (_settingWindow != null)
		{
			Destroy(_settingWindow);
			_settingWindow = null;
		}	
		
		CloseDialog();
	}
	
	/// <summary>
	/// Ignored while a settings window exists; slides the window in from y 1136 to rest at y 0, z
	/// -10.
	/// </summary>
	public void ShowSettingWindow()
	{
		if (_settingWindow != null)
		{
			return;
		}
		
		Hide();//this should be here.

		_settingWindow = Instantiate(settingWindowPrefab) as GameObject;
		_settingWindow.transform.parent = this.transform;
		_settingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_settingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -10.0f);
		iTween.MoveTo(_settingWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -10.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnSettingWindowInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnSettingWindowInComplete1()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_settingWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnSettingWindowInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnSettingWindowInComplete2()
	{
		
	}
	
	/// <summary>
	/// Acts on the request type stored by the last ShowFriendAppRequest: only a life request sends
	/// a life to the stored friendId; the other types do nothing here.
	/// </summary>
	public void ConfirmFriendAppRequest()
	{
		switch (friendAppRequestType)
		{
			case FRIEND_APP_REQUEST_TYPE_NONE:
				break;
			case FRIEND_APP_REQUEST_TYPE_LIFE:
				FacebookLeaderboardPannel.GetInstance().GiveFriendLife(friendId);
				break;
			case FRIEND_APP_REQUEST_TYPE_LIFE_CONFIRM:
				break;
		}
	}
	
	/// <summary>
	/// Exit chain for the friend-request window; OnFriendAppRequestOutComplete2 releases the
	/// profile material before destroying the window.
	/// </summary>
	public void CloseFriendAppRequest()
	{
		if (_friendAppRequestWindow == null)
		{
			CloseDialog();
			return;
		}
		
		iTween.MoveTo(_friendAppRequestWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -10.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnFriendAppRequestOutComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnFriendAppRequestOutComplete1()
	{
		iTween.MoveTo(_friendAppRequestWindow, iTween.Hash("position", new Vector3(0.0f, 1600.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnFriendAppRequestOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnFriendAppRequestOutComplete2()
	{
		if (_friendAppRequestWindow != null)
		{
			UITexture profilePicture = _friendAppRequestWindow.transform.FindChild("FriendProfile-Texture").GetComponent(typeof (UITexture)) as UITexture;
			// The window owns its material only when a profile texture was found; the shared
			// default material is left alone so other users of it keep working.
			if (profilePicture.material != FacebookPlayer.GetInstance()._playerMDefault)
			{
				Destroy(profilePicture.material);
			}
			Destroy(_friendAppRequestWindow);
			_friendAppRequestWindow = null;
		}	
		CloseDialog();
	}
	
	/// <summary>
	/// Ignored while a friend-request window exists. Stores the friend id and request type for
	/// ConfirmFriendAppRequest, fills name, message and picture, and slides the window in.
	/// </summary>
	public void ShowFriendAppRequest(string facebookId, string friendName, string message, int requestType)
	{
		if (_friendAppRequestWindow != null)
		{
			return;
		}
		
		Hide();
		
		// A null message keeps the text stored from an earlier request, so the window can show a
		// previous message.
		if (message != null)
		{
			appRequestMessage = message;
		}
		friendId = facebookId;
		
		Debug.Log("ShowFriendAppRequest  request type=" + requestType);
		// A null name is looked up from the leaderboard panel by the friend id.
		if (friendName == null)
		{
			friendName = FacebookLeaderboardPannel.GetInstance().GetFriendNameByFacebookId(facebookId);
		}
		
		_friendAppRequestWindow = Instantiate(friendAppRequestWindowPrefab) as GameObject;
		_friendAppRequestWindow.transform.parent = this.transform;
		_friendAppRequestWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_friendAppRequestWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -10.0f);
		
		UILabel nameLabel = _friendAppRequestWindow.transform.FindChild("FriendName-Label").GetComponent(typeof (UILabel)) as UILabel;
		UILabel messageLabel = _friendAppRequestWindow.transform.FindChild("Message-Label").GetComponent(typeof (UILabel)) as UILabel;
		UITexture profilePicture = _friendAppRequestWindow.transform.FindChild("FriendProfile-Texture").GetComponent(typeof (UITexture)) as UITexture;
		
		nameLabel.text = friendName;
		// A confirm-type request is informational: the YES button and its label are hidden and the
		// NO button and label are moved to x 0 and relabelled "OK".
		if (requestType == FRIEND_APP_REQUEST_TYPE_LIFE_CONFIRM)
		{
			messageLabel.text = appRequestMessage;
			GameObject obj = _friendAppRequestWindow.transform.FindChild("YESButton").gameObject;
			obj.SetActive(false);
			obj = _friendAppRequestWindow.transform.FindChild("YESButton-Label").gameObject;
			obj.SetActive(false);
			obj = _friendAppRequestWindow.transform.FindChild("NOButton").gameObject;
			obj.transform.localPosition = new Vector3(0, obj.transform.localPosition.y, obj.transform.localPosition.z);
			obj = _friendAppRequestWindow.transform.FindChild("NOButton-Label").gameObject;
			obj.transform.localPosition = new Vector3(0, obj.transform.localPosition.y, obj.transform.localPosition.z);
			UILabel label = obj.GetComponent(typeof (UILabel)) as UILabel;
			label.text = "OK";
		}
		else
		{
			messageLabel.text = appRequestMessage;
		}
		
		// A found texture gets a new material made here, which the close chain destroys; otherwise
		// the shared default material is used.
		Texture2D tex = UserProfileImageManager.GetInstance().GetProfile(facebookId);
		if (tex)
		{							
			profilePicture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			profilePicture.material.mainTexture = tex;
		}
		else
		{
			profilePicture.material = FacebookPlayer.GetInstance()._playerMDefault;
		}
		
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;
		friendAppRequestType = requestType;
		iTween.MoveTo(_friendAppRequestWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -10.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnFriendAppRequestInComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnFriendAppRequestInComplete1()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_friendAppRequestWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -10.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnFriendAppRequestInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnFriendAppRequestInComplete2()
	{
		
	}

	/// <summary>
	/// Stores the operation for OnStageFailedOutComplete2 and slides the window out; with no
	/// stage-failed window the operation is not stored and only CloseDialog runs.
	/// </summary>
	public void StageFailedClose(int operationPending)
	{
		if (_stageFailedWindow == null)
		{
			CloseDialog();
			return;
		}
		
		stageFailedOperationPending = operationPending;
		iTween.MoveTo(_stageFailedWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -7.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnStageFailedOutComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnStageFailedOutComplete1()
	{
		iTween.MoveTo(_stageFailedWindow, iTween.Hash("position", new Vector3(0.0f, 1600.0f, -7.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnStageFailedOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnStageFailedOutComplete2()
	{
		if (_stageFailedWindow != null)
		{
			Destroy(_stageFailedWindow);
			_stageFailedWindow = null;
		}
		CloseDialog();
		// Case 0 only closes the window. Case 1 plays the stage again and case 2 returns to the
		// main menu. Each teardown runs GameDestroy before the view switch.
		switch (stageFailedOperationPending)
		{
			case 0:
				break;
			case 1:
				GameEngine.GetInstance().GameDestroy();
				UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_GAME);
				break;
			case 2://back to main screen
				GameEngine.GetInstance().GameDestroy();
				UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_MAIN_MENU);
				break;
		}
	}
	
	/// <summary>
	/// Ignored while a stage-failed window exists; slides it in from y 1136 to rest at y 0, z -7.
	/// </summary>
	public void StageFailed()
	{
		if (_stageFailedWindow != null)
		{
			return;
		}
		Hide();//this should be here.
		_stageFailedWindow = Instantiate(stageFailedWindowPrefab) as GameObject;
		_stageFailedWindow.transform.parent = this.transform;
		_stageFailedWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_stageFailedWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -7.0f);
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;
		iTween.MoveTo(_stageFailedWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -7.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnStageFailedInComplete", "onCompleteTarget", this.gameObject));
	}
	
	private void OnStageFailedInComplete()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_stageFailedWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -7.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnStageFailedInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnStageFailedInComplete2()
	{
		
	}

	/// <summary>
	/// Exit chain for the life purchase window: to -40, up to y 1600, then destroy and CloseDialog.
	/// </summary>
	public void PurchaseLifeClose()
	{
		if (_lifePurchaseWindow == null)
		{
			CloseDialog();
			return;
		}
		
		iTween.MoveTo(_lifePurchaseWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -9.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnPurchaseLifeOutComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseLifeOutComplete1()
	{
		iTween.MoveTo(_lifePurchaseWindow, iTween.Hash("position", new Vector3(0.0f, 1600.0f, -9.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnPurchaseLifeOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseLifeOutComplete2()
	{
		if (_lifePurchaseWindow != null)
		{
			Destroy(_lifePurchaseWindow);
			_lifePurchaseWindow = null;
		}
		CloseDialog();
	}
	
	/// <summary>
	/// Ignored while a life purchase window exists; slides it in from y 1136 to rest at y 0, z -9.
	/// </summary>
	public void PurchaseLife()
	{
		if (_lifePurchaseWindow != null)
		{
			return;
		}
		Hide();//this should be here.
		_lifePurchaseWindow = Instantiate(lifePurchaseWindowPrefab) as GameObject;
		_lifePurchaseWindow.transform.parent = this.transform;
		_lifePurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_lifePurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -9.0f);
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;
		iTween.MoveTo(_lifePurchaseWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -9.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnPurchaseLifeInComplete", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseLifeInComplete()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_lifePurchaseWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -9.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnPurchaseLifeInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseLifeInComplete2()
	{
		
	}

	public void PurchaseClose()
	{
		if (_coinsPurchaseWindow == null)
		{
			CloseDialog();
			return;
		}
		
		iTween.MoveTo(_coinsPurchaseWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -9.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnPurchaseOutComplete1", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseOutComplete1()
	{
		iTween.MoveTo(_coinsPurchaseWindow, iTween.Hash("position", new Vector3(0.0f, 1600.0f, -9.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnPurchaseOutComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseOutComplete2()
	{
		if (_coinsPurchaseWindow != null)
		{
			Destroy(_coinsPurchaseWindow);
			_coinsPurchaseWindow = null;
		}
		CloseDialog();
	}
	
	/// <summary>
	/// Ignored while a coin purchase window exists; otherwise it starts closing any life purchase
	/// window, then slides the coin window in at the same depth.
	/// </summary>
	public void PurchaseGoldCorns()
	{
		if (_coinsPurchaseWindow != null)
		{
			return;
		}
		Hide();//this should be here.
		// The life window's exit runs on its own tweens and destroys only _lifePurchaseWindow, so
		// it does not touch the coin window opened next.
		PurchaseLifeClose();
		_coinsPurchaseWindow = Instantiate(goldCornsPurchaseWindowPrefab) as GameObject;
		_coinsPurchaseWindow.transform.parent = this.transform;
		_coinsPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_coinsPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, -9.0f);
		_type = MESSAGE_WINDOW_PRUCHASE_CORNS;
		iTween.MoveTo(_coinsPurchaseWindow, iTween.Hash("position", new Vector3(0.0f, - boundValue, -9.0f), 
					"time", tweenTime, "islocal",  true, 
					"onComplete", "OnPurchaseInComplete", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseInComplete()
	{
		Debug.Log("OnOutComplete1 enter");
		iTween.MoveTo(_coinsPurchaseWindow, iTween.Hash("position", new Vector3(0.0f, 0.0f, -9.0f),
						"time", tweenTime, "islocal",  true,
						"onComplete", "OnPurchaseInComplete2", "onCompleteTarget", this.gameObject));
	}
	
	private void OnPurchaseInComplete2()
	{
		
	}
	
	/// <summary>
	/// Destroys only the _window alert; the other windows and banners are left to their own close
	/// chains.
	/// </summary>
	public void Hide()
	{
		if (_window != null)
		{
			Destroy(_window);
			_window = null;
		}
	}

	public int Type
	{
		get {return _type;}
	}
	
	/// <summary>
	/// True while _dialog exists, including while its exit tweens are still running.
	/// </summary>
	public bool DialogOn
	{
		get {return (_dialog != null);}
	}
	
	/// <summary>
	/// Reports only the alert held in _window, the one ShowWarning and ShowMessage create.
	/// </summary>
	public bool IsMessageWindowOn()
	{
		if (_window != null)
		{
			return true;
		}
		return false;
	}
}
