public partial class StageData
{
	/// <summary>
	/// Creates the shared StageData on the first call and returns that same instance on every later
	/// call, so all callers read and change one `_data` selection.
	/// </summary>
	public static StageData GetInstance()
	{
		if (_instance == null)
		{
			_instance = new StageData();
		}
		return _instance;
	}

	/// <summary>
	/// Selects the layout array for stage numbers 1 to 232 and stores it in `_data`. Every other
	/// query in this class reads `_data`, so this method must run first. Each array holds the
	/// playfield grid, followed by one extra last row of stage settings. The grid cells are copied
	/// into `targetData`, which must already be at least as large as the grid. The method returns
	/// the number of cells holding `BACKGROUND_WALL`, `BACKGROUND_MUSHROOM` or
	/// `BACKGROUND_WALL_TYPE2`. The out parameters take the mode and move count from the settings
	/// row.
	/// </summary>
	public int GetStageData(int stage, ref int[,] targetData, out int stageMode, out int moves)
	{
		// Clearing `_data` first means a stage number with no case leaves it null, instead of
		// keeping the previous stage's array. The null check below depends on that.
		this._data = null;
		int wallCount = 0;
		// Only the values 1 through 232 have a case. Zero, negative or larger numbers fall through
		// with `_data` still null.
		switch (stage)
		{
		case 1:
			this._data = this.stage1Data;
			break;
		case 2:
			this._data = this.stage2Data;
			break;
		case 3:
			this._data = this.stage3Data;
			break;
		case 4:
			this._data = this.stage4Data;
			break;
		case 5:
			this._data = this.stage5Data;
			break;
		case 6:
			this._data = this.stage6Data;
			break;
		case 7:
			this._data = this.stage7Data;
			break;
		case 8:
			this._data = this.stage8Data;
			break;
		case 9:
			this._data = this.stage9Data;
			break;
		case 10:
			this._data = this.stage10Data;
			break;
		case 11:
			this._data = this.stage11Data;
			break;
		case 12:
			this._data = this.stage12Data;
			break;
		case 13:
			this._data = this.stage13Data;
			break;
		case 14:
			this._data = this.stage14Data;
			break;
		case 15:
			this._data = this.stage15Data;
			break;
		case 16:
			this._data = this.stage16Data;
			break;
		case 17:
			this._data = this.stage17Data;
			break;
		case 18:
			this._data = this.stage18Data;
			break;
		case 19:
			this._data = this.stage19Data;
			break;
		case 20:
			this._data = this.stage20Data;
			break;
		case 21:
			this._data = this.stage21Data;
			break;
		case 22:
			this._data = this.stage22Data;
			break;
		case 23:
			this._data = this.stage23Data;
			break;
		case 24:
			this._data = this.stage24Data;
			break;
		case 25:
			this._data = this.stage25Data;
			break;
		case 26:
			this._data = this.stage26Data;
			break;
		case 27:
			this._data = this.stage27Data;
			break;
		case 28:
			this._data = this.stage28Data;
			break;
		case 29:
			this._data = this.stage29Data;
			break;
		case 30:
			this._data = this.stage30Data;
			break;
		case 31:
			this._data = this.stage31Data;
			break;
		case 32:
			this._data = this.stage32Data;
			break;
		case 33:
			this._data = this.stage33Data;
			break;
		case 34:
			this._data = this.stage34Data;
			break;
		case 35:
			this._data = this.stage35Data;
			break;
		case 36:
			this._data = this.stage36Data;
			break;
		case 37:
			this._data = this.stage37Data;
			break;
		case 38:
			this._data = this.stage38Data;
			break;
		case 39:
			this._data = this.stage39Data;
			break;
		case 40:
			this._data = this.stage40Data;
			break;
		case 41:
			this._data = this.stage41Data;
			break;
		case 42:
			this._data = this.stage42Data;
			break;
		case 43:
			this._data = this.stage43Data;
			break;
		case 44:
			this._data = this.stage44Data;
			break;
		case 45:
			this._data = this.stage45Data;
			break;
		case 46:
			this._data = this.stage46Data;
			break;
		case 47:
			this._data = this.stage47Data;
			break;
		case 48:
			this._data = this.stage48Data;
			break;
		case 49:
			this._data = this.stage49Data;
			break;
		case 50:
			this._data = this.stage50Data;
			break;
		case 51:
			this._data = this.stage51Data;
			break;
		case 52:
			this._data = this.stage52Data;
			break;
		case 53:
			this._data = this.stage53Data;
			break;
		case 54:
			this._data = this.stage54Data;
			break;
		case 55:
			this._data = this.stage55Data;
			break;
		case 56:
			this._data = this.stage56Data;
			break;
		case 57:
			this._data = this.stage57Data;
			break;
		case 58:
			this._data = this.stage58Data;
			break;
		case 59:
			this._data = this.stage59Data;
			break;
		case 60:
			this._data = this.stage60Data;
			break;
		case 61:
			this._data = this.stage61Data;
			break;
		case 62:
			this._data = this.stage62Data;
			break;
		case 63:
			this._data = this.stage63Data;
			break;
		case 64:
			this._data = this.stage64Data;
			break;
		case 65:
			this._data = this.stage65Data;
			break;
		case 66:
			this._data = this.stage66Data;
			break;
		case 67:
			this._data = this.stage67Data;
			break;
		case 68:
			this._data = this.stage68Data;
			break;
		case 69:
			this._data = this.stage69Data;
			break;
		case 70:
			this._data = this.stage70Data;
			break;
		case 71:
			this._data = this.stage71Data;
			break;
		case 72:
			this._data = this.stage72Data;
			break;
		case 73:
			this._data = this.stage73Data;
			break;
		case 74:
			this._data = this.stage74Data;
			break;
		case 75:
			this._data = this.stage75Data;
			break;
		case 76:
			this._data = this.stage76Data;
			break;
		case 77:
			this._data = this.stage77Data;
			break;
		case 78:
			this._data = this.stage78Data;
			break;
		case 79:
			this._data = this.stage79Data;
			break;
		case 80:
			this._data = this.stage80Data;
			break;
		case 81:
			this._data = this.stage81Data;
			break;
		case 82:
			this._data = this.stage82Data;
			break;
		case 83:
			this._data = this.stage83Data;
			break;
		case 84:
			this._data = this.stage84Data;
			break;
		case 85:
			this._data = this.stage85Data;
			break;
		case 86:
			this._data = this.stage86Data;
			break;
		case 87:
			this._data = this.stage87Data;
			break;
		case 88:
			this._data = this.stage88Data;
			break;
		case 89:
			this._data = this.stage89Data;
			break;
		case 90:
			this._data = this.stage90Data;
			break;
		case 91:
			this._data = this.stage91Data;
			break;
		case 92:
			this._data = this.stage92Data;
			break;
		case 93:
			this._data = this.stage93Data;
			break;
		case 94:
			this._data = this.stage94Data;
			break;
		case 95:
			this._data = this.stage95Data;
			break;
		case 96:
			this._data = this.stage96Data;
			break;
		case 97:
			this._data = this.stage97Data;
			break;
		case 98:
			this._data = this.stage98Data;
			break;
		case 99:
			this._data = this.stage99Data;
			break;
		case 100:
			this._data = this.stage100Data;
			break;
		case 101:
			this._data = this.stage101Data;
			break;
		case 102:
			this._data = this.stage102Data;
			break;
		case 103:
			this._data = this.stage103Data;
			break;
		case 104:
			this._data = this.stage104Data;
			break;
		case 105:
			this._data = this.stage105Data;
			break;
		case 106:
			this._data = this.stage106Data;
			break;
		case 107:
			this._data = this.stage107Data;
			break;
		case 108:
			this._data = this.stage108Data;
			break;
		case 109:
			this._data = this.stage109Data;
			break;
		case 110:
			this._data = this.stage110Data;
			break;
		case 111:
			this._data = this.stage111Data;
			break;
		case 112:
			this._data = this.stage112Data;
			break;
		case 113:
			this._data = this.stage113Data;
			break;
		case 114:
			this._data = this.stage114Data;
			break;
		case 115:
			this._data = this.stage115Data;
			break;
		case 116:
			this._data = this.stage116Data;
			break;
		case 117:
			this._data = this.stage117Data;
			break;
		case 118:
			this._data = this.stage118Data;
			break;
		case 119:
			this._data = this.stage119Data;
			break;
		case 120:
			this._data = this.stage120Data;
			break;
		case 121:
			this._data = this.stage121Data;
			break;
		case 122:
			this._data = this.stage122Data;
			break;
		case 123:
			this._data = this.stage123Data;
			break;
		case 124:
			this._data = this.stage124Data;
			break;
		case 125:
			this._data = this.stage125Data;
			break;
		case 126:
			this._data = this.stage126Data;
			break;
		case 127:
			this._data = this.stage127Data;
			break;
		case 128:
			this._data = this.stage128Data;
			break;
		case 129:
			this._data = this.stage129Data;
			break;
		case 130:
			this._data = this.stage130Data;
			break;
		case 131:
			this._data = this.stage131Data;
			break;
		case 132:
			this._data = this.stage132Data;
			break;
		case 133:
			this._data = this.stage133Data;
			break;
		case 134:
			this._data = this.stage134Data;
			break;
		case 135:
			this._data = this.stage135Data;
			break;
		case 136:
			this._data = this.stage136Data;
			break;
		case 137:
			this._data = this.stage137Data;
			break;
		case 138:
			this._data = this.stage138Data;
			break;
		case 139:
			this._data = this.stage139Data;
			break;
		case 140:
			this._data = this.stage140Data;
			break;
		case 141:
			this._data = this.stage141Data;
			break;
		case 142:
			this._data = this.stage142Data;
			break;
		case 143:
			this._data = this.stage143Data;
			break;
		case 144:
			this._data = this.stage144Data;
			break;
		case 145:
			this._data = this.stage145Data;
			break;
		case 146:
			this._data = this.stage146Data;
			break;
		case 147:
			this._data = this.stage147Data;
			break;
		case 148:
			this._data = this.stage148Data;
			break;
		case 149:
			this._data = this.stage149Data;
			break;
		case 150:
			this._data = this.stage150Data;
			break;
		case 151:
			this._data = this.stage151Data;
			break;
		case 152:
			this._data = this.stage152Data;
			break;
		case 153:
			this._data = this.stage153Data;
			break;
		case 154:
			this._data = this.stage154Data;
			break;
		case 155:
			this._data = this.stage155Data;
			break;
		case 156:
			this._data = this.stage156Data;
			break;
		case 157:
			this._data = this.stage157Data;
			break;
		case 158:
			this._data = this.stage158Data;
			break;
		case 159:
			this._data = this.stage159Data;
			break;
		case 160:
			this._data = this.stage160Data;
			break;
		case 161:
			this._data = this.stage161Data;
			break;
		case 162:
			this._data = this.stage162Data;
			break;
		case 163:
			this._data = this.stage163Data;
			break;
		case 164:
			this._data = this.stage164Data;
			break;
		case 165:
			this._data = this.stage165Data;
			break;
		case 166:
			this._data = this.stage166Data;
			break;
		case 167:
			this._data = this.stage167Data;
			break;
		case 168:
			this._data = this.stage168Data;
			break;
		case 169:
			this._data = this.stage169Data;
			break;
		case 170:
			this._data = this.stage170Data;
			break;
		case 171:
			this._data = this.stage171Data;
			break;
		case 172:
			this._data = this.stage172Data;
			break;
		case 173:
			this._data = this.stage173Data;
			break;
		case 174:
			this._data = this.stage174Data;
			break;
		case 175:
			this._data = this.stage175Data;
			break;
		case 176:
			this._data = this.stage176Data;
			break;
		case 177:
			this._data = this.stage177Data;
			break;
		case 178:
			this._data = this.stage178Data;
			break;
		case 179:
			this._data = this.stage179Data;
			break;
		case 180:
			this._data = this.stage180Data;
			break;
		case 181:
			this._data = this.stage181Data;
			break;
		case 182:
			this._data = this.stage182Data;
			break;
		case 183:
			this._data = this.stage183Data;
			break;
		case 184:
			this._data = this.stage184Data;
			break;
		case 185:
			this._data = this.stage185Data;
			break;
		case 186:
			this._data = this.stage186Data;
			break;
		case 187:
			this._data = this.stage187Data;
			break;
		case 188:
			this._data = this.stage188Data;
			break;
		case 189:
			this._data = this.stage189Data;
			break;
		case 190:
			this._data = this.stage190Data;
			break;
		case 191:
			this._data = this.stage191Data;
			break;
		case 192:
			this._data = this.stage192Data;
			break;
		case 193:
			this._data = this.stage193Data;
			break;
		case 194:
			this._data = this.stage194Data;
			break;
		case 195:
			this._data = this.stage195Data;
			break;
		case 196:
			this._data = this.stage196Data;
			break;
		case 197:
			this._data = this.stage197Data;
			break;
		case 198:
			this._data = this.stage198Data;
			break;
		case 199:
			this._data = this.stage199Data;
			break;
		case 200:
			this._data = this.stage200Data;
			break;
		case 201:
			this._data = this.stage201Data;
			break;
		case 202:
			this._data = this.stage202Data;
			break;
		case 203:
			this._data = this.stage203Data;
			break;
		case 204:
			this._data = this.stage204Data;
			break;
		case 205:
			this._data = this.stage205Data;
			break;
		case 206:
			this._data = this.stage206Data;
			break;
		case 207:
			this._data = this.stage207Data;
			break;
		case 208:
			this._data = this.stage208Data;
			break;
		case 209:
			this._data = this.stage209Data;
			break;
		case 210:
			this._data = this.stage210Data;
			break;
		case 211:
			this._data = this.stage211Data;
			break;
		case 212:
			this._data = this.stage212Data;
			break;
		case 213:
			this._data = this.stage213Data;
			break;
		case 214:
			this._data = this.stage214Data;
			break;
		case 215:
			this._data = this.stage215Data;
			break;
		case 216:
			this._data = this.stage216Data;
			break;
		case 217:
			this._data = this.stage217Data;
			break;
		case 218:
			this._data = this.stage218Data;
			break;
		case 219:
			this._data = this.stage219Data;
			break;
		case 220:
			this._data = this.stage220Data;
			break;
		case 221:
			this._data = this.stage221Data;
			break;
		case 222:
			this._data = this.stage222Data;
			break;
		case 223:
			this._data = this.stage223Data;
			break;
		case 224:
			this._data = this.stage224Data;
			break;
		case 225:
			this._data = this.stage225Data;
			break;
		case 226:
			this._data = this.stage226Data;
			break;
		case 227:
			this._data = this.stage227Data;
			break;
		case 228:
			this._data = this.stage228Data;
			break;
		case 229:
			this._data = this.stage229Data;
			break;
		case 230:
			this._data = this.stage230Data;
			break;
		case 231:
			this._data = this.stage231Data;
			break;
		case 232:
			this._data = this.stage232Data;
			break;
		}
		// For an unknown stage, both outs and the return value are 0. `_data` stays null, so
		// `GetStageRow` and `GetStageColum` report 0 until a valid stage is loaded.
		if (this._data == null)
		{
			stageMode = 0;
			moves = 0;
			return 0;
		}
		// `GetStageRow` is the array height minus one, so this loop stops before the settings row.
		// For example, a 12 by 9 array copies rows 0 to 10 and all 9 columns, leaving row 11 for
		// settings.
		for (int i = 0; i < this.GetStageRow(); i++)
		{
			for (int j = 0; j < this.GetStageColum(); j++)
			{
				// Only values are copied into the caller's existing array. The array reference
				// itself is not replaced, and the stage arrays are not changed through
				// `targetData`.
				targetData[i, j] = this._data[i, j];
				if (this._data[i, j] == BACKGROUND_WALL || this._data[i, j] == BACKGROUND_MUSHROOM || this._data[i, j] == BACKGROUND_WALL_TYPE2)
				{
					wallCount++;
				}
			}
		}
		// Index `GetStageRow()` is the last row of the array, which holds the settings. Column 0
		// is the stage mode and column 1 is the move limit.
		stageMode = this._data[this.GetStageRow(), 0];
		moves = this._data[this.GetStageRow(), 1];
		return wallCount;
	}

