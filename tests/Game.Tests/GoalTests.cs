/*
 * Checks each stage goal in two ways. The first way builds the scene through Start and plays real
 * swipes through PlayToWin until the victory view, checking the top bar's labels against
 * StageManager's counts on the way. The second way rewrites stage data directly, through
 * ReInitStageData, Meet and DestroyCubeByChui, to test CheckVictory, hard stones, diamonds and
 * trapped fruit one rule at a time. The singletons StageManager, GameTopBannerView, UserManager
 * and GameView carry state from test to test, so every test first resets it with Start,
 * Setup.Scene or ReInitStageData. Part numbers tie Parts, Meet and AssertNamesTheGoal together.
 */
using UnityEngine;
using Xunit;

/// <summary>Each stage goal won through the scene, then the rules the goals rest on.</summary>
public class GoalTests
{
	static StageManager Stages { get { return StageManager.GetInstance(); } }

	static GameTopBannerView Bar { get { return GameTopBannerView.GetInstance(); } }

	/// <summary>The main menu's Play on that stage, run until the goal banner has closed and the view settled.</summary>
	static void Start(int stage)
	{
		UserManager.GetInstance().Corns = 1000;
		UserManager.GetInstance().Stage = stage;
		Setup.Scene();
		Play.Tap("UI Root/Views/MainMenu/PlayButton");
		Player.Step(600);
	}

	/// <summary>Plays moves (the finder's, else Play's) until the stage is won or the moves run out, then waits for the end.</summary>
	static void PlayToWin(int moves, Finder finder = null)
	{
		int x, y;
		string d;
		// The loop stops early once GamePendingEnd reports the stage decided. A turn with no move
		// found still uses up one of the moves and only advances 60 steps.
		for (int i = 0; i < moves && !Play.Engine.GamePendingEnd(); i++) {
			// && binds tighter than ||, so the finder is tried first and Play.FindMove only when
			// there is no finder or it found nothing; the out values come from whichever call
			// succeeded.
			if (finder != null && finder(out x, out y, out d) || Play.FindMove(out x, out y, out d))
				Play.Swipe(x, y, d);
			else
				Player.Step(60);
		}
		// The view has up to 2000 steps to leave the game, it must land on victory, and no
		// exception may have been raised in any frame.
		Assert.True(Play.StepUntil(() => Play.View != UIConstants.VIEW_TYPE_GAME, 2000));
		Assert.Equal(UIConstants.VIEW_TYPE_LEVEL_VICTORY, Play.View);
		Assert.Equal(0, Player.Exceptions);
	}

	/// <summary>
	/// Has the same shape as Play.FindMove, so UnderDiamond can be passed in its place.
	/// </summary>
	delegate bool Finder(out int x, out int y, out string direction);

	/// <summary>
	/// Only the game panel's direct children are searched. The first one carrying a GatherBullet is
	/// returned, and null means none is in flight.
	/// </summary>
	static GatherBullet Bullet()
	{
		Transform panel = Play.Engine.GamePanel.transform;
		for (int i = 0; i < panel.childCount; i++)
			if (panel.GetChild(i).GetComponent(typeof(GatherBullet)) != null)
				return panel.GetChild(i).GetComponent(typeof(GatherBullet)) as GatherBullet;
		return null;
	}

	/// <summary>
	/// Reduces a cell's background to one code: 7 when BackgroundMud, 8 when
	/// BackgroundBlockMushroom, 11 when BackgroundBlockWall2, else 0. The checks run in that order,
	/// so a cell matching several reports the first. Meet clears cells by these same codes.
	/// </summary>
	static int Code(int x, int y)
	{
		return Stages.BackgroundMud(x, y) ? 7 : Stages.BackgroundBlockMushroom(x, y) ? 8 : Stages.BackgroundBlockWall2(x, y) ? 11 : 0;
	}

