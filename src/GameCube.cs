/*
 * Drives one tile of the game board, which runs one frame at a time. Each instance holds its grid
 * coordinate, type, power flags, chain and trapped state. Each Update it steps its position toward
 * the point GameEngine reports for its coordinate, and reports back when it arrives. Destroys and
 * falls are two-stage: DestroyMe, DestroyMeByPower, FallOneLevel and FallNLevel only set pending
 * flags and counters. Update advances those counters and fires the effect, the engine notification
 * and the removal on fixed frame counts. A short squash or bounce animation (the sniff state) runs
 * only while the tile is idle. Touch input is split between OnPress, which records where a touch
 * began, and OnGUI, which turns the release into a direction for GameEngine.
 */
using UnityEngine;

public class GameCube : MonoBehaviour {
	
	/// <summary>
	/// Destroy-effect prefabs picked by _type in InvokeDestroyEffect and DestroyByChui: type 1 (and
	/// 0 in InvokeDestroyEffect) uses Red, 2 Purple, 3 Green, 4 Yellow, 5 Blue, and 6, 7 and 8 all
	/// use Ori.
	/// </summary>
	public GameObject	DestroyEffectRed;
	public GameObject	DestroyEffectBlue;
	public GameObject	DestroyEffectYellow;
	public GameObject	DestroyEffectGreen;
	public GameObject	DestroyEffectOri;
	public GameObject	DestroyEffectPurple;
	public GameObject	SelecteEffect;
	public GameObject	EggLinePrefab;
	public GameObject	DestroyingEffectPrefab;
	public GameObject	FruitScorePrefab;
	public GameObject	GatherBulletPrefab;
	public GameObject	PowerPrefab;
	public GameObject	PowerBombPrefab;
	public GameObject	PowerBombTypePrefab;
	public GameObject	StrikeEffectPrefab;
	public GameObject	TrappedPrefab;
	public GameObject	TrappedTextPrefab;
	public GameObject	FruitChainPrefab;
	public GameObject 	TrappedEffectPrefab;
	
	/// <summary>
	/// Growth of _speedFactor on every read of MoveSpeed, so a move accelerates geometrically: 1.08
	/// at the start of a move, then 1.1664, 1.2597 and so on. Several reads can happen in one
	/// frame.
	/// </summary>
	private const float SPEED_FACTOR_STEP = 1.08f;
	/// <summary>
	/// Number of coin bullets, each worth 1, spawned when a trapped tile's credit reaches its
	/// target.
	/// </summary>
	private const int EGG_COINS_BONUS = 10;
	/// <summary>
	/// Frame on which Update runs the destroy effect, counted from DestroyMe and shifted by
	/// _delayFrames; with no delay the effect fires on frame 12.
	/// </summary>
	private const int PENDING_DESTROY_FRAME_COUNT = 12;
	/// <summary>
	/// Frame on which NotifyDestroyed reports to GameEngine and removes the tile; with no delay
	/// this is frame 20, eight frames after the effect.
	/// </summary>
	private const int PENDING_DESTROY_FRAME_COUNT_FALL = 20;
	/// <summary>
	/// Frames a scheduled fall waits before StartFall; the fall begins on the third Update after
	/// FallOneLevel or FallNLevel.
	/// </summary>
	private const int PENDING_FALL_FRAME_COUNT = 3;
	/// <summary>
	/// Values of _sniffType. SniffFallJump, SniffSelectJump and SniffStageJump select 1 to 3, and
	/// CheckSniff dispatches on the value.
	/// </summary>
	private const int SNIFF_TYPE_NONE = 0;
	private const int SNIFF_TYPE_FALL_JUMP = 1;
	private const int SNIFF_TYPE_SELECT_JUMP = 2;
	private const int SNIFF_TYPE_STAGE_JUMP = 3;
	private const int SNIFF_TYPE_DRAG_SWIPE = 4;
	private const int SNIFF_TYPE_VER_SCALE = 5;
	private const int SNIFF_TYPE_ROTATE = 6;
	private const int SNIFF_RATE_MAX = 10000;
	/// <summary>
	/// Results of CheckDirection, passed to GameEngine.NotifyCubeDragged.
	/// </summary>
	public const int TOUCH_DIRECTION_NONE = 0;
	public const int TOUCH_DIRECTION_UP = 1;
	public const int TOUCH_DIRECTION_DOWN = 2;
	public const int TOUCH_DIRECTION_LEFT = 3;
	public const int TOUCH_DIRECTION_RIGHT = 4;
	/// <summary>
	/// Power codes: ChangeToPowerCube takes them to set a flag, and InvokePower passes them on to
	/// GameEngine.InvokePowerGemEx.
	/// </summary>
	public const int POWER_BOMB = 1;
	public const int POWER_DESTROY_ROW= 2;
	public const int POWER_DESTROY_COLUM= 3;
	public const int POWER_DESTROY_CROSS = 4;
	public const int POWER_DESTROY_THIS_TYPE = 5;
	
	private const int SELECTED_NONE = 0;
	private const int SELECTED_LEFT = 1;
	private const int SELECTED_RIGHT = 2;
	private const int SELECTED_UP = 3;
	private const int SELECTED_DOWN = 4;
	private const int SELECTED_LEFTUP = 5;
	private const int SELECTED_LEFTDOWN = 6;
	private const int SELECTED_RIGHTUP = 7;
	private const int SELECTED_RIGHTDOWN = 8;
	/// <summary>
	/// Grid coordinate the tile is heading for or sitting at. FallOneLevel decrements _xCo, so
	/// falling runs toward lower x. While either value is negative, Update does nothing.
	/// </summary>
	private int		_xCo;
	private int		_yCo;
	/// <summary>
	/// Coordinate at the last arrival, -1 until the first one; StartFall reports it to GameEngine
	/// as the place the tile is leaving.
	/// </summary>
	private int		_prevCOX;
	private int		_prevCOY;
	/// <summary>
	/// Coordinate captured on arrival and again when a destroy starts; NotifyDestroyed,
	/// DiamondGather and InvokePower report these values.
	/// </summary>
	private int 	_lastCOX;
	private int		_lastCOY;
	private int		_currentPosX;
	private int		_currentPosY;
	private bool	_moving;
	/// <summary>
	/// Base speed used by MoveSpeed. Start takes it from GetCubeMoveSpeed, and the fall methods
	/// replace it with GetCubeFallSpeed.
	/// </summary>
	private float 	_moveSpeed;
	private bool	_falled;
	private int		_type;
	/// <summary>
	/// While set, Update only advances the destroy counter and returns, so the tile neither moves,
	/// falls nor animates.
	/// </summary>
	private bool	_pendingDestroy;
	private int		_pendingDestroyFrameCount;
	private bool		_destroying;
	private float		destroyingTweenTime = 0.5f;
	private float 		destroyingShakeFactor = 0.6f;
	/// <summary>
	/// Multiplier applied to _moveSpeed. StartMove, StartFall and SetOrignalPosition reset it, and
	/// every MoveSpeed read grows it.
	/// </summary>
	private float		_speedFactor = 1f;
	/// <summary>
	/// Points shown in the popup and added through GameView.AddScore when InvokeDestroyEffect runs
	/// its normal path.
	/// </summary>
	private int		_fruitScore = 100;
	private bool	_pendingFall;
	private bool	_falling;
	private int		_pendingFallFrameCount;
	/// <summary>
	/// While set, the move target's y becomes -400, MoveSpeed is divided by 10, and arrival does
	/// not report to GameEngine.
	/// </summary>
	private bool	_fallingClear;
	/// <summary>
	/// Extra frames added to both destroy thresholds; a repeated DestroyMe can only raise it.
	/// </summary>
	private int		_delayFrames;
	/// <summary>
	/// Position saved when a destroy starts and restored if a chain cancels the destroy.
	/// </summary>
	private Vector3 lastPosition;
	private Quaternion cubeLineOrigRotation;
	/// <summary>
	/// For each jump, WScaleAmt is the width factor (height uses 2 minus it), Direction picks
	/// growing or shrinking, and ScaleTimes is the phase: 1 is the big swing, 2 the small rebound,
	/// 3 finished.
	/// </summary>
	private const float sniffFallJumpScaleStep = 0.06f;
	private bool sniffFallJumpDirection = true;
	private float sniffFallJumpWScaleAmt = 1f;
	private int sniffFallJumpScaleTimes = 1;
	private const float sniffSelectJumpScaleStep = 0.06f;
	private bool sniffSelectJumpDirection = true;
	private float sniffSelectJumpWScaleAmt = 1f;
	private int sniffSelectJumpScaleTimes = 1;
	private const float sniffStageJumpScaleStep = 0.03f;
	private bool sniffStageJumpDirection = true;
	private float sniffStageJumpWScaleAmt = 1f;
	private int sniffStageJumpScaleTimes = 1;
	/// <summary>
	/// Active sniff animation, one of the SNIFF_TYPE values; 0 means none.
	/// </summary>
	private int _sniffType;
	private bool _sniffFlag;
	/// <summary>
	/// State for the rotate sniff: the current offset swings by 0.05 per frame between plus and
	/// minus _sniffHorAmtMax, and _sniffFlag gives the direction.
	/// </summary>
	private float _sniffHorAmt;
	private float _sniffHorAmtMax;
	private Vector3 _sniffOriPosition;
	private Quaternion _sniffOriRotate;
	private Vector3 _sniffOriScale;
	private float _sniffRotateAmt;
	private float _sniffRotateAmttMax;
	/// <summary>
	/// Set when a touch begins on this tile in OnPress, and cleared once OnGUI has reported the
	/// release. _touchStartPosition holds the screen point where it began.
	/// </summary>
	private bool _press;
	private Vector3 _touchStartPosition;
	private UILabel		_label;
	private const float sniffDragSwipeScaleStep = 0.03f;
	private bool sniffDragSwipLeft = true;
	private bool sniffDragSwipMagicFlag = true;
	private bool sniffDragSwipeDirection = true;
	private float sniffDragSwipeWScaleAmt = 1f;
	private int sniffDragSwipeScaleTimes = 1;
	private UISprite _foregroundSprite;
	private bool _powerBomb;
	private bool _powerDestroyRow;
	private bool _powerDestroyColum;
	private bool _powerDestroyCross;
	private bool _powerDestroyThisType;
	private bool _selected;
	private int _selectedType;
	/// <summary>
	/// A covered tile has a darkened background and ignores presses.
	/// </summary>
	private bool _covered;
	private UISprite	_cubeLine;
	private bool _trapped;
	/// <summary>
	/// Progress of a trapped tile; the label shows target minus credit, and the tile is freed when
	/// credit reaches the target.
	/// </summary>
	private int _trappedCredit;
	private int _targetTrappedCredit;
	private UIFilledSprite _trappedFillSprite;
	/// <summary>
	/// Set once BackupSniffPos has run; before that StopSniff leaves the transform alone.
	/// </summary>
	private bool _backupedPos;
	private bool sniffDragSwiping;
	private int _backupDragDirection;
	/// <summary>
	/// Set by NChainedCheckDelay; after five frames Update reports the tile's position to
	/// GameEngine.
	/// </summary>
	private bool _pendingNChained;
	private int _pendingNChainedFrameCount;
	private bool _trappedFill;
	