	/// <summary>
	/// Returns column 5 of the settings row. `GetStageGatherTarget` reports the same slot as its
	/// second target. It reads `_data` with no null check, so a stage must be loaded first.
	/// </summary>
	public int GetToppestRow()
	{
		return this._data[this.GetStageRow(), 5];
	}

	/// <summary>
	/// The return value is the number of grid cells equal to `BACKGROUND_BLANK_TRAPPED_FRUIT` in
	/// the loaded stage. `rescueCredit` depends on `StageManager`'s `CurrentStage`, not on the
	/// stage number last passed to `GetStageData`, so the two must match for the pair to describe
	/// one stage.
	/// </summary>
	public int GetRescueTarget(out int rescueCredit)
	{
		// The stage ranges are inclusive. Stages up to 10, including zero or negative values, give
		// 12. Stages 11 to 50 give 16; for example, stage 30 gives 16. Anything from 51 upward
		// gives 18.
		if (StageManager.GetInstance().CurrentStage <= 10)
		{
			rescueCredit = 12;
		}
		else if (StageManager.GetInstance().CurrentStage <= 50)
		{
			rescueCredit = 16;
		}
		else
		{
			rescueCredit = 18;
		}
		int trappedFruitCount = 0;
		// Like the other counting loops, this covers only the grid rows, so a settings value that
		// happens to equal the trapped fruit constant is not counted.
		for (int i = 0; i < this.GetStageRow(); i++)
		{
			for (int j = 0; j < this.GetStageColum(); j++)
			{
				if (this._data[i, j] == BACKGROUND_BLANK_TRAPPED_FRUIT)
				{
					trappedFruitCount++;
				}
			}
		}
		return trappedFruitCount;
	}

