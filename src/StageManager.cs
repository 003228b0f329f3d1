/*
 * Holds the state of the stage being played and the player's saved progress for each stage. Static
 * members keep best scores, stars, lock flags and the highest stage reached in PlayerPrefs, and
 * every stage-indexed one range-checks the stage against 1..MAX_STAGE_NUM. The lazily created
 * singleton loads a stage's cell codes, mode and move limit from StageData, then pulls the stage
 * targets with GetStageParams and copies the board size and move limit into GameEngine. During
 * play, the query and setter methods read and rewrite cell codes, AddGatherType counts collected
 * items, and CheckVictory compares the board and the counters with the targets of the current
 * mode.
 */
using UnityEngine;

public class StageManager
{
	/// <summary>
	/// Bounds every stage-indexed record: stages outside 1..120 read as 0 or as locked, and writes
	/// to them are ignored.
	/// </summary>
	public const int MAX_STAGE_NUM = 120;
	/// <summary>
	/// StageData returns one of these values into _stageMode, and CheckVictory switches on it;
	/// combined modes are won only when every part is met.
	/// </summary>
	public const int STAGE_MODE_SCORE = 1;
	public const int STAGE_MODE_MUD_CLEAR = 2;
	public const int STAGE_MODE_GATHER = 3;
	public const int STAGE_MODE_DIAMOND = 4;
	public const int STAGE_MODE_MUSHROOM = 5;
	public const int STAGE_MODE_RESCUE = 6;
	public const int STAGE_MODE_MUD_MUSHROOM = 7;	
	public const int STAGE_MODE_GATHER_MUSHROOM = 8;
	public const int STAGE_MODE_MUD_SCORE = 9;	
	public const int STAGE_MODE_MUSHROOM_SCORE = 10;
	public const int STAGE_MODE_MUD_GATHER = 11;
	public const int STAGE_MODE_SCORE_GATHER = 12;
	public const int STAGE_MODE_MUD_SCORE_GATHER = 13;
	public const int STAGE_MODE_MUD_MUSHROOM_GATHER = 14;
	public const int CUBE_POWER_NONE = 0;
	/// <summary>
	/// The type AddGatherType treats as a collected diamond instead of matching it against the
	/// gather slots.
	/// </summary>
	public const int CUBE_POWER_DIAMOND = 100;
	
	/// <summary>
	/// Per-stage keys are this prefix plus the stage number, e.g. stage 12's best score is stored
	/// under "StarScoreRecord12"; the highest-stage key and the completion key have no suffix.
	/// </summary>
	const string HIGHEST_STAGE_RECORD_PREFIX = "HighestStageRecord";	
	const string LOCK_RECORD_PREFIX = "StageLockRecord";
	const string STAR_RECORD_PREFIX = "StarLockRecord";
	const string SCORE_RECORD_PREFIX = "StarScoreRecord";
	const string FIRST_60_STAGES_COMPLETE = "First80StagesComplete";
	
	static StageManager _instance;
	/// <summary>
	/// Board size of the loaded stage, also written into GameEngine; cell queries treat indices
	/// outside 0..row-1 or 0..colum-1 as no match, and setters ignore them.
	/// </summary>
	private int row;
	private int colum;
	private int _currentStage;
	
	/// <summary>
	/// Fixed 30 by 30 array filled by StageData.GetStageData through ref; only the top-left row by
	/// colum cells are read, so stage sizes must stay within 30.
	/// </summary>
	int[,] _stageData;
	int	wallNum;
	
	int _stageMode = STAGE_MODE_SCORE;
	int _stageMoves = 0;
	
	int _fullScore;
	int _targetScore;
	
	/// <summary>
	/// Items collected per gather slot, reset to zero by GetStageParams; the item type of each slot
	/// comes from GameEngine.GetGatherType.
	/// </summary>
	int _gatherNum1;
	int _gatherNum2;
	int _gatherNum3;	
	int _gatherTarget1;
	int _gatherTarget2;
	int _gatherTarget3;
	
	int _diamondNum;
	int _targetDiamondNum;
	
	int _mushroomNum;
	int _targetMushroomNum;
	
	/// <summary>
	/// Rescue progress, target and credit; GetStageParams resets the progress count and takes the
	/// target and credit from StageData.
	/// </summary>
	int _rescueNum;
	int _targetRescueNum;
	int _rescueCredit;
	
	public int RescueCredit
	{
		get
		{
			return _rescueCredit;
		}
	}

