/*
 * Loads every stage from StageData and checks its level data against its mode: the board size, the
 * mode sequence, a positive time, goal cells only in rows 2 to 8, blank or mud cells wherever
 * stages 1 to 3 point their hints, and the targets each mode needs. The modes that need mud,
 * mushrooms, a rescue, gathering, diamonds or a target score are listed by number in each check.
 */
using Xunit;

namespace Game.Tests
{
	public class StageLevelsTests
	{
		// Cells the training hints of stages 1-3 name (MessageWindow), as row, column pairs.
		static readonly int[][] HintCells =
		{
			new int[] { 1, 2, 2, 2, 3, 2, 4, 2, 5, 5, 2, 5, 3, 5, 4, 5, 4, 6 },
			new int[] { 7, 1, 8, 1, 9, 1, 10, 1, 9, 2, 9, 3, 5, 3, 6, 3, 7, 3, 8, 3, 6, 4, 6, 5, 6, 2 },
			new int[] { 4, 2, 4, 3, 4, 4, 4, 5, 4, 6, 5, 4 },
		};

		/// <summary>
		/// True when mode is one of modes, found by a linear search; false for an empty list.
		/// </summary>
		static bool Has(int mode, params int[] modes)
		{
			return System.Array.IndexOf(modes, mode) >= 0;
		}

		[Fact]
		public void EveryStageLoadsWithTheCellsItsModeNeeds()
		{
			StageData sd = StageData.GetInstance();
			// Stages 1 to 4 use these modes in order.
			int[] trainingModes = { 3, 5, 2, 6 };
			for (int stage = 1; stage <= StageManager.MAX_STAGE_NUM; stage++)
			{
				// A 30 x 30 buffer, larger than the board; only the first rows of 8 cells are
				// read.
				int[,] data = new int[30, 30];
				int mode, moves;
				sd.GetStageData(stage, ref data, out mode, out moves);
				int rows = sd.GetStageRow();
				Assert.Equal(stage == 1 ? 9 : 11, rows);
				Assert.Equal(8, sd.GetStageColum());
				// After the training stages the modes cycle from 1 to 14: stage 5 has mode 1,
				// stage 18 has mode 14 and stage 19 has mode 1 again.
				Assert.Equal(stage <= 4 ? trainingModes[stage - 1] : (stage - 5) % 14 + 1, mode);
				Assert.True(moves > 0, "stage " + stage + " has no time");
				Assert.Equal(moves, sd.GetStageMoves());

				for (int i = 0; i < rows; i++)
				{
					for (int j = 0; j < 8; j++)
					{
						int c = data[i, j];
						// Goal cells are mud, mushrooms, the second wall type and trapped fruit,
						// and each must lie in rows 2 to 8.
						bool goal = c == StageData.BACKGROUND_MUD || c == StageData.BACKGROUND_MUSHROOM ||
							c == StageData.BACKGROUND_WALL_TYPE2 || c == StageData.BACKGROUND_BLANK_TRAPPED_FRUIT;
						Assert.True(!goal || (i >= 2 && i <= 8), "stage " + stage + " goal cell at row " + i);
					}
				}
				if (stage <= 3)
				{
					// The pairs are read two numbers at a time, as row then column.
					int[] p = HintCells[stage - 1];
					for (int k = 0; k < p.Length; k += 2)
					{
						Assert.Contains(data[p[k], p[k + 1]], new[] { StageData.BACKGROUND_BLANK, StageData.BACKGROUND_MUD });
					}
				}

				Assert.Equal(Has(mode, 2, 7, 9, 11, 13, 14), sd.GetStageTargetMud() > 0);
				Assert.Equal(Has(mode, 5, 7, 8, 10, 14), sd.GetMushroomTarget() > 0);
				int credit;
				// GetRescueTarget must return 1 only for mode 6; credit is not checked.
				Assert.Equal(mode == 6 ? 1 : 0, sd.GetRescueTarget(out credit));
				int t1, t2, t3;
				sd.GetStageGatherTarget(out t1, out t2, out t3);
				if (Has(mode, 3, 8, 11, 12, 13, 14))
				{
					Assert.True(t1 > 0 && t2 > 0 && t3 > 0, "stage " + stage + " gathers nothing");
				}
				// A diamond stage needs a diamond target and a top row inside the board whose
				// first cell is blank.
				if (mode == StageManager.STAGE_MODE_DIAMOND)
				{
					Assert.True(sd.GetDiamondTarget() > 0);
					Assert.InRange(sd.GetToppestRow(), 0, rows - 1);
					Assert.Equal(StageData.BACKGROUND_BLANK, data[sd.GetToppestRow(), 0]);
				}
				int target, full;
				sd.GetStageTargetScore(out target, out full);
				if (Has(mode, 1, 9, 10, 12, 13))
				{
					Assert.True(target > 0 && full >= target, "stage " + stage + " has no target score");
				}
			}
		}
	}
}