	/// <summary>
	/// Reads the same settings slot that `GetStageData` returns through `moves`. It needs a loaded
	/// stage, because `_data` is indexed without a null check.
	/// </summary>
	public int GetStageMoves()
	{
		return this._data[this.GetStageRow(), 1];
	}

	/// <summary>
	/// Counts a subset of what `GetStageData` counts: it leaves out plain `BACKGROUND_WALL` cells
	/// and keeps the other two kinds. A stage with 3 walls, 2 mushrooms and 1 type 2 wall gives 6
	/// there and 3 here.
	/// </summary>
	public int GetMushroomTarget()
	{
		// The count covers cells holding 8 or 11. These cells also add to the count returned by
		// GetStageData.
		int mushroomCount = 0;
		for (int i = 0; i < this.GetStageRow(); i++)
		{
			for (int j = 0; j < this.GetStageColum(); j++)
			{
				if (this._data[i, j] == BACKGROUND_MUSHROOM || this._data[i, j] == BACKGROUND_WALL_TYPE2)
				{
					mushroomCount++;
				}
			}
		}
		return mushroomCount;
	}

	/// <summary>
	/// Column 4 of the settings row is also returned as `gatherTarget1` by `GetStageGatherTarget`.
	/// The meaning of that slot depends on the stage mode.
	/// </summary>
	public int GetDiamondTarget()
	{
		return this._data[this.GetStageRow(), 4];
	}