	public int RescueNum
	{
		get
		{
			return _rescueNum;
		}
		set
		{
			_rescueNum++;
		}
	}

	public int TargetRescueNum
	{
		get
		{
			return _targetRescueNum;
		}
	}

	/// <summary>
	/// Counted live from the board on every read, so it drops as cells with code 8 or 11 are
	/// changed, with no separate counter to keep in step.
	/// </summary>
	public int MushroomNum
	{
		get
		{
			int mushroomCount = 0;
			for(int i = 0; i < row; i++)
			{
				for(int j = 0; j < colum; j++)
				{
					if((_stageData[i, j] == StageData.BACKGROUND_MUSHROOM || _stageData[i, j] == StageData.BACKGROUND_WALL_TYPE2))
					{
						mushroomCount++;
					}
				}
			}
			return mushroomCount;
		}
	}

	public int TargetMushroomNum
	{
		get
		{
			return _targetMushroomNum;
		}
	}

	public int DiamondNum
	{
		get
		{
			return _diamondNum;
		}
	}

	public int TargetDiamondNum
	{
		get
		{
			return _targetDiamondNum;
		}
	}

	public int StageMode
	{
		get
		{
			return _stageMode;
		}
	}
	
	/// <summary>
	/// The setter clamps negative values, e.g. setting -3 stores 0.
	/// </summary>
	public int StageMoves
	{
		get
		{
			return _stageMoves;
		}
		set
		{
			_stageMoves = value;
			if(_stageMoves < 0)
			{
				_stageMoves = 0;
			}
		}
	}

	public int FullScore
	{
		get
		{
			return _fullScore;
		}
	}

	public int TargetScore
	{
		get
		{
			return _targetScore;
		}
	}

	/// <summary>
	/// Returns the stored best score, or 0 if the stage has no saved score or is out of range.
	/// </summary>
	public static int StageScore(int stage)
	{
		if(stage < 1 || stage > StageManager.MAX_STAGE_NUM)
		{
			return 0;
		}
		
		return PlayerPrefs.GetInt(SCORE_RECORD_PREFIX + stage.ToString(), 0);
	}
	
	/// <summary>
	/// Saves only a strictly higher score: with 5000 stored, 4800 or 5000 return without any write.
	/// The first ParseConnection call runs before the new score is written, and the second runs
	/// after it is saved.
	/// </summary>
	public static void SetStageScore(int stage, int score)
	{
		if(stage < 1 || stage > StageManager.MAX_STAGE_NUM)
		{
			return;
		}

		int storedScore = PlayerPrefs.GetInt(SCORE_RECORD_PREFIX + stage.ToString(), 0);
		if(storedScore >= score)
		{
			return;
		}
		
		ParseConnection.GetInstance().UpdateLocalScoreToServer();
		PlayerPrefs.SetInt(SCORE_RECORD_PREFIX + stage.ToString(), score);
		PlayerPrefs.Save();
		ParseConnection.GetInstance().UpdateMyScoresToLocal();
	}

	/// <summary>
	/// Reads are capped at StageManager.MAX_STAGE_NUM; writes only ever raise the stored value, never lower
	/// it.
	/// </summary>
	public static int HighestStage
	{
		get
		{
			// Clamps a stored value above the stage count, so callers can use the result as a
			// stage number.
			int stage = PlayerPrefs.GetInt(HIGHEST_STAGE_RECORD_PREFIX, 0);
			if(stage > StageManager.MAX_STAGE_NUM)
			{
				stage = StageManager.MAX_STAGE_NUM;
			}
			return stage;
		}
		set
		{
			int storedHighestStage = PlayerPrefs.GetInt(HIGHEST_STAGE_RECORD_PREFIX, 0);
			if(storedHighestStage < value)
			{
				PlayerPrefs.SetInt(HIGHEST_STAGE_RECORD_PREFIX, value);
				PlayerPrefs.Save();
			}
		}
	}
	