	/// <summary>
	/// The setter tints the child "Background" sprite: 0.3 grey when covered, white otherwise. The
	/// child must exist.
	/// </summary>
	public bool Covered {
		get {
			return _covered;
		}
		set {
			_covered = value;
			// Looked up by name on every set, so the prefab needs a child called "Background".
			GameObject backgroundObj = transform.FindChild("Background").gameObject;
			UISprite sp = backgroundObj.GetComponent(typeof(UISprite)) as UISprite;
			
			if (_covered) {
				sp.color = new Color(0.3f,0.3f,0.3f,1);	
			} else {
				sp.color = new Color(1,1,1,1);
			}
			
		}
	}
	
	/// <summary>
	/// Must be set before Trapped or TrappedCredit is used, because the label and fill both read
	/// it.
	/// </summary>
	public int TargetTrappedCredit {
		get { return _targetTrappedCredit; }
		set { _targetTrappedCredit = value; }
	}
	
	/// <summary>
	/// Turning trapped on reuses the "CubeTrappedFg" and "CubeTrappedText" children if present,
	/// otherwise creates them from prefabs. It fills the egg sprite and hides the background.
	/// Turning it off fades those sprites to alpha 0 and shows the background again.
	/// </summary>
	public bool Trapped {
		get {
			return _trapped;
		} 
		set {
			_trapped = value;
			if (_trapped) {
				GameObject obj = null;
				// Looking up by name first means setting Trapped again does not stack duplicate
				// overlays.
				if (transform.FindChild ("CubeTrappedFg") != null) {
					obj = transform.FindChild ("CubeTrappedFg").gameObject;
				} else {
					obj = Instantiate (TrappedPrefab) as GameObject;
					obj.transform.parent = transform;
					obj.transform.localPosition = new Vector3 (0f, 0f, 0f);
					obj.transform.localScale = new Vector3 (GameEngine.GetInstance ().tileWidth, GameEngine.GetInstance ().tileHeight, 1f);
					obj.name = "CubeTrappedFg";
				}
				
				_trappedFillSprite = obj.GetComponent (typeof(UIFilledSprite)) as UIFilledSprite;
				_trappedFillSprite.fillAmount = 1f;
				_trappedFillSprite.spriteName = "cubeEgg";
				_trappedFillSprite.depth = 20;
				_trappedFillSprite.MakePixelPerfect ();
				
				if (transform.FindChild ("CubeTrappedText") != null) {
					obj = transform.FindChild ("CubeTrappedText").gameObject;
				} else {
					obj = Instantiate (TrappedTextPrefab) as GameObject;
					obj.transform.parent = transform;
					obj.transform.localPosition = new Vector3 (26f, -26f, -10f);
					obj.transform.localScale = new Vector3 (36f, 36f, 1f);
					obj.name = "CubeTrappedText";
				}
				
				UILabel trappedLabel = obj.GetComponent (typeof(UILabel)) as UILabel;
				// Remaining hits to free the tile; for example, target 3 and credit 1 show "2".
				trappedLabel.text = (_targetTrappedCredit - _trappedCredit).ToString ();	
				trappedLabel.depth = 32;
				
				HideSprite (true);
			} else {
				// The egg sprites are only faded, not destroyed, so a later Trapped = true finds
				// and reuses them.
				GameObject obj = null;
				if (transform.FindChild ("CubeTrappedBg") != null) {
					obj = transform.FindChild ("CubeTrappedBg").gameObject;
					_trappedFillSprite = obj.GetComponent (typeof(UIFilledSprite)) as UIFilledSprite;
					
					_trappedFillSprite.fillAmount = 1f;
					_trappedFillSprite.alpha = 0f;
				}
				
				if (transform.FindChild ("CubeTrappedFg") != null) {
					obj = transform.FindChild ("CubeTrappedFg").gameObject;
					_trappedFillSprite = obj.GetComponent (typeof(UIFilledSprite)) as UIFilledSprite;
					// The 1f makes this a float division: credit 1 of target 4 gives fill 0.75
					// rather than the integer result 0.
					_trappedFillSprite.fillAmount = 1f - _trappedCredit * 1f / _targetTrappedCredit;
					_trappedFillSprite.alpha = 0f;
				}

				
				HideSprite (false);
			}
		}
	}
	