	[Fact]
	public void GlassIsClearedUnderBrokenJewelsCountedInTheTopBarAndTheStageIsWonWhenNoneIsLeft()
	{
		Start(6);
		Assert.Equal(8, Stages.GetTargetMud());
		Assert.True(Bar.targetMudObj.activeInHierarchy);
		// The label shows cleared out of 8. For example, 6 pieces of glass left gives "2/8".
		int glass = Stages.GetMudNum();
		Assert.Equal(8 - glass + "/8", Bar._mudLabel.text);
		// Plays at most 30 single moves until one piece of glass is gone, so the label can be
		// checked after a change.
		for (int i = 0; i < 30 && Stages.GetMudNum() == glass; i++)
			Play.UntilEnd(1);
		Assert.Equal(8 - Stages.GetMudNum() + "/8", Bar._mudLabel.text);
		PlayToWin(100);
		Assert.Equal(0, Stages.GetMudNum());
		Assert.Equal("8/8", Bar._mudLabel.text);
	}

	[Fact]
	public void StonesAndHardStonesBreakNextToBrokenJewelsJewelsFallInAndTheStageIsWonWhenNoneIsLeft()
	{
		Start(51);
		// Cell (2, 1) starts as a hard stone, code 11.
		Assert.Equal(11, Code(2, 1));
		Assert.Equal(5, Stages.TargetMushroomNum);
		Assert.Equal("0/5", Bar._mushroomLabel.text);
		bool hardStoneTurnedStone = false, jewelFellIn = false;
		for (int i = 0; i < 100 && !Play.Engine.GamePendingEnd(); i++) {
			Play.UntilEnd(1);
			// Each flag stays true once seen. A hard stone turned to stone shows as code 8, and a
			// jewel falling in shows as a cleared background (0) in column 2 with a cube on it.
			hardStoneTurnedStone |= Code(2, 1) == 8;
			for (int y = 1; y < 6; y++)
				jewelFellIn |= Code(2, y) == 0 && Play.Engine.GetCubeType(2, y) > 0;
			Assert.Equal(5 - Stages.MushroomNum + "/5", Bar._mushroomLabel.text);
		}
		// With 0 moves no swipe is played, so the stage must already have ended in the loop above;
		// the call only waits for the victory view and checks it.
		PlayToWin(0);
		Assert.True(hardStoneTurnedStone);
		Assert.True(jewelFellIn);
		Assert.Equal(0, Stages.MushroomNum);
	}

	[Fact]
	public void GatheredJewelsFlyToTheTopBarAndCountThereWithATickAtTheTargetAndTheStageIsWonWhenAllThreeAreMet()
	{
		Start(7);
		Assert.True(Bar.targetGatherObj.activeInHierarchy);
		// The bar's second slot shows the sprite named "Cube" followed by the engine's second
		// gather type.
		Assert.Equal("Cube" + Play.Engine.GetGatherType(2), Bar._gatherFruit2.spriteName);
		GatherBullet bullet = null;
		int x, y;
		string d;
		// Plays one move at a time and waits up to 120 steps for a bullet to appear. The loop
		// stops at the first bullet, after 30 moves, or when no move is found.
		for (int i = 0; i < 30 && bullet == null && Play.FindMove(out x, out y, out d); i++) {
			Play.Swipe(x, y, d, 0);
			Play.StepUntil(() => (bullet = Bullet()) != null, 120);
		}
		// Picks the slot whose gather type matches the bullet. A cube type equal to
		// GetGatherType(2) gives 2, and any type matching neither 1 nor 2 is taken as 3.
		int slot = bullet.cubeType == Play.Engine.GetGatherType(1) ? 1 : bullet.cubeType == Play.Engine.GetGatherType(2) ? 2 : 3;
		Assert.Equal(new[] { Bar._gatherFruit1, Bar._gatherFruit2, Bar._gatherFruit3 }[slot - 1].transform, bullet.targetTransform);
		int count = Stages.GetGatherNum(slot);
		// Five steps later the bullet must be closer to its target than it is now.
		float distance = (bullet.transform.position - bullet.targetTransform.position).magnitude;
		Player.Step(5);
		Assert.True((bullet.transform.position - bullet.targetTransform.position).magnitude < distance);
		// A destroyed bullet compares equal to null, as Unity objects do, so this waits up to 30
		// steps for it to be destroyed.
		Assert.True(Play.StepUntil(() => bullet == null, 30));
		Assert.True(Stages.GetGatherNum(slot) > count);
		PlayToWin(100);
		for (int i = 1; i <= 3; i++)
			Assert.True(Stages.GetGatherNum(i) >= 8);
		Assert.Equal(Stages.GetGatherNum(1) + "/8", Bar._gatherNumLabel1.text);
		Assert.Equal(1.0f, Bar._gatherOK3.alpha);
	}

