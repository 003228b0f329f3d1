/*
 * Runs a match-three board in Unity. The board is a grid of row by colum cells with row 0 at the
 * bottom. Two parallel arrays hold it: _data for cube types and _cubeData for the cube objects.
 * The allCubes list holds every live cube and is searched by each cube's own target coordinate.
 * Update works in a fixed priority each frame: view-window slide, drag-line destruction,
 * end-of-stage splash, pending lose or victory animations, pause, then the time limit, idle hint,
 * board fill and queued births. Swipes enter through NotifyCubeDragged and Switch, and arriving
 * cubes report through CubeAtPosition, which runs CheckDisappear. Removals return through
 * NotifyCubeDestroyed, which drops the column and spawns new cubes above the board. GameStart must
 * run first so the arrays and background exist, and matching, falling and hints only consider rows
 * inside the visible window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameEngine : MonoBehaviour 
{
	/// <summary>
	/// Negative markers written into _data while a cell's cube is mid-swap or being removed.
	/// Matching compares exact types, so these cells never join a run, and checks such as _data
	/// &lt; 0 reject them as swipe targets.
	/// </summary>
	private const int GAME_CUBE_SWITCHING					=	-2;
	private const int GAME_CUBE_DESTROYING					=	-1;
	
	/// <summary>
	/// 0 in _data means an empty cell. Ordinary cube types run from 1 up to _cubeTypeCount, which
	/// Start caps at GAME_CUBE_TYPE7.
	/// </summary>
	public const int GAME_CUBE_NONE							=	0;
	public const int GAME_CUBE_TYPE1						=	1;
	public const int GAME_CUBE_TYPE2						=	2;
	public const int GAME_CUBE_TYPE3						=	3;
	public const int GAME_CUBE_TYPE4						=	4;
	public const int GAME_CUBE_TYPE5						=	5;	
	public const int GAME_CUBE_TYPE6						=	6;
	public const int GAME_CUBE_TYPE7						=	7;
	
	/// <summary>
	/// A second set of names for the same values 1 to 7 as the TYPE constants, so both names
	/// compare equal against _data.
	/// </summary>
	public const int GAME_CUBE_FIRE							=	1;
	public const int GAME_CUBE_WATER						=	2;
	public const int GAME_CUBE_METAL						=	3;	
	public const int GAME_CUBE_WOOD							=	4;	
	public const int GAME_CUBE_STONE						=	5;
	public const int GAME_CUBE_BLACK						=	6;
		
	public const int GAME_CUBE_LIGHT						=	7;
	
	/// <summary>
	/// New cubes are placed above the board at a local y of BIRTH_PLACE_OFFSET + row*100. For
	/// example, with 9 rows they start at 1300 plus any stacking offset, then move down to their
	/// target cell.
	/// </summary>
	private const int BIRTH_PLACE_OFFSET					=	400;	
	
	private const int CUBE_DAMAGE							=	15;
	
	/// <summary>
	/// Board lifecycle held in _gameState and read through ToState and InState. INIT lasts while
	/// Update places the starting cubes, and READY follows once the fill cursor passes row 0.
	/// </summary>
	private const int GAME_STATE_NONE						=	0;
	private const int GAME_STATE_INIT						=	1;
	private const int GAME_STATE_READY						=	2;
	private const int GAME_STATE_DISTROYING					=	3;
	private const int GAME_STATE_OVER						=	4;
	
	/// <summary>
	/// Update fills when _gameInitFrameIndex % GAME_INIT_FRMAE_GAP == 0. With a gap of 1 this is
	/// true on every frame.
	/// </summary>
	private const int GAME_INIT_FRMAE_GAP					=	1;
	private const int GAME_CLEAR_GAP						=	2;
	
	/// <summary>
	/// Frame spacing of the end-of-stage row animation: one row jumps every 8 frames. The result is
	/// announced after 8*(row+6) frames, for example 120 frames on a 9-row board.
	/// </summary>
	private const int GAME_OVER_PENDING_FRAMES				=	8;	
	
	public const int HINT_DRECTION_LEFT						=	1;
	public const int HINT_DRECTION_RIGHT					=	2;
	public const int HINT_DRECTION_UP						=	3;
	public const int HINT_DRECTION_DOWN						=	4;	
	
	/// <summary>
	/// The game panel drops SHAKE_Y_OFFSET units per frame for five frames, then snaps back to
	/// _orignalPosition on the sixth.
	/// </summary>
	private const float SHAKE_Y_OFFSET						=	1.0f;	
	private const int SHAKE_FRAME							=	6;
	private const float SHAKE_BACK_FACTOR					=	0.3f;
	
	/// <summary>
	/// Seconds without a match, power or swipe before Update calls Hint.
	/// </summary>
	public const int HINT_GAP_SEC							=	12;
	
	public const int GAME_BACKGROUND_SPLASH_GAP				=	10;
	
	/// <summary>
	/// During drag-line destruction one selected cube is popped every 3 frames. After the stack
	/// empties, DESTROYING_CUBES_AFTER_LAST_FRAME more of these ticks must pass before the phase
	/// ends.
	/// </summary>
	private const int DESTROYING_CUBES_FRAME_GAP			=	3;
	private const int DESTROYING_CUBES_AFTER_LAST_FRAME		=	2;
	
	/// <summary>
	/// Number of rows visible and considered for matching, starting at _currentWindowStartRow. The
	/// window slides at VIEW_WINDOW_MOVE_SPEED local units per second.
	/// </summary>
	private const int CURRENT_WINDOW_HEIGHT					=	9;
	private const int VIEW_WINDOW_MOVE_SPEED				=	60;
	
	/// <summary>
	/// Board size. The first index (xCo) is the row and grows upward on screen; the second (yCo) is
	/// the column and grows to the right.
	/// </summary>
	public int colum;
	public int row;
	public float tileWidth;
	public float tileHeight;	
	/// <summary>
	/// Number of ordinary cube types drawn by GenerateRandomType. GameStart overwrites it with 5, 6
	/// or 7 depending on the stage.
	/// </summary>
	public int _cubeTypeCount;
	public float _cubeMoveSpeed;
	public GameObject cubePrefab;
	public GameObject cubeFocusPrefab;
	public GameObject cubePowerPrefab;	
	public GameObject cubePowerPiecePrefab;		
	public GameObject splashTimeBulletPrefab;
	public GameObject powerBulletPrefab;
	
	public UIImageButton bombButton;
	public UIImageButton brushButton;
	
	public UIPanel _backgroundPanel1;
	public GameObject cubeBackgroundPrefab;
	
	private bool testCube					=	false;
	public GameObject cubeTestPrefab;	
	
	public Camera _camera;
	
	private UIPanel _gamePanel				=	null;
	private UIPanel _backgroundPanel		=	null;
	private int _totalCubeNums				=	0;
	/// <summary>
	/// _data holds the type (or a negative marker) of each cell and _cubeData the cube object
	/// settled there. Both are allocated in InitCubeData and are not reallocated by GameReinit.
	/// </summary>
	private int[,] _data					=	null;
	private GameObject[,] _cubeData			=	null;
	private GameObject[,] _backgroundBlock	=	null;
	/// <summary>
	/// Destination of the last slide or drag move. It is set to -1 when cleared.
	/// </summary>
	private int _moveCubeX;
	private int _moveCubeY;
	private bool _moveCubeFlag				=	false;	
	
	private int _gameState					=	GAME_STATE_NONE;
	/// <summary>
	/// Fill cursor for the INIT phase. It starts at the top row (row-1), column 0, walks right,
	/// then steps down one row until it passes row 0.
	/// </summary>
	private int _gameInitIndexX				=	0;
	private int _gameInitIndexY				=	0;	
	private int _gameInitFrameIndex			=	0;
	/// <summary>
	/// Columns queued by birthOneCube. Update dequeues and spawns one per frame.
	/// </summary>
	private Queue birthQueue;
	private int birthQueueIndex				=	0;
	
	/// <summary>
	/// fallingCubes counts cubes spawned but not yet arrived. Its size raises each new spawn by one
	/// tile so simultaneous spawns do not overlap. allCubes holds every live cube.
	/// </summary>
	private ArrayList fallingCubes;
	private ArrayList allCubes;
	
	/// <summary>
	/// Cell last clicked (set by NotifyClickCube). NotifyCubeDragged computes its swap target from
	/// this cell; -1 means none.
	/// </summary>
	private int _pressedCubeX;
	private int _pressedCubeY;	
	
	private int _draggedCubeX;
	private int _draggedCubeY;
	
	/// <summary>
	/// Swap bookkeeping. _switchingCount counts the two arrivals and _switchingPass records whether
	/// either produced a match. On the second arrival a swap without a match is undone by ReSwitch.
	/// </summary>
	private bool _switching					=	false;
	private int _switchingCube1X;
	private int _switchingCube1Y;	
	private int _switchingCube2X;
	private int _switchingCube2Y;		
	private int _switchingCount				=	0;
	private bool _switchingPass				=	false;		
	
	private bool _gamePause					=	false;
	private bool _gamePlaying				=	false;
	private bool _gameClear					=	false;	
	
	/// <summary>
	/// After victory, the remaining seconds tick down once every _timeBonusFrameGap frames. A coin
	/// is added whenever the value is a multiple of _timeBonusStep.
	/// </summary>
	private bool _timeBonus					=	false;
	private int _timeBonusValue				=	0;
	private int _timeBonusStep				=	10;
	private int _timeBonusFrameGap			=	4;
	private int _timeFrameIndex				=	0;
	
	/// <summary>
	/// Blocks further swipes in NotifyCubeDragged once victory is pending. Only GameStart clears
	/// it.
	/// </summary>
	private bool _gamePendingV				=	false;
	private int _gameClearIndex				=	0;
	
	private GameObject _cubeBackground		=	null;		
	
	/// <summary>
	/// End-of-stage flags consumed by Update. They run the row-jump animation and then call
	/// StageLose or StageVictory; _pendingFrameCount counts the frames.
	/// </summary>
	private bool _pendingGameLose			=	false;
	private bool _pendingGameStepOver		=	false;
	private bool _pendingGameVictory		=	false;
	private int _pendingFrameCount			=	0;

	
	private DateTime lastUpdateTime;		
	/// <summary>
	/// Reference point of the time-mode clock. Pausing, resuming and AddTime move this instant
	/// forward instead of keeping a separate elapsed counter.
	/// </summary>
	private DateTime _gameStartTime;
	private static GameEngine _instance;
	
	/// <summary>
	/// Length of the current match chain. DestroyCube turns it into each cube's score as 100 +
	/// 10*scoreFactor.
	/// </summary>
	private int scoreFactor					=	0;
	private int totalJewels					=	0;
	
	private int hintX;
	private int hintY;
	private int hintDirection;
	
	private Vector3 _orignalPosition;
	private int shakeIndex;
	public ParticleEmitter _gameParticle;
	
	public int strikePowerFactor			=	6;
	private bool _holeAutoFill				=	false;
    private int gatherType1;
    private int gatherType2;
    private int gatherType3;	
	/// <summary>
	/// Time limit in seconds; GameStart sets it to 180 and TimeUpWithMoreSec replaces it.
	/// </summary>
	public int timeLimit					=	180;
	public int scoreFactorMagic				=	40;
	/// <summary>
	/// Time of the last match, power or swipe. Update shows a hint once HINT_GAP_SEC seconds pass
	/// and then restarts the wait.
	/// </summary>
	private DateTime lastMatchTime;

	public bool SJQMode						=	true;
	public bool DonotDisplayWall			=	true;
	
	private int frameIndex					=	0;
	private bool _newGameFlag				=	true;
	private int destroyingCubesFrameIndex	=	0;
	private int destroyingCubesLastIndex	=	0;
	private int destroyingCubeNum			=	0;
	private bool destroyingCubesFlag		=	false;
	
	/// <summary>
	/// Set when the player swipes. CubeAtPosition uses it to detonate a super bomb that lands on
	/// one of the swapped cells; a match that creates a power clears it.
	/// </summary>
	private bool powerGemFlag				=	false;
	private bool bombPressed				=	false;
	
	private bool _pausedByInterstitial		=	false;
	private bool _pendingDisplayInterstitial=	false;
	private int _pendingDisplayInterstitialIndex	=	0;
	private const int INTERSTITIAL_GAP_FRAMES	=	20;
	
	private bool escPressed					=	false;
	
	/// <summary>
	/// Starts at 1970 so the first CheckADTimeCanDisplay call already sees more than
	/// MIN_AD_GAP_TIME seconds.
	/// </summary>
	private DateTime lastADTime;
	private const int MIN_AD_GAP_TIME		=	30;
	
	/// <summary>
	/// End-of-stage splash phase counters. Update advances _splashTimeIndex once per frame and acts
	/// every SPLASH_TIME_GAP frames.
	/// </summary>
	private bool _splashTime				=	false;
	private int _splashTimeIndex			=	0;	
	private int _splashMaxStep;
	private const int SPLASH_TIME_GAP		=	80;
	
	/// <summary>
	/// Marker object showing the power earned by the current drag line, at cell (_cubePowerX,
	/// _cubePowerY). For level 1, _cubePower1Direction chooses a row effect (0) or a column effect
	/// (1).
	/// </summary>
	private GameObject cubePowerObj			=	null;
	private int _cubePower					=	0;	
	private const int CUBE_POWER_0			=	0;
	private const int CUBE_POWER_1			=	1;
	private const int CUBE_POWER_2			=	2;
	private const int CUBE_POWER_3			=	3;
	private const int CUBE_POWER_4			=	4;
	private int _cubePowerX					=	0;
	private int _cubePowerY					=	0;
	private int _cubePower1Direction		=	0;

	private bool _gameReinitFlag			=	false;
	
	private const int CONNECT_LEFT			=	1;
	private const int CONNECT_RIGHT			=	2;
	private const int CONNECT_UP			=	3;
	private const int CONNECT_DOWN			=	4;
	private const int CONNECT_LEFTUP		=	5;
	private const int CONNECT_LEFTDOWN		=	6;
	private const int CONNECT_RIGHTUP		=	7;
	private const int CONNECT_RIGHTDOWN		=	8;	
	
	/// <summary>
	/// Diamonds placed so far in diamond mode, and the top-row column where the fill phase puts
	/// one.
	/// </summary>
	private int _currentDiamondNum			=	0;
	private int _nextDiamondPos				=	0;
	
	/// <summary>
	/// Drag-line state: the head cell of the line and how many cubes it has selected.
	/// </summary>
	private bool _dragging					=	false;
	private int _lastDragX;
	private int _lastDragY;	
	private int _selectedJewels				=	0;
	
	/// <summary>
	/// Length and angle of the current drag line. IsInterect reads them as a fallback hit test when
	/// the pointer misses a cube's hit box.
	/// </summary>
	private float cubeLineDis				=	0.0f;
	
	private const int CUBE_LINE_UP			=	1;
	private const int CUBE_LINE_DOWN		=	2;
	private const int CUBE_LINE_LEFT		=	3;
	private const int CUBE_LINE_RIGHT		=	4;
	private const int CUBE_LINE_LEFTUP		=	5;
	private const int CUBE_LINE_LEFTDOWN	=	6;	
	private const int CUBE_LINE_RIGHTUP		=	7;
	private const int CUBE_LINE_RIGHTDOWN	=	8;	
	
	private const int CUBE_BORDER_WIDTH		=	8;
	private const int CUBE_BORDER_DEPTH		=	30;
	
	/// <summary>
	/// Cells of the drag line stored as pairs, pushed row first and then column. A pop therefore
	/// yields the column before the row, and Count is twice the number of cells.
	/// </summary>
	private Stack lineStack					=	null;
	
	/// <summary>
	/// Rows kept below the topmost mushroom or mud row when CheckViewWindowMoving picks a new
	/// window start.
	/// </summary>
	private const int MUSHROOM_VIEW_WINDOW_OFFSET_GAP		=	3;
	private const int GLASSES_VIEW_WINDOW_OFFSET_GAP		=	6;		
	
	private Vector3 cubeLineStart;
	private Vector3 cubeLineEnd;
	private float lastAngle					=	0.0f;
	
	private const int SWIPE_DIRECTION_LEFT			=	1;
	private const int SWIPE_DIRECTION_RIGHT			=	2;
	private const int SWIPE_DIRECTION_UP			=	3;
	private const int SWIPE_DIRECTION_DOWN			=	4;
	private const int SWIPE_DIRECTION_LEFTUP		=	5;
	private const int SWIPE_DIRECTION_LEFTDOWN		=	6;	
	private const int SWIPE_DIRECTION_RIGHTUP		=	7;	
	private const int SWIPE_DIRECTION_RIGHTDOWN		=	8;
	
	private bool _hintValid					=	false;

	/// <summary>
	/// A deferred arrival. Update waits until the counter exceeds 4 and then passes the stored
	/// cell, type and cube to CubeAtPosition.
	/// </summary>
	private bool _pendingNChained		=	false;	
	private int _pendingNChainedX		=	-1;
	private int _pendingNChainedY		=	-1;	
	private int _pendingNChainedFrameCount	=	0;
	private int _pendingNChainedType	=	0;
	private GameObject _pendingNChainedCube		=	null;	
	
	private int _backupDragSwipDirection	=	0;

	/// <summary>
	/// The cube swapped with a super bomb. InvokePowerGemEx takes the type to wipe from this cube.
	/// </summary>
	private GameObject _superBombTargetCube	=	null;
	
	/// <summary>
	/// Drag-line lengths that earn power levels 1 to 4. For example, 10 selected cubes reach level
	/// 2 because 10 ≥ 9 but &lt; 12.
	/// </summary>
	private int JEWELS_NUM_POWER_1		=	6;
	private int JEWELS_NUM_POWER_2		=	9;	
	private int JEWELS_NUM_POWER_3		=	12;
	private int JEWELS_NUM_POWER_4		=	15;
	
	/// <summary>
	/// When chuiMode is set to false, ChuiScript's object is moved off screen and chuiX and chuiY
	/// are reset to -1.
	/// </summary>
	private bool chuiMode				=	false;
	private int chuiX					=	-1;
	private int chuiY					=	-1;
	
	private int lastCubeType			=	-1;
	private int lastCubeType1			=	-1;
	
	public GameObject cubeBuletFire;
	public GameObject cubeBuletWater;
	public GameObject cubeBuletStone;
	public GameObject cubeBuletMetal;
	public GameObject cubeBuletWood;
	public GameObject cubeBuletBlack;
	public GameObject cubeBuletLight;
	public GameObject fireAttackEffectPrefab;
	public GameObject waterAttackEffectPrefab;
	public GameObject woodHealEffectPrefab;
	public GameObject metalAttackEffectPrefab;
	public GameObject stoneAttackEffectPrefab;
	public GameObject blackAttackEffectPrefab;
	public GameObject lightAttackEffectPrefab;			
	
	/// <summary>
	/// First row of the visible window, and whether Update is still sliding the panels toward it.
	/// </summary>
	private int _currentWindowStartRow		=	0;
	private bool _viewWindowSlipping		=	false;
	
	public GameObject magicColumPrefab;
	public GameObject magicRowPrefab;
	public GameObject magicSquarePrefab;
	public GameObject magicAllPrefab;	
	
	public GameObject magicTimePrefab;
	public GameObject magicScoreFactorPrefab;
	
	/// <summary>
	/// Cascade counter. A player swap's match resets it to 1 and each later match in the same
	/// cascade adds 1; GetMagicFactor plays a sound chosen by its value.
	/// </summary>
	private int magicFactor				=	1;
	public GameObject starScaleInPrefab;
	public GameObject starScaleOutPrefab;
	public GameObject whiteSquareScaleOutPrefab;
	
	public bool timeMode;
	public bool stepMode				=	false;
	
	public GameObject DestroyWallEffectPrefab;
	
	public bool fixHole					=	false;
	
	public UIPanel _background1Panel;
	private Vector3 _backgroundOrigPos;
	
	public UISprite _backgroundSprite;
	
	public GameObject _powerBirthPrefab;
	
	public UISprite _activeLine;

	private DateTime backupPauseTime;

	
	/// <summary>
	/// Fixed layouts for stages 1 to 3. The fill phase reads them as [row, column] and uses each
	/// entry directly as the cube type.
	/// </summary>
	private int[,] stage1							=	{
		{1, 1, 1, 1, 1, 1, 1, 1},
		{2, 4, 3, 2, 2, 1, 3, 2},
		{1, 1, 3, 3, 1, 3, 4, 2}, 
		{3, 4, 1, 4, 2, 3, 4, 3}, 
		{1, 2, 3, 3, 4, 2, 3, 2}, 
		{3, 1, 4, 4, 1, 3, 1, 3}, 
		{4, 1, 3, 4, 3, 4, 1, 2}, 
		{1, 3, 4, 2, 2, 4, 3, 1}, 
		{1, 1, 1, 1, 1, 1, 1, 1}  
	};
	
	private int[,] stage2							=	{
		{1, 2, 3, 3, 4, 2, 3, 2},
		{3, 1, 1, 4, 1, 3, 1, 3},
		{4, 1, 3, 4, 3, 3, 1, 2},
		{2, 4, 3, 2, 2, 1, 1, 2},
		{1, 1, 4, 3, 1, 3, 4, 2},
		{3, 4, 2, 4, 2, 4, 4, 3},
		{1, 2, 4, 3, 4, 4, 3, 2},
		{3, 1, 1, 4, 1, 3, 1, 3},
		{4, 1, 3, 4, 3, 3, 1, 2},
		{3, 3, 1, 1, 2, 4, 3, 1},
		{4, 1, 2, 3, 2, 3, 1, 2}
	};	
	
	private int[,] stage3							=	{
		{3, 1, 1, 3, 1, 3, 1, 3}, 
		{1, 3, 4, 2, 2, 4, 3, 1}, 
		{1, 1, 4, 3, 1, 3, 3, 2}, 
		{2, 4, 3, 2, 2, 1, 1, 4}, 
		{1, 1, 3, 3, 1, 3, 3, 2}, 
		{3, 4, 2, 4, 3, 1, 4, 3}, 
		{1, 2, 3, 3, 4, 2, 3, 2}, 
		{3, 1, 1, 2, 1, 3, 1, 3}, 
		{4, 1, 3, 4, 3, 3, 1, 2}, 
		{1, 3, 4, 2, 2, 4, 3, 1}, 
		{1, 3, 4, 2, 2, 4, 3, 1}, 
	};	
	
	private int[,] stage4							=	{
		{1, 1, 1, 1, 1, 1, 1, 1},
		{2, 4, 3, 2, 2, 1, 1, 2}, 
		{1, 1, 3, 3, 1, 3, 4, 2}, 
		{3, 4, 2, 4, 3, 1, 4, 3}, 
		{1, 2, 3, 3, 4, 2, 3, 2}, 
		{3, 1, 1, 2, 1, 3, 1, 3}, 
		{4, 1, 3, 4, 3, 3, 1, 2}, 
		{1, 3, 4, 2, 2, 4, 3, 1}, 
		{1, 1, 1, 1, 1, 1, 1, 1}
	};		

	public bool Splashing
	{
		get
		{		
			return _splashTime;
		}
	}
	
	/// <summary>
	/// True during the last part of each SPLASH_TIME_GAP cycle: indices 31 to 79 of every 80
	/// frames.
	/// </summary>
	public bool SplashingCubes
	{
		get
		{		
			if (!_splashTime)
				return false;
			if (_splashTimeIndex % SPLASH_TIME_GAP > 30)
				return true;
			return false;
		}
	}
	
	/// <summary>
	/// Coarse frame counter that advances once per GAME_BACKGROUND_SPLASH_GAP frames, for example
	/// 10 at frame 105.
	/// </summary>
	public int FrameIndex
	{
		get
		{
			return frameIndex / GAME_BACKGROUND_SPLASH_GAP;
		}
	}
	
	public bool DestroyingCubes
	{
		get
		{
			return destroyingCubesFlag;
		}
	}	

	public bool BombPressed
	{
		get
		{
			return bombPressed;
		}
		set
		{
			bombPressed = value;
		}
	}	
	
	// Use this for initialization
	void Start()
	{
		// Registers the singleton, finds the game and background panels under the Anchor child,
		// caps the type count and records the panel's resting position.
		_instance = this;
		_pendingGameLose	=		false;
		_pendingGameVictory	=		false;
		_pendingFrameCount	=		0;
		
		// FindChild returns null if a child is missing, so the scene must contain Anchor/GamePanel
		// and Anchor/BackgroundPanel or Start throws.
		GameObject anchor = this.transform.FindChild("Anchor").gameObject;
		_gamePanel = (UIPanel)anchor.transform.FindChild("GamePanel").GetComponent(typeof(UIPanel));	 	
		_backgroundPanel = (UIPanel)anchor.transform.FindChild("BackgroundPanel").GetComponent(typeof(UIPanel));
		if (_cubeTypeCount > GAME_CUBE_TYPE7)
			_cubeTypeCount = GAME_CUBE_TYPE7;

		ToState(GAME_STATE_NONE);
		lastUpdateTime = DateTime.Now;
		// Many timers below count frames rather than seconds, so their real durations depend on
		// the frame rate this allows.
		Application.targetFrameRate = 300;
		
		if (_background1Panel != null)
		{
			_background1Panel.gameObject.active = false;
			_backgroundOrigPos = _background1Panel.transform.localPosition;
		}
		// Baseline the shake effect returns the panel to. SetViewWindowByY and the window slide
		// refresh it.
		_orignalPosition = _gamePanel.transform.localPosition;
		
		lineStack = new Stack();
		
		if (_gameParticle != null)
			_gameParticle.gameObject.active = true;
			
		// Chooses whether the first level-1 power marker is a row effect (0) or a column effect
		// (1). Range(0, 2) excludes 2.
		_cubePower1Direction = UnityEngine.Random.Range(0, 2);
		
		lastADTime = new DateTime(1970, 1, 1);
	}
	
	/// <summary>
	/// Counts frames and drops the pending-interstitial flag once more than INTERSTITIAL_GAP_FRAMES
	/// have passed.
	/// </summary>
	private void CheckInterstitial()
	{
		_pendingDisplayInterstitialIndex++;
		if (_pendingDisplayInterstitialIndex > INTERSTITIAL_GAP_FRAMES)
		{
			_pendingDisplayInterstitial = false;
		}
	}
	
	public bool PausedByInterstitial
	{
		get
		{
			return _pausedByInterstitial;
		}
	}
	/// <summary>
	/// Handles the Escape key. OnGUI can run several times in a frame, so the escPressed flag pairs
	/// one key-down with one key-up and acts once per press.
	/// </summary>
	private void OnGUI()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			escPressed = true;
		}
		if (Input.GetKeyUp(KeyCode.Escape) && escPressed)
		{
			escPressed = false;
			// While a training window or a message window is shown, Escape does nothing. A window
			// that is merely on is hidden instead.
			if (MessageWindow.GetInstance().IsTrainingWindowShow())
				return;
			if (MessageWindow.GetInstance().IsMessageWindowShow())
				return;
			if (MessageWindow.GetInstance().IsMessageWindowOn())
			{
				MusicManager.GetInstance().PlayButtonClickSound();
				MessageWindow.GetInstance().Hide();
				return;
			}
			else
			{
				// Escape asks for pause in the game view, returns to the main menu from the result
				// views, and asks to quit from the main menu.
				switch (UIManager.GetInstance().CurrentView())
				{
				case UIConstants.VIEW_TYPE_GAME:
					MusicManager.GetInstance().PlayButtonClickSound();
					MessageWindow.GetInstance().ShowPauseWindow();
					break;
				case UIConstants.VIEW_TYPE_LEVEL_FAILED:
				case UIConstants.VIEW_TYPE_LEVEL_VICTORY:
					MusicManager.GetInstance().PlayButtonClickSound();
					UIManager.GetInstance().ShowView(UIConstants.VIEW_TYPE_MAIN_MENU);
					break;
				case UIConstants.VIEW_TYPE_MAIN_MENU:
					MusicManager.GetInstance().PlayButtonClickSound();
					MessageWindow.GetInstance().ShowMessage("Tips", "Are you sure to quit game?", MessageWindow.MESSAGE_WINDOW_QUIT_GAME);
					break;
				}
			}
		}
	}
	
	public void UpdateADTime()
	{
		lastADTime = DateTime.Now;
	}
	
	/// <summary>
	/// True only when more than MIN_AD_GAP_TIME seconds have passed since UpdateADTime last ran.
	/// </summary>
	public bool CheckADTimeCanDisplay()
	{
		if (DateTime.Now.Subtract(lastADTime).TotalSeconds > MIN_AD_GAP_TIME)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Going to the background opens the pause window unless a message window is already showing.
	/// Returning may request an ad placement when ads are enabled and the gap has passed, and then
	/// restarts the gap.
	/// </summary>
	private void OnApplicationPause( bool pause )
	{
		Debug.Log ("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  OnApplicationPause  GameENGINE  enter  pause=" + pause);
		if (pause)
		{
			if (!MessageWindow.GetInstance().IsMessageWindowShow())
				MessageWindow.GetInstance().ShowPauseWindow();
		}
		else
		{
			if (UserManager.GetInstance().AdDisabled == false && CheckADTimeCanDisplay())
			{
				Debug.Log ("@@@@@@@@@@@@@@@@@@@@@@@@@@@@  Start  call ChartBoost init");
				
				PlayHavenManager.instance.ContentRequest("levelcomplete", true);
				UpdateADTime();
			}
		}
	}
	
	/// <summary>
	/// Marks the board cleared and resets its frame counter.
	/// </summary>
	public void GameClear()
	{
		_gameClearIndex = 0;
		_gameClear = true;
	}

	// Update is called once per frame
	void Update()
	{
		// The view window slides first. Each frame it moves VIEW_WINDOW_MOVE_SPEED*deltaTime
		// toward -start*tileHeight and snaps once within one step. For example, with start row 3
		// and tileHeight 80 the target is -240.
		float targetY;
		float moveUnit;
		if (_viewWindowSlipping)
		{
			targetY = -_currentWindowStartRow * tileHeight;
			moveUnit = VIEW_WINDOW_MOVE_SPEED * Time.deltaTime;
			if (Mathf.Abs(_gamePanel.transform.localPosition.y - targetY) <= moveUnit)
			{
				SetViewWindowByY(targetY);
				_viewWindowSlipping	=	false;
				
				// After arrival, the shake baseline is refreshed and rows that just came into the
				// window are checked for matches.
				_orignalPosition = _gamePanel.transform.localPosition;
				
				CheckDisappearAll();
				if (StageManager.GetInstance().CurrentStage == 2)
				{
					if (GameView.GetInstance().Score <= 0)
						MessageWindow.GetInstance().ShowStageTargetBanner();
				}
				if (StageManager.GetInstance().CurrentStage == 3)
				{
					if (GameView.GetInstance().Score <= 0)
						MessageWindow.GetInstance().ShowStageTargetBanner();
				}					
			}
			else
			{
				if (_gamePanel.transform.localPosition.y < targetY)
				{
					SetViewWindowByY(_gamePanel.transform.localPosition.y + moveUnit);
				}
				else
				{
					SetViewWindowByY(_gamePanel.transform.localPosition.y - moveUnit);					
				}
			}
		}
		
		frameIndex++;

		// Drag-line destruction phase, which blocks the rest of Update. Every third frame one
		// (column, row) pair is popped and its selected cube is scored 200 + (n/2)*50, so the 1st
		// and 2nd score 200, the 3rd and 4th 250, and so on.
		if (destroyingCubesFlag)
		{
			if (destroyingCubesFrameIndex % DESTROYING_CUBES_FRAME_GAP == 0)
			{
				if (lineStack.Count > 1)
				{
					int cubeColum = (int)lineStack.Pop();
					int cubeRow = (int)lineStack.Pop();
					if (_cubeData[cubeRow, cubeColum] != null)
					{
						GameCube cube = _cubeData[cubeRow, cubeColum].GetComponent(typeof(GameCube)) as GameCube;
						if (cube.Selected)
						{
							cube.FruitScore = 200 + (destroyingCubeNum / 2) * 50;
							destroyingCubeNum++;
							cube.DestroyMe(0);
						}
						
					}
				}
				else
				{
					// With fewer than two stack entries left, the phase keeps running until
					// destroyingCubesLastIndex exceeds DESTROYING_CUBES_AFTER_LAST_FRAME, which
					// takes about nine more frames.
					destroyingCubesLastIndex++;
					if (destroyingCubesLastIndex > DESTROYING_CUBES_AFTER_LAST_FRAME)
					{
						destroyingCubesFlag = false;
					}
				}
			}
			destroyingCubesFrameIndex++;
			return;
		}
		
		// Splash phase, which also blocks the rest of Update. On each SPLASH_TIME_GAP boundary,
		// all remaining moves are fired in the same frame, one bullet per move, each worth 2000
		// points. Once the moves are gone, every cube's power fires at (_splashMaxStep+1)*80 and
		// victory follows after (_splashMaxStep+3)*80.
		if (_splashTime)
		{
			if (_splashTimeIndex % SPLASH_TIME_GAP == 0)
			{
				if (StageManager.GetInstance().StageMoves > 0)
				{
					while (StageManager.GetInstance().StageMoves > 0)
					{
						int targetRow, targetColum;
						GetARandomFruit(out targetRow, out targetColum);
						
						
						GameObject obj = (GameObject)GameObject.Instantiate(splashTimeBulletPrefab);
						obj.transform.parent = _gamePanel.transform;
						obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						obj.transform.position = new Vector3(GameTopBannerView.GetInstance().transform.position.x,
						                                    GameTopBannerView.GetInstance().transform.position.y,
						                                    GameTopBannerView.GetInstance().transform.position.z - 0.1f);
						SplashTimeBulletScript timeScript = (SplashTimeBulletScript)obj.GetComponent(typeof(SplashTimeBulletScript));
						timeScript.SetTarget(targetRow, targetColum);
						
						StageManager.GetInstance().StageMoves--;
						GameTopBannerView.GetInstance().UpdateMoves();
						MusicManager.GetInstance().PlaySE(MusicManager.SE_DOUBLE_WHIZ);
						GameView.GetInstance().AddScore(2000);
					}
				}
				else
				{
					if (_splashTimeIndex == (_splashMaxStep + 1) * SPLASH_TIME_GAP)
					{
						foreach(GameObject obj in allCubes)
						{
							GameCube cube = obj.GetComponent(typeof(GameCube)) as GameCube;
							cube.InvokePower();
						}						
					}						
					if (_splashTimeIndex > (_splashMaxStep + 3) * SPLASH_TIME_GAP)
					{
						_splashTime = false;
						GameView.GetInstance().StageVictory();
					}
				}
			}
			_splashTimeIndex++;
			return;
		}
		
		// Runs GameFailed once more and then clears the flag, whether or not GameFailed found
		// moving cubes.
		if (_pendingGameStepOver)
		{
			GameFailed();
			_pendingGameStepOver = false;
			return;
		}
		
		// shakeIndex counts up to SHAKE_FRAME after ShakeByCube resets it to 0. Intermediate
		// frames lower the panel by SHAKE_Y_OFFSET, and the last frame restores the baseline.
		if (shakeIndex < SHAKE_FRAME)
		{
			shakeIndex++;
			if (shakeIndex == SHAKE_FRAME)
			{
				_gamePanel.transform.localPosition = _orignalPosition;
			}
			else
			{
				_gamePanel.transform.localPosition = new Vector3(_gamePanel.transform.localPosition.x,
					_gamePanel.transform.localPosition.y-SHAKE_Y_OFFSET,
					_gamePanel.transform.localPosition.z);
			}
		}
			
		// Lose animation. In time mode, StageLose fires after GAME_OVER_PENDING_FRAMES+1 frames.
		// Otherwise one row jumps every 8 frames from row 0 upward and StageLose fires after
		// 8*(row+6) frames; for example, on 9 rows the jumps occur at frames 8 to 72 and the loss
		// at frame 121.
		if (_pendingGameLose)
		{
			if (timeMode)
			{
				_pendingFrameCount++;
				if (_pendingFrameCount > GAME_OVER_PENDING_FRAMES)
				{
					_pendingGameLose = false;
					GameView.GetInstance().StageLose();
				}
			}
			else
			{
				_pendingFrameCount++;
				if (_pendingFrameCount % GAME_OVER_PENDING_FRAMES == 0)
				{
					int index = _pendingFrameCount / GAME_OVER_PENDING_FRAMES - 1;
					if (index >= 0 && index <= row-1)
					{
						for (int j = 0; j < colum; j++)
						{
							if (_cubeData[index, j] == null)
								continue;
							GameCube cube = _cubeData[index, j].GetComponent(typeof(GameCube)) as GameCube;
							cube.SniffStageJump();
						}
					}
				}
				if (_pendingFrameCount > GAME_OVER_PENDING_FRAMES * (row + 6))
				{
					_pendingGameLose = false;
					GameView.GetInstance().StageLose();				
				}
			}
			return;
		}
		
		if (_pendingGameVictory)
		{
			// From stage 3 on, once the row animation has run past 8*(row+4) frames and bonus
			// seconds remain, Update stops advancing the animation. It counts the bonus down
			// instead, one second per _timeBonusFrameGap frames, before the victory is announced.
			if (StageManager.GetInstance().CurrentStage > 2 && _pendingFrameCount > GAME_OVER_PENDING_FRAMES * (row + 4) && _timeBonusValue > 0)
			{
				_timeFrameIndex++;
				if (_timeFrameIndex % _timeBonusFrameGap == 0)
				{
					// Shows the clock as if the elapsed time were timeLimit minus the remaining
					// bonus, so the display runs down toward zero.
					GameTopBannerView.GetInstance().UpdateTimeEx(timeLimit*1000-_timeBonusValue*1000, timeLimit);
					if (_timeBonusValue % _timeBonusStep == 0)
					{
						MusicManager.GetInstance().PlaySE(MusicManager.SE_BLING_TIMEBONUS, 100, 2);
						GameTopBannerView.GetInstance().AddCoinsBonus(1);
					}
					_timeBonusValue--;
				}
				return;
			}
			_pendingFrameCount++;
			if (_pendingFrameCount % GAME_OVER_PENDING_FRAMES == 0)
			{
				// Same row-by-row jump as the lose path; row 0 also plays a crack sound when it
				// starts.
				int index = _pendingFrameCount / GAME_OVER_PENDING_FRAMES - 1;
				if (index >= 0 && index <= row-1)
				{
					if (index == 0)
					{
						MusicManager.GetInstance().PlaySE(MusicManager.SE_WHIP_CRACK);
					}
					for (int j = 0; j < colum; j++)
					{
						if (_cubeData[index, j] == null)
							continue;
						GameCube cube = _cubeData[index, j].GetComponent(typeof(GameCube)) as GameCube;
						cube.SniffStageJump();
					}
				}
			}
			if (_pendingFrameCount > GAME_OVER_PENDING_FRAMES * (row + 6))
			{
				_pendingGameVictory = false;
				GameView.GetInstance().StageVictory();
				_gamePlaying = false;
			}
			return;
		}
		
		if (_gamePause)
			return;

		
		// Deferred arrival: after five frames the stored cube is handed to CubeAtPosition as if it
		// had just landed.
		if (_pendingNChained)
		{
			_pendingNChainedFrameCount++;
			if (_pendingNChainedFrameCount > 4)
			{
				_pendingNChained = false;
				CubeAtPosition(_pendingNChainedX, _pendingNChainedY, _pendingNChainedType, _pendingNChainedCube);
			}
		}
		
		// Time-mode clock. Elapsed time is measured from _gameStartTime, and running over the
		// limit only starts a loss on stages above 3.
		if (timeMode && _gamePlaying && !_gamePause && !_timeBonus && !_pendingGameVictory)
		{
			double elapsedMilliseconds = DateTime.Now.Subtract(_gameStartTime).TotalMilliseconds;
			GameTopBannerView.GetInstance().UpdateTime(elapsedMilliseconds, timeLimit);
			if (elapsedMilliseconds > timeLimit*1000)
			{
				if (_pendingGameLose || _pendingGameVictory)
					;
				else if (StageManager.GetInstance().CurrentStage > 3)
				{
					GameLosePending();
				}				
			}
		}
		
		// Idle hint: once HINT_GAP_SEC seconds pass without activity, the wait restarts and a hint
		// is shown.
		if (_gamePlaying && !_gamePause && !_timeBonus && !_pendingGameVictory)
		{
			DateTime currentTime = DateTime.Now;
			double elapsedSeconds = currentTime.Subtract(lastMatchTime).TotalSeconds;
			if (elapsedSeconds > HINT_GAP_SEC)
			{
				lastMatchTime = currentTime;
				Hint();
			}
		}

		// Board fill. The nested loops run row*colum steps per call, so with a gap of 1 the whole
		// board is filled in a single frame, top row first. Walls, blank-no-fruit cells and cells
		// already holding a trapped cube get no new cube.
		if (InState(GAME_STATE_INIT))
		{
			if (_gameInitFrameIndex % GAME_INIT_FRMAE_GAP == 0)
			{
				for (int i = 0; i < row; i++)
				{
					for (int j = 0; j < colum; j++)
					{
						if (!StageManager.GetInstance().BackgroundBlockWall(_gameInitIndexX, _gameInitIndexY) && 
							!StageManager.GetInstance().BackgroundBlockBlankNoFruit(_gameInitIndexX,_gameInitIndexY) &&
							!IsTrappedCube(_gameInitIndexX, _gameInitIndexY))
						{
							int type = GenerateRandomType(_gameInitIndexX, _gameInitIndexY);
							// In diamond mode the cell at the topmost row and column
							// _nextDiamondPos becomes a diamond unless the random type already is
							// one.
							if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND &&
								_gameInitIndexX == StageManager.GetInstance().GetToppestRow() && 
								_gameInitIndexY == _nextDiamondPos && type != StageManager.CUBE_POWER_DIAMOND)
							{
								Debug.Log ("===== Generate a diamond!");
								type = StageManager.CUBE_POWER_DIAMOND;
								_currentDiamondNum++;
							}
							// Stages 1 to 3 replace the random (or diamond) type with the fixed
							// layout for that cell.
							if (UserManager.GetInstance().Stage == 1)
							{
								type = stage1[_gameInitIndexX, _gameInitIndexY];
							}
							if (UserManager.GetInstance().Stage == 2)
							{
								type = stage2[_gameInitIndexX, _gameInitIndexY];
							}
							if (UserManager.GetInstance().Stage == 3)
							{
								type = stage3[_gameInitIndexX, _gameInitIndexY];
							}							
							
							GameObject cube = (GameObject)GameObject.Instantiate(cubePrefab);
							cube.transform.parent = _gamePanel.transform;
							cube.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							cube.transform.localPosition = GetCubePosition(_gameInitIndexX, _gameInitIndexY);
							GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
							

							// Trapped cells become trapped cubes only while the score is still
							// zero. A mid-game GameReinit keeps the score, so it places these
							// cubes untrapped.
							if (StageManager.GetInstance().BackgroundBlockBlankTrappedFruit(_gameInitIndexX, _gameInitIndexY) && GameView.GetInstance().Score <= 0)
							{
								cubeScript.TargetTrappedCredit = StageManager.GetInstance().RescueCredit;
								cubeScript.TrappedCredit	=	0;
								cubeScript.Trapped			=	true;
							}

							// The coordinate must be set before CubeAtPosition, which records the
							// cube in both arrays. In the INIT state CubeAtPosition returns before
							// any match check.
							cubeScript.SetGameCoordinate(_gameInitIndexX, _gameInitIndexY);
							CubeAtPosition(_gameInitIndexX, _gameInitIndexY, type, cubeScript.gameObject);
							
							cubeScript.SetCubeType(type);
							if (StageManager.GetInstance().BackgroundBlockChain(_gameInitIndexX, _gameInitIndexY))
							{
								cubeScript.EnableChain1();
							}
							else if (StageManager.GetInstance().BackgroundBlockDChain(_gameInitIndexX, _gameInitIndexY))
							{
								cubeScript.EnableChain2();
							}
							
							allCubes.Add(cube);							
						}
						else if (IsTrappedCube(_gameInitIndexX, _gameInitIndexY))
						{
							allCubes.Add(_cubeData[_gameInitIndexX, _gameInitIndexY]);
						}
						// Advances the cursor to the right, then to column 0 of the next lower
						// row.
						_gameInitIndexY++;
						if (_gameInitIndexY >= colum)
						{
							_gameInitIndexY = 0;
							_gameInitIndexX--;
						}
						
						// The cursor passed row 0, so the board is complete. After a reinit, a
						// board with no possible move is rebuilt again; otherwise it is checked
						// for ready-made matches. A first start shows the banners instead.
						if (_gameInitIndexX < 0)
						{
							
							ToState(GAME_STATE_READY);
							if (_gameReinitFlag)
							{
								if (!CheckIfCanSwitch())
								{
									Debug.Log ("There is no swich you can do. Should restart this game!!!");
									GameReinit();
									return;
								}
									
								_gameReinitFlag = false;
								CheckDisappearAll();
							}
							else
							{
								GameTopBannerView.GetInstance().ShowWindow();
								GamePropsBannerView.GetInstance().ShowWindow();
							}
						}
					}
				}
			}
			_gameInitFrameIndex++;
		}
		
		// Spawns one queued column per frame, since birthQueueIndex % 1 is always 0.
		if (birthQueue != null && birthQueue.Count > 0)
		{
			Debug.Log ("birthQueueIndex=" + birthQueueIndex);
			birthQueueIndex++;
			if (birthQueueIndex % 1 == 0)
			{
				birthOneCubeDo((int)birthQueue.Dequeue());
			}
		}					
	}
	
	/// <summary>
	/// Marks the loss pending and sets the step-over flag. While cubes are still moving it returns
	/// with the flag set so Update calls it again; otherwise it clears the flag and shows the
	/// step-up window.
	/// </summary>
	public void GameFailed()
	{
		_pendingGameLose = true;
		_pendingFrameCount = 0;
		_pendingGameStepOver=	true;
		while (HaveMovingCubes())
		{
			return;
		}
		_pendingGameStepOver=	false;
		MessageWindow.GetInstance().ShowStepUp();
	}
	
	public void NotifySplashAt(int xCo, int yCo)
	{
	}
	
	/// <summary>
	/// Picks random cells inside the visible window until one holds a cube that is neither a power
	/// cube nor trapped. Callers must make sure such a cube exists, because the loop has no other
	/// exit.
	/// </summary>
	private void GetARandomFruit(out int xCo, out int yCo)
	{
		xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + CURRENT_WINDOW_HEIGHT);
		yCo = UnityEngine.Random.Range(0, colum);
		while (_cubeData[xCo, yCo] == null || (_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube).IsPowerCube() ||
			(_cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube).Trapped)
		{
			xCo = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + CURRENT_WINDOW_HEIGHT);
			yCo = UnityEngine.Random.Range(0, colum);
		}
	}
	
	public void NotifySplashTimeStart()
	{
		GameView.GetInstance().StageVictory();
	}
	
	/// <summary>
	/// Cells outside the visible window or board are ignored. The cube is found in allCubes by its
	/// target coordinate, so a cube still travelling to the cell is hit too; only the first one
	/// found is destroyed.
	/// </summary>
	public void DestroyCubeByPower(int xCo, int yCo)
	{
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return;
		if (yCo < 0 || yCo >= colum)
			return;	
			
		foreach (GameObject obj in allCubes)
		{
			GameCube cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (xCo == cube.GetCOX() && yCo == cube.GetCOY())
			{
				cube.DestroyMeByPower();
				return;
			}
		}
	}

	/// <summary>
	/// Fires the power earned by the finished drag line at the marker's cell, spawning line pieces
	/// through InvokeRowPowerAt and InvokeColumPowerAt, then removes the marker and re-rolls the
	/// level-1 direction.
	/// </summary>
	private void NotifyCubePowerInvoked()
	{
		if (cubePowerObj != null)
		{
			switch (_cubePower)
			{
			case CUBE_POWER_1:
				if (_cubePower1Direction == 0)
				{
					InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				}
				else
				{
					InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				}
				break;
			case CUBE_POWER_2:
				InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				break;
			// Level 3 adds a second cross on a diagonal neighbour chosen to stay on the board. For
			// example, a marker at (0,0) uses (1,1) and a marker at (3,2) uses (2,1).
			case CUBE_POWER_3:
				InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				InvokeColumPowerAt(_cubePowerX, _cubePowerY);
				if (_cubePowerX > 0)
				{
					if (_cubePowerY > 0)
					{
						InvokeRowPowerAt(_cubePowerX - 1, _cubePowerY - 1);
						InvokeColumPowerAt(_cubePowerX - 1, _cubePowerY - 1);
					}
					else
					{
						InvokeRowPowerAt(_cubePowerX - 1, _cubePowerY + 1);
						InvokeColumPowerAt(_cubePowerX - 1, _cubePowerY + 1);
					}
				}
				else
				{
					if (_cubePowerY > 0)
					{
						InvokeRowPowerAt(_cubePowerX + 1, _cubePowerY - 1);
						InvokeColumPowerAt(_cubePowerX + 1, _cubePowerY - 1);
					}
					else
					{
						InvokeRowPowerAt(_cubePowerX + 1, _cubePowerY + 1);
						InvokeColumPowerAt(_cubePowerX + 1, _cubePowerY + 1);
					}
				}
				break;
			// Level 4 adds crosses on both diagonal neighbours, (x-1,y-1) and (x+1,y+1), around
			// the centre cross.
			case CUBE_POWER_4:
				InvokeRowPowerAt(_cubePowerX-1, _cubePowerY-1);
				InvokeColumPowerAt(_cubePowerX-1, _cubePowerY-1);
				InvokeRowPowerAt(_cubePowerX, _cubePowerY);
				InvokeColumPowerAt(_cubePowerX, _cubePowerY);				
				InvokeRowPowerAt(_cubePowerX+1, _cubePowerY+1);
				InvokeColumPowerAt(_cubePowerX+1, _cubePowerY+1);								
				break;
			}
			
			Destroy(cubePowerObj);
			cubePowerObj = null;
			
			_cubePower1Direction = UnityEngine.Random.Range(0, 2);
			MusicManager.GetInstance().PlaySE(MusicManager.SE_EARTHQUICK, 100, 2);
		}
	}
	
	/// <summary>
	/// Spawns two power pieces at the cell, one heading left and one rotated 180 degrees heading
	/// right. Their own script carries out the effect.
	/// </summary>
	private void InvokeRowPowerAt(int xCo, int yCo)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(cubePowerPiecePrefab);
		obj.transform.parent = _gamePanel.transform;
		obj.transform.localPosition = GetCubePosition(xCo, yCo);
		UISprite pieceSprite = obj.GetComponent(typeof(UISprite)) as UISprite;
		pieceSprite.MakePixelPerfect();
		CubePowerPieceScript script = obj.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
		script.SetDirection(CubePowerPieceScript.DIRECTION_LEFT);
		
		obj = (GameObject)GameObject.Instantiate(cubePowerPiecePrefab);
		obj.transform.parent = _gamePanel.transform;
		obj.transform.localPosition = GetCubePosition(xCo, yCo);	
		pieceSprite = obj.GetComponent(typeof(UISprite)) as UISprite;
		pieceSprite.MakePixelPerfect();		
		obj.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 180.0f);	
		script = obj.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
		script.SetDirection(CubePowerPieceScript.DIRECTION_RIGHT);	
	}
	
	/// <summary>
	/// Same as the row version but vertical: pieces rotated 90 degrees head up and pieces rotated
	/// 270 degrees head down.
	/// </summary>
	private void InvokeColumPowerAt(int xCo, int yCo)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(cubePowerPiecePrefab);
		obj.transform.parent = _gamePanel.transform;
		obj.transform.localPosition = GetCubePosition(xCo, yCo);	
		UISprite pieceSprite = obj.GetComponent(typeof(UISprite)) as UISprite;
		pieceSprite.MakePixelPerfect();		
		obj.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 90.0f);
		CubePowerPieceScript script = obj.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
		script.SetDirection(CubePowerPieceScript.DIRECTION_UP);		
			
		obj = (GameObject)GameObject.Instantiate(cubePowerPiecePrefab);
		obj.transform.parent = _gamePanel.transform;
		obj.transform.localPosition = GetCubePosition(xCo, yCo);	
		pieceSprite = obj.GetComponent(typeof(UISprite)) as UISprite;
		pieceSprite.MakePixelPerfect();		
		obj.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 270.0f);	
		script = obj.GetComponent(typeof(CubePowerPieceScript)) as CubePowerPieceScript;
		script.SetDirection(CubePowerPieceScript.DIRECTION_DOWN);			
	}	

	/// <summary>
	/// Creates the marker on first use and rotates it only at creation, so a later level change
	/// keeps its orientation. The sprite is "power" followed by power-1, for example "power2" for
	/// level 3.
	/// </summary>
	private void MoveCubePowerTo(int xCo, int yCo, int power)
	{
		if (cubePowerObj == null)
		{
			cubePowerObj = (GameObject)GameObject.Instantiate(cubePowerPrefab);
			if (power == CUBE_POWER_1)
			{
				if (_cubePower1Direction == 0)
				{
					;
				}
				else
				{
					cubePowerObj.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 90.0f);
				}
			}
			cubePowerObj.transform.parent = _gamePanel.transform;
			UISprite s = cubePowerObj.GetComponent(typeof(UISprite)) as UISprite;
			s.MakePixelPerfect();
		}
	
		UISprite sprite = cubePowerObj.GetComponent(typeof(UISprite)) as UISprite;
		sprite.spriteName = "power" + (power - 1).ToString();
		
		cubePowerObj.transform.localPosition = GetCubePosition(xCo, yCo);
		_cubePower = power;
		_cubePowerX = xCo;
		_cubePowerY = yCo;
	}
	
	/// <summary>
	/// Moves the marker to the newest line cell with the level reached by SelectedJewels. Fewer
	/// than JEWELS_NUM_POWER_1 cubes leave it untouched.
	/// </summary>
	private void NotifyCubeSelected(int xCo, int yCo)
	{
		if (SelectedJewels >= JEWELS_NUM_POWER_4)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_4);	
		}	
		else if (SelectedJewels >= JEWELS_NUM_POWER_3)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_3);
		}
		else if (SelectedJewels >= JEWELS_NUM_POWER_2)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_2);
		}
		else if (SelectedJewels >= JEWELS_NUM_POWER_1)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_1);
		}
		else
		{
			;
		}
	}
	
	/// <summary>
	/// Same level lookup after a line step is undone; dropping below JEWELS_NUM_POWER_1 removes the
	/// marker.
	/// </summary>
	private void NotifyCubeDeselected(int xCo, int yCo)
	{
		if (SelectedJewels >= JEWELS_NUM_POWER_4)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_4);	
		}		
		else if (SelectedJewels >= JEWELS_NUM_POWER_3)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_3);
		}
		else if (SelectedJewels >= JEWELS_NUM_POWER_2)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_2);
		}
		else if (SelectedJewels >= JEWELS_NUM_POWER_1)
		{
			MoveCubePowerTo(xCo, yCo, CUBE_POWER_1);
		}
		else if (cubePowerObj != null)
		{
			Destroy(cubePowerObj);
			cubePowerObj = null;
		}
	}
	
	/// <summary>
	/// Covers every cube, then uncovers those at the listed positions. positions is a flat array of
	/// (row, column) pairs, so {2,3,4,5} uncovers (2,3) and (4,5), and an odd trailing entry is
	/// ignored.
	/// </summary>
	public void CoverCubesExceptPos(int[] positions)
	{
		GameCube cube;
		foreach (GameObject cubeObj in allCubes)
		{
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			cube.Covered = true;
		}
		{
			int xp, yp;
			for (int i = 0; i < positions.Length-1; i+=2)
			{
				xp = positions[i];
				yp = positions[i+1];
				if (_cubeData[xp, yp] == null)
					continue;
				cube = _cubeData[xp, yp].GetComponent(typeof(GameCube)) as GameCube;
				cube.Covered = false;			
			}
		}
	}
	
	/// <summary>
	/// Covers every cube whose type differs from cubeType; cubes of that type keep their current
	/// cover state.
	/// </summary>
	public void CoverCubesExceptType(int cubeType)
	{
		GameCube cube;
		foreach (GameObject cubeObj in allCubes)
		{
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCubeType() == cubeType)
			{
				continue;
			}
			cube.Covered = true;
		}
	}		
	
	public void UnCoverAllCubes()
	{
		GameCube cube;
		foreach (GameObject cubeObj in allCubes)
		{
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			cube.Covered = false;
		}
	}

	public void UncoverCube(int xCo, int yCo)
	{
		GameCube cube;
		foreach (GameObject cubeObj in allCubes)
		{
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOX() == xCo && cube.GetCOY() == yCo)
			{
				cube.Covered = false;
			}
		}
	}	
	
	/// <summary>
	/// The instance registered in Start, or null before any Start has run.
	/// </summary>
	public static GameEngine GetInstance()
	{
		return _instance;
	}

	public bool GameTimePlaying()
	{
		return _gamePlaying;
	}
	
	public bool GamePendingEnd()
	{
		return _pendingGameLose || _pendingGameVictory;
	}
	
	public void TimeBonusStart()
	{
	}
	
	/// <summary>
	/// Ignored while either end state is pending. It resets the frame counter used by the lose
	/// animation and pauses the game, which stops the clock and hints while Update keeps running
	/// the animation.
	/// </summary>
	public void GameLosePending()
	{
		if (_pendingGameLose || _pendingGameVictory)
			return;
		_pendingFrameCount = 0;	
		_pendingGameLose = true;
		GamePause();
	}
	
	/// <summary>
	/// A pending loss is turned into a victory without resetting the frame counter or computing a
	/// bonus. Otherwise the bonus is the whole seconds left: for example, 150.7 s elapsed of 180
	/// gives 30.
	/// </summary>
	public void GameVictoryPending()
	{
		if (_pendingGameLose)
		{
			_pendingGameLose = false;
			_pendingGameVictory = true;
			return;
		}
		if (_pendingGameLose || _pendingGameVictory)
			return;
		
		_pendingFrameCount           =              0;
		_pendingGameVictory = true;
		_gamePendingV				=	true;
				
		double elapsedMilliseconds = DateTime.Now.Subtract(_gameStartTime).TotalMilliseconds;	
		_timeBonusValue = timeLimit - (int)(elapsedMilliseconds / 1000);

		_timeFrameIndex	=	0;		
	}
	
	public UIPanel GamePanel
	{
		get
		{
			return _gamePanel;
		}
	}

	/// <summary>
	/// Destroys every untrapped cube under the game panel and refills the board on the following
	/// frames. _data and _cubeData are kept, so trapped cubes stay in place and are re-listed
	/// during the fill.
	/// </summary>
	public void GameReinit()
	{
		int childCount = _gamePanel.transform.childCount;
		_gameReinitFlag	=	true;
		GameCube gameCube;
		for (int i = 0; i < childCount; i++)
		{
			GameObject obj = _gamePanel.transform.GetChild(i).gameObject;
			if (obj == null)
				continue;
			gameCube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (gameCube != null && !gameCube.Trapped)
				gameCube.DestroyMeIm();
		}
		if (_cubeBackground != null)
		{
			Destroy(_cubeBackground);
		}
		
		_currentDiamondNum = 0;
		
		_moveCubeX = _moveCubeY = -1;
		ToState(GAME_STATE_INIT);
		
		ReinitCubeData();			
		InitCubeFocus();
		
		lastMatchTime = DateTime.Now;
	}
	
	/// <summary>
	/// Draws three different gather types by redrawing on collision. This needs _cubeTypeCount of
	/// at least 3, or the loops never end.
	/// </summary>
	public void GenerateGatherType()
	{
		gatherType1	=	UnityEngine.Random.Range(1, _cubeTypeCount + 1);
		gatherType2	=	UnityEngine.Random.Range(1, _cubeTypeCount + 1);
		while(gatherType2 == gatherType1)
		{
			gatherType2	=	UnityEngine.Random.Range(1, _cubeTypeCount + 1);			
		}
		gatherType3	=	UnityEngine.Random.Range(1, _cubeTypeCount + 1);
		while(gatherType3 == gatherType1 || gatherType3 == gatherType2)
		{
			gatherType3	=	UnityEngine.Random.Range(1, _cubeTypeCount + 1);			
		}		
	}
	
	/// <summary>
	/// Gather index 1, 2 or 3 returns the stored type; any other index returns GAME_CUBE_NONE.
	/// </summary>
	public int GetGatherType(int gatherIndex)
	{
		if (gatherIndex == 1)
		{
			return gatherType1;
		}
		else if (gatherIndex == 2)
		{
			return gatherType2;
		}
		else if (gatherIndex == 3)
		{
			return gatherType3;
		}		
		return GAME_CUBE_NONE;
	}
	
	/// <summary>
	/// Traps TargetRescueNum random cubes. Picking a cube that is already trapped undoes the
	/// decrement and tries again, so there must be enough untrapped cubes.
	/// </summary>
	public void GenerateTrappedCubes()
	{
		for (int i = StageManager.GetInstance().TargetRescueNum; i > 0; i--)
		{
			int index = UnityEngine.Random.Range(0, allCubes.Count);
			GameObject obj = allCubes.ToArray()[index] as GameObject;
			GameCube cube = (GameCube)obj.GetComponent(typeof(GameCube));
			if (cube.Trapped)
			{
				i++;
				continue;
			}
			cube.TargetTrappedCredit = StageManager.GetInstance().RescueCredit;
			cube.TrappedCredit	=	0;
			cube.Trapped			=	true;
		}
	}
	
	public string GetStageLimitString()
	{
		if (timeMode)
		{
			return "\nYou have " + GetInstance().timeLimit/60 + " minutes";
		}
		return "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
	}
	
	/// <summary>
	/// Sets up a new stage. Stage 1 uses 5 types, stages 2 to 50 use 6, and later stages use 7. The
	/// clock restarts only if no game was playing, and the board itself is filled by Update once
	/// InitCubeData has reset the cursor.
	/// </summary>
	public void GameStart()
	{
		if (GameView.GetInstance().Stage <=1 )
		{
			_cubeTypeCount	=	5;
		}
		else
		{
			if (GameView.GetInstance().Stage <= 50)
			{
				_cubeTypeCount	=	6;
			}
			else
			{
				_cubeTypeCount	=	7;
			}
		}
		
		timeMode = true;
		timeLimit = 180;
		lastMatchTime = DateTime.Now;
		_moveCubeX = _moveCubeY = -1;
		
		_newGameFlag = true;
		
		GameView.GetInstance().Score = 0;
		totalJewels = 0;	
		
		_currentDiamondNum = 0;
		
		ToState(GAME_STATE_INIT);
		
		if (!_gamePlaying)
		{
			_gameStartTime = DateTime.Now;
		}
		_gamePause = false;
		_pendingGameLose = false;
		_gamePlaying = true;	
		_gamePendingV	=	false;
		
		StageManager.GetInstance().ReInitStageData(GameView.GetInstance().Stage);

		InitViewWindow();
		
		if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_GATHER || 
			StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_GATHER_MUSHROOM || 
			StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_MUD_GATHER ||
			StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_SCORE_GATHER || 
			StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_MUD_SCORE_GATHER || 
			StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER)
		{
			GenerateGatherType();
		}
		if (StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND)
		{
			GenerateDiamondPos();
		}
		GameTopBannerView.GetInstance().UpdateMoves();	
		StageManager.GetInstance().ReInitStageData(GameView.GetInstance().Stage);

		// Number of cells in the visible window, for example 9*8 = 72 on an 8-column board.
		_totalCubeNums = CURRENT_WINDOW_HEIGHT * colum;
		GenerateGameBackground();
		SkillManager.GetInstance().InitSkill();
		
		InitCubeData();
		InitCubeFocus();
								
		if (_gameParticle != null)
			_gameParticle.gameObject.active = true;
	}
	
	private void InitCubeFocus()
	{
	}
	
	/// <summary>
	/// Like InitCubeData but keeps the existing _data and _cubeData arrays, which GameReinit relies
	/// on to keep trapped cubes.
	/// </summary>
	private void ReinitCubeData()
	{
		birthQueue		=	new Queue();
		fallingCubes	=	new ArrayList();
		allCubes = new ArrayList();		
		_gameInitIndexX	=	row - 1;
		_gameInitIndexY	=	0;
		_gameInitFrameIndex =	0;
		_pressedCubeX 	=	-1;
		_pressedCubeY	=	-1;
	}
	
	private void InitCubeData()
	{
		_data			=	new int[row, colum];
		_cubeData		=	new GameObject[row, colum];
		birthQueue		=	new Queue();
		fallingCubes	=	new ArrayList();
		allCubes = new ArrayList();
		_gameInitIndexX	=	row - 1;
		_gameInitIndexY	=	0;
		_gameInitFrameIndex =	0;
		_pressedCubeX 	=	-1;
		_pressedCubeY	=	-1;
	}
	
	/// <summary>
	/// Switches state and returns the previous one.
	/// </summary>
	private int ToState(int newState)
	{
		int lastState = _gameState;
		_gameState = newState;
		return lastState;
	}
	
	private bool InState(int state)
	{
		return _gameState == state;
	}
	
	/// <summary>
	/// Places a cube centred above its column: x = (yCo+1)*tileWidth - tileWidth/2, for example 200
	/// for column 2 with 80-unit tiles.
	/// </summary>
	private void SetBirthPlace(GameObject obj, int xCo, int yCo)
	{
		obj.transform.localPosition = new Vector3((yCo + 1)*tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + row*100 , 0.0f);		
	}
	
	/// <summary>
	/// Returns -1 for cells off the board or without a cube, otherwise the _data value, which can
	/// itself be a negative marker.
	/// </summary>
	private int GetCubeTypeEx(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return -1;
		if (yCo < 0 || yCo >= colum)
			return -1;
		if (_cubeData[xCo, yCo] == null)
			return -1;
		return _data[xCo, yCo];
	}
	
	public int CurrentDiamondNum
	{
		get
		{
			return _currentDiamondNum;
		}
		set
		{
			_currentDiamondNum = value;
		}
	}
	
	/// <summary>
	/// Picks a random column on the topmost row that is mud or blank, retrying until one qualifies.
	/// </summary>
	private void GenerateDiamondPos()
	{
		_nextDiamondPos = UnityEngine.Random.Range(0, colum);
		while (!StageManager.GetInstance().BackgroundMud(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos) 
			   &&
			   !StageManager.GetInstance().BackgroundBlockBlank(StageManager.GetInstance().GetToppestRow(), _nextDiamondPos))
		{
			_nextDiamondPos = UnityEngine.Random.Range(0, colum);
		}
	}
	
	/// <summary>
	/// Draws a uniform type from 1 to _cubeTypeCount. Outside the fill phase in diamond mode, a
	/// spawn on the topmost row becomes a diamond when none has been placed, and with a 1 in 20
	/// chance when one has; after two no more are forced.
	/// </summary>
	private int GenerateRandomType(int xCo, int yCo)
	{
		int cubeType = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
		if (!InState(GAME_STATE_INIT))
		{
			if (xCo == StageManager.GetInstance().GetToppestRow() && 
				StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_DIAMOND)
			{
				Debug.Log ("GenerateRandomType  diamond game mode  enter  _currentDiamondNum=" + _currentDiamondNum);
				if (_currentDiamondNum < 1)
				{
					cubeType = StageManager.CUBE_POWER_DIAMOND;
					_currentDiamondNum++;
				}
				else if (_currentDiamondNum == 1)
				{
					if (UnityEngine.Random.Range(0, 20) == 1)
					{
						cubeType = StageManager.CUBE_POWER_DIAMOND;
						_currentDiamondNum++;				
					}
				}
				else if (_currentDiamondNum == 2)
				{
					;
				}
				else if (_currentDiamondNum == 3)
				{
					;
				}
				else if (_currentDiamondNum == 4)
				{
					;
				}
			}
		}
		return cubeType;
	}
	
	/// <summary>
	/// Plays a sound matched to the cascade level (2 to 6 each have their own, 7 to 20 share one)
	/// and returns the level.
	/// </summary>
	public int GetMagicFactor()
	{
		switch (magicFactor)
		{
		case 2:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_DOUBLE_WHIZ);
			break;
		case 3:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_WHIP_CRACK);
			break;
		case 4:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_POWER_UP);
			break;
		case 5:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_FREEZE_ATTACK);
			break;
		case 6:
			MusicManager.GetInstance().PlaySE(MusicManager.SE_EQUIP_ARMOUR);
			break;
		default:
			if (magicFactor >= 7 && magicFactor <= 20)
				MusicManager.GetInstance().PlaySE(MusicManager.SE_POWER_UP_2);
			break;
		}
		return magicFactor;
	}
	
	/// <summary>
	/// Destroys every power, bomb and destroy-type cube on the board, and plays one sound if any
	/// was found.
	/// </summary>
	public void ExplodeAllPowerJewels()
	{
		bool foundPowerJewel = false;
		foreach (GameObject obj in allCubes)
		{
			GameCube cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.IsPowerCube() || cube.PowerBomb || cube.PowerDestroyThisType)
			{
				foundPowerJewel = true;
				cube.DestroyMe(1);
			}
		}
		if (foundPowerJewel)
		{
			MusicManager.GetInstance().PlaySE(MusicManager.SE_STAR_DISMISS);	
		}
	}
	
	/// <summary>
	/// Runs CheckDisappear on every cell of the visible window that is not already being destroyed.
	/// </summary>
	public void CheckDisappearAll()
	{
		for (int rowIndex = _currentWindowStartRow; rowIndex < _currentWindowStartRow + CURRENT_WINDOW_HEIGHT; rowIndex++)
		{
			for (int columIndex = 0; columIndex < this.colum; columIndex++)
			{
				if (ISDestroying(rowIndex, columIndex))
					continue;
				CheckDisappear(rowIndex, columIndex);
			}
		}
	}	
	
	/// <summary>
	/// Counts the same-type run through (xCo,yCo): the vertical run along rows inside the window,
	/// and the horizontal run along columns. It destroys any run of 3 or more and returns whether
	/// one was found. minPos and maxPos count the run cells below and above the centre.
	/// </summary>
	private bool CheckDisappear(int xCo, int yCo)
	{
		int count;
		GameCube gameCube;
		bool matched = false;
		bool destroyThisType = false;
		bool bombAt = false;
		int minPos = 0, maxPos = 0;
		int powerType = -1;
		
		int verticalCount, horizontalCount;

		if (_cubeData[xCo, yCo] == null)
			return matched;
			
		gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (gameCube.Trapped)
			return matched;
		
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return matched;
			
		count = 1;
		for (var j = xCo-1; j >= _currentWindowStartRow; j--)
		{
			if (IsCubeOfType(j, yCo, _data[xCo, yCo]))
			{
				count++;
				minPos++;
			}
			else
				break;									
		}
		for (var j = xCo+1; j < _currentWindowStartRow + CURRENT_WINDOW_HEIGHT; j++)
		{
			if (IsCubeOfType(j, yCo, _data[xCo, yCo]))				
			{
				count++;												
				maxPos++;
			}
			else
				break;
		}
		verticalCount = count;
		
		count = 1;
		for (var j = yCo-1; j >= 0; j--)
		{
			if (IsCubeOfType(xCo, j, _data[xCo, yCo]))		
			{
				count++;				
			}
			else
				break;									
		}
		for (var j = yCo+1; j < colum; j++)
		{
			if (IsCubeOfType(xCo, j, _data[xCo, yCo]))				
			{
				count++;					
			}
			else
				break;
		}
		horizontalCount = count;

		// Power rules: crossing runs give a cross power when their lengths add up to more than 6
		// (4+3) and a bomb when they add up to 6 (3+3). A single run of 4 gives a line power and a
		// run of 5 or more a destroy-this-type power.
		if (verticalCount >= 3 && horizontalCount >= 3)
		{
			if (verticalCount + horizontalCount > 6)
				powerType = GameCube.POWER_DESTROY_CROSS;
			else
				powerType = GameCube.POWER_BOMB;
		}
		else if (verticalCount > 3)
		{
			if (verticalCount > 4)
				powerType = GameCube.POWER_DESTROY_THIS_TYPE;
			else
				powerType = GameCube.POWER_DESTROY_COLUM;
		}
		else if (horizontalCount > 3)
		{
			if (horizontalCount > 4)
				powerType = GameCube.POWER_DESTROY_THIS_TYPE;
			else
				powerType = GameCube.POWER_DESTROY_ROW;
		}
		
		if (verticalCount >= 3)
		{
			bool usingSkillMagic = false;
			int delayIndex = 0;
			ShakeByCube();
			lastMatchTime = DateTime.Now;
			GameHint.GetInstance().Hide();
			// A match caused by the player's swap resets the cascade, sets scoreFactor to the run
			// length and uses one move. destroyThisType records that the move was already charged
			// so the horizontal branch does not charge it again; matches made by falling cubes
			// extend the cascade instead.
			if (_switching)
			{
				if (SkillManager.GetInstance().AddTypeEx(_data[xCo, yCo]))
				{
					Debug.Log ("Invoke skill " + _data[xCo, yCo]);
					usingSkillMagic = true;
				}
				magicFactor		=	1;
				scoreFactor = verticalCount;
				MessageWindow.GetInstance().CloseTrainingBanner();
				StageManager.GetInstance().StageMoves--;
				destroyThisType	=	true;
				GameTopBannerView.GetInstance().UpdateMoves();
			}
			else
			{
				magicFactor++;
				scoreFactor += verticalCount;
			}
			if (usingSkillMagic)
			{
				InvokeSkillMagic(xCo, yCo, _data[xCo, yCo]);
			}
			// Cubes are destroyed top-down with increasing delays. For example, a run on rows 3 to
			// 5 centred on row 4 gives row 5 delay 0, the centre delay 1 and row 3 delay 2.
			for (var j = xCo+maxPos; j > xCo; j--)
			{
				if (IsCubeOfType(j, yCo, _data[xCo, yCo]))
				{
					if (usingSkillMagic && (_data[xCo, yCo] != GAME_CUBE_TYPE4))
					{
						InvokeSkillMagic(j, yCo, _data[xCo, yCo]);
					}
					
					DestroyCube(j, yCo, delayIndex++);
				}
				else
					break;
			}
			// A power match also sends a bullet from the centre to a random cube carrying the
			// power type. bombAt stops the horizontal branch from sending a second one.
			if (powerType > 0)
			{
				DestroyCube(xCo, yCo, delayIndex++);
				powerGemFlag = false;
				GameObject obj = (GameObject)GameObject.Instantiate(powerBulletPrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(60.0f, 60.0f, 1.0f);
				obj.transform.localPosition = new Vector3(_cubeData[xCo, yCo].transform.localPosition.x,
				                                          _cubeData[xCo, yCo].transform.localPosition.y,
				                                          _cubeData[xCo, yCo].transform.localPosition.z - 10.0f);
				int targetRow, targetColum;
				PowerBulletScript script = obj.GetComponent(typeof(PowerBulletScript)) as PowerBulletScript;
				GetARandomFruit(out targetRow, out targetColum);
				script.SetTarget(GetCubePosition(targetRow, targetColum));
				script.SetPowerType(powerType);
				script.SetTargetCube(_cubeData[targetRow, targetColum]);
				script.SetTargetPos(targetRow, targetColum);
				
				bombAt = true;
			}
			else
			{
				DestroyCube(xCo, yCo, delayIndex++);
			}
			for (var j = xCo-1; j >= 0; j--)
			{
				if (IsCubeOfType(j, yCo, _data[xCo, yCo]))
				{
					if (usingSkillMagic && (_data[xCo, yCo] != GAME_CUBE_TYPE4))
					{
						InvokeSkillMagic(j, yCo, _data[xCo, yCo]);
					}
					DestroyCube(j, yCo, delayIndex++);
				}
				else
					break;
			}
			matched = true;
		}
	
		// Horizontal runs follow the same move and cascade rules, but every cube is destroyed with
		// no delay.
		if (horizontalCount >= 3)
		{
			bool usingSkillMagic = false;			
			ShakeByCube();
			lastMatchTime = DateTime.Now;
			GameHint.GetInstance().Hide();
			if (_switching)
			{
				if (SkillManager.GetInstance().AddTypeEx(_data[xCo, yCo]))
				{
					usingSkillMagic = true;
					Debug.Log ("Invoke skill " + _data[xCo, yCo]);
				}
				magicFactor		=	1;
				scoreFactor = horizontalCount;
				MessageWindow.GetInstance().CloseTrainingBanner();
				if (!destroyThisType)
				{
					StageManager.GetInstance().StageMoves--;
				}
				GameTopBannerView.GetInstance().UpdateMoves();
			}
			else
			{
				magicFactor++;						
				scoreFactor += horizontalCount;
			}

			if (powerType > 0)				
			{
				powerGemFlag = false;
				DestroyCube(xCo, yCo, 0);
				if (!bombAt)
				{		
					GameObject obj = (GameObject)GameObject.Instantiate(powerBulletPrefab);
					obj.transform.parent = _gamePanel.transform;
					obj.transform.localScale = new Vector3(60.0f, 60.0f, 1.0f);
					obj.transform.localPosition = new Vector3(_cubeData[xCo, yCo].transform.localPosition.x,
					                                          _cubeData[xCo, yCo].transform.localPosition.y,
					                                          _cubeData[xCo, yCo].transform.localPosition.z - 10.0f);
					int targetRow, targetColum;
					PowerBulletScript script = obj.GetComponent(typeof(PowerBulletScript)) as PowerBulletScript;
					GetARandomFruit(out targetRow, out targetColum);
					script.SetTarget(GetCubePosition(targetRow, targetColum));
					script.SetPowerType(powerType);
					script.SetTargetCube(_cubeData[targetRow, targetColum]);		
					script.SetTargetPos(targetRow, targetColum);
				}
			}
			else
			{
				DestroyCube(xCo, yCo, 0);
			}
			if (usingSkillMagic)
			{
				InvokeSkillMagic(xCo, yCo, _data[xCo, yCo]);
			}
			for (var j = yCo-1; j >= 0; j--)
			{
				if (IsCubeOfType(xCo, j, _data[xCo, yCo]))
				{
					if (usingSkillMagic && (_data[xCo, yCo] != GAME_CUBE_TYPE4))
					{
						InvokeSkillMagic(xCo, j, _data[xCo, yCo]);
					}
					DestroyCube(xCo, j, 0);
				}
				else
					break;
			}
			for (var j = yCo+1; j < colum; j++)
			{
				if (IsCubeOfType(xCo, j, _data[xCo, yCo]))
				{
					if (usingSkillMagic && (_data[xCo, yCo] != GAME_CUBE_TYPE4))
					{
						InvokeSkillMagic(xCo, j, _data[xCo, yCo]);
					}
					DestroyCube(xCo, j, 0);
				}
				else
					break;
			}		
			matched = true;				
		}
	
		return matched;
	}
	
	public void DestroyCubeByChui(int xCo, int yCo)
	{
		if (_cubeData[xCo, yCo] == null)
			return;
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		cube.DestroyMeByPower();
	}
	
	/// <summary>
	/// Fires a power gem at (xCo,yCo), sets the source cube's score by power type, plays the effect
	/// and destroys the affected cubes through DestroyCubeByPower, which skips cells outside the
	/// window.
	/// </summary>
	public void InvokePowerGemEx(int xCo, int yCo, int type, int cubeType=-1)
	{
		switch(type)
		{
			// Bomb: scores 600 and destroys the 3x3 block centred on the cell.
			case GameCube.POWER_BOMB:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_MAGIC_CLEAR_2, 100, 2);
				GameObject obj = (GameObject)GameObject.Instantiate(magicSquarePrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(Screen.height/2, Screen.height/2, Screen.height/2);
				obj.transform.localPosition = GetPowerPosition(xCo, yCo);
				GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				cube.FruitScore = 600;
				for (int i=xCo-1; i <= xCo + 1 ; i ++)
				{
					for (int j = yCo-1; j <= yCo+1; j ++)
					{
						DestroyCubeByPower(i, j);
					}
				}
				MessageWindow.GetInstance().CloseTrainingBanner();
				lastMatchTime = DateTime.Now;
				GameHint.GetInstance().Hide();
				break;
				
			// Destroy-this-type: scores 1500 and takes the type from the stored super-bomb partner
			// if any, otherwise from the source cube. It destroys every cube of that type inside
			// the window, and also destroys the source when the target type differs from cubeType;
			// the default -1 always differs.
			case GameCube.POWER_DESTROY_THIS_TYPE:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_MAGIC_CLEAR_3, 100, 2);
				
				obj = (GameObject)GameObject.Instantiate(magicAllPrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(Screen.height/2, Screen.height/2, Screen.height/2);
				obj.transform.localPosition = GetPowerPosition(xCo, yCo);		
			
				int randomType = UnityEngine.Random.Range(1, _cubeTypeCount + 1);
				cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				cube.FruitScore = 1500;
				int targetType = 0;
				if (_superBombTargetCube != null)
				{
					GameCube targetCube = _superBombTargetCube.GetComponent(typeof(GameCube)) as GameCube;
					targetType = targetCube.GetCubeType();
				}
				else
				{
					targetType = cube.GetCubeType();
				}
				Debug.Log ("InvokePowerGemEx  enter  target type=" + targetType);
				foreach (GameObject cubeObj in allCubes)
				{
					cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
					if (cube == null)
						continue;
						
					int cox = cube.GetCOX();
					int coy = cube.GetCOY();
					
					if (cube.GetCubeType() != targetType)
						continue;
					if (cox < _currentWindowStartRow || cox >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
						continue;
						
					cube.DestroyMeByPower();
				}
				if (targetType != cubeType)
				{
					cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
					cube.DestroyMeByPower();
				}
				lastMatchTime = DateTime.Now;
				GameHint.GetInstance().Hide();
				MessageWindow.GetInstance().CloseTrainingBanner();				
				break;
			// Column: scores 900 and hits every row of the column. The effect is centred on the
			// middle row of the window, for example row 4 + start.
			case GameCube.POWER_DESTROY_COLUM:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_MAGIC_CLEAR_1, 100, 2);
				obj = (GameObject)GameObject.Instantiate(magicColumPrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(Screen.height/2, Screen.height/2, Screen.height/2);
				obj.transform.localPosition = GetPowerPosition(CURRENT_WINDOW_HEIGHT/2 + _currentWindowStartRow, yCo);			
				cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				cube.FruitScore = 900;
				for (int i = 0; i < row; i ++)
				{
					DestroyCubeByPower(i, yCo);	
				}
				lastMatchTime = DateTime.Now;
				GameHint.GetInstance().Hide();
				break;
			// Row: scores 900 and hits every column of the source row.
			case GameCube.POWER_DESTROY_ROW:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_MAGIC_CLEAR_1, 100, 2);
				obj = (GameObject)GameObject.Instantiate(magicRowPrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(Screen.height/2, Screen.height/2, Screen.height/2);
				obj.transform.localPosition = GetPowerPosition(xCo, CURRENT_WINDOW_HEIGHT/2);		
				cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				cube.FruitScore = 900;
				for (int j = 0; j < colum; j ++)
				{
					DestroyCubeByPower(xCo, j);
				}	
				lastMatchTime = DateTime.Now;
				GameHint.GetInstance().Hide();
				break;
			// Cross: scores 1200 and combines the column and row effects on the same cell.
			case GameCube.POWER_DESTROY_CROSS:
				MusicManager.GetInstance().PlaySE(MusicManager.SE_MAGIC_CLEAR_1, 100, 2);
				obj = (GameObject)GameObject.Instantiate(magicColumPrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(Screen.height/2, Screen.height/2, Screen.height/2);
				obj.transform.localPosition = GetPowerPosition(CURRENT_WINDOW_HEIGHT/2 + _currentWindowStartRow, yCo);			
				cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				cube.FruitScore = 1200;
				for (int i = 0; i < row; i ++)
				{
					DestroyCubeByPower(i, yCo);	
				}
				
				obj = (GameObject)GameObject.Instantiate(magicRowPrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(Screen.height/2, Screen.height/2, Screen.height/2);
				obj.transform.localPosition = GetPowerPosition(xCo, CURRENT_WINDOW_HEIGHT/2);		
				for (int j = 0; j < colum; j ++)
				{
					DestroyCubeByPower(xCo, j);
				}	
				lastMatchTime = DateTime.Now;
				GameHint.GetInstance().Hide();
				break;				
		}
	}
	
	public int TotalJewels
	{
		get
		{
			return totalJewels;
		}
	}
	
	public int ScoreFactor
	{
		get
		{
			return scoreFactor;
		}
	}

	/// <summary>
	/// Only logs the skill type; no board change happens here.
	/// </summary>
	public void InvokeSkillMagic(int xCo, int yCo, int type)
	{
		Debug.Log ("Invoke skill type=" + type);
	}
	
	public int GetTimeLeft()
	{
		int timeLeft = 10;
		double elapsedMilliseconds = DateTime.Now.Subtract(_gameStartTime).TotalMilliseconds;			
		if (timeLeft < 0)
			timeLeft = 0;
		return timeLeft;
	}

	/// <summary>
	/// Moves the clock start forward by the given seconds, capped at the whole seconds already
	/// elapsed so elapsed time never goes below zero. For example, 5 s elapsed and 10 requested
	/// adds 5.
	/// </summary>
	public void AddTime(float second)
	{				
		int elapsedSeconds;		
		double elapsedMilliseconds = DateTime.Now.Subtract(_gameStartTime).TotalMilliseconds;	
		elapsedSeconds = (int)(elapsedMilliseconds / 1000);
		if (second > elapsedSeconds)
			second = elapsedSeconds;
		_gameStartTime = _gameStartTime.AddSeconds(second);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_PUMP);
	}	
	
	/// <summary>
	/// True only for a cell one orthogonal step from the pressed cell, by Manhattan distance 1; the
	/// pressed cell itself and diagonals return false.
	/// </summary>
	private bool CheckCanMove(int xCo, int yCo)
	{
		if (_pressedCubeX == xCo && _pressedCubeY == yCo)
			return false;

		if (_pressedCubeX >= 0 && _pressedCubeY >= 0 && Mathf.Abs(xCo - _pressedCubeX) + Mathf.Abs(yCo - _pressedCubeY) == 1)
		{
			return true;
		}
		return false;
	}
	
	public void DestroyByBomb(int targetT)
	{
	}
	
	/// <summary>
	/// Starts a drag line at the touched cube unless an end state is pending or a line is already
	/// active. It clears the stack and pushes the start cell; the selected count restarts at 0, so
	/// the first select sound plays.
	/// </summary>
	public void NotifyDragStarted(int xCo, int yCo, GameObject cube)
	{		
		if (_pendingGameVictory || _pendingGameLose)
			return;
		if (_dragging)
			return;
		_lastDragX	=	xCo;
		_lastDragY	=	yCo;
		
		GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
		gameCube.Selected	=	true;		
		_dragging	=	true;		
		_selectedJewels = 0;
		PlayFruitSelectSound();
		lineStack.Clear();
		lineStack.Push(_lastDragX);
		lineStack.Push(_lastDragY);
	}

	public int SelectedJewels
	{
		get
		{
			return _selectedJewels;
		}
	}

	/// <summary>
	/// Ends the drag line. More than two selected cubes start the timed destruction in Update, fire
	/// the power marker and refill trapped cubes. A lone start cell (stack of exactly one pair) is
	/// treated as a swipe using the cube's drag direction, and anything else is deselected.
	/// </summary>
	private void NotifyDragStopped()
	{
		if (_pendingGameVictory || _pendingGameLose)
			return;
		int selectedCount = 0;
		foreach (GameObject cubeObj in allCubes)
		{
			GameCube cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.Selected)
			{
				selectedCount++;
			}
		}
		if (selectedCount > 2)
		{
			destroyingCubesFrameIndex		=	0;
			destroyingCubesLastIndex		=	0;
			destroyingCubeNum				=	0;
			destroyingCubesFlag				=	true;
			GameTopBannerView.GetInstance().UpdateMoves();
			NotifyCubePowerInvoked();
			GameCube cube;
			foreach (GameObject obj in allCubes)
			{
				cube = obj.GetComponent(typeof(GameCube)) as GameCube;
				if (cube.Trapped)
				{
					cube.TrappedRefill();
				}
			}
			
			MessageWindow.GetInstance().CloseTrainingBanner();
		}
		else if (selectedCount == 1 && lineStack.Count == 2)
		{
			int cubeColum	=	(int)lineStack.Pop();
			int cubeRow		=	(int)lineStack.Pop();
		
			if (_cubeData[cubeRow, cubeColum] != null)
			{			
				GameCube cube = _cubeData[cubeRow, cubeColum].GetComponent(typeof(GameCube)) as GameCube;
				
				cube.SetSelectedType(StageManager.CUBE_POWER_NONE);
				cube.Selected	=	false;
				NotifyCubeDragged(cube.GetCOX(), cube.GetCOY(), cube.GetDragDirection(), cube.gameObject);
			}
		}
		else
		{
			Debug.Log ("NotifyDragStopped   deselect  cubes");
			// Pops (column, row) pairs until fewer than two entries remain, deselecting each cube
			// still on the board.
			while (lineStack.Count > 1)
			{
				int cubeColum	=	(int)lineStack.Pop();
				int cubeRow		=	(int)lineStack.Pop();		
				if (_cubeData[cubeRow, cubeColum] != null)
				{
					GameCube cube = _cubeData[cubeRow, cubeColum].GetComponent(typeof(GameCube)) as GameCube;
					cube.SetSelectedType(StageManager.CUBE_POWER_NONE);
					cube.Selected	=	false;
				}		
			}
		}
		_dragging = false;
	}
	
	private void ShowActiveDragLine(Vector3 pos)
	{
	}
	
	/// <summary>
	/// Fallback hit test used when the pointer is outside the neighbour's hit box. It needs a drag
	/// line of at least 80 units and an angle within 15 degrees of the direction, for example 75 to
	/// 105 for LEFT; DOWN accepts both sides of 0/360.
	/// </summary>
	private bool IsInterect(Rect rect, int direction)
	{
		if (cubeLineDis < 80.0f)
			return false;
		switch (direction)
		{
		case SWIPE_DIRECTION_LEFT:
			if (lastAngle > 75.0f && lastAngle < 105.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_RIGHT:
			if (lastAngle > 255.0f && lastAngle < 285.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_UP:
			if (lastAngle > 165.0f && lastAngle < 195.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_DOWN:
			if (lastAngle >= 0.0f && lastAngle < 15.0f)
			{
					return true;
			}
			if (lastAngle > 345.0f && lastAngle <= 360.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_LEFTUP:
			if (lastAngle > 120.0f && lastAngle < 150.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_LEFTDOWN:
			if (lastAngle > 210.0f && lastAngle < 240.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_RIGHTUP:
			if (lastAngle > 30.0f && lastAngle < 60.0f)
			{
					return true;
			}
			break;
		case SWIPE_DIRECTION_RIGHTDOWN:
			if (lastAngle > 300.0f && lastAngle < 330.0f)
			{
					return true;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Shows or hides the bomb button, or any other id the brush button, tinting both sprites white
	/// when enabled and 40 percent grey when disabled.
	/// </summary>
	public void EnableButton(int buttonId, bool enable)
	{
		UISlicedSprite backgroundSprite;
		UISprite foregroundSprite;
		if (buttonId == GraphicConstants.BUTTON_BOMB)
		{
			backgroundSprite = (UISlicedSprite)(bombButton.transform.FindChild("Background")).GetComponent(typeof(UISlicedSprite));
			foregroundSprite = (UISprite)(bombButton.transform.FindChild("Foreground")).GetComponent(typeof(UISprite));
			bombButton.gameObject.active	=	enable;
			if (enable)
			{
				backgroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				foregroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				backgroundSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
				foregroundSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);			
			}
		}
		else
		{
			backgroundSprite = (UISlicedSprite)(brushButton.transform.FindChild("Background")).GetComponent(typeof(UISlicedSprite));
			foregroundSprite = (UISprite)(brushButton.transform.FindChild("Foreground")).GetComponent(typeof(UISprite));	
			brushButton.gameObject.active	=	enable;			
			if (enable)
			{
				backgroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				foregroundSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				backgroundSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
				foregroundSprite.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);			
			}			
		}
	}	
	
	/// <summary>
	/// One select sound per line length from 1 to 9, with 10 or more sharing the last; 0 plays the
	/// first.
	/// </summary>
	private void PlayFruitSelectSound()
	{
		if (SelectedJewels >= 10)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_10, 100, 3);
		else if (SelectedJewels == 9)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_9, 100, 3);
		else if (SelectedJewels == 8)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_8, 100, 3);
		else if (SelectedJewels == 7)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_7, 100, 3);
		else if (SelectedJewels == 6)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_6, 100, 3);
		else if (SelectedJewels == 5)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_5, 100, 3);
		else if (SelectedJewels == 4)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_4, 100, 3);
		else if (SelectedJewels == 3)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_3, 100, 3);
		else if (SelectedJewels == 2)
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_2, 100, 3);
		else
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_1, 100, 3);
	}
	
	/// <summary>
	/// Undo step for the drag line. It pops the last two cells and, if the pointer is back on the
	/// second-last cell, drops the last one. Any other case pushes the four values back in their
	/// original order, so the stack is unchanged.
	/// </summary>
	private bool CheckLineReverse(int xCo, int yCo)
	{
		if (lineStack.Count < 4)
			return false;
		int colum2	=	(int)lineStack.Pop();
		int row2	=	(int)lineStack.Pop();
		int colum1 	=	(int)lineStack.Pop();
		int row1	=	(int)lineStack.Pop();
		if (xCo < 0 || xCo >= row)
		{
			lineStack.Push(row1);
			lineStack.Push(colum1);	
			lineStack.Push(row2);
			lineStack.Push(colum2);					
			return false;
		}
		if (yCo < 0 || yCo >= colum)
		{
			lineStack.Push(row1);
			lineStack.Push(colum1);	
			lineStack.Push(row2);
			lineStack.Push(colum2);
			return false;
		}
		if (_cubeData[xCo, yCo] == null)
		{
			lineStack.Push(row1);
			lineStack.Push(colum1);	
			lineStack.Push(row2);
			lineStack.Push(colum2);			
			return false;
		}
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (!cube.Selected)
		{
			lineStack.Push(row1);
			lineStack.Push(colum1);	
			lineStack.Push(row2);
			lineStack.Push(colum2);			
			return false;
		}
		// The second-last cell becomes the line head again. The removed last cell is deselected,
		// the count drops by one and the power marker is recomputed.
		if (xCo == row1 && yCo == colum1)
		{
			_lastDragX	=	row1;
			_lastDragY	=	colum1;
			lineStack.Push(_lastDragX);
			lineStack.Push(_lastDragY);	
			cube.SetSelectedType(StageManager.CUBE_POWER_NONE);
			cube = _cubeData[row2, colum2].GetComponent(typeof(GameCube)) as GameCube;
			cube.Selected = false;
			_selectedJewels--;
			PlayFruitSelectSound();
			NotifyCubeDeselected(_lastDragX, _lastDragY);
			return true;
		}
		lineStack.Push(row1);
		lineStack.Push(colum1);	
		lineStack.Push(row2);
		lineStack.Push(colum2);
		return false;
	}
	
	private void FixedUpdate()
	{
		
	}
	
	/// <summary>
	/// Returns the CONNECT direction of (xCo,yCo) seen from (lx,ly) when both hold the same type
	/// and the new cube is not yet selected, otherwise -1. For example, (5,2) from (4,3) is LEFTUP.
	/// </summary>
	private int IsValidConnect(int xCo, int yCo, int lx, int ly)
	{
		if (xCo < 0 || xCo > row)
			return -1;
		if (yCo < 0 || yCo > colum)
			return -1;
		if (_data[xCo, yCo] != _data[lx, ly])
			return -1;
		if (_cubeData[xCo, yCo] == null)
			return -1;
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (cube.Selected)
			return -1;
		if (xCo == lx && yCo == ly - 1)
			return CONNECT_LEFT;
		if (xCo == lx && yCo == ly + 1)
			return CONNECT_RIGHT;
		if (yCo == ly && xCo == lx + 1)
			return CONNECT_UP;
		if (yCo == ly && xCo == lx - 1)
			return CONNECT_DOWN;
		if (xCo == lx + 1 && yCo == ly - 1)
			return CONNECT_LEFTUP;
		if (xCo == lx - 1 && yCo == ly - 1)
			return CONNECT_LEFTDOWN;
		if (xCo == lx + 1 && yCo == ly + 1)
			return CONNECT_RIGHTUP;
		if (xCo == lx - 1 && yCo == ly + 1)
			return CONNECT_RIGHTDOWN;
		return -1;
	}
	
	/// <summary>
	/// A hit needs the pointer inside the central 60 percent of the cube's tile in world units,
	/// scaled by this object's transform. Otherwise the angle fallback in IsInterect decides.
	/// </summary>
	private bool IsHitCube(float xp, float yp, int xT, int yT, int direction)
	{
		if (xT < 0 || xT >= row)
			return false;
		if (yT < 0 || yT >= colum)
			return false;
		if (_cubeData[xT, yT] == null)
			return false;
		GameObject obj = _cubeData[xT, yT];
		float halfWidth = tileWidth * this.transform.localScale.x/ 2;
		float halfHeight = tileHeight * this.transform.localScale.y/ 2;
		float minX	=	obj.transform.position.x - halfWidth * 3 / 5;
		float minY;
		float maxX	=	obj.transform.position.x + halfWidth * 3/5;
		minY	=	obj.transform.position.y - halfHeight * 3 / 5;
		float maxY	=	obj.transform.position.y + halfHeight *3 /5;
		if (xp >= minX && xp <= maxX && yp >= minY && yp <= maxY)
		{
			return true;
		}
		if (IsInterect(new Rect(minX, minY, maxX, maxY), direction))
		{
			return true;
		}
		return false;
	}
	
	public GameObject GetCubeByPos(int xCo, int yCo)
	{
		return _cubeData[xCo, yCo];
	}
	
	/// <summary>
	/// Tests the eight neighbours of the line head in a fixed order and returns the first one hit,
	/// each paired with the swipe direction its angle test uses. A miss returns -1,-1.
	/// </summary>
	private bool GetCubeByScreenPos(float xp, float yp, out int xCo, out int yCo)
	{
		xCo = 0;
		yCo = 0;
		if (IsHitCube(xp, yp, _lastDragX-1, _lastDragY-1, SWIPE_DIRECTION_LEFTDOWN))
		{
			xCo = _lastDragX-1;
			yCo = _lastDragY-1;
			return true;
		}
		if (IsHitCube(xp, yp, _lastDragX-1, _lastDragY, SWIPE_DIRECTION_RIGHT))
		{
			xCo = _lastDragX-1;
			yCo = _lastDragY;
			return true;
		}
		if (IsHitCube(xp, yp, _lastDragX-1, _lastDragY+1, SWIPE_DIRECTION_RIGHTDOWN))
		{
			xCo = _lastDragX-1;
			yCo = _lastDragY+1;
			return true;
		}		
		if (IsHitCube(xp, yp, _lastDragX, _lastDragY-1, SWIPE_DIRECTION_UP))
		{
			xCo = _lastDragX;
			yCo = _lastDragY-1;
			return true;
		}		
		if (IsHitCube(xp, yp, _lastDragX, _lastDragY+1, SWIPE_DIRECTION_DOWN))
		{
			xCo = _lastDragX;
			yCo = _lastDragY + 1;
			return true;
		}		
		if (IsHitCube(xp, yp, _lastDragX+1, _lastDragY-1, SWIPE_DIRECTION_LEFTUP))
		{
			xCo = _lastDragX+1;
			yCo = _lastDragY-1;
			return true;
		}			
		if (IsHitCube(xp, yp, _lastDragX+1, _lastDragY, SWIPE_DIRECTION_LEFT))
		{
			xCo = _lastDragX+1;
			yCo = _lastDragY;
			return true;
		}		
		if (IsHitCube(xp, yp, _lastDragX+1, _lastDragY+1, SWIPE_DIRECTION_RIGHTUP))
		{
			xCo = _lastDragX+1;
			yCo = _lastDragY+1;
			return true;
		}		
			
		xCo = -1;
		yCo = -1;
		return false;
	}
	
	/// <summary>
	/// Always records the pressed cell for a later swipe, even when the board is busy; every path
	/// returns false.
	/// </summary>
	public bool NotifyClickCube(int xCo, int yCo, GameObject cube)
	{
		_pressedCubeX	=	xCo;
		_pressedCubeY	=	yCo;			
		if (_switching)
			return false;
		if (ISDestroying(xCo, yCo))
			return false;
		if (HaveMovingCubes())
			return false;
		
		return false;
	}

	/// <summary>
	/// Swaps the two cubes back after a swap that matched nothing. _switchingPass is set so their
	/// next arrivals end the swap instead of undoing it again, and both cells are marked SWITCHING
	/// until the cubes land.
	/// </summary>
	private void ReSwitch()
	{
		_switching			=	true;
		_switchingPass		=	true;
		_switchingCount		=	0;
		
		if (_cubeData[_switchingCube1X, _switchingCube1Y] == null)
		{
			return;
		}

		if (_cubeData[_switchingCube2X, _switchingCube2Y] == null)
		{
			return;
		}
		GameCube cube = _cubeData[_switchingCube1X, _switchingCube1Y].GetComponent(typeof(GameCube)) as GameCube;
		cube.SetGameCoordinate(_switchingCube2X, _switchingCube2Y);
		cube.StartMove(1.0f);
		_data[_switchingCube1X, _switchingCube1Y]		=	GAME_CUBE_SWITCHING;
		
		cube = _cubeData[_switchingCube2X, _switchingCube2Y].GetComponent(typeof(GameCube)) as GameCube;
		cube.SetGameCoordinate(_switchingCube1X, _switchingCube1Y);
		cube.StartMove(1.0f);
		_data[_switchingCube2X, _switchingCube2Y]		=	GAME_CUBE_SWITCHING;		
		
		ComboManager.GetInstance().Wrong();
		MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_2);
	}
	
	/// <summary>
	/// Starts a swap between the pressed cell and (xCo,yCo). Each cube is given the other's cell,
	/// and both cells are marked SWITCHING so no match uses them until CubeAtPosition records the
	/// arrivals.
	/// </summary>
	private void Switch(int xCo, int yCo)
	{
		if (_cubeData[_pressedCubeX, _pressedCubeY] == null || _cubeData[xCo, yCo] == null)
		{
			Debug.Log ("Switch   one null");
			return;
		}
		
		_switching			=	true;
		_switchingPass		=	false;	
		
		_switchingCube1X	=	_pressedCubeX;
		_switchingCube1Y	=	_pressedCubeY;	
		_switchingCube2X	=	xCo;
		_switchingCube2Y	=	yCo;
		_switchingCount		=	0;
		
		GameCube cube = _cubeData[_pressedCubeX, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
		cube.SetGameCoordinate(xCo, yCo);
		cube.StartMove(1.2f);
		_data[_pressedCubeX, _pressedCubeY]		=	GAME_CUBE_SWITCHING;
		
		cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		cube.SetGameCoordinate(_pressedCubeX, _pressedCubeY);
		cube.StartMove(1.0f);
		_data[xCo, yCo]		=	GAME_CUBE_SWITCHING;
	}
	
	/// <summary>
	/// Ignores cells off the board or outside the window. An empty blank cell is turned gold.
	/// Ordinary cubes score 100 + 10*scoreFactor (130 for a 3-run), while power cubes keep their
	/// own score.
	/// </summary>
	private void DestroyCube(int xCo, int yCo, int delayFrames=0)
	{
		if (xCo < 0 || xCo >= row)
			return;
		if (yCo < 0 || yCo >= colum)
			return;
		
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return;
		if (_cubeData[xCo, yCo] == null)
		{
			if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
			{
				StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
			}
			return;
		}
		
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (cube.IsPowerCube())
		{
		}
		else
		{
			cube.FruitScore = 100 + 10*scoreFactor;
		}
		cube.DestroyMe(delayFrames);
	}
	
	/// <summary>
	/// Moving cubes, super bombs and trapped cubes never count as part of a run, whatever their
	/// type.
	/// </summary>
	private bool IsCubeOfType(int xCo, int yCo, int type)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_cubeData[xCo, yCo] == null)
			return false;
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (cube.IsMoving())
			return false;
			
		if (cube.IsPowerSuperBomb())
			return false;
			
		if (cube.Trapped)
			return false;
			
		return _data[xCo, yCo] == type;
	}
	
	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the child count and indices stay valid
	/// during the loop.
	/// </summary>
	private void DestroyGameBackground()
	{
		int childCount = _backgroundPanel.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Destroy(_backgroundPanel.transform.GetChild(i).gameObject);
		}
		if (_background1Panel != null)
		{
			_background1Panel.gameObject.active = false;
		}
	}
	
	public int GetCubeType(int x, int y)
	{
		return _data[x, y];
	}
	
	private bool ShouldDisplayCubeBoarder(int xCo, int yCo)
	{
		return true;
	}
	
	/// <summary>
	/// Off-board cells count as border walls. A wall cell that is not a mushroom is a border wall
	/// when every cell from it to one board edge (below, above, left or right) is also such a wall;
	/// any other cell returns false. For example, a wall in row 0 passes the downward test at once.
	/// </summary>
	private bool CubeWallAtBorderEx(int xCo, int yCo)
	{
		if (xCo < 0 || yCo < 0)
		{
			return true;
		}
		if (xCo > row-1 || yCo > colum-1)
		{
			return true;
		}
		if (!StageManager.GetInstance().BackgroundBlockWall(xCo, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo))
		{
			return false;
		}
		bool allWall = true;
		for (int i = 0; i < xCo; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(i, yCo))
			{
				allWall = false;
			}
		}
		if (allWall)
			return allWall;
		allWall = true;
		for (int i = xCo+1; i < row; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(i, yCo))
			{
				allWall = false;
			}
		}		
		if (allWall)
			return allWall;
		allWall = true;
		for (int i = 0; i < yCo; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(xCo, i) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, i))
			{
				allWall = false;
			}
		}
		if (allWall)
			return allWall;
		allWall = true;
		for (int i = yCo+1; i < colum; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(xCo, i) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, i))
			{
				allWall = false;
			}
		}
		if (allWall)
			return allWall;
		return false;
	}
	
	/// <summary>
	/// Always true while DonotDisplayWall is set. Otherwise cells on the board edge are true, and
	/// other cells pass when a whole line to an edge, counted from the cell itself, is non-mushroom
	/// wall.
	/// </summary>
	private bool CubeWallAtBorder(int xCo, int yCo)
	{
		if (DonotDisplayWall)
			return true;
		if (xCo == 0 || yCo == 0)
		{
			return true;
		}
		if (xCo == row-1 || yCo == colum-1)
		{
			return true;
		}
		bool allWall = true;
		for (int i = 0; i < xCo; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(i, yCo))
			{
				allWall = false;
			}
		}
		if (allWall)
			return allWall;
		allWall = true;
		for (int i = xCo; i < row; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(i, yCo))
			{
				allWall = false;
			}
		}		
		if (allWall)
			return allWall;
		allWall = true;
		for (int i = 0; i < yCo; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(xCo, i) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, i))
			{
				allWall = false;
			}
		}
		if (allWall)
			return allWall;
		allWall = true;
		for (int i = yCo; i < colum; i++)
		{
			if (!StageManager.GetInstance().BackgroundBlockWall(xCo, i) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, i))
			{
				allWall = false;
			}
		}
		if (allWall)
			return allWall;	
		return false;	
	}
	
	/// <summary>
	/// Gives blank cells a checkerboard of alpha 0.4 and 0.7 by the parity of row+column.
	/// </summary>
	private void SetGameBackgroundBlank(int xCo, int yCo, UISprite sp)
	{
		if ((xCo +yCo) % 2 == 0)
		{
			sp.spriteName = "cubeBackground3";
			sp.alpha = 0.4f;
		}
		else
		{
			sp.spriteName = "cubeBackground3";
			sp.alpha = 0.7f;
		}
	}
	
	/// <summary>
	/// Draws a border sprite on each side of the cell whose neighbour is off the board or a border
	/// wall. The sprite variant comes from whether the cells beside that neighbour are border walls
	/// too.
	/// </summary>
	private void GenerateCubeBoard(int xCo, int yCo)
	{
		bool drawBorder;
		bool leftOrTopWalled, rightOrBottomWalled;
		int adjacent;
		adjacent = xCo - 1;
		drawBorder = true;
		if (!StageManager.GetInstance().BackgroundBlockWall(adjacent, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(adjacent, yCo))
		{
			if (adjacent != -1)
				drawBorder = false;
		}
			
		if (!CubeWallAtBorder(adjacent, yCo))
			drawBorder = false;
		if (drawBorder)
		{
		GameObject board1 = (GameObject)GameObject.Instantiate(cubeBackgroundPrefab);
		board1.transform.parent = _backgroundPanel.transform;
		board1.transform.localPosition = new Vector3(yCo * tileWidth+tileWidth+CUBE_BORDER_WIDTH, xCo*tileHeight-CUBE_BORDER_WIDTH, 1.0f);
		UISprite sp1 = board1.GetComponent(typeof(UISprite)) as UISprite;
		board1.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 90.0f);
		leftOrTopWalled = CubeWallAtBorderEx(adjacent, yCo - 1);
		rightOrBottomWalled = CubeWallAtBorderEx(adjacent, yCo + 1);
		if (leftOrTopWalled)
		{
			if (rightOrBottomWalled)
				sp1.spriteName	=	"cubeBoarder";
			else
				sp1.spriteName	=	"cubeBoarder3";
		}
		else
		{
			if (rightOrBottomWalled)
				sp1.spriteName	=	"cubeBoarder2";
			else
				sp1.spriteName	=	"cubeBoarder1";
		}
		sp1.alpha = 1.0f;
		sp1.MakePixelPerfect();
		sp1.depth = CUBE_BORDER_DEPTH;
		}
			
		drawBorder = true;
		adjacent = xCo + 1;
		if (!StageManager.GetInstance().BackgroundBlockWall(adjacent, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(adjacent, yCo))
		{
			if (adjacent != row)
				drawBorder = false;
		}			
			
		if (!CubeWallAtBorder(adjacent, yCo))
			drawBorder = false;
		if (drawBorder)
		{
		GameObject board2 = (GameObject)GameObject.Instantiate(cubeBackgroundPrefab);
		board2.transform.parent = _backgroundPanel.transform;
		board2.transform.localPosition = new Vector3(yCo * tileWidth-CUBE_BORDER_WIDTH, xCo*tileHeight+tileHeight+CUBE_BORDER_WIDTH, 1.0f);
		UISprite sp2 = board2.GetComponent(typeof(UISprite)) as UISprite;	
		board2.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 270.0f);
		leftOrTopWalled = CubeWallAtBorderEx(adjacent, yCo - 1);
		rightOrBottomWalled = CubeWallAtBorderEx(adjacent, yCo + 1);
		if (leftOrTopWalled)
		{
			if (rightOrBottomWalled)
				sp2.spriteName	=	"cubeBoarder";
			else
				sp2.spriteName	=	"cubeBoarder2";
		}
		else
		{
			if (rightOrBottomWalled)
				sp2.spriteName	=	"cubeBoarder3";
			else
				sp2.spriteName	=	"cubeBoarder1";
		}	
		sp2.alpha = 1.0f;
		sp2.MakePixelPerfect();
		sp2.depth = CUBE_BORDER_DEPTH;
		}
			
		drawBorder = true;
		adjacent = yCo - 1;
		if (!StageManager.GetInstance().BackgroundBlockWall(xCo, adjacent) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, adjacent))
		{
			if (adjacent != -1)
				drawBorder = false;
		}			
		if (!CubeWallAtBorder(xCo, adjacent))
			drawBorder = false;			
		if (drawBorder)
		{
		GameObject board3 = (GameObject)GameObject.Instantiate(cubeBackgroundPrefab);
		board3.transform.parent = _backgroundPanel.transform;
		board3.transform.localPosition = new Vector3(yCo*tileWidth-CUBE_BORDER_WIDTH, xCo*tileHeight-CUBE_BORDER_WIDTH, 1.0f);
		UISprite sp3 = board3.GetComponent(typeof(UISprite)) as UISprite;
		leftOrTopWalled = CubeWallAtBorderEx(xCo + 1, adjacent);
		rightOrBottomWalled = CubeWallAtBorderEx(xCo - 1, adjacent);
		if (leftOrTopWalled)
		{
			if (rightOrBottomWalled)
				sp3.spriteName	=	"cubeBoarder";
			else
				sp3.spriteName	=	"cubeBoarder3";
		}
		else
		{
			if (rightOrBottomWalled)
				sp3.spriteName	=	"cubeBoarder2";
			else
				sp3.spriteName	=	"cubeBoarder1";
		}	
		sp3.alpha = 1.0f;
		sp3.MakePixelPerfect();
		sp3.depth = CUBE_BORDER_DEPTH;
		}
		drawBorder = true;
		adjacent = yCo + 1;
		if (!StageManager.GetInstance().BackgroundBlockWall(xCo, adjacent) || StageManager.GetInstance().BackgroundBlockMushroom(xCo, adjacent))
		{
			if (adjacent != colum)
				drawBorder = false;
		}			
		if (!CubeWallAtBorder(xCo, adjacent))
			drawBorder = false;		
		if (drawBorder)
		{
		GameObject board4 = (GameObject)GameObject.Instantiate(cubeBackgroundPrefab);
		board4.transform.parent = _backgroundPanel.transform;
		board4.transform.localPosition = new Vector3(yCo*tileWidth+tileWidth+CUBE_BORDER_WIDTH, xCo*tileHeight+tileHeight+CUBE_BORDER_WIDTH, 1.0f);
		board4.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 180.0f);
		UISprite sp4 = board4.GetComponent(typeof(UISprite)) as UISprite;	
		leftOrTopWalled = CubeWallAtBorderEx(xCo + 1, adjacent);
		rightOrBottomWalled = CubeWallAtBorderEx(xCo - 1, adjacent);
		if (leftOrTopWalled)
		{
			if (rightOrBottomWalled)
				sp4.spriteName	=	"cubeBoarder";
			else
				sp4.spriteName	=	"cubeBoarder2";
		}
		else
		{
			if (rightOrBottomWalled)
				sp4.spriteName	=	"cubeBoarder3";
			else
				sp4.spriteName	=	"cubeBoarder1";
		}	
		sp4.alpha = 1.0f;
		sp4.MakePixelPerfect();
		sp4.depth = CUBE_BORDER_DEPTH;	
		}
	}
	
	/// <summary>
	/// Creates one background tile per cell, scaled to the tile size, and picks its sprite from the
	/// cell kind. Walls on the border are fully transparent; mushroom, mud and open cells also get
	/// borders.
	/// </summary>
	private void GenerateGameBackground()
	{	
		if (_background1Panel != null)
		{
			_background1Panel.gameObject.active = true;
		}	
		_backgroundBlock = new GameObject[row, colum];
		for (int r = 0; r < row; r ++)
		{
			for (int c = 0; c < colum; c++)
			{
				GameObject obj = (GameObject)GameObject.Instantiate(cubeBackgroundPrefab);
				_backgroundBlock[r, c] = obj;
				obj.transform.parent = _backgroundPanel.transform;
				obj.transform.localScale = new Vector3(tileWidth, tileHeight, 1.0f);
				obj.transform.localPosition	=	new Vector3(c * tileWidth, r * tileHeight, 1.0f);
				UISprite sp = obj.GetComponent(typeof(UISprite)) as UISprite;

				if (StageManager.GetInstance().BackgroundBlockMushroom(r, c))
				{
					sp.spriteName	=	"CubeMushroom";
					sp.alpha		=	1.0f;
					if (ShouldDisplayCubeBoarder(r, c))
						GenerateCubeBoard(r, c);
				}
				else if (StageManager.GetInstance().BackgroundBlockWall(r, c))
				{
					sp.spriteName	=	"cubeWall";
					if (CubeWallAtBorder(r, c))
					{
						sp.alpha		=	0.0f;
					}
					else
					{
						sp.alpha		=	1.0f;						
					}						
				}
				else if (StageManager.GetInstance().BackgroundMud(r, c))
				{
					sp.spriteName	=	"cubeBackground";
					sp.alpha		=	1.0f;
					if (ShouldDisplayCubeBoarder(r, c))
						GenerateCubeBoard(r, c);						
				}
				else if (StageManager.GetInstance().BackgroundBlockGold(r,c))
				{
					SetGameBackgroundBlank(r, c, sp);
					if (ShouldDisplayCubeBoarder(r, c))
						GenerateCubeBoard(r, c);						
				}
				else if (StageManager.GetInstance().BackgroundBlockBlank(r,c))
				{
					SetGameBackgroundBlank(r, c, sp);
					if (ShouldDisplayCubeBoarder(r, c))
						GenerateCubeBoard(r, c);						
				}
				else
				{
					SetGameBackgroundBlank(r, c, sp);
					if (ShouldDisplayCubeBoarder(r, c))
						GenerateCubeBoard(r, c);						
				}
			}
		}
	}
	
	/// <summary>
	/// Local centre of a cell in the game panel. For example, with 80-unit tiles cell (2,3) is at
	/// (280, 200). The z of -0.5 keeps cubes behind the -100 used by GetPowerPosition.
	/// </summary>
	public Vector3 GetCubePosition(int x, int y)
	{
		return new Vector3(y * tileWidth + tileWidth / 2, x * tileHeight + tileHeight / 2, -0.5f);
	}
	
	public Vector3 GetPowerPosition(int x, int y)
	{
		return new Vector3(y * tileWidth + tileWidth / 2, x * tileHeight + tileHeight / 2, -100f);
	}
	
	
	/// <summary>
	/// World-space centre of a cell, using tile sizes scaled by this object's transform and offset
	/// by the panel's world position.
	/// </summary>
	public Vector3 GetCubeWorldPosition(int x, int y)
	{
		float cellWidth = tileWidth * this.transform.localScale.x;
		float cellHeight = tileHeight * this.transform.localScale.y;
		return new Vector3(_gamePanel.transform.position.x + y * cellWidth + cellWidth / 2, _gamePanel.transform.position.y + x * cellHeight + cellHeight / 2, -0.5f);
	}
	
	public float GetCubeMoveSpeed()
	{
		return _cubeMoveSpeed;
	}
	
	public float GetCubeFallSpeed()
	{
		return _cubeMoveSpeed;
	}
	
	/// <summary>
	/// Rebuilds one column from allCubes by target row, where the first cube claiming a row wins. A
	/// later cube claiming an occupied row is sent to the lowest unclaimed row.
	/// </summary>
	private void FixColum(int col)
	{	
		GameCube cube;
		GameObject duplicateCube = null;
		bool [] visited = new bool[row];
		for (int j = 0; j < 7; j ++)
		{
			visited[j] = false;
		}		
		foreach (GameObject cubeObj in allCubes)
		{
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOY() == col)
			{
				if (visited[cube.GetCOX()])
				{
					duplicateCube = cubeObj;
				}
				else
				{
					visited[cube.GetCOX()] = true;
					_data[cube.GetCOX(), col]	=	cube.GetCubeType();
					_cubeData[cube.GetCOX(), col]	=	cubeObj;
				}
			}
		}
		if (duplicateCube != null)
		{
			int freeRow = 0;
			for (freeRow = 0; freeRow < row; freeRow++)
			{
				if (visited[freeRow] == false)
					break;
			}
			cube = duplicateCube.GetComponent(typeof(GameCube)) as GameCube;
			cube.SetGameCoordinate(freeRow, col);
			cube.StartMove(1.0f);
		}
	}
	
	/// <summary>
	/// True for a chain cell that currently holds a cube; Unity objects convert to false when null
	/// or destroyed.
	/// </summary>
	private bool CubeChain(int xCo, int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockChain(xCo, yCo) && _cubeData[xCo, yCo];
	}
	private bool CubeDChain(int xCo, int yCo)
	{
		return StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo) &&  _cubeData[xCo, yCo];
	}
	/// <summary>
	/// Called when a cube reaches its target cell. It settles conflicts, records the cube, checks
	/// for matches, lets it keep falling into empty space, and after the last arrival checks
	/// victory, loss, window movement and whether any move remains.
	/// </summary>
	public void CubeAtPosition(int xCo, int yCo, int type, GameObject cube)
	{
		bool isMoving;
		// Another cube targeting the same cell: if that one is still moving it is removed; if it
		// has already settled, the arriving cube is removed instead and nothing else happens.
		if (HaveCubeWithTargetEx(xCo, yCo, cube, out isMoving))
		{
			if (isMoving)
			{
				DestroyCubeWithTargetEx(xCo, yCo, cube);
			}
			else
			{
				allCubes.Remove(cube);
				Destroy(cube);
				return;
			}
		}
		_data[xCo, yCo]				=	type;
		_cubeData[xCo, yCo]			=	cube;
		// A SWITCHING arrival that is not one of the swapped pair falls one more level. An
		// ordinary arrival on a swap cell rebuilds its column from allCubes.
		if (_data[xCo, yCo] == GAME_CUBE_SWITCHING)
		{
			GameCube arrivedCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (arrivedCube.GetCOX() == _switchingCube1X && arrivedCube.GetCOY() == _switchingCube1Y ||
				arrivedCube.GetCOX() == _switchingCube2X && arrivedCube.GetCOY() == _switchingCube2Y)
			{
				
			}
			else
			{
				arrivedCube.FallOneLevel();
				Debug.Log ("KKKKKKKKKKKKKKKKKKKKKKKKKKKK at position fall one level");
				return;
			}
		}
		else
		{
			GameCube arrivedCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			if (arrivedCube.GetCOX() == _switchingCube1X && arrivedCube.GetCOY() == _switchingCube1Y ||
				arrivedCube.GetCOX() == _switchingCube2X && arrivedCube.GetCOY() == _switchingCube2Y)
			{
				FixColum(yCo);
			}
		}		
		
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		int lastx = gameCube.GetPrevX();
		int lasty = gameCube.GetPrevY();
		// After a player swipe, a super bomb landing on one of the swapped cells detonates at once
		// and ends the swap.
		if (powerGemFlag && gameCube.IsPowerSuperBomb())
		{
			if (xCo == _switchingCube1X && yCo == _switchingCube1Y ||
				xCo == _switchingCube2X && yCo == _switchingCube2Y)
			{
				gameCube.DestroyMe(0);
				_switching = false;
				return;
			}
		}
		
		_data[xCo, yCo]				=	type;
		if (StageManager.GetInstance().BackgroundBlockBlankNoFruit(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
		}
		_cubeData[xCo, yCo]			=	cube;	
		
		// Clears the reference at the cube's previous cell unless the cube found there reports
		// that same cell as its own previous position.
		if (lastx >= 0 && lasty >= 0)
		{
			if (_cubeData[lastx, lasty] != null)
			{
			gameCube = _cubeData[lastx, lasty].GetComponent(typeof(GameCube)) as GameCube;
				if (lastx != gameCube.GetPrevX() || lasty != gameCube.GetPrevY())
					_cubeData[lastx, lasty]		=	null;
			}
		}
		
		// During the fill phase cubes are only recorded; matching waits until the board is READY.
		if (InState(GAME_STATE_INIT))
			return;
		bool matched = CheckDisappear(xCo, yCo);
		// A diamond whose cells below are all walls, mushrooms or wall2 (trivially true on row 0)
		// is collected.
		if (type == StageManager.CUBE_POWER_DIAMOND)
		{
			bool onlyBlockersBelow = true;
			for (int i = 0; i < xCo; i ++)
			{
				if (!StageManager.GetInstance().BackgroundBlockWall(i,  yCo) && 
					!StageManager.GetInstance().BackgroundBlockMushroom(i,  yCo) &&
					!StageManager.GetInstance().BackgroundBlockWall2(i,  yCo))
				{
					onlyBlockersBelow = false;
				}
			}
			if (onlyBlockersBelow)
			{
				gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
				gameCube.DiamondGather();
			}
		}
		// Each swapped cube's arrival counts once. On the second, a swap with a match ends and one
		// without a match is undone by ReSwitch.
		if (_switching)
		{
			if (xCo == _switchingCube1X && yCo == _switchingCube1Y ||
			    xCo == _switchingCube2X && yCo == _switchingCube2Y)
			{
				if (matched)
					_switchingPass = true;
				_switchingCount++;
				if (_switchingCount >= 2)
				{
					if (_switchingPass)
					{
						_switching = false;
					}
					else
					{
						ReSwitch();
					}
				}		
			}
		}	
		
		// With no match and open cells below that nothing is heading for, the cube falls further.
		// For example, three such cells below give emptyBelow 3; the column above follows and the
		// top is refilled.
		if (!matched && xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo) && 
			!StageManager.GetInstance().BackgroundBlockChain(xCo-1, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1, yCo)
			&& _data[xCo - 1, yCo] == GAME_CUBE_NONE
			&& !HaveCubeWithTarget(xCo - 1, yCo)
			)
		{
			int emptyBelow = 0;
			for (int i = xCo - 1; i >= 0; i--)
			{
				if (_data[i, yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
					&& !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
					&& !HaveCubeWithTarget(i, yCo)
					)
				{
					emptyBelow ++;
				}
				else
					break;
			}
			gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
 			gameCube.FallNLevel(emptyBelow);
			_data[xCo, yCo]	=	GAME_CUBE_NONE;
			Debug.Log("CubeAtPosition fall N[" + emptyBelow + "] level  xco=" + xCo + ",yco=" + yCo);
				
			FallNLevel(xCo, yCo, emptyBelow);	
			_moveCubeX=_moveCubeY = -1;
			return;
		}
		// Once nothing in the window is moving, victory is checked before loss and then the window
		// may scroll.
		RemoveFalling(cube);
		if (!HaveMovingCubes())
		{
			if (StageManager.GetInstance().CheckVictory())
			{
				GameVictoryPending();
				return;
			}
			if (StageManager.GetInstance().CheckLose())
			{
				GameLosePending();
				return;
			}
			CheckViewWindowMoving();
		}
		if (!CheckIfCanSwitch())
		{
			Debug.Log ("There is no swich you can do. Should restart this game!!!");
			GameReinit();
		}
	}
	
	/// <summary>
	/// Picks a new window start from the topmost target row. Mushroom mode keeps the window
	/// MUSHROOM_VIEW_WINDOW_OFFSET_GAP rows below it and mud mode GLASSES_VIEW_WINDOW_OFFSET_GAP
	/// rows below it; for example, the top mushroom on row 7 gives start 4. The window only moves
	/// down, and with no targets left it goes to row 0.
	/// </summary>
	private void CheckViewWindowMoving()
	{
		int startRow;
		int rowLowestMushroom, rowLowestMud;
		
		if (IsViewWindowMoving())
			return;
			
		startRow = 0;
		rowLowestMushroom = rowLowestMud = 0;
		bool mushroomFound = false;
		bool mudFound = false;
		switch (StageManager.GetInstance().StageMode)
		{
		case StageManager.STAGE_MODE_MUSHROOM:
			for (int i = this.row - 1; i >= 0; i--)
			{
				for (int j = 0; j < this.colum; j++)
				{
					if (StageManager.GetInstance().BackgroundBlockMushroom(i,j))
					{
						startRow = i;
						startRow -= MUSHROOM_VIEW_WINDOW_OFFSET_GAP;
						if (startRow < 0)
							startRow = 0;
						if (startRow < _currentWindowStartRow)
							MoveViewWindowTo(startRow);
						return;
					}
				}
			}
			MoveViewWindowTo(startRow);
			break;
		case StageManager.STAGE_MODE_MUD_CLEAR:
			for (int i = this.row - 1; i >= 0; i--)
			{
				for (int j = 0; j < this.colum; j++)
				{
					if (StageManager.GetInstance().BackgroundMud(i,j))
					{
						startRow = i;
						startRow -= GLASSES_VIEW_WINDOW_OFFSET_GAP;
						if (startRow < 0)
							startRow = 0;
						if (startRow < _currentWindowStartRow)
							MoveViewWindowTo(startRow);
						return;
					}
				}
			}
			MoveViewWindowTo(startRow);
			break;
		// Diamond mode takes the higher of the mushroom and mud starts and only moves down.
		case StageManager.STAGE_MODE_DIAMOND:
			mushroomFound = mudFound = false;
			for (int i = this.row - 1; i >= 0; i--)
			{
				for (int j = 0; j < this.colum; j++)
				{
					if (StageManager.GetInstance().BackgroundBlockMushroom(i,j) && !mushroomFound)
					{
						mushroomFound = true;
						rowLowestMushroom = i;
						rowLowestMushroom -= MUSHROOM_VIEW_WINDOW_OFFSET_GAP;
						if (rowLowestMushroom < 0)
							rowLowestMushroom = 0;
						break;
					}
				}
			}
			for (int i = this.row - 1; i >= 0; i--)
			{
				for (int j = 0; j < this.colum; j++)
				{
					if (StageManager.GetInstance().BackgroundMud(i,j) && !mudFound)
					{
						mudFound = true;
						rowLowestMud = i;
						rowLowestMud -= GLASSES_VIEW_WINDOW_OFFSET_GAP;
						if (rowLowestMud < 0)
							rowLowestMud = 0;
						break;
					}
				}
			}
			if (rowLowestMud > rowLowestMushroom)
				rowLowestMushroom = rowLowestMud;
			if (rowLowestMushroom < _currentWindowStartRow)
			{
				MoveViewWindowTo(rowLowestMushroom);
			}
			break;
		}
	}
	
	private bool IsTrappedCube(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_cubeData[xCo, yCo] == null)
			return false;
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return cube.Trapped;
	}
	
	/// <summary>
	/// Whether a cube of the given type at (xCo,yCo) would end up in a run of 3 or more, counting
	/// same-type neighbours along the column inside the window and along the row. Callers may
	/// temporarily rewrite _data around the cell first.
	/// </summary>
	private bool CheckIfCanWitchSingle(int xCo, int yCo, int type)
	{
		int runLength;
		bool canMatch = false;
		
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return canMatch;		
		
		if (yCo < 0 || yCo >= colum)
			return canMatch;
		
		if (IsTrappedCube(xCo, yCo))
		{
			return canMatch;
		}
		
		runLength = 1;
		for (var j = xCo-1; j >= _currentWindowStartRow; j--)
		{
			if (IsCubeOfType(j, yCo, type))
				runLength++;
			else
				break;									
		}
		for (var j = xCo+1; j < _currentWindowStartRow + CURRENT_WINDOW_HEIGHT; j++)
		{
			if (IsCubeOfType(j, yCo, type))				
				runLength++;
			else
				break;
		}
		if ( runLength >= 3)
			canMatch = true;
			
		runLength = 1;
		for (var j = yCo-1; j >= 0; j--)
		{
			if (IsCubeOfType(xCo, j, type))		
				runLength++;
			else
				break;									
		}
		for (var j = yCo+1; j < colum; j++)
		{
			if (IsCubeOfType(xCo, j, type))				
				runLength++;
			else
				break;
		}
		if ( runLength >= 3)
			canMatch = true;		
		return canMatch;		
	}
	

	
	/// <summary>
	/// True while any cube in the visible window is moving, being destroyed or falling; cubes
	/// outside the window are ignored.
	/// </summary>
	public bool HaveMovingCubes()
	{
		GameCube cube;
		foreach (GameObject obj in allCubes)
		{
			if (obj != null)
			{
				cube = obj.GetComponent(typeof(GameCube)) as GameCube;
				if (cube.GetCOX() < _currentWindowStartRow || cube.GetCOX() >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
					continue;
				if (cube.IsMoving() || cube.IsDestroying() || cube.IsFalling())
					return true;
			}
		}
		return false;
	}
	
	private void StoreHint(int x, int y, int direction)
	{
		hintX = x;
		hintY = y;
		hintDirection = direction;
	}
	
	/// <summary>
	/// True when the cell holds a cube of cubeType with a same-type neighbour in any of the eight
	/// directions other than excludedDirection.
	/// </summary>
	private bool HaveCubeTypeExceptDirect(int xCo, int yCo, int cubeType, int excludedDirection)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_data[xCo, yCo] <= GAME_CUBE_NONE)
			return false;
		if (_cubeData[xCo, yCo] == null)
			return false;
		if (!IsCubeOfType(xCo, yCo, cubeType))
			return false;
		if (excludedDirection != SWIPE_DIRECTION_LEFT && IsCubeOfType(xCo, yCo-1, cubeType))
		{
			return true;
		}
		if (excludedDirection != SWIPE_DIRECTION_LEFTUP && IsCubeOfType(xCo+1, yCo-1, cubeType))
		{
			return true;
		}	
		if (excludedDirection != SWIPE_DIRECTION_LEFTDOWN && IsCubeOfType(xCo-1, yCo-1, cubeType))
		{
			return true;
		}			
		if (excludedDirection != SWIPE_DIRECTION_RIGHT && IsCubeOfType(xCo, yCo+1, cubeType))
		{
			return true;
		}
		if (excludedDirection != SWIPE_DIRECTION_RIGHTUP && IsCubeOfType(xCo+1, yCo+1, cubeType))
		{
			return true;
		}			
		if (excludedDirection != SWIPE_DIRECTION_RIGHTDOWN && IsCubeOfType(xCo-1, yCo+1, cubeType))
		{
			return true;
		}			
		if (excludedDirection != SWIPE_DIRECTION_UP && IsCubeOfType(xCo+1, yCo, cubeType))
		{
			return true;
		}			
		if (excludedDirection != SWIPE_DIRECTION_DOWN && IsCubeOfType(xCo-1, yCo, cubeType))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A cube can move only if the cell holds an untrapped cube and is not a chain, double chain or
	/// triple chain cell.
	/// </summary>
	private bool CanMovingCube(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_data[xCo, yCo] <= GAME_CUBE_NONE)
			return false;
		if (_cubeData[xCo, yCo] == null)
			return false;
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (cube.Trapped)
			return false;
		if (StageManager.GetInstance().BackgroundBlockChain(xCo, yCo) || StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo)
			 || StageManager.GetInstance().BackgroundBlockTChain(xCo, yCo))
		{
			return false;
		}
		return true;
	}
	
	private bool IsPowerCube(int xCo, int yCo)
	{
		if (_data[xCo, yCo] == GAME_CUBE_NONE)
			return false;
		if (_cubeData[xCo, yCo] == null)
			return false;
		GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		return cube.IsPowerCube();
	}

	/// <summary>
	/// Searches the window for a move. For each cell it simulates moving the cube into each
	/// orthogonal neighbour by writing the neighbour's type into the cell and asking whether the
	/// saved type would match there. A move into an empty non-wall cell also counts. The first move
	/// found is stored as the hint, and _data is restored every time.
	/// </summary>
	private bool CheckIfCanSwitch()
	{
		for (int xCo = _currentWindowStartRow; xCo < _currentWindowStartRow + CURRENT_WINDOW_HEIGHT; xCo ++)
		{
			for (int yCo = 0; yCo < colum; yCo++)
			{
				// While anything moves the board is not settled, so it reports a move and drops
				// the stored hint rather than risk a needless reinit.
				if (HaveMovingCubes())
				{
					_hintValid			=	false;
					return true;
				}
				if (StageManager.GetInstance().BackgroundBlockChain(xCo, yCo) || StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo)
					|| StageManager.GetInstance().BackgroundBlockWall(xCo, yCo)
					|| StageManager.GetInstance().BackgroundBlockBlankNoFruit(xCo, yCo) 
					)
				{
					continue;
				}
				if (IsTrappedCube(xCo, yCo))
				{
					continue;
				}	
				if (!InState(GAME_STATE_INIT) && _data[xCo, yCo] == GAME_CUBE_NONE)
				{
					continue;
				}
				int savedType = _data[xCo, yCo];
				if (xCo >= 1)
				{
					_data[xCo, yCo] = _data[xCo-1, yCo];					
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(xCo-1, yCo) && 
					!StageManager.GetInstance().BackgroundBlockDChain(xCo-1, yCo) &&
					!StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo) &&
					CheckIfCanWitchSingle(xCo-1, yCo, savedType))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_DOWN);
					_hintValid		=	true;
					return true;
				}
				if (xCo >= 1 && _data[xCo-1, yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_DOWN);
					_hintValid		=	true;
					return true;
				}	
				_data[xCo, yCo]	=	savedType;		
				
				if (xCo < row-1)
				{
					_data[xCo, yCo] = _data[xCo+1, yCo];					
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(xCo+1, yCo) && 
					!StageManager.GetInstance().BackgroundBlockDChain(xCo+1, yCo) &&
					!StageManager.GetInstance().BackgroundBlockWall(xCo+1, yCo) &&
					CheckIfCanWitchSingle(xCo+1, yCo, savedType))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_UP);
					_hintValid		=	true;					
					return true;
				}
				_data[xCo, yCo]	=	savedType;	
				
				if (yCo >= 1)
				{
					_data[xCo, yCo] = _data[xCo, yCo-1];					
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(xCo, yCo-1) && 
					!StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo-1) &&
					!StageManager.GetInstance().BackgroundBlockWall(xCo, yCo-1) &&
					CheckIfCanWitchSingle(xCo, yCo-1, savedType))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_LEFT);	
					_hintValid		=	true;					
					return true;
				}
				if (yCo >= 1 && _data[xCo, yCo-1] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(xCo, yCo-1))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_LEFT);
					_hintValid		=	true;
					return true;
				}						
				_data[xCo, yCo]	=	savedType;
				
				if (yCo < colum-1)
				{
					_data[xCo, yCo] = _data[xCo, yCo+1];					
				}
				if (!StageManager.GetInstance().BackgroundBlockChain(xCo, yCo+1) && 
					!StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo+1) &&
					!StageManager.GetInstance().BackgroundBlockWall(xCo, yCo+1) &&
					CheckIfCanWitchSingle(xCo, yCo+1, savedType))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_RIGHT);
					_hintValid		=	true;					
					return true;
				}
				if (yCo < colum-1 && _data[xCo, yCo+1] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(xCo, yCo+1))
				{
					_data[xCo, yCo] = savedType;
					StoreHint(xCo, yCo, SWIPE_DIRECTION_RIGHT);
					_hintValid		=	true;
					return true;
				}							
				_data[xCo, yCo]	=	savedType;							
			}
		}
		_hintValid		=	false;
		return false;
	}
	
	private void DebugColum(int c)
	{
		for (int i = 0; i < row; i ++)
		{
			Debug.Log ("_data[" + i + "," + c + "]=" + _data[i, c]);
			Debug.Log ("_cubeData[" + i + "," + c + "]=" + _cubeData[i, c]);
		}
	}
	
	/// <summary>
	/// While cubes are moving, a freed cube with open cells below falls N levels and the column is
	/// refilled. Once the board is settled, it is handled as an arrival at its own cell.
	/// </summary>
	public void NotifyCubeNChainedByChui(int xCo, int yCo, int type, GameObject cube)
	{
		if (HaveMovingCubes())
		{
			if (xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo - 1, yCo) && 
				!StageManager.GetInstance().BackgroundBlockChain(xCo - 1, yCo) && 
				!StageManager.GetInstance().BackgroundBlockDChain(xCo - 1, yCo)
				&& _data[xCo - 1, yCo] == GAME_CUBE_NONE
				)
			{
				int emptyBelow = 0;
				for (int i = xCo - 1; i >= 0; i--)
				{
					if (_data[i, yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
						&& !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
						)
					{
						emptyBelow ++;
					}
					else
						break;
				}
				GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
				gameCube.FallNLevel(emptyBelow);
				Debug.Log ("NotifyCubeNChained  fall n level  2   N=" + emptyBelow + ",[" + xCo + "," + yCo + "]");
				_data[xCo, yCo]	=	GAME_CUBE_NONE;
				
				FallNLevel(xCo, yCo, emptyBelow);				
			}
		}
		else
		{
			_moveCubeX	=	xCo;
			_moveCubeY	=	yCo;
			CubeAtPosition(xCo, yCo, type, cube);
		}
	}
	
	public void NotifyCubeNChainedEx(int xCo, int yCo, int type, GameObject cube)
	{
	
	}
	
	/// <summary>
	/// A freed cube with open cells below, which no other cube is heading for, falls N levels and
	/// its column refills. Otherwise the board is checked for any remaining move and rebuilt if
	/// there is none.
	/// </summary>
	public void NotifyCubeNChained(int xCo, int yCo, int type, GameObject cube)
	{
		Debug.Log ("NotifyCubeNChained   enter");
		if (xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo - 1, yCo) && 
			!StageManager.GetInstance().BackgroundBlockChain(xCo - 1, yCo) && 
			!StageManager.GetInstance().BackgroundBlockDChain(xCo - 1, yCo)
			&& _data[xCo - 1, yCo] == GAME_CUBE_NONE
			&& !HaveCubeWithTarget(xCo - 1, yCo)
			)
		{
			int emptyBelow = 0;
			for (int i = xCo - 1; i >= 0; i--)
			{
				if (_data[i, yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
					&& !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo)
					&& !HaveCubeWithTarget(i, yCo)
					)
				{
					emptyBelow ++;
				}
				else
					break;
			}
			GameCube gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			gameCube.FallNLevel(emptyBelow);
			Debug.Log ("NotifyCubeNChained  fall n level  2   N=" + emptyBelow + ",[" + xCo + "," + yCo + "]");
			_data[xCo, yCo]	=	GAME_CUBE_NONE;
			
			FallNLevel(xCo, yCo, emptyBelow);							
			return;
		}
		if (!CheckIfCanSwitch())
		{
			Debug.Log ("There is no swich you can do. Should restart this game!!!");
			GameReinit();
		}
	}
	
	public void NotifyCubeDragSwipeFinished(int lastX, int lastY, GameObject cube)
	{
		if (_backupDragSwipDirection > 0)
		{
			_backupDragSwipDirection = 0;
			if (_backupDragSwipDirection != SWIPE_DIRECTION_LEFT)
			{		
				if (_data[lastX, lastY] == GAME_CUBE_DESTROYING)
				{
					_data[lastX, lastY] = GAME_CUBE_NONE;
				}
				FallOneLevel(lastX, lastY);							
			}
		}
	}
	
	public void SetSuperBombTargetCube(GameObject c)
	{
		_superBombTargetCube = c;
	}
	
	/// <summary>
	/// Swipe from the pressed cell. UP and DOWN change the column by -1 and +1, and RIGHT and LEFT
	/// change the row by -1 and +1. The swipe is ignored outside the window, while the window
	/// moves, an end state is pending, cubes move, or the cell is being destroyed or chained.
	/// </summary>
	public void NotifyCubeDragged(int xCo, int yCo, int direction, GameObject cube)
	{
		int targetX, targetY;
		targetX = _pressedCubeX;
		targetY = _pressedCubeY;
		
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return;
		
		if (IsViewWindowMoving())
			return;
			
		if (_pendingGameLose || _pendingGameVictory || _gamePendingV)
			return;
		if (HaveMovingCubes())
			return;
		if (ISDestroying(xCo, yCo))
			return;
		if (StageManager.GetInstance().BackgroundBlockChain(xCo, yCo))
			return;
		if (StageManager.GetInstance().BackgroundBlockDChain(xCo, yCo))
			return;			
		switch (direction)
		{
		case 0:
			return;
		case SWIPE_DIRECTION_UP:
			targetY = _pressedCubeY - 1;
			break;
		case SWIPE_DIRECTION_DOWN:
			targetY = _pressedCubeY + 1;
			break;
		case SWIPE_DIRECTION_RIGHT:
			targetX = _pressedCubeX - 1;
			break;
		case SWIPE_DIRECTION_LEFT:
			targetX = _pressedCubeX + 1;
			break;
		}
		if (targetX < _currentWindowStartRow || targetX >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return;
		if (targetY < 0 || targetY >= colum)
			return;
		
		// An empty non-wall target lets the cube slide in without a swap. The origin is cleared
		// and, except for LEFT, the column above it falls one level.
		if (_data[targetX, targetY] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(targetX, targetY) && !HaveMovingCubes())
		{
			GameCube movedCube = cube.GetComponent(typeof(GameCube)) as GameCube;
			movedCube.SetGameCoordinate(targetX, targetY);
			movedCube.StartMove(1.0f);
			_data[xCo, yCo]	=	GAME_CUBE_NONE;
			_cubeData[xCo, yCo]	=	null;
			_switchingCube1X	=	xCo;
			_switchingCube1Y	=	yCo;
			powerGemFlag	=	true;
			if (direction != SWIPE_DIRECTION_LEFT)
			{
				if (_data[xCo, yCo] == GAME_CUBE_DESTROYING)
				{
					_data[xCo, yCo] = GAME_CUBE_NONE;
				}
				FallOneLevel(xCo, yCo);							
			}
			_moveCubeFlag = true;
			_moveCubeX = targetX;
			_moveCubeY = targetY;
			MessageWindow.GetInstance().CloseTrainingBanner();
			lastMatchTime = DateTime.Now;
			GameHint.GetInstance().Hide();
			return;
		}
		if (_data[targetX, targetY] < 0)
			return;
		if (_cubeData[targetX, targetY] == null)
			return;	
		if (StageManager.GetInstance().BackgroundBlockChain(targetX, targetY))
			return;
		if (StageManager.GetInstance().BackgroundBlockDChain(targetX, targetY))
			return;
		GameCube targetCube = _cubeData[targetX,targetY].GetComponent(typeof(GameCube)) as GameCube;
		if (targetCube.IsMoving() || targetCube.IsFalling() || targetCube.IsDestroying() || targetCube.Covered)
			return;
			
		// Whichever side of the swap is a super bomb stores the other cube as the type to wipe.
		GameCube draggedCube = cube.GetComponent(typeof(GameCube)) as GameCube;
		if (draggedCube.IsPowerSuperBomb())
		{
			_superBombTargetCube = _cubeData[targetX, targetY];
			Debug.Log("NotifycubeDragged   store targetcube  enter   this type=" + draggedCube.GetCubeType());
		}
		
		targetCube = _cubeData[targetX, targetY].GetComponent(typeof(GameCube)) as GameCube;
		if (targetCube.IsPowerSuperBomb())
		{
			_superBombTargetCube = cube;
			Debug.Log("NotifycubeDragged 1   store targetcube  enter   this type=" + targetCube.GetCubeType());
		}		
		
		draggedCube = cube.GetComponent(typeof(GameCube)) as GameCube;
		_data[xCo, yCo]	=	draggedCube.GetCubeType();
		_cubeData[xCo, yCo]	=	cube;
			
		if (ISDestroying(targetX, targetY))
			return;
		_draggedCubeX		=	xCo;
		_draggedCubeY		=	yCo;
		powerGemFlag	=	true;
		Switch(targetX, targetY);
	}

	
	/// <summary>
	/// Clears the cell, repaints the last cell as blank and drops the cubes above. When open cells
	/// lie below, the drop is emptyBelow+1 levels so it includes the freed cell; otherwise it is
	/// one level.
	/// </summary>
	public void NotifyWallDestroyed(int xCo, int yCo, int lastX, int lastY)
	{
		_data[xCo, yCo] = GAME_CUBE_NONE;
		Debug.Log ("NotifyWallDestroyed  enter   xco=" + xCo + ",yco=" + yCo);
		StageManager.GetInstance().SetBackgroundBlank(lastX, lastY);
		if (_backgroundBlock[lastX, lastY] != null)
		{
			UISprite sp = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
			SetGameBackgroundBlank(lastX, lastY, sp);
			sp.MarkAsChanged();
		}
		if (xCo > 0 && !StageManager.GetInstance().BackgroundBlockWall(xCo-1, yCo) && 
			!StageManager.GetInstance().BackgroundBlockChain(xCo-1, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(xCo-1, yCo) &&
			!StageManager.GetInstance().BackgroundBlockTChain(xCo-1, yCo) &&
			!HaveCubeWithTarget(xCo-1, yCo)
			&& _data[xCo - 1, yCo] == GAME_CUBE_NONE)
		{
			int emptyBelow = 0;
			for (int i = xCo - 1; i >= 0; i--)
			{
				if (_data[i, yCo] == GAME_CUBE_NONE && !StageManager.GetInstance().BackgroundBlockWall(i, yCo)
					&& !StageManager.GetInstance().BackgroundBlockChain(i, yCo) && !StageManager.GetInstance().BackgroundBlockDChain(i, yCo) && 
					!StageManager.GetInstance().BackgroundBlockTChain(i, yCo)
					&& !HaveCubeWithTarget(i, yCo)
					)
				{
					emptyBelow ++;
				}
				else
					break;
			}
			Debug.Log ("NotifyCubeNChained  fall n level  2   N=" + emptyBelow + ",[" + xCo + "," + yCo + "]");
			_data[xCo, yCo]	=	GAME_CUBE_NONE;
			
			FallNLevel(xCo, yCo, emptyBelow+1);			
		}
		else
		{
			Debug.Log ("NotifyCubeNChained  fall one level  2   [" + xCo + "," + yCo + "]");
			FallOneLevel(xCo, yCo);
		}
	}
	
	public bool HaveDuplicateCubeWithTarget(int xCo, int yCo)
	{
		GameCube cube;
		int count = 0;
		foreach (GameObject obj in allCubes)
		{
			cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOX() == xCo && cube.GetCOY() == yCo)
			{
				count++;
			}
		}
		if (count >= 2)
			return true;
		return false;
	}
	
	public bool IsChainedCube(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_data[xCo, yCo] == GAME_CUBE_NONE)
			return false;
		if (_cubeData[xCo, yCo] == null)
			return false;
		GameCube gameCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
		if (gameCube.IsChained())
			return true;
		return false;
	}
	
	/// <summary>
	/// Works on a copy of allCubes because removing from an ArrayList during a foreach over it
	/// would throw.
	/// </summary>
	public void DestroyCubeWithTargetEx(int xCo, int yCo, GameObject excludeCube)
	{
		GameCube cube;
		foreach (GameObject obj in allCubes.ToArray())
		{
			cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOX() == xCo && cube.GetCOY() == yCo && !obj.Equals(excludeCube))
			{
				allCubes.Remove(obj);
				Destroy (obj);
			}
		}
	}
	
	/// <summary>
	/// Reports only the first other cube targeting the cell and whether it is moving.
	/// </summary>
	public bool HaveCubeWithTargetEx(int xCo, int yCo, GameObject excludeCube, out bool isMoving)
	{
		GameCube cube;
		foreach (GameObject obj in allCubes)
		{
			cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOX() == xCo && cube.GetCOY() == yCo && !obj.Equals(excludeCube))
			{
				if (cube.IsMoving())
				{
					isMoving = true;
				}
				else
				{
					isMoving = false;
				}
				return true;
			}
		}
		isMoving = false;
		return false;
	}
	
	public bool HaveCubeWithTarget(int xCo, int yCo)
	{
		GameCube cube;
		foreach (GameObject obj in allCubes)
		{
			cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOX() == xCo && cube.GetCOY() == yCo)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Called when a cube finishes being destroyed. It empties the cell and updates the background
	/// at the cube's last cell: mud becomes blank, BLANK_W becomes goldH, and anything else becomes
	/// gold. It then drops the column one level with a new cube on top and, unless checkWall is
	/// false, damages the four orthogonal neighbours of the last cell.
	/// </summary>
	public void NotifyCubeDestroyed(int xCo, int yCo, GameObject cube, 
		int lastX, int lastY, bool checkWall=true)
	{
		_data[xCo, yCo]	=	GAME_CUBE_NONE;	
		if (StageManager.GetInstance().BackgroundMud(lastX, lastY))
		{
			StageManager.GetInstance().SetBackgroundBlank(lastX, lastY);
			UISprite sp = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
			SetGameBackgroundBlank(lastX, lastY, sp);
			sp.MarkAsChanged();
		}
		else if (StageManager.GetInstance().BackgroundBlockBLANK_W(lastX, lastY))
		{
			StageManager.GetInstance().SetBackgroundGoldH(lastX, lastY);
			if (_backgroundBlock[lastX, lastY] != null)
			{
				UISprite sp = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
				if (SJQMode)
				{
					sp.spriteName = "cubeBackground2";
				}
				else
				{
					sp.spriteName = "cubeBackground";					
				}
				sp.alpha = 1.0f;
				sp.MarkAsChanged();
			}
		}
		else
		{
			StageManager.GetInstance().SetBackgroundGold(lastX, lastY);
			if (_backgroundBlock[lastX, lastY] != null)
			{
				UISprite sp = (UISprite)_backgroundBlock[lastX, lastY].GetComponent(typeof(UISprite));
				if (SJQMode)
					SetGameBackgroundBlank(lastX, lastY, sp);
				else
				{
					sp.spriteName = "cubeBackground";
					sp.alpha = 1.0f;
				}
				sp.MarkAsChanged();
			}
		}
		allCubes.Remove(cube);
		FallOneLevel(xCo, yCo);
		
		if (checkWall)
		{
		CheckDestroyTypeWall(lastX-1, lastY);
		CheckDestroyTypeWall(lastX+1, lastY);
		CheckDestroyTypeWall(lastX, lastY-1);
		CheckDestroyTypeWall(lastX, lastY+1);
		}
		GameTopBannerView.GetInstance().UpdateTargetObj();
	}
	
	public void DestroyBackgroundChui(int xCo, int yCo)
	{
	}
	
	/// <summary>
	/// Breaks one layer of an obstacle: a blank cell turns gold, wall2 weakens to wall1, and a
	/// mushroom is removed so the column above falls.
	/// </summary>
	public void DestroyWallByChui(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return;
		if (yCo < 0 || yCo >= colum)
			return;
		if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
			UISprite sp = (UISprite)_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite));
			SetGameBackgroundBlank(xCo, yCo, sp);
			sp.MarkAsChanged();	
			MusicManager.GetInstance().PlaySE(MusicManager.SE_HAMMER, 100, 3);			
		}
		else if (StageManager.GetInstance().BackgroundBlockWall2(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
			UISprite sp = (UISprite)_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite));
			sp.spriteName = "cubeBackground7";
			sp.alpha = 1.0f;
			sp.MarkAsChanged();	
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CANDY_DELETE_2, 100, 2);	
			GameObject obj = (GameObject)GameObject.Instantiate(DestroyWallEffectPrefab);
						obj.transform.position = new Vector3(sp.transform.position.x,
						                                    sp.transform.position.y,
						                                    sp.transform.position.z - 0.1f);			
		}
		else if (StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
			UISprite sp = (UISprite)_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite));
			sp.spriteName = "cubeBackground";
			sp.alpha = 1.0f;
			sp.MarkAsChanged();	
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CANDY_DELETE_2, 100, 2);	
			GameObject obj = (GameObject)GameObject.Instantiate(DestroyWallEffectPrefab);
						obj.transform.position = new Vector3(sp.transform.position.x,
						                                    sp.transform.position.y,
						                                    sp.transform.position.z - 0.1f);			
			NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}
	}
	
	/// <summary>
	/// Applies splash damage to a cell next to a destroyed cube, inside the window only. A trapped
	/// cube there is destroyed, wall2 weakens to wall1, and a mushroom is cleared with an effect
	/// offset half a tile so it appears centred.
	/// </summary>
	private void CheckDestroyTypeWall(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return;
		if (yCo < 0 || yCo >= colum)
			return;
		if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + CURRENT_WINDOW_HEIGHT)
			return;
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (cube.Trapped)
			{
				cube.DestroyMeByPower();
				return;
			}
		}
		if (StageManager.GetInstance().BackgroundBlockWall2(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundWall1(xCo, yCo);
			UISprite sp = (UISprite)_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite));
			sp.spriteName = "cubeBackground7";
			sp.alpha = 1.0f;
			sp.MarkAsChanged();	
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CANDY_DELETE_2, 100, 2);	
			GameObject obj = (GameObject)GameObject.Instantiate(DestroyWallEffectPrefab);
						obj.transform.position = new Vector3(sp.transform.position.x,
						                                    sp.transform.position.y,
						                                    sp.transform.position.z - 0.1f);			
		}
		else if (StageManager.GetInstance().BackgroundBlockMushroom(xCo, yCo))
		{
			StageManager.GetInstance().SetBackgroundBlank(xCo, yCo);
			UISprite sp = (UISprite)_backgroundBlock[xCo, yCo].GetComponent(typeof(UISprite));
			sp.spriteName = "cubeBackground";
			sp.alpha = 1.0f;
			sp.MarkAsChanged();	
			MusicManager.GetInstance().PlaySE(MusicManager.SE_CANDY_DELETE_2, 100, 2);	
			GameObject obj = (GameObject)GameObject.Instantiate(DestroyWallEffectPrefab);
						obj.transform.parent = _gamePanel.transform;
						obj.transform.position = new Vector3(sp.transform.position.x+MyUIRoot.GetInstance().PixelDist*tileWidth/2,
						                                    sp.transform.position.y + MyUIRoot.GetInstance().PixelDist*tileHeight/2,
						                                    sp.transform.position.z - 0.1f);		
			obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);				
						
			MusicManager.GetInstance().PlaySE(MusicManager.SE_SELECT_3, 100, 2);				
			
			NotifyWallDestroyed(xCo, yCo, xCo, yCo);
		}	
	}
	
	/// <summary>
	/// Drops a stale reference when the cube stored at the cell is not falling and now targets a
	/// different cell.
	/// </summary>
	private void UpdateCubeObject(int xCo, int yCo)
	{
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (cube.IsFalling())
			{
				return;
			}
			if (xCo != cube.GetCOX() || yCo != cube.GetCOY())
			{
				_cubeData[xCo, yCo] = null;
			}
		}
	}
	
	/// <summary>
	/// Clears the cell's object reference as its cube starts to fall, so the cell reads as empty in
	/// _cubeData.
	/// </summary>
	public void NotifyFalling(int xCo, int yCo, GameObject cube)
	{
		if (xCo < 0 || xCo >= row)
			return;
		if (yCo < 0 || yCo >= colum)
			return;		
		_cubeData[xCo, yCo] = null;
	}
	
	public void NotifyDestroying(int xCo, int yCo, GameObject cube)
	{
		_data[xCo, yCo] = GAME_CUBE_DESTROYING;
	}
	
	private void birthOneCube(int column)
	{
		birthQueue.Enqueue(column);
	}
	
	/// <summary>
	/// Spawns a cube above the given column, stacked by the number of cubes already falling, and
	/// sends it to the top row.
	/// </summary>
	private void birthOneCubeDo(int column)
	{
		GameObject obj;
		GameCube cube;
		
		int blockedAtTop = 0;
		for (int i = row-1; i >= 0; i--)
		{
			if (StageManager.GetInstance().BackgroundBlockWall(i, column) || StageManager.GetInstance().BackgroundBlockChain(i, column)
			   || StageManager.GetInstance().BackgroundBlockDChain(i, column))
			{
				blockedAtTop ++;
			}
			else
				break;
		}		
		int type = GenerateRandomType(row-1, column);
		obj = (GameObject)GameObject.Instantiate(cubePrefab);
		obj.transform.parent = _gamePanel.transform;
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.transform.localPosition = new Vector3((column+1)*tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + row*100 + fallingCubes.Count*tileWidth, 0.0f);
		cube = obj.GetComponent(typeof(GameCube)) as GameCube;
		cube.SetGameCoordinate(row-1, column);
		cube.StartMove(1.0f);
		cube.SetCubeType(type);
		AddFalling(obj);
			
		allCubes.Add(obj);
	}
	
	private void AddFalling(GameObject obj)
	{
		fallingCubes.Add(obj);
	}
	
	private void RemoveFalling(GameObject obj)
	{
		if (fallingCubes.Contains(obj))
		{
			fallingCubes.Remove(obj);
		}
	}
	
	/// <summary>
	/// Returns the first cube in allCubes whose target is the cell, or null.
	/// </summary>
	private GameObject GetCubeWithTarget(int xCo, int yCo)
	{
		GameCube cube;
		foreach (GameObject obj in allCubes)
		{
			cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (cube.GetCOX() == xCo && cube.GetCOY() == yCo)
			{
				return obj;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Drops the cubes above (xCo,yCo) by N levels and spawns replacements. It first finds the
	/// lowest blocking cell above (wall, chain or double chain) and whether an open cell lies above
	/// that blocker.
	/// </summary>
	public void FallNLevel(int xCo, int yCo, int N)
	{
		bool wallAbove = false;
		bool holeAboveWall = false;
		int wallRow = 0;
		GameCube cube;
		
		for (int i = xCo; i < row; i++)
		{
			if (wallAbove)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockChain(i, yCo) || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
					continue;
				else
					holeAboveWall = true;
				
			}
			else
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockChain(i, yCo) || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
				{
					wallAbove = true;
					wallRow = i;
				}
			}
		}
		for (int i = xCo+1; i < row; i++)
		{
			GameObject cubeObj = GetCubeWithTarget(i, yCo);
			if (cubeObj == null)
				continue;
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;	
			if (cube.GetCOY() == yCo && cube.GetCOX() > xCo)
			{
				if ((StageManager.GetInstance().BackgroundBlockChain(cube.GetCOX(), cube.GetCOY()) || StageManager.GetInstance().BackgroundBlockDChain(cube.GetCOX(), cube.GetCOY()))
					&&
					fixHole)
				{
					continue;
				}
				// With a blocker above and fixHole off, only cubes at or below the blocker's row
				// fall; cubes above it stay put.
				if (wallAbove && !fixHole)
				{
					if (cube.GetCOX() <= wallRow && !StageManager.GetInstance().BackgroundBlockChain(cube.GetCOX(), cube.GetCOY()) && !StageManager.GetInstance().BackgroundBlockDChain(cube.GetCOX(), cube.GetCOY()))
					{
						_data[cube.GetCOX(), cube.GetCOY()] = GAME_CUBE_NONE;
						cube.FallNLevel(N);
						Debug.Log("FallNLevel  [x=" + xCo + ",y=" + yCo + "]    DO");
					}
				}
				else
				{
					_data[cube.GetCOX(), cube.GetCOY()] = GAME_CUBE_NONE;
					// With fixHole on, a cube also skips the blocked cells it meets on its way
					// down before finding N free cells. For example, N=1 with a wall directly
					// below the cube gives a fall of 2.
					if (fixHole)
					{
						int blockedCount = 0;
						int freeCount = 0;
						for (int jj = cube.GetCOX()-1; jj >= 0; jj--)
						{
							if (StageManager.GetInstance().BackgroundBlockWall(jj, yCo) || StageManager.GetInstance().BackgroundBlockMushroom(jj, yCo) || CubeChain(jj, yCo) || CubeDChain(jj, yCo))
							{
								blockedCount ++;
							}
							else
							{
								freeCount ++;
								if (freeCount == N)
									break;
							}
						}
						if (blockedCount > 0)
						{
							cube.FallNLevel(N + blockedCount);
						}
						else
						{
							cube.FallNLevel(N);
						}
					}
					else
					{
						_data[cube.GetCOX(), cube.GetCOY()] = GAME_CUBE_NONE;
						cube.FallNLevel(N);
						Debug.Log("FallNLevel  [x=" + xCo + ",y=" + yCo + "]    DO");
					}
				}
			}
		}
		// New cubes are spawned unless an open cell sits above a blocker (with fixHole off). They
		// target the N highest free rows below the top blockers: for example, 9 rows with no
		// blockers and N=3 gives rows 6, 7 and 8.
		if (!holeAboveWall || fixHole)
		{
			GameObject obj;
			
			int blockedAtTop = 0;
			for (int i = row-1; i >= 0; i--)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockChain(i, yCo) || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
				{
					blockedAtTop ++;
				}
				else
					break;
			}		
				
			for (int k = 0; k < N; k ++)
			{
				int type = GenerateRandomType(row-1 - blockedAtTop - (N - k - 1), yCo);
				obj = (GameObject)GameObject.Instantiate(cubePrefab);
				obj.transform.parent = _gamePanel.transform;
				obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	obj.transform.localPosition = new Vector3((yCo+1)*tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + row*100 + fallingCubes.Count*tileWidth, 0.0f);
				cube = obj.GetComponent(typeof(GameCube)) as GameCube;
				cube.SetGameCoordinateEx(row-1 - blockedAtTop - (N - k - 1), yCo);
				cube.StartMove(1.0f);
				cube.SetCubeType(type);
				Debug.Log ("NotifyCubeNChained  fall n Level birth a cube,[" + (row-1 - blockedAtTop - (N - k - 1)) + "," + yCo + "]");
				
				AddFalling(obj);
			
				allCubes.Add(obj);
			}
		}
	}
	
	/// <summary>
	/// Single-level version of FallNLevel with the same blocker scan. Its top-blocker count
	/// includes chain cells only when a cube sits in them.
	/// </summary>
	public void FallOneLevel(int xCo, int yCo)
	{
		bool wallAbove = false;
		bool holeAboveWall = false;
		int wallRow = 0;
		GameCube cube;
		
		for (int i = xCo; i < row; i++)
		{
			if (wallAbove)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockChain(i, yCo) || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
					continue;
				else
					holeAboveWall = true;
				
			}
			else
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || StageManager.GetInstance().BackgroundBlockChain(i, yCo) || StageManager.GetInstance().BackgroundBlockDChain(i, yCo))
				{
					wallAbove = true;
					wallRow = i;
				}
			}
		}
		for (int i = xCo+1; i < row; i++)
		{
			GameObject cubeObj = GetCubeWithTarget(i, yCo);
			if (cubeObj == null)
				continue;
			cube = cubeObj.GetComponent(typeof(GameCube)) as GameCube;	
			if (cube.GetCOY() == yCo && cube.GetCOX() > xCo)
			{
				if ((StageManager.GetInstance().BackgroundBlockChain(cube.GetCOX(), cube.GetCOY()) || StageManager.GetInstance().BackgroundBlockDChain(cube.GetCOX(), cube.GetCOY()))
					&&
					fixHole)
				{
					continue;
				}
				if (wallAbove && !fixHole)
				{
					if (cube.GetCOX() <= wallRow && !StageManager.GetInstance().BackgroundBlockChain(cube.GetCOX(), cube.GetCOY()) && !StageManager.GetInstance().BackgroundBlockDChain(cube.GetCOX(), cube.GetCOY()))
					{
						_data[cube.GetCOX(), cube.GetCOY()] = GAME_CUBE_NONE;
						cube.FallOneLevel();
					}
				}
				else if (fixHole)
				{
					// With fixHole on, a cube skips blocked cells below it until it finds one free
					// cell, so one wall in the way makes it fall two levels.
					_data[cube.GetCOX(), cube.GetCOY()] = GAME_CUBE_NONE;
						
					int blockedCount = 0;
					int freeCount = 0;
					for (int jj = cube.GetCOX()-1; jj >= 0; jj--)
					{
						if (StageManager.GetInstance().BackgroundBlockWall(jj, yCo) || 
							StageManager.GetInstance().BackgroundBlockMushroom(jj, yCo) || CubeChain(jj, yCo) || CubeDChain(jj, yCo))
						{
							blockedCount ++;
						}
						else
						{
							freeCount ++;
							if (freeCount == 1)
								break;
						}
					}
					if (blockedCount > 0)
					{
						cube.FallNLevel(blockedCount+1);
					}
					else
					{
						cube.FallOneLevel();
					}
				}
				else
				{
					_data[cube.GetCOX(), cube.GetCOY()] = GAME_CUBE_NONE;
					cube.FallOneLevel();
				}
			}

		}
		if (!holeAboveWall || fixHole)
		{
			GameObject obj;
			int blockedAtTop = 0;
			for (int i = row-1; i >= 0; i--)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(i, yCo) || CubeChain(i, yCo) ||
					CubeDChain(i, yCo))
				{
					blockedAtTop ++;
				}
				else
					break;
			}		
			
			int type = GenerateRandomType(row-1 - blockedAtTop, yCo);
			obj = (GameObject)GameObject.Instantiate(cubePrefab);
			obj.transform.parent = _gamePanel.transform;
			obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	obj.transform.localPosition = new Vector3((yCo+1)*tileWidth - tileWidth/2, BIRTH_PLACE_OFFSET + row*100 + fallingCubes.Count*tileWidth, 0.0f);
			cube = obj.GetComponent(typeof(GameCube)) as GameCube;
			cube.SetGameCoordinateEx(row-1 - blockedAtTop, yCo);
			cube.StartMove(1.0f);
			cube.SetCubeType(type);
			AddFalling(obj);
			
			allCubes.Add(obj);
		}
	}
	
	public void HintBy(int xCo, int yCo, int direction)
	{
		GameHint.GetInstance().Show(xCo, yCo, direction);	
		MusicManager.GetInstance().PlaySE(MusicManager.SE_BUTTON, 100, 3);		
	}
	
	/// <summary>
	/// Skipped while the window slides or a training window is shown. A stale hint is recomputed
	/// first, and nothing is shown if no move exists.
	/// </summary>
	public void Hint()
	{
		if (IsViewWindowMoving())
			return;
		if (MessageWindow.GetInstance().IsTrainingWindowShow())
			return;
		if (!_hintValid)
		{
			CheckIfCanSwitch();
			if (!_hintValid)
				return;
		}
		GameHint.GetInstance().Show(hintX, hintY, hintDirection);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_BUTTON, 100, 3);
	}
	
	public bool ISStatic(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (!cube.IsMoving())
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when the cell's cube reports destroying or the cell holds the DESTROYING marker.
	/// </summary>
	public bool ISDestroying(int xCo, int yCo)
	{
		if (xCo < 0 || xCo >= row)
			return false;
		if (yCo < 0 || yCo >= colum)
			return false;
		if (_cubeData[xCo, yCo] != null)
		{
			GameCube cube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
			if (cube.IsDestroying())
			{
				return true;
			}
		}
		return	_data[xCo, yCo] == GAME_CUBE_DESTROYING;
	}
	
	/// <summary>
	/// In time mode it stores the moment of pausing so GameResume can push the clock start forward
	/// by the paused time.
	/// </summary>
	public void GamePause()
	{
		_gamePause = true;
		if (timeMode)
		{
			backupPauseTime = DateTime.Now;
			
		}
	}
	
	public bool TimeMode
	{
		get
		{
			return timeMode;
		}
	}
	
	/// <summary>
	/// For example, a 4-second pause moves _gameStartTime 4 seconds later, leaving the elapsed time
	/// as it was.
	/// </summary>
	public void GameResume()
	{
		if (timeMode)
		{
			_gameStartTime = _gameStartTime.AddMilliseconds(DateTime.Now.Subtract(backupPauseTime).TotalMilliseconds);
		}
		_gamePause = false;
	}
	
	public bool IsGamePause()
	{
		return _gamePause;
	}
	
	/// <summary>
	/// Ends play: hides the banners and destroys every cube under the game panel, including trapped
	/// ones, as well as the background tiles.
	/// </summary>
	public void GameDestroy()
	{
		_gamePause = false;
		_gamePlaying = false;
		GameTopBannerView.GetInstance().HideWindow();
		GamePropsBannerView.GetInstance().HideWindow();
		GameCube gameCube;
		GameObject obj;
		int childCount = _gamePanel.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			obj = _gamePanel.transform.GetChild(i).gameObject;
			if (obj == null)
				continue;
			gameCube = obj.GetComponent(typeof(GameCube)) as GameCube;
			if (gameCube != null)
				gameCube.DestroyMeIm();
		}
		if (_cubeBackground != null)
		{
			Destroy(_cubeBackground);
		}
		DestroyGameBackground();
		
		if (_gameParticle != null)
			_gameParticle.gameObject.active = true;
		
		GameHint.GetInstance().Hide();
	}
	
	public void GameDestroyDelay(int frames)
	{
	}
	
	/// <summary>
	/// Random.Range with integer bounds excludes the upper one, so this returns 12 to 17.
	/// </summary>
	public int GetCubeDamage()
	{
		return UnityEngine.Random.Range(12, 18);
	}
	
	/// <summary>
	/// Maps a purchase or restore result string to its reward and message, and clears the
	/// purchasing flag in every recognised case. An unrecognised string does nothing and leaves the
	/// flag as it was.
	/// </summary>
	public void PurchaseCorns(string result, string error="")
	{
		Debug.Log ("PurchaseCorns   callback result=" + result);
		if (result.Equals("400C"))
		{
			UserManager.GetInstance().AddCorns(500);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}
		else if (result.Equals("1440C"))
		{
			UserManager.GetInstance().AddCorns(1600);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}
		else if (result.Equals("2800C"))
		{
			UserManager.GetInstance().AddCorns(3000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;			
		}
		else if (result.Equals("6400C"))
		{
			UserManager.GetInstance().AddCorns(7000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;			
		}
		else if (result.Equals("20000C"))
		{
			UserManager.GetInstance().AddCorns(25000);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;			
		}
		else if (result.Equals("EXTLIFE"))
		{
			LifeManager.GetInstance().ExpandMaxLivesTo(8);
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}
		else if (result.Equals("NOLIMITLIFE"))
		{
			LifeManager.GetInstance().EnalbeNoLimitLife();
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}		
		else if (result.Equals("REMOVEAD"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;			
			UserManager.GetInstance().AdDisabled	=	true;
			AdBannerManager.GetInstance().DisableAd();
		}			
		else if (result.Equals("FAIL"))
		{
			MessageWindow.GetInstance().ShowWarning("Purchase failed! Try it later!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}
		else if (result.Equals("RESTORE-F"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore failed! Try it later!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}
		else if (result.Equals("RESTORE-LIFE"))
		{
			LifeManager.GetInstance().ExpandMaxLivesTo(8);
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}
		else if (result.Equals("RESTORE-NOLIMITLIFE"))
		{
			LifeManager.GetInstance().EnalbeNoLimitLife();
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
		}		
		else if (result.Equals("RESTORE-AD"))
		{
			MessageWindow.GetInstance().ShowWarning("Restore succeed. Have fun!!");	
			IAPConnection.GetInstance().Purchasing	=	false;
			UserManager.GetInstance().AdDisabled	=	true;
			AdBannerManager.GetInstance().DisableAd();
		}			
	}
	
	public bool ChuiMode
	{
		get
		{
			return chuiMode;
		}
		set
		{
			chuiMode = value;
			if (!chuiMode)
			{
				ChuiScript.GetInstance().transform.localPosition = new Vector3(0.0f, 2000.0f, -2.0f);
				chuiX = chuiY = -1;
			}
		}
	}
	
	public int ChuiX
	{
		get
		{
			return chuiX;
		}
		set
		{
			chuiX = value;
		}
	}
	
	public int ChuiY
	{
		get
		{
			return chuiY;
		}
		set
		{
			chuiY = value;
		}
	}
	
	public int ScoreFactorMagic
	{
		get
		{
			return scoreFactorMagic;
		}
	}

	/// <summary>
	/// Restarts the shake that Update plays over the next SHAKE_FRAME frames.
	/// </summary>
	public void ShakeByCube()
	{
		shakeIndex = 0;
	}
	
	/// <summary>
	/// Starts the pending-loss animation from frame 0, tells the view that time is up and stops
	/// play.
	/// </summary>
	public void TimeUpClose()
	{
		_pendingGameLose = true;
		_pendingFrameCount = 0;
		GameView.GetInstance().TimeUp();
		_gamePlaying = false;
	}
	
	/// <summary>
	/// Restarts the clock from now with a new limit, so the player gets exactly that many seconds.
	/// </summary>
	public void TimeUpWithMoreSec(int seconds)
	{
		_gamePlaying = true;
		_gamePause = false;	
		_gameStartTime = DateTime.Now;
		timeLimit = seconds;
	}
	
	public void StepUpClose()
	{
		GameView.GetInstance().StageLose();
	}
	
	public void StepUpWithMoreSteps(int steps)
	{
		_gamePlaying = true;
		_gamePause = false;	
	}
	
	/// <summary>
	/// Both branches start the window at row 0 and take the resulting panel position as the shake
	/// baseline.
	/// </summary>
	public void InitViewWindow()
	{
		
		if (row <= CURRENT_WINDOW_HEIGHT)
		{
			SetViewWindowByY(0.0f);
			_currentWindowStartRow = 0;
		}
		else
		{
			SetViewWindowByY(0.0f);
			_currentWindowStartRow = 0;
		}
		_orignalPosition = _gamePanel.transform.localPosition;
		Debug.Log ("InitViewWindow  _currentWindowStartRow=" + _currentWindowStartRow);
	}
	
	/// <summary>
	/// Does nothing if the window already starts at startIndex. Boards no taller than the window
	/// snap to row 0 and are checked for matches at once. Taller boards record the new start (the
	/// default -1 means the top window, for example row 5 on a 14-row board) and Update slides to
	/// it.
	/// </summary>
	public void MoveViewWindowTo(int startIndex = -1)
	{
		if (startIndex == _currentWindowStartRow)
			return;
		if (row <= CURRENT_WINDOW_HEIGHT)
		{
			SetViewWindowByY(0.0f);	
			Debug.Log ("MoveViewWindowTo 1 _currentWindowStartRow=" + _currentWindowStartRow);
			_currentWindowStartRow	=	0;
			
			CheckDisappearAll();
			lastMatchTime = DateTime.Now;
			_viewWindowSlipping	=	false;
		}
		else
		{
			if (startIndex < 0)
			{
				_currentWindowStartRow	=	row - CURRENT_WINDOW_HEIGHT;
				Debug.Log ("MoveViewWindowTo 2 _currentWindowStartRow=" + _currentWindowStartRow);
			}
			else
			{
				_currentWindowStartRow	=	startIndex;
				Debug.Log ("MoveViewWindowTo 3 _currentWindowStartRow=" + _currentWindowStartRow);
			}
			_viewWindowSlipping = true;
		}
	}
	
	/// <summary>
	/// Moves both panels to yPos and shifts their clip centre the opposite way so the clipped area
	/// stays on screen. For example, yPos -160 with 80-unit tiles gives a centre of 160 + 360 =
	/// 520; the shake baseline is updated to match.
	/// </summary>
	private void SetViewWindowByY(float yPos)
	{
		_gamePanel.transform.localPosition	=	new Vector3(0.0f, yPos, 0.0f);
        _gamePanel.clipRange = new Vector4(_gamePanel.clipRange.x, -yPos + CURRENT_WINDOW_HEIGHT * tileHeight / 2,
                                          _gamePanel.clipRange.z, _gamePanel.clipRange.w);
		
		_backgroundPanel.transform.localPosition	=	new Vector3(0.0f, yPos, 0.0f);
        _backgroundPanel.clipRange = new Vector4(_backgroundPanel.clipRange.x, -yPos + CURRENT_WINDOW_HEIGHT * tileHeight / 2,
                                          _backgroundPanel.clipRange.z, _backgroundPanel.clipRange.w);
		
		_orignalPosition	=	_gamePanel.transform.localPosition;
	}
	
	public bool IsViewWindowMoving()
	{
		return _viewWindowSlipping;
	}
}