	/// <summary>
	/// Setting a higher credit than before cracks the egg: it adds a randomly sized and rotated
	/// crack sprite and plays a sound. It then rebuilds the overlay and label like the Trapped
	/// setter. Once credit reaches the target it frees the tile, pays coins, reports the tile
	/// destroyed and destroys it.
	/// </summary>
	public int TrappedCredit {
		get {
			return _trappedCredit;
		} 
		set {
			if (value > _trappedCredit) {
				GameObject obj = null;
				obj = Instantiate (EggLinePrefab) as GameObject;
				obj.transform.parent = transform;
				obj.transform.localPosition = new Vector3 (0f, 0f, 0f);
				// Random.Range with ints excludes the upper bound, so each axis scale is 50 to 69
				// and the rotation is -360 to 359 degrees.
				obj.transform.localScale = new Vector3 (Random.Range (50, 70), Random.Range (50, 70), 1f);
				obj.transform.Rotate (new Vector3 (0, 0, 1f), Random.Range (-360, 360));
				UISprite eggLineSprite = obj.GetComponent (typeof(UISprite)) as UISprite;
				eggLineSprite.depth = 30;
				
				MusicManager.GetInstance ().PlaySE (35, 100, 2);
			}
			// Stored before the overlays are refreshed, so the label below already shows the new
			// remaining count.
			_trappedCredit = value;
			GameObject tempGo = null;
			if (transform.FindChild ("CubeTrappedFg") != null) {
				tempGo = transform.FindChild ("CubeTrappedFg").gameObject;
			} else {
				tempGo = Instantiate (TrappedPrefab) as GameObject;
				tempGo.transform.parent = transform;
				tempGo.transform.localPosition = new Vector3 (0f, 0f, 0f);
				tempGo.transform.localScale = new Vector3 (GameEngine.GetInstance ().tileWidth, GameEngine.GetInstance ().tileHeight, 1f);
				tempGo.name = "CubeTrappedFg";
			}
			
			_trappedFillSprite = tempGo.GetComponent (typeof(UIFilledSprite)) as UIFilledSprite;
			_trappedFillSprite.fillAmount = 1f;
			_trappedFillSprite.depth = 20;
			
			if (transform.FindChild ("CubeTrappedText") != null) {
				tempGo = transform.FindChild ("CubeTrappedText").gameObject;
			} else {
				tempGo = Instantiate (TrappedTextPrefab) as GameObject;
				tempGo.transform.parent = transform;
				tempGo.transform.localPosition = new Vector3 (26f, -26f, -10f);
				tempGo.transform.localScale = new Vector3 (36f, 36f, 1f);
				tempGo.name = "CubeTrappedText";
			}
			
			UILabel trappedLabel = tempGo.GetComponent (typeof(UILabel)) as UILabel;
			trappedLabel.text = (_targetTrappedCredit - _trappedCredit).ToString ();	
			trappedLabel.depth = 32;
			
			#region CubeDiamond
			// Reaching the target removes the tile at once through GameEngine.NotifyCubeDestroyed,
			// using its own coordinate for both coordinate pairs. It does not go through the
			// pending-destroy frames.
			if (_trappedCredit >= _targetTrappedCredit) {
				HideSprite (false);
				// Each bullet starts just in front of the tile (z minus 0.05), flies toward the
				// top banner's coin target and carries 1 coin, so the loop pays 10 in total.
				for(int i = 0; i < EGG_COINS_BONUS ; i++){
					Debug.Log("Egg bonus one");
					tempGo = Instantiate (GameTopBannerView.GetInstance().coinsBulletPrefab) as GameObject;
					tempGo.transform.parent = transform.parent;
					tempGo.transform.localScale = new Vector3(60f,60f,1f);
					tempGo.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.05f);
					
					CoinsBulletScript bullet = tempGo.GetComponent(typeof(CoinsBulletScript)) as CoinsBulletScript;
					bullet.SetTarget(GameTopBannerView.GetInstance().coinsBulletTargetObj.transform.position);
					bullet.SetCoinsValue(1);
					bullet.SetRandomDirection();
					
					MusicManager.GetInstance().PlaySE(18, 100, 2);
				}
				GameEngine.GetInstance().NotifyCubeDestroyed(_xCo,_yCo, gameObject, _xCo, _yCo, true);
				Destroy(gameObject);
				
			} else {
				HideSprite (true);
			}
			#endregion
		}
		
	}
	
	
	
	/// <summary>
	/// Shows or hides the tile's own sprite by alpha only, so the "Background" child stays active
	/// and can still be found by name.
	/// </summary>
	private void HideSprite(bool hide) {
		GameObject backgroundObj = transform.FindChild("Background").gameObject;
		UISprite sp = backgroundObj.GetComponent(typeof(UISprite)) as UISprite;
		
		if (hide) {
			sp.alpha = 0;	
		} else {
			sp.alpha = 1;
		}
		
	}
	
	/// <summary>
	/// Callers may change the score before the destroy effect runs; InvokeDestroyEffect reads it at
	/// that moment.
	/// </summary>
	public int FruitScore {
		get { return _fruitScore; }
		set {
			_fruitScore = value;
		}
	
	}
	
	// Use this for initialization
	void Start () {
		// Start takes the base move speed from the engine, clears the movement and destroy flags,
		// and marks the previous coordinate as unset (-1).
		_moveSpeed = GameEngine.GetInstance().GetCubeMoveSpeed();
		_pendingFall = false;
		_falling = false;
		_destroying = false;
		_fallingClear = false;
		_press = false;
		
		_prevCOX = -1;
		_prevCOY = -1;
		
		
		// Baseline for the sniff animations until the first BackupSniffPos replaces it.
		_sniffOriPosition = transform.localPosition;
		
		_selected = false;
		_selectedType = SELECTED_NONE;
	}
	
	/// <summary>
	/// Both a select and a deselect start the select jump; setting the same value again does
	/// nothing.
	/// </summary>
	public bool Selected {
		get{
			return _selected;
		}
		set{
			if(value == true && _selected == false){
				SniffSelectJump();
			}
			if(value == false && _selected == true){
				SniffSelectJump();
			}
			_selected = value;
		}
	}
	
	private void SetCubeLineColor(){
		
	}
	
	/// <summary>
	/// Spawns the destroying effect 0.1 in front of the tile, then reskins it through SetCubeType,
	/// which also keeps any power skin.
	/// </summary>
	public void ChangeCubeType(int type){
		GameObject 	obj;
		obj = Instantiate (DestroyingEffectPrefab) as GameObject;
		obj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
		
		SetCubeType(type);
	}
	
	/// <summary>
	/// Stored only; none of the logic in this class reads it.
	/// </summary>
	public void SetSelectedType(int selectedType){
		_selectedType = selectedType;
	}
	
	// Update is called once per frame
	void Update () {
		// Checks run in a fixed order: pause, a board-wide destroy, and an unset coordinate stop
		// everything. A pending destroy is then handled alone. Otherwise the pending fall, the
		// delayed position report, the movement step and finally the sniff animation run in turn.
		if(GameEngine.GetInstance().IsGamePause()){
			return;
		}
		if(GameEngine.GetInstance().DestroyingCubes){
			return;
		}
		
		if (_xCo < 0 || _yCo < 0) {
			return;
		}
		
		// Equality checks on the counter make each stage fire exactly once. DestroyMeByPowerEx
		// starts the counter past 12, so with no delay the effect stage is skipped.
		if (_pendingDestroy) {
			bool destroyCancelled = false;
			_pendingDestroyFrameCount ++;
			
			// On the effect frame InvokeDestroyEffect may report that a chain absorbed the hit
			// instead of destroying the tile.
			if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT + _delayFrames) {
				destroyCancelled = InvokeDestroyEffect(false);
				MusicManager.GetInstance().PlaySE(3, 100, 1);
			}
			
			// A cancelled destroy clears the pending state and puts the tile back where it stood
			// when the destroy began, leaving it on the board.
			if (destroyCancelled) {
				_pendingDestroy = false;
				_pendingDestroyFrameCount = 0;
				transform.localPosition = lastPosition;
				return;
			}
			

			// Eight frames after the effect (frame 20 with no delay) the tile reports its removal
			// and destroys itself.
			if (_pendingDestroyFrameCount == PENDING_DESTROY_FRAME_COUNT_FALL + _delayFrames) {
				NotifyDestroyed();
			}
			return;
		}
		
		// StartFall sets _moving, so the tile starts stepping in the same frame the wait ends.
		if (_pendingFall) {
			_pendingFallFrameCount ++;
			if (_pendingFallFrameCount == PENDING_FALL_FRAME_COUNT) {
				StartFall();
				_pendingFall = false;
			}
		}
		
		// The report fires on the fifth frame after NChainedCheckDelay, because the check is
		// greater than 4.
		if (_pendingNChained) {
			_pendingNChainedFrameCount ++;
			if (_pendingNChainedFrameCount > 4) {
				_pendingNChained = false;
				GameEngine.GetInstance().CubeAtPosition(_xCo, _yCo, _type, gameObject);
			}
			
		}
		
		// The target is fetched from GameEngine every frame, so a coordinate changed mid-move
		// redirects the tile at once.
		if (_moving) {
			Vector3 targetPos = GameEngine.GetInstance().GetCubePosition(_xCo, _yCo);
			if(_fallingClear){
				targetPos = new Vector3(	targetPos.x,-400f,targetPos.z);
			}
			
			// Exact float equality can be reached because the steps below snap to the target once
			// the remaining gap is smaller than one step.
			if (transform.localPosition.x == targetPos.x &&
				transform.localPosition.y == targetPos.y
				) {
				// The landing bounce starts here; CheckSniff plays it from the next frame, once
				// _moving is false.
				SniffFallJump();
				_moving = false;
				_lastCOX = _xCo;
				_lastCOY = _yCo;
				_falling = false;
				if(_fallingClear == false){
					GameEngine.GetInstance().CubeAtPosition(_xCo, _yCo, _type, gameObject);
					MusicManager.GetInstance().PlaySE(31, 100, 3);
				}else{
					_fallingClear = false;
				}
				
				_prevCOX = _xCo;
				_prevCOY = _yCo;
				
				
				// Set on the first arrival and never cleared.
				if(_falled == false){
					_falled = true;
				}
				return;
			}
			
			// Each axis moves independently, so a diagonal target is approached on both axes at
			// once. z is forced to 0 on every step.
			if (transform.localPosition.x != targetPos.x) {
				if (transform.localPosition.x > targetPos.x) {
					// MoveSpeed is read twice here, once for the test and once for the step, and
					// each read grows _speedFactor. For example, with a gap of 5 and a step of 8
					// the tile snaps straight to the target.
					if (transform.localPosition.x - targetPos.x < MoveSpeed) {
						transform.localPosition = new Vector3(targetPos.x, transform.localPosition.y , 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x - MoveSpeed, transform.localPosition.y , 0);
					}
				} else {
					if (targetPos.x - transform.localPosition.x < MoveSpeed) {
						transform.localPosition = new Vector3(targetPos.x, transform.localPosition.y , 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x + MoveSpeed, transform.localPosition.y , 0);
					}
				}
			}
			
			if (transform.localPosition.y != targetPos.y) {
				if (transform.localPosition.y > targetPos.y) {
					if (transform.localPosition.y - targetPos.y < MoveSpeed) {
						transform.localPosition = new Vector3(transform.localPosition.x, targetPos.y , 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - MoveSpeed , 0);
					}
				} else {
					if (targetPos.y - transform.localPosition.y < MoveSpeed) {
						transform.localPosition = new Vector3(transform.localPosition.x, targetPos.y , 0);
					} else {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + MoveSpeed , 0);
					}
				}
			}
		}
		
		CheckSniff();
	}
	
	
	public void SniffDragSwipe(bool dLeft){
	}
	
	/// <summary>
	/// Each jump starter stops any running sniff (restoring its saved transform), saves the current
	/// transform and resets that jump to phase 1.
	/// </summary>
	public void SniffStageJump(){
		if(_sniffType > SNIFF_TYPE_NONE){
			StopSniff();
		}
		
		BackupSniffPos();
		
		_sniffType = SNIFF_TYPE_STAGE_JUMP;
		sniffStageJumpDirection = true;
		sniffStageJumpWScaleAmt = 1f;
		sniffStageJumpScaleTimes = 1;
	}
	
	public void SniffSelectJump(){
		if(_sniffType > SNIFF_TYPE_NONE){
			StopSniff();
		}
		
		BackupSniffPos();
		
		_sniffType = SNIFF_TYPE_SELECT_JUMP;
		sniffSelectJumpDirection = true;
		sniffSelectJumpWScaleAmt = 1f;
		sniffSelectJumpScaleTimes = 1;
		
	}
	
	public void SniffFallJump(){
		if(_sniffType > SNIFF_TYPE_NONE){
			StopSniff();
		}
		
		BackupSniffPos();
		
		_sniffType = SNIFF_TYPE_FALL_JUMP;
		sniffFallJumpDirection = true;
		sniffFallJumpWScaleAmt = 1f;
		sniffFallJumpScaleTimes = 1;
	}
	
	/// <summary>
	/// Saves the transform that CheckSniff animates around and that StopSniff restores.
	/// </summary>
	private void BackupSniffPos(){
		_backupedPos = true;
		_sniffOriPosition = transform.localPosition;
		_sniffOriRotate = transform.localRotation;
		_sniffOriScale = transform.localScale;
	}
	
	/// <summary>
	/// Plays one frame of the active sniff. Every animation scales and offsets from the saved
	/// transform rather than from the previous frame, so the error does not pile up.
	/// </summary>
	private void CheckSniff(){
		
		
		// Animating is held off while the tile falls, moves or is being destroyed; the sniff
		// resumes from its current phase afterwards.
		if(_pendingFall || _pendingDestroy || _moving){
			return;
		}
		
		if(_sniffType > SNIFF_TYPE_NONE){
			switch(_sniffType){
			case SNIFF_TYPE_FALL_JUMP:
				// Fall jump trace with step 0.06: width rises 1.06, 1.12, 1.18, then falls to 0.88
				// and rises to 1.06. StopSniff ends it once width drops back to 1 or below.
				if(sniffFallJumpDirection){
					switch(sniffFallJumpScaleTimes){
					case 1:
						sniffFallJumpWScaleAmt += sniffFallJumpScaleStep;
						if(sniffFallJumpWScaleAmt >= 1.14f){
							sniffFallJumpDirection = false;
						}else{
						}
						break;
					case 2:
						sniffFallJumpWScaleAmt += sniffFallJumpScaleStep;
						if(sniffFallJumpWScaleAmt >= 1.04f){
							sniffFallJumpDirection = false;
						}else{
							
						}
						break;
					case 3:
						break;
					}
				}else{
					switch(sniffFallJumpScaleTimes){
						case 1:
						sniffFallJumpWScaleAmt -= sniffFallJumpScaleStep;
						if(sniffFallJumpWScaleAmt <= 0.93f){
							sniffFallJumpScaleTimes = 2;
							sniffFallJumpDirection = true;
						}else{
						}
						break;
					case 2:
						sniffFallJumpWScaleAmt -= sniffFallJumpScaleStep;
						if(sniffFallJumpWScaleAmt <= 1f){
							sniffFallJumpScaleTimes = 3;
							sniffFallJumpDirection = true;
							StopSniff();
							return;
						}else{
						}
						break;
					case 3:
						break;
					}
					
				}
				// Width times w and height times 2 minus w keep the sum constant: w 1.12 gives
				// 1.12 by 0.88, a squash.
				transform.localScale = new Vector3(_sniffOriScale.x * sniffFallJumpWScaleAmt, _sniffOriScale.y * (2f - sniffFallJumpWScaleAmt), _sniffOriScale.z);
				// The offset follows 1 minus the width factor, so a wide squash (w 1.12) lowers
				// the tile by 0.12 of a tile height, and a narrow stretch raises it.
				float heightAmt = GameEngine.GetInstance().tileHeight * (1f - sniffFallJumpWScaleAmt);
				transform.localPosition = new Vector3(_sniffOriPosition.x, _sniffOriPosition.y + heightAmt, _sniffOriPosition.z);
				
				break;
			case SNIFF_TYPE_SELECT_JUMP:
				// The select jump runs the other way: it narrows first to 0.82, which makes the
				// tile 1.18 tall and lifts it by 0.18 of a tile, then overshoots to 1.07 and
				// rebounds to 0.95.
				if(sniffSelectJumpDirection){
					switch(sniffSelectJumpScaleTimes){
					case 1:
						sniffSelectJumpWScaleAmt -= sniffSelectJumpScaleStep;
						if(sniffSelectJumpWScaleAmt <= 0.82f){
							sniffSelectJumpDirection = false;
						}else{
						}
						break;
					case 2:
						sniffSelectJumpWScaleAmt -= sniffSelectJumpScaleStep;
						if(sniffSelectJumpWScaleAmt <= 0.95f){
							sniffSelectJumpDirection = false;
						}else{
							
						}
						break;
					case 3:
						break;
					}
				}else{
					switch(sniffSelectJumpScaleTimes){
					case 1:
						sniffSelectJumpWScaleAmt += sniffSelectJumpScaleStep;
						if(sniffSelectJumpWScaleAmt >= 1.07f){
							sniffSelectJumpScaleTimes = 2;
							sniffSelectJumpDirection = true;
						}else{
						}
						break;
					case 2:
						sniffSelectJumpWScaleAmt += sniffSelectJumpScaleStep;
						if(sniffSelectJumpWScaleAmt >= 1f){
							sniffSelectJumpScaleTimes = 3;
							sniffSelectJumpDirection = true;
							StopSniff();
							return;
						}else{
						}
						break;
					case 3:
						break;
					}
					
				}
				// Same scale and lift formula as the fall jump, driven by the select jump's own
				// factor.
				transform.localScale = new Vector3(_sniffOriScale.x * sniffSelectJumpWScaleAmt, _sniffOriScale.y * (2f - sniffSelectJumpWScaleAmt), _sniffOriScale.z);
				heightAmt = GameEngine.GetInstance().tileHeight * (1f - sniffSelectJumpWScaleAmt);
				transform.localPosition = new Vector3(_sniffOriPosition.x, _sniffOriPosition.y + heightAmt, _sniffOriPosition.z);
				
				break;
			case SNIFF_TYPE_STAGE_JUMP:
				if(sniffStageJumpDirection){
					switch(sniffStageJumpScaleTimes){
					case 1:
						sniffStageJumpWScaleAmt -= sniffStageJumpScaleStep;
						if(sniffStageJumpWScaleAmt <= 0.84f){
							sniffStageJumpDirection = false;
						}else{
						}
						break;
					case 2:
						sniffStageJumpWScaleAmt -= sniffStageJumpScaleStep;
						if(sniffStageJumpWScaleAmt <= 0.95f){
							sniffStageJumpDirection = false;
						}else{
							
						}
						break;
					case 3:
						break;
					}
				}else{
					switch(sniffStageJumpScaleTimes){
					case 1:
						sniffStageJumpWScaleAmt += sniffStageJumpScaleStep;
						if(sniffStageJumpWScaleAmt >= 1.09f){
							sniffStageJumpScaleTimes = 2;
							sniffStageJumpDirection = true;
						}else{
						}
						break;
					case 2:
						sniffStageJumpWScaleAmt += sniffStageJumpScaleStep;
						if(sniffStageJumpWScaleAmt >= 1f){
							sniffStageJumpScaleTimes = 3;
							sniffStageJumpDirection = true;
							StopSniff();
							return;
						}else{
						}
						break;
					case 3:
						break;
					}
					
				}
				// tw halves the swing away from 1: w 0.84 gives tw 0.92, so the stage jump
				// stretches half as much as it lifts.
				float tw = sniffStageJumpWScaleAmt - (sniffStageJumpWScaleAmt - 1f)/2;
				transform.localScale = new Vector3(_sniffOriScale.x * tw, _sniffOriScale.y * (2f - tw), _sniffOriScale.z);
				heightAmt = GameEngine.GetInstance().tileHeight * (1f - sniffStageJumpWScaleAmt);
				transform.localPosition = new Vector3(_sniffOriPosition.x, _sniffOriPosition.y + heightAmt, _sniffOriPosition.z);
				break;
			// Mirrors the fall jump's scale phases, adding a 2-degree tilt each frame whose sign
			// depends on sniffDragSwipMagicFlag.
			case SNIFF_TYPE_DRAG_SWIPE:
				if(sniffDragSwipeDirection){
					switch(sniffDragSwipeScaleTimes){
					case 1:
						sniffDragSwipeWScaleAmt += sniffDragSwipeScaleStep;
						if(sniffDragSwipeWScaleAmt >= 1.14f){
							sniffDragSwipeDirection = false;
						}else{
						}
						break;
					case 2:
						sniffDragSwipeWScaleAmt += sniffFallJumpScaleStep;
						if(sniffDragSwipeWScaleAmt >= 1.04f){
							sniffDragSwipeDirection = false;
						}else{
							
						}
						break;
					case 3:
						break;
					}
					// Tilts 2 degrees per frame. The opposite sign on the return phase unwinds the
					// tilt.
					transform.Rotate(new Vector3(0,0,1f),(sniffDragSwipMagicFlag ? 2 : -2));
				}else{
					switch(sniffDragSwipeScaleTimes){
					case 1:
						sniffDragSwipeWScaleAmt -= sniffDragSwipeScaleStep;
						if(sniffDragSwipeWScaleAmt <= 0.93f){
							sniffDragSwipeScaleTimes = 2;
							sniffDragSwipeDirection = true;
						}else{
						}
						break;
					case 2:
						sniffDragSwipeWScaleAmt -= sniffDragSwipeScaleStep;
						if(sniffDragSwipeWScaleAmt <= 1f){
							sniffDragSwipeScaleTimes = 3;
							sniffDragSwipeDirection = true;
							StopSniff();
							return;
						}else{
						}
						break;
					case 3:
						break;
					}
					
					transform.Rotate(new Vector3(0,0,1f),(sniffDragSwipMagicFlag ? -2 : 2));
				}
				transform.localScale = new Vector3(_sniffOriScale.x * sniffDragSwipeWScaleAmt, _sniffOriScale.y * (2f - sniffDragSwipeWScaleAmt), _sniffOriScale.z);
				heightAmt = GameEngine.GetInstance().tileHeight * (1f - sniffDragSwipeWScaleAmt);
				transform.localPosition = new Vector3(_sniffOriPosition.x, _sniffOriPosition.y + heightAmt, _sniffOriPosition.z);
				break;
			case SNIFF_TYPE_VER_SCALE:
				break;
			case SNIFF_TYPE_ROTATE:
				// The offset is added straight to the quaternion's z component from the saved
				// rotation.
				if(_sniffFlag){
					_sniffHorAmt += 0.05f;
					if(_sniffHorAmt > _sniffHorAmtMax){
						_sniffFlag = !_sniffFlag;
					}
				}else{
					_sniffHorAmt -= 0.05f;
					if(_sniffHorAmt < -_sniffHorAmtMax){
						_sniffFlag = !_sniffFlag;
					}
				}
				transform.localRotation = new Quaternion(_sniffOriRotate.x,_sniffOriRotate.y, _sniffOriRotate.z + _sniffHorAmt, _sniffOriRotate.w);
				// Each time the swing passes within 0.05 of zero, Random.Range(0, 4) returns 1 a
				// quarter of the time and the rotation stops.
				if(_sniffHorAmt < 0.05f && _sniffHorAmt > -0.05f){
					if(Random.Range(0, 4) == 1){
						StopSniff();
					}
				}
				break;
			}
		}else{
			
		}
	}
	
	/// <summary>
	/// Ends any sniff. If a backup exists it restores the saved position, and the scale ends at
	/// (1,1,1) because the second assignment overrides the first.
	/// </summary>
	public void StopSniff(){
		if(_sniffType <= SNIFF_TYPE_NONE){
			return;
		}
		if(_sniffType == SNIFF_TYPE_DRAG_SWIPE){
		}
		
		
		
		if(_backupedPos){
			transform.localPosition = _sniffOriPosition;
			transform.localScale = _sniffOriScale;
			transform.localScale = new Vector3(1f,1f,1f);
		}
		_sniffType = SNIFF_TYPE_NONE;
	}
	
	
	
	
	private void OnClick()
	{
	}
	
	private void OnHover(bool isOver)
	{
	}
	
	/// <summary>
	/// Compares the press start with the first touch's current point; with no touches it returns
	/// NONE.
	/// </summary>
	public int GetDragDirection(){
		int direction = TOUCH_DIRECTION_NONE;
		if (Input.touchCount > 0) 
		{
			direction = CheckDirection(_touchStartPosition, (Vector3)Input.GetTouch(0).position);
		}
		return direction;
	}
	
	/// <summary>
	/// Called on press and on release. The checks are ordered so that a prop effect is tried first,
	/// and only on press. Then a board-wide destroy, movement, cover or chain blocks the press. The
	/// hammer mode and the engine's click handler can each take the press before it is recorded as
	/// the start of a drag.
	/// </summary>
	private void OnPress(bool press)
	{
		if(press){
			// A prop that takes effect consumes the press even while cubes are being destroyed,
			// because this check comes before that guard.
			if(GamePropsBannerView.GetInstance().InvokePropEffect(_xCo, _yCo, _type, gameObject)){
				return;
			}
		}
		
		if(GameEngine.GetInstance().DestroyingCubes){
			return;
		}
		
		if(_moving){
			return;
		}
		
		if(_covered){
			return;
		}
		
		if(IsChained()){
			return;
		}
		
		// In ChuiMode one press turns this tile into a cross power, ends the mode, plays the
		// hammer sound and spends CHUI_COST_CORNS.
		if(GameEngine.GetInstance().ChuiMode){
			if(press){
				GameEngine.GetInstance().ChuiMode = false;
				ChangeToPowerCube(POWER_DESTROY_CROSS);
				MusicManager.GetInstance().PlaySE (MusicManager.SE_HAMMER, 100, 2);
				UserManager.GetInstance().UseCorns (UserManager.GetInstance().CHUI_COST_CORNS);
			}
			
			return;
		}
		
		// If GameEngine handles the click, for example by completing a selection, no drag is
		// recorded.
		if(GameEngine.GetInstance().NotifyClickCube(_xCo,_yCo, gameObject)){
			return;
		}
		
		// Every touch is scanned; any touch in its Began phase overwrites the start point, and any
		// Ended touch clears the press.
		if (Input.touchCount > 0){
			for ( int i = 0; i < Input.touchCount; ++i ){   
				if ( Input.GetTouch(i).phase == TouchPhase.Began){
					Debug.Log("OnPress  enter");
					_press = true;
					_touchStartPosition = (Vector3)Input.GetTouch(i).position;

				}
				if (Input.GetTouch(i).phase == TouchPhase.Ended){
					Debug.Log("OnRelease  enter");
					_press = false;
				}
			}
		}
	}

	/// <summary>
	/// OnGUI can run several times a frame. Clearing _press after the first report keeps one
	/// release from producing more than one drag.
	/// </summary>
	void OnGUI(){
		if(_press){
			if (Input.touchCount > 0) 
			{
				
				// Only touch 0 is checked for the release, and it is compared with the start saved
				// in OnPress.
				if (Input.GetTouch(0).phase == TouchPhase.Ended) 
				{
					
					int direction =CheckDirection(_touchStartPosition, (Vector3)Input.GetTouch(0).position); 
					if(_pendingDestroy == false){
						GameEngine.GetInstance().NotifyCubeDragged(_xCo,_yCo, direction,gameObject);
					}
					
					
					// _press is cleared even when a pending destroy suppressed the report, so the
					// drag is dropped rather than delivered later.
					_press = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a screen-space drag to one of four directions. Unity's touch y grows upward, so a
	/// positive y means UP.
	/// </summary>
	private int CheckDirection(Vector3 start, Vector3 end) {
		Vector3 dragVector = end - start;
		// Drags shorter than 4 pixels count as no direction: (2, 3) has length about 3.6 and
		// returns NONE.
		if (dragVector.magnitude < 4) {
			return TOUCH_DIRECTION_NONE;
		} else {
			// Ties go vertical: (10, -3) is RIGHT, but (3, 3) is UP.
			if (Mathf.Abs(dragVector.x) > Mathf.Abs(dragVector.y)) {
				if (dragVector.x > 0) {
					return TOUCH_DIRECTION_RIGHT;
				} else {
					return TOUCH_DIRECTION_LEFT;
				}
			} else {
				if (dragVector.y > 0) {
					return TOUCH_DIRECTION_UP;
				} else {
					return TOUCH_DIRECTION_DOWN;
				}
			}
		}
	
	}
	

	/// <summary>
	/// Destroys the tile at once, without the pending-destroy frames, unless a chain on its
	/// background takes the hit.
	/// </summary>
	private void DestroyByChui()
	{
		// The cost is spent before the chain checks, so hitting a chained tile also costs
		// CHUI_COST_CORNS.
		UserManager.GetInstance().UseCorns (UserManager.GetInstance().CHUI_COST_CORNS);
		// A Chain1 background is broken: the overlay is removed, the cell is blanked and
		// GameEngine is told through NotifyCubeNChainedByChui. The tile itself survives.
		if(StageManager.GetInstance().BackgroundBlockChain(_xCo,_yCo)){
			Debug.Log("DestroyByChui   chain1");
			DisableChain();
			StageManager.GetInstance().SetBackgroundBlank(_xCo,_yCo);
			GameEngine.GetInstance().NotifyCubeNChainedByChui(_xCo, _yCo, _type, gameObject);
			MusicManager.GetInstance().PlaySE(16, 100, 2);

			return;
		}
		// A DChain background is weakened to Chain1, and the tile keeps its place.
		if(StageManager.GetInstance().BackgroundBlockDChain(_xCo,_yCo)){
			Debug.Log("DestroyByChui   d chain");
			EnableChain1();
			StageManager.GetInstance().SetBackgroundChain1(_xCo, _yCo);
			MusicManager.GetInstance().PlaySE(16, 100, 2);

			return;
		}
		// Types outside 1 to 8 leave this null, so the position set on the next line needs a
		// listed type.
		GameObject 	destroyEffectObj = null;
		switch (_type) {
			case 1:
				destroyEffectObj = Instantiate (DestroyEffectRed) as GameObject;
				break;
			case 2:
				destroyEffectObj = Instantiate (DestroyEffectPurple) as GameObject;
				break;
			case 3:
				destroyEffectObj = Instantiate (DestroyEffectGreen) as GameObject;
				break;
			case 4:
				destroyEffectObj = Instantiate (DestroyEffectYellow) as GameObject;
				break;
			case 5:
				destroyEffectObj = Instantiate (DestroyEffectBlue) as GameObject;
				break;
			case 6:
				destroyEffectObj = Instantiate (DestroyEffectOri) as GameObject;
				break;
			case 7:
			case 8:
				destroyEffectObj = Instantiate (DestroyEffectOri) as GameObject;
				break;
		}
		destroyEffectObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
		
		// Must run while _type still holds the fruit type, because it compares _type with the
		// gather targets.
		InvokeCubeAttack();
		
		
		SetCubeType(GameEngine.GAME_CUBE_NONE);
		GameEngine.GetInstance().NotifyCubeDestroyed(_xCo,_yCo, gameObject, _xCo, _yCo, true);
		Destroy (gameObject);
		
	}
	
	/// <summary>
	/// Reports with the coordinate captured when the destroy began (_lastCOX, _lastCOY) as the
	/// second pair.
	/// </summary>
	private void NotifyDestroyed(){
		// The type is cleared once the effect has run, so a tile that passed the effect frame
		// does not run it again.
		if(_type != GameEngine.GAME_CUBE_NONE)
			InvokeDestroyEffect();
		GameEngine.GetInstance().NotifyCubeDestroyed(_xCo,_yCo, gameObject, _lastCOX, _lastCOY, true);
		Destroy (gameObject);
		
	}
	
	/// <summary>
	/// Starts the five-frame wait that Update counts before calling GameEngine.CubeAtPosition.
	/// </summary>
	public void NChainedCheckDelay(){
		_pendingNChained = true;
		_pendingNChainedFrameCount = 0;
	}
	
	public void InvokeStrikeEffect(){
		GameObject 	strikeEffectObj = null;
		strikeEffectObj = Instantiate (StrikeEffectPrefab) as GameObject;
		
		strikeEffectObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
	}
	
	/// <summary>
	/// Only a diamond tile acts: it flies a bullet showing "CubeDiamond" toward the banner's
	/// diamond sprite and removes itself at once. Any other type is logged and left alone.
	/// </summary>
	public void DiamondGather(){
		Debug.Log("GameCube  DiamondGather   enter");
		if(_type != StageManager.CUBE_POWER_DIAMOND){
			Debug.Log("GameCube  DiamondGather   type is not 100: type=" + _type);
			return;	
		}
		
		GameObject 	tempGo = Instantiate (GatherBulletPrefab) as GameObject;
		tempGo.transform.parent = transform.parent;
		tempGo.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.01f);
		tempGo.transform.localScale = new Vector3(1f, 1f, 1f);
		GatherBullet bullet;
		UISprite spCube =  tempGo.transform.FindChild("s").GetComponent(typeof(UISprite)) as UISprite;
		spCube.spriteName = "CubeDiamond";
		bullet = tempGo.GetComponent(typeof(GatherBullet)) as GatherBullet;
		bullet.targetTransform = GameTopBannerView.GetInstance()._diamondSprite.transform;
		bullet.cubeType = _type;
		
		// Removes the tile straight away, unlike DestroyMe's frame-counted path.
		GameEngine.GetInstance().NotifyCubeDestroyed(_xCo, _yCo, gameObject, _lastCOX, _lastCOY, true);
		Destroy (gameObject);
	}
	
	/// <summary>
	/// With destroying true it only shows the destroying effect and returns false. Otherwise it
	/// returns true when a chain absorbed the hit, or runs the full destroy visuals and scoring and
	/// returns false. Update uses a true result to cancel the pending destroy.
	/// </summary>
	private bool InvokeDestroyEffect(bool destroying = false) {
		
		GameObject 	destroyEffectObj = null;
		// DestroyMe uses this branch at the start of a destroy; the real effect comes later from
		// Update.
		if (destroying) {
			destroyEffectObj = Instantiate (DestroyingEffectPrefab) as GameObject;
			destroyEffectObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			MusicManager.GetInstance().PlaySE(1, 10, 1);

			return false;
		}
		
		// Chain checks come first, so a chained tile is never scored; Update reads the true result
		// and undoes the pending destroy.
		if(StageManager.GetInstance().BackgroundBlockChain(_xCo,_yCo)){
			Debug.Log("InvokeDestroyEffect   chain1");
			DisableChain();
			StageManager.GetInstance().SetBackgroundBlank(_xCo,_yCo);
			GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
			MusicManager.GetInstance().PlaySE(16, 100, 2);

			return true;
		}
		if(StageManager.GetInstance().BackgroundBlockDChain(_xCo,_yCo)){
			Debug.Log("InvokeDestroyEffect   d chain");
			EnableChain1();
			StageManager.GetInstance().SetBackgroundChain1(_xCo, _yCo);
			MusicManager.GetInstance().PlaySE(16, 100, 2);

			return true;
		}
		
		// Type 0 is treated like type 1 and gets the Red effect.
		switch (_type) {
			case 0:
			case 1:
				destroyEffectObj = Instantiate (DestroyEffectRed) as GameObject;
				break;
			case 2:
				destroyEffectObj = Instantiate (DestroyEffectPurple) as GameObject;
				break;
			case 3:
				destroyEffectObj = Instantiate (DestroyEffectGreen) as GameObject;
				break;
			case 4:
				destroyEffectObj = Instantiate (DestroyEffectYellow) as GameObject;
				break;
			case 5:
				destroyEffectObj = Instantiate (DestroyEffectBlue) as GameObject;
				break;
			case 6:
				destroyEffectObj = Instantiate (DestroyEffectOri) as GameObject;
				break;
			case 7:
			case 8:
				destroyEffectObj = Instantiate (DestroyEffectOri) as GameObject;
				break;
		}

		// The effect goes under the game panel rather than the tile, so it outlives the tile's
		// Destroy.
		destroyEffectObj.transform.parent = GameEngine.GetInstance().GamePanel.transform;
		destroyEffectObj.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 3f);
		
		
		// Order matters: the gather check needs the real type, and clearing the type afterwards
		// tells NotifyDestroyed not to run this effect again.
		InvokeCubeAttack();
		
		SetCubeType(GameEngine.GAME_CUBE_NONE);
		
		// GameEngine gets the coordinate and the effect object while the tile is still on the
		// board.
		GameEngine.GetInstance().NotifyDestroying(_xCo, _yCo, destroyEffectObj);
		
		
		
		//FruitScorePrefab
		destroyEffectObj = Instantiate (FruitScorePrefab) as GameObject;
		// The score popup is placed under the tile's grandparent so it stays after the tile is
		// gone, and the same amount goes into GameView's score.
		destroyEffectObj.transform.parent = transform.parent.parent;
		destroyEffectObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1f);
		destroyEffectObj.transform.localScale = new Vector3(24f, 24f, 1f);
		UILabel scoreLabel = destroyEffectObj.GetComponent(typeof(UILabel)) as UILabel;
		scoreLabel.text = _fruitScore.ToString();
		GameView.GetInstance().AddScore(_fruitScore);
		
		return false;
	}
	
	/// <summary>
	/// Only in the six gather stage modes does it act. For each of the three gather slots whose
	/// type matches this tile, and while the stage is not yet won, it sends a bullet showing this
	/// fruit toward that slot's banner icon.
	/// </summary>
	private void InvokeCubeAttack(){
		if(StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_GATHER &&
			StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_GATHER_MUSHROOM &&
			StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_MUD_GATHER &&
			StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER &&
			StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_MUD_SCORE_GATHER &&
			StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_SCORE_GATHER){
			return;
		}
		GameObject 	tempGo = null;
		// The three checks are separate ifs, so a type listed in two slots would send two bullets.
		if( _type == GameEngine.GetInstance().GetGatherType(1) && !StageManager.GetInstance().CheckVictory()){
			tempGo = Instantiate (GatherBulletPrefab) as GameObject;
			tempGo.transform.parent = transform.parent;
			tempGo.transform.position = transform.position; 
			tempGo.transform.localScale = new Vector3(1f, 1f, 1f);
			UISprite spCube =  tempGo.transform.FindChild("s").GetComponent(typeof(UISprite)) as UISprite;
			// Sprite names follow "Cube" plus the type number: type 3 shows "Cube3".
			spCube.spriteName = "Cube" + _type.ToString();
			GatherBullet bullet = tempGo.GetComponent(typeof(GatherBullet)) as GatherBullet;
			bullet.targetTransform = GameTopBannerView.GetInstance()._gatherFruit1.transform;
			bullet.cubeType = _type;
		}
		if( _type == GameEngine.GetInstance().GetGatherType(2) && !StageManager.GetInstance().CheckVictory()){
			tempGo = Instantiate (GatherBulletPrefab) as GameObject;
			tempGo.transform.parent = transform.parent;
			tempGo.transform.position = transform.position; 
			tempGo.transform.localScale = new Vector3(1f, 1f, 1f);
			UISprite spCube =  tempGo.transform.FindChild("s").GetComponent(typeof(UISprite)) as UISprite;
			spCube.spriteName = "Cube" + _type.ToString();
			GatherBullet bullet = tempGo.GetComponent(typeof(GatherBullet)) as GatherBullet;
			bullet.targetTransform = GameTopBannerView.GetInstance()._gatherFruit2.transform;
			bullet.cubeType = _type;
		}
		if( _type == GameEngine.GetInstance().GetGatherType(3) && !StageManager.GetInstance().CheckVictory()){
			tempGo = Instantiate (GatherBulletPrefab) as GameObject;
			tempGo.transform.parent = transform.parent;
			tempGo.transform.position = transform.position; 
			tempGo.transform.localScale = new Vector3(1f, 1f, 1f);
			UISprite spCube =  tempGo.transform.FindChild("s").GetComponent(typeof(UISprite)) as UISprite;
			spCube.spriteName = "Cube" + _type.ToString();
			GatherBullet bullet = tempGo.GetComponent(typeof(GatherBullet)) as GatherBullet;
			bullet.targetTransform = GameTopBannerView.GetInstance()._gatherFruit3.transform;
			bullet.cubeType = _type;
		}
	}
	
	
	/// <summary>
	/// Starts a move toward the current coordinate with the base speed factor, the same as
	/// StartMove with no extra speed.
	/// </summary>
	public void SetOrignalPosition(Vector3 v) {
		_moving = true;
		_speedFactor = SPEED_FACTOR_STEP;
	}
	
	/// <summary>
	/// Finds the first free cell at or below x in row y. It steps x down past walls, wall2,
	/// mushrooms, chained tiles and cells another tile is already heading for. For example, with x
	/// = 5 and cells 5 and 4 blocked, the tile takes 3.
	/// </summary>
	public void SetGameCoordinateEx(int x, int y){
		int targetX = x;
		while(StageManager.GetInstance().BackgroundBlockWall(targetX, y) ||
			StageManager.GetInstance().BackgroundBlockWall2(targetX, y) ||
			StageManager.GetInstance().BackgroundBlockMushroom(targetX, y) ||
			GameEngine.GetInstance().IsChainedCube(targetX,y) ||
			GameEngine.GetInstance().HaveCubeWithTarget(targetX,y)
			){
			targetX--;
			Debug.Log("SetGameCoordinateEx  jump a cube");
			if(targetX < 0){
				break;
			}
		}
		// If the scan passed 0 there is no free cell, and the requested x is used unchanged.
		if(targetX >= 0){
			_xCo = targetX;
			_yCo = y;
		}else{
			_xCo = x;
			_yCo = y;
		}
		
	}
	
	public void SetGameCoordinate(int x, int y) {
		_xCo = x;
		_yCo = y;
	}
	
	/// <summary>
	/// The sniff stops first so its saved transform is not restored later over the move. fast
	/// scales only the starting factor: 2 gives 2.16.
	/// </summary>
	public void StartMove(float fast = 1f) {
		StopSniff();
		_moving = true;
		_speedFactor = SPEED_FACTOR_STEP * fast;
	}
	
	/// <summary>
	/// GameEngine is told which cell is being vacated through the previous arrival coordinate,
	/// which is -1 before any arrival.
	/// </summary>
	public void StartFall() {
		_moving = true;
		_falling = true;
		_speedFactor = SPEED_FACTOR_STEP;
		GameEngine.GetInstance().NotifyFalling(_prevCOX, _prevCOY, gameObject);
	}
	
	/// <summary>
	/// Step length for one read this frame: base speed times factor times frame time, a tenth of
	/// that while clearing. Each read also grows the factor by 1.08. For example, 600 times 1.08
	/// times 0.016 is about 10.4 units.
	/// </summary>
	public float MoveSpeed {
		get {
			float speed;
			if(_fallingClear){
				speed = _moveSpeed * _speedFactor * Time.deltaTime/10;
			}else{
				speed = _moveSpeed * _speedFactor * Time.deltaTime;
			}
			
			_speedFactor *= SPEED_FACTOR_STEP;
			
			return speed;
		}
	}
	
	/// <summary>
	/// Schedules a fall of at least n rows. The target starts n rows lower and skips downward past
	/// blocked cells, as in SetGameCoordinateEx. If no free cell is found, the tile keeps its
	/// coordinate but still goes through the fall schedule.
	/// </summary>
	public void FallNLevel(int n)
	{
		_moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
		int targetX = _xCo - n;
		while(StageManager.GetInstance().BackgroundBlockWall(targetX, _yCo)||
			StageManager.GetInstance().BackgroundBlockWall2(targetX, _yCo) ||
			StageManager.GetInstance().BackgroundBlockMushroom(targetX, _yCo) ||
			GameEngine.GetInstance().IsChainedCube(targetX,_yCo) ||
			GameEngine.GetInstance().HaveCubeWithTarget(targetX,_yCo)
			){
			targetX--;
			if(targetX < 0){
				break;
			}
		}
		// When the scan runs below row 0, _xCo stays unchanged.
		if(targetX >= 0){
			_xCo = targetX;
		}else{
			
		}
		
		_pendingFall = true;
		_pendingFallFrameCount = 0;
		
		StopSniff();
	}
	
	/// <summary>
	/// Targets the next lower row with no obstacle check. The move itself starts three frames later
	/// from Update.
	/// </summary>
	public void FallOneLevel()
	{
		_moveSpeed = GameEngine.GetInstance().GetCubeFallSpeed();
		_xCo --;
		_pendingFall = true;
		_pendingFallFrameCount = 0;
		
		StopSniff();
	}
		
	public int GetCubeType() {
		return _type;
	}
	
	/// <summary>
	/// Sets the base skin for types 1 to 8 and the diamond; any other value, including none, keeps
	/// the current sprite. The power flags are then checked in turn (bomb, column, cross, row, then
	/// super), and each matching one overwrites the skin, so the last one set wins.
	/// </summary>
	public void SetCubeType(int type) {
		_type = type;
		
		GameObject backgroundObj = transform.FindChild("Background").gameObject;
		UIImageButton button = gameObject.GetComponent (typeof(UIImageButton)) as UIImageButton;
		UISprite sp = backgroundObj.GetComponent(typeof(UISprite)) as UISprite;
		switch (_type) {
			case 1:
				button.normalSprite = "Cube1";
				button.hoverSprite = "Cube1";
				button.pressedSprite = "Cube1";
				sp.spriteName = "Cube1";
				
				break;
			case 2:
				button.normalSprite = "Cube2";
				button.hoverSprite = "Cube2";
				button.pressedSprite = "Cube2";
				sp.spriteName = "Cube2";
				
				break;
			case 3:
				button.normalSprite = "Cube3";
				button.hoverSprite = "Cube3";
				button.pressedSprite = "Cube3";
				sp.spriteName = "Cube3";
				
				break;
			case 4:
				button.normalSprite = "Cube4";
				button.hoverSprite = "Cube4";
				button.pressedSprite = "Cube4";
				sp.spriteName = "Cube4";
				
				break;
			case 5:
				button.normalSprite = "Cube5";
				button.hoverSprite = "Cube5";
				button.pressedSprite = "Cube5";
				sp.spriteName = "Cube5";
				
				break;
			case 6:
				button.normalSprite = "Cube6";
				button.hoverSprite = "Cube6";
				button.pressedSprite = "Cube6";
				sp.spriteName = "Cube6";
				
				break;
			case 7:
				button.normalSprite = "Cube7";
				button.hoverSprite = "Cube7";
				button.pressedSprite = "Cube7";
				sp.spriteName = "Cube7";
				
				
				break;
			case 8:
				button.normalSprite = "Jewel8";
				button.hoverSprite = "Jewel8";
				button.pressedSprite = "Jewel8";
				sp.spriteName = "Jewel8";
				
				break;
			case StageManager.CUBE_POWER_DIAMOND:
				button.normalSprite = "CubeDiamond";
				button.hoverSprite = "CubeDiamond";
				button.pressedSprite = "CubeDiamond";
				sp.spriteName = "CubeDiamond";
				
				break;
			default:
				break;
			
		}
		// Power skins exist only for types 1 to 7; a power tile of type 8 keeps the "Jewel8" skin.
		if(_powerBomb){
			switch (_type) {
			case 1:
				button.normalSprite = "bombGreen";
				button.hoverSprite = "bombGreen";
				button.pressedSprite = "bombGreen";
				sp.spriteName = "bombGreen";
				
				break;
			case 2:
				button.normalSprite = "bombRed";
				button.hoverSprite = "bombRed";
				button.pressedSprite = "bombRed";
				sp.spriteName = "bombRed";
				
				break;
			case 3:
				button.normalSprite = "bombBlue";
				button.hoverSprite = "bombBlue";
				button.pressedSprite = "bombBlue";
				sp.spriteName = "bombBlue";
				
				break;
			case 4:
				button.normalSprite = "bombPurple";
				button.hoverSprite = "bombPurple";
				button.pressedSprite = "bombPurple";
				sp.spriteName = "bombPurple";
				
				break;
			case 5:
				button.normalSprite = "bombYellow";
				button.hoverSprite = "bombYellow";
				button.pressedSprite = "bombYellow";
				sp.spriteName = "bombYellow";
				
				break;
			case 6:
				button.normalSprite = "bombOrig";
				button.hoverSprite = "bombOrig";
				button.pressedSprite = "bombOrig";
				sp.spriteName = "bombOrig";
				
				break;
			case 7:
				button.normalSprite = "bombWhite";
				button.hoverSprite = "bombWhite";
				button.pressedSprite = "bombWhite";
				sp.spriteName = "bombWhite";
				
				
				break;
			default:
				break;
			}
		}
		// Column and row powers share the "bombRow" sprites; ChangeToPowerCube rotates a column
		// tile 90 degrees to tell them apart.
		if(_powerDestroyColum){
			switch (_type) {
			case 1:
				button.normalSprite = "bombRowGreen";
				button.hoverSprite = "bombRowGreen";
				button.pressedSprite = "bombRowGreen";
				sp.spriteName = "bombRowGreen";
				
				break;
			case 2:
				button.normalSprite = "bombRowRed";
				button.hoverSprite = "bombRowRed";
				button.pressedSprite = "bombRowRed";
				sp.spriteName = "bombRowRed";
				
				break;
			case 3:
				button.normalSprite = "bombRowBlue";
				button.hoverSprite = "bombRowBlue";
				button.pressedSprite = "bombRowBlue";
				sp.spriteName = "bombRowBlue";
				
				break;
			case 4:
				button.normalSprite = "bombRowPurple";
				button.hoverSprite = "bombRowPurple";
				button.pressedSprite = "bombRowPurple";
				sp.spriteName = "bombRowPurple";
				
				break;
			case 5:
				button.normalSprite = "bombRowYellow";
				button.hoverSprite = "bombRowYellow";
				button.pressedSprite = "bombRowYellow";
				sp.spriteName = "bombRowYellow";
				
				break;
			case 6:
				button.normalSprite = "bombRowOrig";
				button.hoverSprite = "bombRowOrig";
				button.pressedSprite = "bombRowOrig";
				sp.spriteName = "bombRowOrig";
				
				break;
			case 7:
				button.normalSprite = "bombRowWhite";
				button.hoverSprite = "bombRowWhite";
				button.pressedSprite = "bombRowWhite";
				sp.spriteName = "bombRowWhite";
				
				
				break;
			default:
				break;
			}
		}
		if(_powerDestroyCross){
			switch (_type) {
			case 1:
				button.normalSprite = "bombCrossGreen";
				button.hoverSprite = "bombCrossGreen";
				button.pressedSprite = "bombCrossGreen";
				sp.spriteName = "bombCrossGreen";
				
				break;
			case 2:
				button.normalSprite = "bombCrossRed";
				button.hoverSprite = "bombCrossRed";
				button.pressedSprite = "bombCrossRed";
				sp.spriteName = "bombCrossRed";
				
				break;
			case 3:
				button.normalSprite = "bombCrossBlue";
				button.hoverSprite = "bombCrossBlue";
				button.pressedSprite = "bombCrossBlue";
				sp.spriteName = "bombCrossBlue";
				
				break;
			case 4:
				button.normalSprite = "bombCrossPurple";
				button.hoverSprite = "bombCrossPurple";
				button.pressedSprite = "bombCrossPurple";
				sp.spriteName = "bombCrossPurple";
				
				break;
			case 5:
				button.normalSprite = "bombCrossYellow";
				button.hoverSprite = "bombCrossYellow";
				button.pressedSprite = "bombCrossYellow";
				sp.spriteName = "bombCrossYellow";
				
				break;
			case 6:
				button.normalSprite = "bombCrossOrig";
				button.hoverSprite = "bombCrossOrig";
				button.pressedSprite = "bombCrossOrig";
				sp.spriteName = "bombCrossOrig";
				
				break;
			case 7:
				button.normalSprite = "bombCrossWhite";
				button.hoverSprite = "bombCrossWhite";
				button.pressedSprite = "bombCrossWhite";
				sp.spriteName = "bombCrossWhite";
				
				
				break;
			default:
				break;
			}
		}
		if(_powerDestroyRow){
			switch (_type) {
			case 1:
				button.normalSprite = "bombRowGreen";
				button.hoverSprite = "bombRowGreen";
				button.pressedSprite = "bombRowGreen";
				sp.spriteName = "bombRowGreen";
				
				break;
			case 2:
				button.normalSprite = "bombRowRed";
				button.hoverSprite = "bombRowRed";
				button.pressedSprite = "bombRowRed";
				sp.spriteName = "bombRowRed";
				
				break;
			case 3:
				button.normalSprite = "bombRowBlue";
				button.hoverSprite = "bombRowBlue";
				button.pressedSprite = "bombRowBlue";
				sp.spriteName = "bombRowBlue";
				
				break;
			case 4:
				button.normalSprite = "bombRowPurple";
				button.hoverSprite = "bombRowPurple";
				button.pressedSprite = "bombRowPurple";
				sp.spriteName = "bombRowPurple";
				
				break;
			case 5:
				button.normalSprite = "bombRowYellow";
				button.hoverSprite = "bombRowYellow";
				button.pressedSprite = "bombRowYellow";
				sp.spriteName = "bombRowYellow";
				
				break;
			case 6:
				button.normalSprite = "bombRowOrig";
				button.hoverSprite = "bombRowOrig";
				button.pressedSprite = "bombRowOrig";
				sp.spriteName = "bombRowOrig";
				
				break;
			case 7:
				button.normalSprite = "bombRowWhite";
				button.hoverSprite = "bombRowWhite";
				button.pressedSprite = "bombRowWhite";
				sp.spriteName = "bombRowWhite";
				
				
				break;
			default:
				break;
			}
		}
		// The super power ignores the type and always shows "bombSuper", and it is checked last,
		// so it overrides every other skin.
		if(_powerDestroyThisType){
			button.normalSprite = "bombSuper";
			button.hoverSprite = "bombSuper";
			button.pressedSprite = "bombSuper";
			sp.spriteName = "bombSuper";
		}
	}
	
	/// <summary>
	/// The chain level is stored only as the sprite name on the "Chain" child. IsChain1, IsChain2
	/// and IsChained read it back, so these names must match exactly.
	/// </summary>
	public void EnableChain1() {
		UISprite sprite;
		if(transform.FindChild("Chain") == null){
			GameObject chainObj = Instantiate(FruitChainPrefab) as GameObject;
			chainObj.transform.parent = transform;
			chainObj.transform.localPosition = new Vector3(0,0,0);
			chainObj.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
			chainObj.name = "Chain";
			sprite = chainObj.GetComponent(typeof(UISprite)) as UISprite;
		}else{
			sprite = transform.FindChild("Chain").GetComponent(typeof(UISprite)) as UISprite;
		}
		sprite.spriteName = "Chain1";
	}

	public void EnableChain2() {
		UISprite sprite;
		if(transform.FindChild("Chain") == null){
			GameObject chainObj = Instantiate(FruitChainPrefab) as GameObject;
			chainObj.transform.parent = transform;
			chainObj.transform.localPosition = new Vector3(0,0,0);
			chainObj.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
			chainObj.name = "Chain";
			sprite = chainObj.GetComponent(typeof(UISprite)) as UISprite;
		}else{
			sprite = transform.FindChild("Chain").GetComponent(typeof(UISprite)) as UISprite;
		}
		
		sprite.spriteName = "Chain2";
	}
	
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so IsChained and FindChild("Chain")
	/// still see the chain for the rest of this frame.
	/// </summary>
	public void DisableChain() {
		if(transform.FindChild("Chain") == null){
			return;
		}
		GameObject chainObj = transform.FindChild("Chain").gameObject;
		
		Destroy(chainObj);
		
	}
	
	/// <summary>
	/// A missing chain child, or any sprite name other than "Chain1", gives false.
	/// </summary>
	public bool IsChain1() {
		if(transform.FindChild("Chain") == null){
			return false;
		}
		UISprite sprite;
		GameObject chainObj = transform.FindChild("Chain").gameObject;
		sprite = chainObj.GetComponent(typeof(UISprite)) as UISprite;
		if (sprite.spriteName.Equals("Chain1")) {
			return true;
		} else if (sprite.spriteName.Equals("Chain2")) {
			return false;
		}
		return false;
	}
	
	public bool IsChain2() {
		if(transform.FindChild("Chain") == null){
			return false;
		}
		UISprite sprite;
		GameObject chainObj = transform.FindChild("Chain").gameObject;
		sprite = chainObj.GetComponent(typeof(UISprite)) as UISprite;
		if (sprite.spriteName.Equals("Chain1")) {
			return false;
		} else if (sprite.spriteName.Equals("Chain2")) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True only for the two known chain sprite names.
	/// </summary>
	public bool IsChained() {
		if(transform.FindChild("Chain") == null){
			return false;
		}
		UISprite sprite;
		GameObject chainObj = transform.FindChild("Chain").gameObject;
		
		sprite = chainObj.GetComponent(typeof(UISprite)) as UISprite;
		if (sprite.spriteName.Equals("Chain1")) {
			return true;
		} else if (sprite.spriteName.Equals("Chain2")) {
			return true;
		}
		return false;
	}
	
	 /// <summary>
	 /// Removes the tile without telling GameEngine or running effects.
	 /// </summary>
	 public void DestroyMeIm() {
		if (gameObject != null) {
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Only clears _trappedFill; no other member of this class reads that flag.
	/// </summary>
	public void TrappedRefill(){
		_trappedFill = false;
	}
	
	#region Power

	
	/// <summary>
	/// Destroys the tile as a power would, or, when it is trapped, counts one hit on the egg. Each
	/// hit adds one credit and plays the trapped effect. Reaching the target frees the tile and
	/// adds a rescue to the stage count.
	/// </summary>
	public void DestroyMeByPower() {
		// Fruit types 1-8 pass, and type 100 (diamond) is never destroyed by a power.
		if(_type < 10){
			DestroyMeByPowerEx();
			// DestroyMeByPowerEx returns early for a trapped tile, so this hit is counted only as
			// credit.
			if(Trapped){
				Debug.Log("GameCube   trapped fruit  destroyed by power");
				TrappedCredit++;
				Debug.Log("GameCube   trapped fruit  TrappedCredit=" + TrappedCredit);
				// The TrappedCredit setter may already have called Destroy, but Unity defers it to
				// the end of the frame, so these lines still run on this tile.
				if(TrappedCredit >= TargetTrappedCredit){
					Trapped = false;
					StageManager.GetInstance().RescueNum ++;
					GameTopBannerView.GetInstance().UpdateTargetObj();
				Debug.Log("GameCube   trapped fruit  Trapped=" + false);  
				}
				
				// Each hit on a trapped tile plays the trapped effect as a child, just in front of
				// the tile (z -1).
				GameObject obj = Instantiate (TrappedEffectPrefab) as GameObject;
				obj.transform.parent = transform;
				obj.transform.localPosition = new Vector3 (0f, 0f, -1f);
				obj.transform.localScale = new Vector3 (1f, 1f, 1f);
				
			}
		}
	}

	
	/// <summary>
	/// Power version of DestroyMe. A chain is checked only when the tile is not already being
	/// destroyed. There is no delay merging, and its powers fire immediately.
	/// </summary>
	private void DestroyMeByPowerEx() {
		StopSniff();
		if(Trapped){
			return;
		}
		
		// A Chain1 tile loses its chain and deselects, and GameEngine is told through
		// NotifyCubeNChained; the tile survives.
		if(IsChain1()	 && !_pendingDestroy){
			DisableChain();
			StageManager.GetInstance().SetBackgroundBlank(_xCo,_yCo);
			SetSelectedType(SELECTED_NONE);
			Selected = false;
			GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
			MusicManager.GetInstance().PlaySE(16, 100, 2);

			return;
		}
		
		if(IsChain2()	 && !_pendingDestroy){
			EnableChain1();
			SetSelectedType(SELECTED_NONE);
			Selected = false;
			StageManager.GetInstance().SetBackgroundChain1(_xCo,_yCo);
			MusicManager.GetInstance().PlaySE(16, 100, 2);
			return;
		}
		
		// Records the destroy coordinate and the restore position before the counter starts, as
		// DestroyMe does.
		_moving = false;
		_lastCOX = _xCo;
		_lastCOY = _yCo;
		_pendingDestroy = true;
		lastPosition = transform.localPosition;
		// Starting at 13 skips the frame-12 effect when there is no delay, so NotifyDestroyed runs
		// the effect itself on frame 20.
		_pendingDestroyFrameCount = PENDING_DESTROY_FRAME_COUNT + 1;
		InvokePower();
		
	}
	#endregion
	
	
	/// <summary>
	/// Starts the frame-counted destroy. Trapped tiles ignore it, and chained tiles lose one chain
	/// level instead. Otherwise the tile shows the destroying effect, fires its powers at once, and
	/// is removed by Update after 20 frames plus delayFrames.
	/// </summary>
	public void DestroyMe(int delayFrames = 0) {
		StopSniff();

		// A repeated call only raises the delay: pending with 2, a call with 5 makes it 5, while a
		// call with 1 leaves it at 2.
		if (_pendingDestroy) {
			if (delayFrames > _delayFrames) {
				_delayFrames = delayFrames;
			}
			return;
		}


		// Trapped tiles are handled by DestroyMeByPower through credit, not here.
		if(Trapped){
			return;
		}
		
		if(IsChain1()){
			DisableChain();
			StageManager.GetInstance().SetBackgroundBlank(_xCo,_yCo);
			SetSelectedType(SELECTED_NONE);
			Selected = false;
			GameEngine.GetInstance().NotifyCubeNChained(_xCo, _yCo, _type, gameObject);
			MusicManager.GetInstance().PlaySE(16, 100, 2);
			return;
		}
		if(IsChain2()){
			EnableChain1();
			SetSelectedType(SELECTED_NONE);
			Selected = false;
			StageManager.GetInstance().SetBackgroundChain1(_xCo,_yCo);
			MusicManager.GetInstance().PlaySE(16, 100, 2);
			return;
		}
		
		// _delayFrames is set before the flag, so Update's first check already uses the new delay.
		_delayFrames = delayFrames;
		_moving = false;
		_lastCOX = _xCo;
		_lastCOY = _yCo;
		_pendingDestroy = true;
		lastPosition = transform.localPosition;
		// The counter starts at 0, so Update fires the effect on frame 12 plus delay and the
		// removal on frame 20 plus delay.
		_pendingDestroyFrameCount = 0;
		// Only the preview effect plays now; the scoring effect comes from Update.
		InvokeDestroyEffect(true);
		InvokePower();
	}
	
	/// <summary>
	/// Sends the tile down toward y -400 at a tenth of the speed; on arrival it does not report its
	/// position.
	/// </summary>
	public void FallClear(){
		_fallingClear = true;
		_moving = true;
	}
	
	public int GetCOX() {
		return _xCo;
	}

	public int GetCOY() {
		return _yCo;
	}

	public bool IsMoving() {
		return _moving;
	}

	public bool IsDestroying() {
		return _pendingDestroy;
	}
	
	/// <summary>
	/// Includes the three-frame wait before the fall actually starts.
	/// </summary>
	public bool IsFalling() {
		return _falling || _pendingFall;
	}
	
	public int GetPrevX() {
		return _prevCOX;
	}

	public int GetPrevY() {
		return _prevCOY;
	}
	
	public bool PowerDestroyThisType{
		get{
			return _powerDestroyThisType;
		}
		set{
			_powerDestroyThisType = value;
		}
	}
	
	public bool PowerDestroyCross{
		get{
			return _powerDestroyCross;
		}
		set{
			_powerDestroyCross = value;
		}
	}
	
	public bool PowerDestroyColum{
		get{
			return _powerDestroyColum;
		}
		set{
			_powerDestroyColum = value;
		}
	}
	
	public bool PowerDestroyRow{
		get{
			return _powerDestroyRow;
		}
		set{
			_powerDestroyRow = value;
		}
	}
	
	public bool PowerBomb{
		get{
			return _powerBomb;
		}
		set{
			_powerBomb = value;
		}
	}

	/// <summary>
	/// Fires each set power at the coordinate captured when the destroy began, in the order bomb,
	/// column, cross, row, super. Each flag is cleared before its engine call, so if the engine's
	/// handling comes back to this tile, that power does not fire again.
	/// </summary>
	public void InvokePower(){
		if(_powerBomb){
			_powerBomb = false;
			GameEngine.GetInstance().InvokePowerGemEx(_lastCOX,_lastCOY, POWER_BOMB, -1);
		}
		if(_powerDestroyColum){
			_powerDestroyColum = false;
			GameEngine.GetInstance().InvokePowerGemEx(_lastCOX,_lastCOY, POWER_DESTROY_COLUM, -1);
		}
		if(_powerDestroyCross){
			_powerDestroyCross = false;
			GameEngine.GetInstance().InvokePowerGemEx(_lastCOX,_lastCOY, POWER_DESTROY_CROSS, -1);
		}
		if(_powerDestroyRow){
			_powerDestroyRow = false;
			GameEngine.GetInstance().InvokePowerGemEx(_lastCOX,_lastCOY, POWER_DESTROY_ROW, -1);
		}
		
		if(_powerDestroyThisType){
			_powerDestroyThisType = false;
			GameEngine.GetInstance().InvokePowerGemEx(_lastCOX,_lastCOY, POWER_DESTROY_THIS_TYPE, -1);
		}
	}
	
	/// <summary>
	/// True when any of the five power flags is set.
	/// </summary>
	public bool IsPowerCube(){
		return _powerDestroyColum || _powerDestroyCross || _powerDestroyRow || _powerBomb || _powerDestroyThisType;
	}
	
	public bool IsPowerSuperBomb(){
		return _powerDestroyThisType;
	}
	
	
	/// <summary>
	/// Adds a PowerPrefab child, cancels a pending destroy, swaps the skin to the power sprite for
	/// types 1 to 7, and sets the matching flag. Tiles of other types keep their skin but still get
	/// the flag.
	/// </summary>
	public void ChangeToPowerCube(int type){
		GameObject powerObj = Instantiate(PowerPrefab) as GameObject;
		powerObj.transform.parent = transform;
		powerObj.transform.localPosition = new Vector3(0,0,0);
		// Only the flag is cleared; the counter keeps its value until the next DestroyMe resets
		// it.
		if(_pendingDestroy){
			Debug.Log("ChangeToPowerCube  reset _pendingDestroy");
			_pendingDestroy = false;
		}
		
		GameObject backgroundObj = transform.FindChild("Background").gameObject;
		UIImageButton button = gameObject.GetComponent (typeof(UIImageButton)) as UIImageButton;
		UISprite sp = backgroundObj.GetComponent(typeof(UISprite)) as UISprite;
		switch(type){
			case POWER_BOMB:
				switch (_type) {
				case 1:
					button.normalSprite = "bombGreen";
					button.hoverSprite = "bombGreen";
					button.pressedSprite = "bombGreen";
					sp.spriteName = "bombGreen";
				
					break;
				case 2:
					button.normalSprite = "bombRed";
					button.hoverSprite = "bombRed";
					button.pressedSprite = "bombRed";
					sp.spriteName = "bombRed";
				
					break;
				case 3:
					button.normalSprite = "bombBlue";
					button.hoverSprite = "bombBlue";
					button.pressedSprite = "bombBlue";
					sp.spriteName = "bombBlue";
				
					break;
				case 4:
					button.normalSprite = "bombPurple";
					button.hoverSprite = "bombPurple";
					button.pressedSprite = "bombPurple";
					sp.spriteName = "bombPurple";
				
					break;
				case 5:
					button.normalSprite = "bombYellow";
					button.hoverSprite = "bombYellow";
					button.pressedSprite = "bombYellow";
					sp.spriteName = "bombYellow";
				
					break;
				case 6:
					button.normalSprite = "bombOrig";
					button.hoverSprite = "bombOrig";
					button.pressedSprite = "bombOrig";
					sp.spriteName = "bombOrig";
				
					break;
				case 7:
					button.normalSprite = "bombWhite";
					button.hoverSprite = "bombWhite";
					button.pressedSprite = "bombWhite";
					sp.spriteName = "bombWhite";
				
				
					break;
				}
			
				_powerBomb = true;
				break;
			case POWER_DESTROY_ROW:
				switch (_type) {
				case 1:
					button.normalSprite = "bombRowGreen";
					button.hoverSprite = "bombRowGreen";
					button.pressedSprite = "bombRowGreen";
					sp.spriteName = "bombRowGreen";
				
					break;
				case 2:
					button.normalSprite = "bombRowRed";
					button.hoverSprite = "bombRowRed";
					button.pressedSprite = "bombRowRed";
					sp.spriteName = "bombRowRed";
				
					break;
				case 3:
					button.normalSprite = "bombRowBlue";
					button.hoverSprite = "bombRowBlue";
					button.pressedSprite = "bombRowBlue";
					sp.spriteName = "bombRowBlue";
				
					break;
				case 4:
					button.normalSprite = "bombRowPurple";
					button.hoverSprite = "bombRowPurple";
					button.pressedSprite = "bombRowPurple";
					sp.spriteName = "bombRowPurple";
				
					break;
				case 5:
					button.normalSprite = "bombRowYellow";
					button.hoverSprite = "bombRowYellow";
					button.pressedSprite = "bombRowYellow";
					sp.spriteName = "bombRowYellow";
				
					break;
				case 6:
					button.normalSprite = "bombRowOrig";
					button.hoverSprite = "bombRowOrig";
					button.pressedSprite = "bombRowOrig";
					sp.spriteName = "bombRowOrig";
				
					break;
				case 7:
					button.normalSprite = "bombRowWhite";
					button.hoverSprite = "bombRowWhite";
					button.pressedSprite = "bombRowWhite";
					sp.spriteName = "bombRowWhite";
				
				
					break;
				}
				_powerDestroyRow = true;
				break;
			case POWER_DESTROY_COLUM:
				// A tile that is already a column power returns here, after the power child above
				// has been added, and is not rotated again.
				if(_powerDestroyColum){
					return;
				}
				switch (_type) {
				case 1:
					button.normalSprite = "bombRowGreen";
					button.hoverSprite = "bombRowGreen";
					button.pressedSprite = "bombRowGreen";
					sp.spriteName = "bombRowGreen";
				
					break;
				case 2:
					button.normalSprite = "bombRowRed";
					button.hoverSprite = "bombRowRed";
					button.pressedSprite = "bombRowRed";
					sp.spriteName = "bombRowRed";
				
					break;
				case 3:
					button.normalSprite = "bombRowBlue";
					button.hoverSprite = "bombRowBlue";
					button.pressedSprite = "bombRowBlue";
					sp.spriteName = "bombRowBlue";
				
					break;
				case 4:
					button.normalSprite = "bombRowPurple";
					button.hoverSprite = "bombRowPurple";
					button.pressedSprite = "bombRowPurple";
					sp.spriteName = "bombRowPurple";
				
					break;
				case 5:
					button.normalSprite = "bombRowYellow";
					button.hoverSprite = "bombRowYellow";
					button.pressedSprite = "bombRowYellow";
					sp.spriteName = "bombRowYellow";
				
					break;
				case 6:
					button.normalSprite = "bombRowOrig";
					button.hoverSprite = "bombRowOrig";
					button.pressedSprite = "bombRowOrig";
					sp.spriteName = "bombRowOrig";
				
					break;
				case 7:
					button.normalSprite = "bombRowWhite";
					button.hoverSprite = "bombRowWhite";
					button.pressedSprite = "bombRowWhite";
					sp.spriteName = "bombRowWhite";
				
				
					break;
				}
				// A 90-degree turn makes the shared row sprite read as a column bomb.
				transform.Rotate(new Vector3(0,0,1f),90f);
				_powerDestroyColum = true;
				break;
			case POWER_DESTROY_CROSS:
				switch (_type) {
				case 1:
					button.normalSprite = "bombCrossGreen";
					button.hoverSprite = "bombCrossGreen";
					button.pressedSprite = "bombCrossGreen";
					sp.spriteName = "bombCrossGreen";
				
					break;
				case 2:
					button.normalSprite = "bombCrossRed";
					button.hoverSprite = "bombCrossRed";
					button.pressedSprite = "bombCrossRed";
					sp.spriteName = "bombCrossRed";
				
					break;
				case 3:
					button.normalSprite = "bombCrossBlue";
					button.hoverSprite = "bombCrossBlue";
					button.pressedSprite = "bombCrossBlue";
					sp.spriteName = "bombCrossBlue";
				
					break;
				case 4:
					button.normalSprite = "bombCrossPurple";
					button.hoverSprite = "bombCrossPurple";
					button.pressedSprite = "bombCrossPurple";
					sp.spriteName = "bombCrossPurple";
				
					break;
				case 5:
					button.normalSprite = "bombCrossYellow";
					button.hoverSprite = "bombCrossYellow";
					button.pressedSprite = "bombCrossYellow";
					sp.spriteName = "bombCrossYellow";
				
					break;
				case 6:
					button.normalSprite = "bombCrossOrig";
					button.hoverSprite = "bombCrossOrig";
					button.pressedSprite = "bombCrossOrig";
					sp.spriteName = "bombCrossOrig";
				
					break;
				case 7:
					button.normalSprite = "bombCrossWhite";
					button.hoverSprite = "bombCrossWhite";
					button.pressedSprite = "bombCrossWhite";
					sp.spriteName = "bombCrossWhite";
				
				
					break;
				}
				_powerDestroyCross = true;
				break;
			case POWER_DESTROY_THIS_TYPE:
				button.normalSprite = "bombSuper";
				button.hoverSprite = "bombSuper";
				button.pressedSprite = "bombSuper";
				sp.spriteName = "bombSuper";
			
				_powerDestroyThisType = true;
				
				break;
		}
	}
}