	/// <summary>
	/// A stage with no stored flag defaults to locked. Stage 1 is the exception: reading it unlocks
	/// it and stores that. Out-of-range stages count as locked.
	/// </summary>
	public static bool StageLocked(int stage)
	{
		if(stage < 1 || stage > StageManager.MAX_STAGE_NUM)
		{
			return true;
		}
		
		int isLocked = PlayerPrefs.GetInt(LOCK_RECORD_PREFIX + stage.ToString(), 1);
		if(1 == isLocked && stage == 1)
		{
			SetStageLocked(1, false);
			return false;
		}
		
		if(1 == isLocked)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// For stages above 1, this notifies FacebookLeaderboardPannel that the previous stage is
	/// finished whether the stage is locked or unlocked, e.g. SetStageLocked(5, false) reports
	/// stage 4.
	/// </summary>
	public static void SetStageLocked(int stage, bool locked)
	{
		if(stage < 1 || stage > StageManager.MAX_STAGE_NUM)
		{
			return;
		}

		if(stage > 1)
		{
			FacebookLeaderboardPannel.GetInstance().NotifyStageFinished(stage - 1);
		}
		
		PlayerPrefs.SetInt(LOCK_RECORD_PREFIX + stage.ToString(), locked ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static int StageStars(int stage)
	{
		if(stage < 1 || stage > StageManager.MAX_STAGE_NUM)
		{
			return 0;
		}
		
		return PlayerPrefs.GetInt(STAR_RECORD_PREFIX + stage.ToString(), 0);
	}
	
	/// <summary>
	/// Overwrites the stored stars unconditionally, unlike SetStageScore, which only raises the
	/// score.
	/// </summary>
	public static void SetStageStars(int stage, int star)
	{
		if(stage < 1 || stage > StageManager.MAX_STAGE_NUM)
		{
			return;
		}
		
		PlayerPrefs.SetInt(STAR_RECORD_PREFIX + stage.ToString(), star);
		PlayerPrefs.Save();
	}
	
	public bool IsFirst60StagesComplete()
	{
		// Any positive stored value counts as complete.
		int cpt = PlayerPrefs.GetInt(FIRST_60_STAGES_COMPLETE, 0);
		if(cpt > 0)
		{
			return true;
		}
		return false;
	}
	
	public void First60StagesComplete()
	{
		PlayerPrefs.SetInt(FIRST_60_STAGES_COMPLETE, 1);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Starts on stage 1 with an empty 30 by 30 board; the stage is not loaded until one of the
	/// load methods runs.
	/// </summary>
	private StageManager() 
	{ 
		_currentStage = 1;
		_stageData = new int[30, 30];
	}
	
	public static StageManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new StageManager();
		}
		
		return _instance;
	}
	
	/// <summary>
	/// Reloads the given stage without touching UserManager.Stage, unlike GotoStage.
	/// </summary>
	public void ReInitStageData(int stage)
	{
		_currentStage = stage;
		wallNum = StageData.GetInstance().GetStageData(_currentStage, ref _stageData, out _stageMode, out _stageMoves);

		// GetStageParams passes no stage number to StageData and checks _currentStage for its
		// overrides, so it runs after _currentStage is set and GetStageData has loaded the stage.
		GetStageParams();

		// The chained assignment keeps the local board size and GameEngine's copy equal; the
		// bounds checks in this class depend on the local copy.
		row = GameEngine.GetInstance().row = StageData.GetInstance().GetStageRow();
		colum = GameEngine.GetInstance().colum = StageData.GetInstance().GetStageColum();
		GameEngine.GetInstance().timeLimit = StageMoves;		
	}

	public void GotoStage(int stage)
	{
		_currentStage = stage;
		// Unlike ReInitStageData, this also stores the stage in UserManager, whose setter rewrites
		// the user record.
		UserManager.GetInstance().Stage = _currentStage;

		wallNum = StageData.GetInstance().GetStageData(_currentStage, ref _stageData, out _stageMode, out _stageMoves);
		
		GetStageParams();
		
		row = GameEngine.GetInstance().row = StageData.GetInstance().GetStageRow();
		colum = GameEngine.GetInstance().colum = StageData.GetInstance().GetStageColum();
		GameEngine.GetInstance().timeLimit = StageMoves;
	}
	
	public void GotoNextStage()
	{
		// The next stage is the current number plus one, e.g. 7 becomes 8; it is stored in
		// UserManager before the stage is loaded.
		_currentStage++;
		UserManager.GetInstance().Stage = _currentStage;

		wallNum = StageData.GetInstance().GetStageData(_currentStage, ref _stageData, out _stageMode, out _stageMoves);

		GetStageParams();

		row = GameEngine.GetInstance().row = StageData.GetInstance().GetStageRow();
		colum = GameEngine.GetInstance().colum = StageData.GetInstance().GetStageColum();
		GameEngine.GetInstance().timeLimit = StageMoves;
	}
	
	public int GetToppestRow()
	{
		return StageData.GetInstance().GetToppestRow();
	}
	
	/// <summary>
	/// Reads the targets for the stage just loaded and clears the per-play counters. Stages 1 to 3
	/// replace StageData's scores with fixed values, e.g. stage 2 gets 24000 as both target and
	/// full score. The mushroom count is not reset here because MushroomNum counts the board
	/// itself.
	/// </summary>
	public void GetStageParams()
	{
		StageData.GetInstance().GetStageTargetScore(out _targetScore, out _fullScore);
		
		if(_currentStage == 1)
		{
			_targetScore = _fullScore = 18000;
		}

		if(_currentStage == 2)
		{
			_targetScore = _fullScore = 24000;
		}
				
		if(_currentStage == 3)
		{
			_targetScore = _fullScore = 30000;
		}
		
		_gatherNum1 = 0;
		_gatherNum2 = 0;
		_gatherNum3 = 0;
		StageData.GetInstance().GetStageGatherTarget(out _gatherTarget1, out _gatherTarget2, out _gatherTarget3);
		
		_targetMushroomNum = StageData.GetInstance().GetMushroomTarget();
		
		_diamondNum = 0;
		_targetDiamondNum = StageData.GetInstance().GetDiamondTarget();
		
		_rescueNum = 0;
		_targetRescueNum = StageData.GetInstance().GetRescueTarget(out _rescueCredit);
	}
	
	public int WallBlockNum
	{
		get
		{
			return 0;
		}
	}

	public int CurrentStage
	{
		get 
		{
			return _currentStage;
		}
	}

	/// <summary>
	/// Also true for the mushroom code and the type-2 wall code, so those cells block like walls.
	/// </summary>
	public bool BackgroundBlockWall(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_WALL || _stageData[x, y] == StageData.BACKGROUND_MUSHROOM || _stageData[x, y] == StageData.BACKGROUND_WALL_TYPE2);
	}
	
	public bool BackgroundBlockMushroom(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_MUSHROOM);
	}