	[Fact]
	public void DiamondsFallToTheBottomAreGatheredCountedInTheTopBarAndTheStageIsWonAtTheTarget()
	{
		Start(8);
		Assert.True(Bar.targetDiamondObj.activeInHierarchy);
		Assert.Equal("0/2", Bar._diamondLabel.text);
		PlayToWin(60, UnderDiamond);
		Assert.Equal(2, Stages.DiamondNum);
		Assert.Equal("2/2", Bar._diamondLabel.text);
	}

	/// <summary>The lowest diamond on the board as row * 100 + column, -1 when there is none.</summary>
	static int Diamond()
	{
		// Rows are scanned from 0 up, so the first match has the smallest row. For example, a
		// diamond at row 4, column 6 gives 406, which needs colum below 100.
		for (int x = 0; x < Play.Engine.row; x++)
			for (int y = 0; y < Play.Engine.colum; y++)
				if (Play.Engine.GetCubeType(x, y) == StageManager.CUBE_POWER_DIAMOND)
					return x * 100 + y;
		return -1;
	}

	static int Run(int[,] t, int x, int y, int dx, int dy, int first)
	{
		// Counts the cells past (x, y) in direction (dx, dy) that have the same type as (x, y),
		// not counting (x, y) itself. The count stops at the grid edge or outside the nine rows
		// from first. For example, two equal types to the right and then a different one give 2.
		int n = 0;
		for (int i = x + dx, j = y + dy; i >= first && j >= 0 && i < first + 9 && j < t.GetLength(1) && t[i, j] == t[x, y]; i += dx, j += dy)
			n++;
		return n;
	}

	/// <summary>Whether a line goes through (x, y) and, unless c is -1, takes a jewel under the diamond at (top, c).</summary>
	static bool Breaks(int[,] t, int x, int y, int top, int c, int first)
	{
		// The cell plus two matching neighbours makes a line, so left + right >= 2 is a row line
		// and column >= 2 is a column line.
		int left = Run(t, x, y, 0, -1, first), right = Run(t, x, y, 0, 1, first), column = Run(t, x, y, 1, 0, first) + Run(t, x, y, -1, 0, first);
		if (c < 0)
			return left + right >= 2 || column >= 2;
		// With a diamond, the line must lie below its row (x < top). A row line must also span
		// column c: y = 5 with left = 1 and right = 1 covers columns 4 to 6, so c = 6 counts. A
		// column line must lie in column c itself.
		return x < top && (left + right >= 2 && y - left <= c && c <= y + right || y == c && column >= 2);
	}

	/// <summary>A swipe in view that makes a line taking a jewel from under the diamond, else one that leaves the diamond be.</summary>
	static bool UnderDiamond(out int x, out int y, out string direction)
	{
		string[] names = { "up", "down", "left", "right" };
		// Direction d pairs (x, y) with (x + dx[d], y + dy[d]): "up" adds one to the row and
		// "left" takes one from the column.
		int[] dx = { 1, -1, 0, 0 }, dy = { 0, 0, -1, 1 };
		int first = Play.FirstRow, diamond = Diamond();
		// Trial swaps are made on this copy, so the engine's board is never touched.
		int[,] t = new int[Play.Engine.row, Play.Engine.colum];
		for (x = 0; x < Play.Engine.row; x++)
			for (y = 0; y < Play.Engine.colum; y++)
				t[x, y] = Play.Engine.GetCubeType(x, y);
		// The out parameter y must be definitely assigned on every return path, and the nested
		// loops alone don't guarantee that.
		y = 0;
		// Pass 0 looks only for swaps that take a jewel under the diamond's column, and pass 1
		// takes any swap that makes a line (c = -1). Without a diamond, pass 0 is skipped, so
		// diamond / 100 (which is 0 for -1) is never used as top.
		for (int pass = diamond < 0 ? 1 : 0; pass < 2; pass++)
			for (x = first; x < first + 9; x++)
				for (y = 0; y < Play.Engine.colum; y++)
					for (int d = 0; d < 4; d++) {
						int x2 = x + dx[d], y2 = y + dy[d], c = pass == 0 ? diamond % 100 : -1;
						// Both cells must be in view and hold types 1 to 7; every other value is
						// skipped and never swapped.
						if (x2 < first || x2 >= first + 9 || y2 < 0 || y2 >= Play.Engine.colum || t[x2, y2] < 1 || t[x2, y2] > 7 || t[x, y] < 1 || t[x, y] > 7)
							continue;
						// The swap is tested at both ends and undone before the result is used, so
						// t matches the board again before the next try.
						int a = t[x, y];
						t[x, y] = t[x2, y2];
						t[x2, y2] = a;
						bool hit = Breaks(t, x, y, diamond / 100, c, first) || Breaks(t, x2, y2, diamond / 100, c, first);
						t[x2, y2] = t[x, y];
						t[x, y] = a;
						if (hit) {
							// The caller gets the first cell and the direction toward its partner.
							direction = names[d];
							return true;
						}
					}
		direction = null;
		return false;
	}