	/// <summary>
	/// Results arrive only through the three outs, read from settings columns 4, 5 and 6, and the
	/// return value is always 0. The settings row, and therefore every row, must have at least 7
	/// columns.
	/// </summary>
	public int GetStageGatherTarget(out int gatherTarget1, out int gatherTarget2, out int gatherTarget3)
	{
		gatherTarget1 = this._data[this.GetStageRow(), 4];
		gatherTarget2 = this._data[this.GetStageRow(), 5];
		gatherTarget3 = this._data[this.GetStageRow(), 6];
		return 0;
	}

	/// <summary>
	/// For the five score-based modes listed, the target and full score come from settings columns
	/// 2 and 3. For any other mode both are derived from the move limit; for example, 20 moves
	/// gives 20 × 900 = 18000 for both. The return value equals `targetScore`.
	/// </summary>
	public int GetStageTargetScore(out int targetScore, out int stageFullScore)
	{
		// The mode is read from settings column 0, the same value `GetStageData` returned as
		// `stageMode`. A mode not named here takes the moves-based branch.
		if (this._data[this.GetStageRow(), 0] == StageManager.STAGE_MODE_SCORE || this._data[this.GetStageRow(), 0] == StageManager.STAGE_MODE_MUD_SCORE_GATHER || this._data[this.GetStageRow(), 0] == StageManager.STAGE_MODE_MUSHROOM_SCORE || this._data[this.GetStageRow(), 0] == StageManager.STAGE_MODE_MUD_SCORE || this._data[this.GetStageRow(), 0] == StageManager.STAGE_MODE_SCORE_GATHER)
		{
			targetScore = this._data[this.GetStageRow(), 2];
			stageFullScore = this._data[this.GetStageRow(), 3];
		}
		else
		{
			targetScore = this._data[this.GetStageRow(), 1] * 900;
			stageFullScore = targetScore;
		}
		return targetScore;
	}