	/// <summary>
	/// Writes the mushroom code, so the cell then counts toward MushroomNum and blocks a win in the
	/// mushroom modes.
	/// </summary>
	public void SetBackgroundWall1(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return;
		}

		if(y < 0 || y >= colum)
		{
			return;
		}
		
		_stageData[x, y] = StageData.BACKGROUND_MUSHROOM;
	}

	public bool BackgroundBlockWall2(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_WALL_TYPE2);
	}
	
	public bool BackgroundBlockGold(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_GOLD);
	}

	public bool BackgroundBlockBLANK_W(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_W_BLANK);
	}
	
	/// <summary>
	/// Diamonds are handled first and return early; in that path the banner is refreshed before the
	/// victory check, while other types refresh it after. A type that matches more than one slot
	/// increments each of them.
	/// </summary>
	public void AddGatherType(int type)
	{
		if(type == CUBE_POWER_DIAMOND)
		{
			Debug.Log("StageManager   gather a diamond!!!!");
			_diamondNum++;
			
			// The engine's on-board diamond count goes down as the collected count goes up.
			GameEngine.GetInstance().CurrentDiamondNum --;
			GameTopBannerView.GetInstance().UpdateTargetObj();
			
			if(CheckVictory())
			{
				GameEngine.GetInstance().GameVictoryPending();
			}
			return;
		}
		
		if(type == GameEngine.GetInstance().GetGatherType(1))
		{
			_gatherNum1++;
		}
		
		if(type == GameEngine.GetInstance().GetGatherType(2))
		{
			_gatherNum2++;
		}

		if(type == GameEngine.GetInstance().GetGatherType(3))
		{
			_gatherNum3++;
		}
		
		if(CheckVictory())
		{
			GameEngine.GetInstance().GameVictoryPending();
		}
		
		GameTopBannerView.GetInstance().UpdateTargetObj();
	}
	
	/// <summary>
	/// Slots are 1 to 3; any other slot gives 0. GetGatherNum follows the same numbering.
	/// </summary>
	public int GetGatherTarget(int slot)
	{
		if(slot == 1)
		{
			return _gatherTarget1;
		}
		
		if(slot == 2)
		{
			return _gatherTarget2;
		}

		if(slot == 3)
		{
			return _gatherTarget3;
		}

		return 0;
	}
	
	public int GetGatherNum(int slot)
	{
		if(slot == 1)
		{
			return _gatherNum1;
		}
		
		if(slot == 2)
		{
			return _gatherNum2;
		}

		if(slot == 3)
		{
			return _gatherNum3;
		}

		return 0;
	}
	
	public int GetTargetMud()
	{
		return StageData.GetInstance().GetStageTargetMud();
	}
	
	/// <summary>
	/// Counted from the board on each call, so it follows the mud cells as they are rewritten.
	/// </summary>
	public int GetMudNum()
	{
		int mudNum = 0;
		
		for(int i = 0; i < row; i++)
		{
			for(int j = 0; j < colum; j++)
			{
				if(_stageData[i, j] == StageData.BACKGROUND_MUD)
				{
					mudNum ++;
				}
			}
		}
		
		return mudNum;
	}
	
	public bool BackgroundMud(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_MUD);
	}
		
	public bool BackgroundBlockGold_H(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_GOLD_H);
	}

	public void SetBackgroundGold(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return;
		}

		if(y < 0 || y >= colum)
		{
			return;
		}
		
		_stageData[x, y] = StageData.BACKGROUND_GOLD;
	}
	
	public void SetBackgroundGoldH(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return;
		}

		if(y < 0 || y >= colum)
		{
			return;
		}
		
		_stageData[x, y] = StageData.BACKGROUND_GOLD_H;
	}

	public bool CheckLose()
	{
		if(GameEngine.GetInstance().Splashing)
		{
			return false;
		}
		
		if(!GameEngine.GetInstance().GameTimePlaying())
		{
			return false;
		}
		
		if(_currentStage < 3)
		{
			return false;
		}
		
		return false;
	}

	/// <summary>
	/// Returns false while the engine is splashing, and in every mode while the rescue count is
	/// below its target; a rescue target of 0 lets every mode through. Gather conditions need each
	/// of the three slots to reach its target, and a slot with target 0 is met at once: targets 10,
	/// 5, 0 with counts 10, 4, 3 give false because slot 2 is one short. An unlisted mode gives
	/// false.
	/// </summary>
	public bool CheckVictory()
	{
		if(GameEngine.GetInstance().Splashing)
		{
			return false;
		}		
		
		if(_rescueNum < _targetRescueNum)
		{
			return false;
		}
		
		// In the mud, mushroom and combined modes, a single cell with code 7, 8 or 11 still on
		// the board blocks victory.
		switch(_stageMode)
		{
			case STAGE_MODE_SCORE:
			{
				// Score modes compare GameView's live score with the target, and a score equal to
				// the target is enough.
				if(GameView.GetInstance().Score >= _targetScore)
				{
					return true;
				}
			}
			break;
			
			case STAGE_MODE_MUD_CLEAR:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUD)
						{
							return false;
						}
					}
				}
				return true;
			}
			
			case STAGE_MODE_GATHER:
			{
				if(_gatherNum1 >= _gatherTarget1 && _gatherNum2 >= _gatherTarget2 & _gatherNum3 >= _gatherTarget3)
				{
					return true;
				}
			}
			break;
			
			case STAGE_MODE_MUSHROOM:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUSHROOM || _stageData[i, j] == StageData.BACKGROUND_WALL_TYPE2)
						{
							return false;
						}
					}
				}
				return true;
			}
			
			case STAGE_MODE_MUD_MUSHROOM_GATHER:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUD)
						{
							return false;
						}
					}
				}
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUSHROOM || _stageData[i, j] == StageData.BACKGROUND_WALL_TYPE2)
						{
							return false;
						}
					}
				}
				
				if(_gatherNum1 >= _gatherTarget1 && _gatherNum2 >= _gatherTarget2 & _gatherNum3 >= _gatherTarget3)
				{
					return true;
				}
				
				return false;
			}
			
			case STAGE_MODE_MUD_SCORE_GATHER:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUD)
						{
							return false;
						}
					}
				}
				if(GameView.GetInstance().Score < _targetScore)
				{
					return false;
				}
				if(_gatherNum1 >= _gatherTarget1 && _gatherNum2 >= _gatherTarget2 & _gatherNum3 >= _gatherTarget3)
				{
					return true;
				}
				
				return false;
			}
			
			case STAGE_MODE_SCORE_GATHER:
			{
				if(GameView.GetInstance().Score < _targetScore)
				{
					return false;
				}
				if(_gatherNum1 >= _gatherTarget1 && _gatherNum2 >= _gatherTarget2 & _gatherNum3 >= _gatherTarget3)
				{
					return true;
				}
				
				return false;
			}
			
			case STAGE_MODE_MUD_GATHER:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUD)
						{
							return false;
						}
					}
				}
				if(_gatherNum1 >= _gatherTarget1 && _gatherNum2 >= _gatherTarget2 & _gatherNum3 >= _gatherTarget3)
				{
					return true;
				}
				return false;
			}
			
			case STAGE_MODE_MUSHROOM_SCORE:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUSHROOM || _stageData[i, j] == StageData.BACKGROUND_WALL_TYPE2)
						{
							return false;
						}
					}
				}
				if(GameView.GetInstance().Score >= _targetScore)
				{
					return true;
				}
				return false;
			}
			
			case STAGE_MODE_MUD_SCORE:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUD)
						{
							return false;
						}
					}
				}
				if(GameView.GetInstance().Score >= _targetScore)
				{
					return true;
				}
				return false;
			}
			
			case STAGE_MODE_GATHER_MUSHROOM:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUSHROOM || _stageData[i, j] == StageData.BACKGROUND_WALL_TYPE2)
						{
							return false;
						}
					}
				}
				if(_gatherNum1 >= _gatherTarget1 && _gatherNum2 >= _gatherTarget2 & _gatherNum3 >= _gatherTarget3)
				{
					return true;
				}
				return false;
			}
			
			case STAGE_MODE_MUD_MUSHROOM:
			{
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUD)
						{
							return false;
						}
					}
				}
				for(int i = 0; i < row; i++)
				{
					for(int j = 0; j < colum; j++)
					{
						if(_stageData[i, j] == StageData.BACKGROUND_MUSHROOM || _stageData[i, j] == StageData.BACKGROUND_WALL_TYPE2)
						{
							return false;
						}
					}
				}
				
				return true;
			}
			
			case STAGE_MODE_RESCUE:
			{
				if(_rescueNum >= _targetRescueNum)
				{
					return true;
				}
			}
			break;
			
			case STAGE_MODE_DIAMOND:
			{
				if(_diamondNum >= _targetDiamondNum)
				{
					return true;
				}
			}
			break;
			
			default:
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Writes the chain code; SetBackgroundChain2 writes the double-chain code, and
	/// BackgroundBlockChain and BackgroundBlockDChain test for these codes.
	/// </summary>
	public void SetBackgroundChain1(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return;
		}

		if(y < 0 || y >= colum)
		{
			return;
		}
		
		_stageData[x, y] = StageData.BACKGROUND_CHAIN;
	}

	public void SetBackgroundChain2(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return;
		}

		if(y < 0 || y >= colum)
		{
			return;
		}
		
		_stageData[x, y] = StageData.BACKGROUND_DCHAIN;
	}

	public void SetBackgroundBlank(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return;
		}

		if(y < 0 || y >= colum)
		{
			return;
		}
		
		_stageData[x, y] = StageData.BACKGROUND_BLANK;
	}

	public bool BackgroundBlockBlank(int x, int y)
	{
		if (x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		// Trapped-fruit blanks and no-fruit blanks also count as blank; the next two methods tell
		// those two cases apart.
		return (_stageData[x, y] == StageData.BACKGROUND_BLANK || _stageData[x, y] == StageData.BACKGROUND_BLANK_NO_FRUIT || (_stageData[x, y] == StageData.BACKGROUND_BLANK_TRAPPED_FRUIT));
	}
	
	public bool BackgroundBlockBlankTrappedFruit(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return ((_stageData[x, y] == StageData.BACKGROUND_BLANK_TRAPPED_FRUIT));
	}

	public bool BackgroundBlockBlankNoFruit(int x, int y)
	{
		if (x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_BLANK_NO_FRUIT);
	}
	
	public bool BackgroundBlockChain(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_CHAIN);
	}
	
	public bool BackgroundBlockDChain(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_DCHAIN);
	}

	/// <summary>
	/// The triple-chain code is only tested here, because no setter in this class writes it.
	/// </summary>
	public bool BackgroundBlockTChain(int x, int y)
	{
		if(x < 0 || x >= row)
		{
			return false;
		}

		if(y < 0 || y >= colum)
		{
			return false;
		}
		
		return (_stageData[x, y] == StageData.BACKGROUND_TCHAIN);
	}
}