	static UILabel EggLabel(GameObject egg)
	{
		return egg.transform.FindChild("CubeTrappedText").GetComponent(typeof(UILabel)) as UILabel;
	}

	[Fact]
	public void TrappedFruitCountsDownUnderHitsIsRescuedAtZeroAndTheStageIsWonWhenAllAreRescued()
	{
		Start(10);
		// Cell (5, 3) starts holding a trapped fruit with a count of 12.
		GameObject egg = Play.Engine.GetCubeByPos(5, 3);
		Assert.True((egg.GetComponent(typeof(GameCube)) as GameCube).Trapped);
		Assert.Equal("12", EggLabel(egg).text);
		Assert.Equal("0/1", Bar._rescueLabel.text);
		// Plays up to 50 moves until the count drops below 12 or the fruit is destroyed. egg !=
		// null relies on a destroyed object comparing equal to null.
		for (int i = 0; i < 50 && egg != null && EggLabel(egg).text == "12"; i++)
			Play.UntilEnd(1);
		Assert.True(egg == null || int.Parse(EggLabel(egg).text) < 12);
		PlayToWin(100);
		Assert.True(egg == null);
		Assert.Equal(1, Stages.RescueNum);
		Assert.Equal("1/1", Bar._rescueLabel.text);
	}

	[Fact]
	public void ACombinedStageIsWonOnlyWithGlassStonesAndGatheringAllDone()
	{
		Start(18);
		Assert.Equal(StageManager.STAGE_MODE_MUD_MUSHROOM_GATHER, Stages.StageMode);
		Assert.True(Bar.targetMudObj.activeInHierarchy && Bar.targetMushroomObj.activeInHierarchy && Bar.targetGatherObj.activeInHierarchy);
		PlayToWin(100);
		Assert.Equal(0, Stages.GetMudNum());
		Assert.Equal(0, Stages.MushroomNum);
		for (int i = 1; i <= 3; i++)
			Assert.True(Stages.GetGatherNum(i) >= Stages.GetGatherTarget(i));
	}

	/// <summary>
	/// AssertNamesTheGoal's words array is indexed by these same numbers, so their order must stay
	/// in step with it.
	/// </summary>
	const int SCORE = 0, GLASS = 1, STONES = 2, HARD_STONES = 3, GATHER = 4, DIAMONDS = 5, RESCUE = 6;

	/// <summary>The parts of each mode's goal (modes 1 to 14).</summary>
	static readonly int[][] Parts =
	{
		new[] { SCORE }, new[] { GLASS }, new[] { GATHER }, new[] { DIAMONDS }, new[] { STONES, HARD_STONES }, new[] { RESCUE },
		new[] { GLASS, STONES }, new[] { STONES, GATHER }, new[] { GLASS, SCORE }, new[] { STONES, SCORE }, new[] { GLASS, GATHER },
		new[] { SCORE, GATHER }, new[] { GLASS, SCORE, GATHER }, new[] { GLASS, STONES, GATHER },
	};