	/// <summary>
	/// Counts grid cells equal to `BACKGROUND_MUD` in the loaded stage, excluding the settings row.
	/// This method has no null check, so a stage must be loaded.
	/// </summary>
	public int GetStageTargetMud()
	{
		int mudCount = 0;
		for (int i = 0; i < this.GetStageRow(); i++)
		{
			for (int j = 0; j < this.GetStageColum(); j++)
			{
				if (this._data[i, j] == BACKGROUND_MUD)
				{
					mudCount++;
				}
			}
		}
		return mudCount;
	}

	/// <summary>
	/// Counts the same three cell kinds as `GetStageData`, but over a fixed region of rows 0 to 10
	/// and columns 0 to 8, not the array's own size. The two counts agree only when the grid is
	/// exactly 11 by 9, meaning a 12 by 9 array including its settings row. A grid smaller than
	/// that region fails with an index error, and cells outside it are ignored.
	/// </summary>
	public int GetStageWallNum()
	{
		int wallCount = 0;
		// Unlike most queries here, this one returns 0 when no stage is loaded instead of indexing
		// a null array.
		if (this._data == null)
		{
			return 0;
		}
		for (int i = 0; i < 11; i++)
		{
			for (int j = 0; j < 9; j++)
			{
				if (this._data[i, j] == BACKGROUND_WALL || this._data[i, j] == BACKGROUND_MUSHROOM || this._data[i, j] == BACKGROUND_WALL_TYPE2)
				{
					wallCount++;
				}
			}
		}
		return wallCount;
	}

	/// <summary>
	/// The height minus one excludes the settings row, so this is the number of playable grid rows;
	/// a 12 by 9 array gives 11. The result is 0 when no stage is loaded.
	/// </summary>
	public int GetStageRow()
	{
		if (this._data == null)
		{
			return 0;
		}
		return this._data.GetLength(0) - 1;
	}

	/// <summary>
	/// Returns the full column count, because the settings row shares the grid's width and no
	/// column is reserved. A 12 by 9 array gives 9, and no loaded stage gives 0.
	/// </summary>
	public int GetStageColum()
	{
		if (this._data == null)
		{
			return 0;
		}
		return this._data.GetLength(1);
	}
}