	/// <summary>
	/// Marks one part of the goal as met on the current stage data without playing. SCORE sets the
	/// score to the target; GLASS, STONES and HARD_STONES blank every cell with code 7, 8 or 11
	/// over 11 rows by 8 columns; GATHER, DIAMONDS and RESCUE add until each count reaches its
	/// target.
	/// </summary>
	static void Meet(int part)
	{
		switch (part) {
		case SCORE:
			GameView.GetInstance().Score = Stages.TargetScore;
			break;
		case GLASS:
		case STONES:
		case HARD_STONES:
			for (int x = 0; x < 11; x++)
				for (int y = 0; y < 8; y++)
					if (Code(x, y) == (part == GLASS ? 7 : part == STONES ? 8 : 11))
						Stages.SetBackgroundBlank(x, y);
			break;
		case GATHER:
			for (int i = 1; i <= 3; i++)
				while (Stages.GetGatherNum(i) < Stages.GetGatherTarget(i))
					Stages.AddGatherType(Play.Engine.GetGatherType(i));
			break;
		case DIAMONDS:
			while (Stages.DiamondNum < Stages.TargetDiamondNum)
				Stages.AddGatherType(StageManager.CUBE_POWER_DIAMOND);
			break;
		case RESCUE:
			while (Stages.RescueNum < Stages.TargetRescueNum)
				Stages.RescueNum++;
			break;
		}
	}

	[Fact]
	public void EachModeIsWonOnlyWithEveryPartOfItsGoalMet()
	{
		Setup.Scene();
		// Runs before any Meet reads GetGatherType.
		Play.Engine.GenerateGatherType();
		for (int mode = 1; mode <= 14; mode++) {
			int[] parts = Parts[mode - 1];
			// Stage 51 is a stones stage with a hard stone.
			int stage = mode == StageManager.STAGE_MODE_MUSHROOM ? 51 : mode + 4;
			// Each unmet index below parts.Length leaves that one part out and must not win, and
			// the last round meets every part and must win. Two parts give three rounds: part 0
			// missing, part 1 missing, both met.
			for (int unmet = 0; unmet <= parts.Length; unmet++) {
				// Stage data and score are reset every round, so parts met in an earlier round
				// don't carry over.
				Stages.ReInitStageData(stage);
				GameView.GetInstance().Score = 0;
				Assert.Equal(mode, Stages.StageMode);
				for (int i = 0; i < parts.Length; i++)
					if (i != unmet)
						Meet(parts[i]);
				Assert.True(Stages.CheckVictory() == (unmet == parts.Length), "mode " + mode + " part " + unmet);
			}
		}
	}

	[Fact]
	public void AHardStoneTakesTwoHitsFirstTurningIntoAStone()
	{
		Start(51);
		Assert.Equal(11, Code(2, 1));
		// A hit beside the hard stone must turn it into a stone (code 8) without counting it, so
		// MushroomNum stays 5.
		Play.Engine.DestroyCubeByChui(3, 1);
		Assert.True(Play.StepUntil(() => Code(2, 1) == 8, 60));
		Assert.Equal(5, Stages.MushroomNum);
		// The second hit waits until nothing moves and a cube has refilled (3, 1).
		Assert.True(Play.StepUntil(() => !Play.Engine.HaveMovingCubes() && Play.Engine.GetCubeType(3, 1) > 0, 300));
		Play.Engine.DestroyCubeByChui(3, 1);
		Assert.True(Play.StepUntil(() => Code(2, 1) == 0, 60));
		Assert.Equal(4, Stages.MushroomNum);
		Assert.Equal("1/5", Bar._mushroomLabel.text);
		Assert.True(Play.StepUntil(() => Play.Engine.GetCubeType(2, 1) > 0, 300));
	}

	/// <summary>Runs the frames a break takes and waits until nothing falls.</summary>
	static void Settle()
	{
		Player.Step(30);
		Assert.True(Play.StepUntil(() => !Play.Engine.HaveMovingCubes(), 300));
	}

	[Fact]
	public void ADiamondIsGatheredOnlyWhenItReachesTheBottomAndANewOneIsBornWhenNoneIsLeft()
	{
		Start(8);
		int column = Diamond() % 100;
		GameCube diamond = Play.Engine.GetCubeByPos(Diamond() / 100, column).GetComponent(typeof(GameCube)) as GameCube;
		// Breaks the bottom cell of the diamond's column up to 20 times, settling after each,
		// until the diamond is destroyed. The count must stay 0 while it is still on the board.
		for (int i = 0; i < 20 && diamond != null; i++) {
			Assert.Equal(0, Stages.DiamondNum);
			Play.Engine.DestroyCubeByChui(0, column);
			Settle();
		}
		Assert.Equal(0, diamond.GetCOX());
		Assert.True(Play.StepUntil(() => Stages.DiamondNum == 1, 30));
		Assert.Equal("1/2", Bar._diamondLabel.text);
		// Once the diamond is gathered none is left; one more break must spawn a new one at
		// GetToppestRow.
		Assert.Equal(-1, Diamond());
		Play.Engine.DestroyCubeByChui(0, column);
		Settle();
		Assert.Equal(Stages.GetToppestRow(), Diamond() / 100);
	}

	[Fact]
	public void ATrappedFruitIsRescuedOnceAtZeroAndPaysItsCoins()
	{
		Start(10);
		GameCube egg = Play.Engine.GetCubeByPos(5, 3).GetComponent(typeof(GameCube)) as GameCube;
		int corns = UserManager.GetInstance().Corns;
		// A hit on the neighbour (5, 2) credits the fruit once, taking its count from 12 to 11.
		Play.Engine.DestroyCubeByChui(5, 2);
		Assert.True(Play.StepUntil(() => egg.TrappedCredit == 1, 60));
		Assert.Equal("11", EggLabel(egg.gameObject).text);
		// Ten direct hits take the count from 11 to 1 without a rescue.
		for (int i = 0; i < 10; i++)
			Play.Engine.DestroyCubeByChui(5, 3);
		Assert.Equal("1", EggLabel(egg.gameObject).text);
		Assert.Equal(0, Stages.RescueNum);
		Assert.False(Stages.CheckVictory());
		// The first of these hits reaches 0 and rescues the fruit. The second must not count it
		// again, so RescueNum stays 1.
		Play.Engine.DestroyCubeByChui(5, 3);
		Play.Engine.DestroyCubeByChui(5, 3);
		Assert.Equal(1, Stages.RescueNum);
		Assert.Equal("1/1", Bar._rescueLabel.text);
		// Within 40 steps the fruit is destroyed and pays 10 corns.
		Player.Step(40);
		Assert.True(egg == null);
		Assert.Equal(corns + 10, UserManager.GetInstance().Corns);
		Settle();
		// A hit on the refilled cell after settling still leaves RescueNum at 1, and the stage is
		// won.
		Play.Engine.DestroyCubeByChui(5, 3);
		Settle();
		Assert.Equal(1, Stages.RescueNum);
		Assert.True(Stages.CheckVictory());
	}

	static string Text(string window, string label)
	{
		Transform t = MessageWindow.GetInstance().transform.FindChild(window);
		// Gives null while the window is not open, so StepUntil can poll for it.
		return t == null ? null : (t.FindChild(label).GetComponent(typeof(UILabel)) as UILabel).text;
	}

	/// <summary>Whether the goal text names each part of the mode's goal and no other.</summary>
	static void AssertNamesTheGoal(int mode, string text)
	{
		// Indexed by the part numbers. HARD_STONES has no word of its own, so mode 5 is checked
		// only through "stones".
		string[] words = { Stages.TargetScore + " score", "glasses", "stones", null, "jewels", Stages.TargetDiamondNum + " diamonds", "Rescue trapped fruits" };
		Assert.EndsWith("\nYou have 3 minutes", text);
		for (int part = 0; part < words.Length; part++)
			if (words[part] != null)
				Assert.True(System.Array.IndexOf(Parts[mode - 1], part) >= 0 == text.Contains(words[part]), "mode " + mode + ": " + text);
	}

	[Fact]
	public void TheGoalBannerAndThePauseWindowNameEveryPartOfTheModesGoalAndNoOther()
	{
		for (int mode = 1; mode <= 14; mode++) {
			UserManager.GetInstance().Corns = 1000;
			// Starts each mode's stage, mode + 4, and polls up to 300 steps for the goal banner's
			// text.
			Play.Start(mode + 4, 0);
			Assert.True(Play.StepUntil(() => Text("StageTargetBanner(Clone)", "Label") != null, 300));
			AssertNamesTheGoal(mode, Text("StageTargetBanner(Clone)", "Label"));
		}
		// The pause window is opened once. Each stage's data is then reloaded under it, with one
		// step run before its TargetLabel is read.
		Play.Tap("UI Root/Views/Game/SystemButton");
		for (int mode = 1; mode <= 14; mode++) {
			Stages.ReInitStageData(mode + 4);
			Player.Step(1);
			AssertNamesTheGoal(mode, Text("PauseWindow(Clone)", "TargetLabel"));
		}
	}
}
