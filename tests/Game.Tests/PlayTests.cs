/*
 * Drives whole stages through the Play and Player harness and checks what a player would see: the
 * coin charge for starting, the dealt board, swaps and the breaks, refills and power jewels they
 * cause, the training banners, a new deal, the idle hint, and winning or losing. Each test starts
 * a stage with Play.Start, swipes or taps, and then runs frames with Player.Step or Play.StepUntil
 * before it asserts, so the asserts read state only after the animations they depend on have run.
 * Coins, stage records and singleton state carry over from call to call, which is why several
 * tests set Corns first.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Returns the text of the target banner's label, or null when no banner clone sits under
	/// MessageWindow, so null means the banner has closed.
	/// </summary>
	static string BannerText()
	{
		Transform banner = MessageWindow.GetInstance().transform.FindChild("StageTargetBanner(Clone)");
		return banner == null ? null : (banner.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel).text;
	}

	/// <summary>
	/// Uses the same lookup for the message window's label; null means no message is open.
	/// </summary>
	static string MessageText()
	{
		Transform window = MessageWindow.GetInstance().transform.FindChild("MessageWindow(Clone)");
		return window == null ? null : (window.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel).text;
	}

	[Fact]
	public void PlayIsFreeOnStageOneAndCostsCoinsLater()
	{
		UserManager user = UserManager.GetInstance();
		user.Corns = 600;
		// Stage 1 starts without a charge, so the coins stay at 600.
		Play.Start(1, 10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(600, user.Corns);

		// From stage 5 on, a start charges CONTINUE_COST_CORNS.
		Play.Start(5, 10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(600 - user.CONTINUE_COST_CORNS, user.Corns);

		// The test expects the coins left after one charge to fall short of a second one, so this
		// start stays on the main menu, offers coins and leaves the clock stopped.
		Play.Start(5, 10);
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
		Assert.Equal("Not enough gold corns, get more now?", MessageText());
		Assert.False(Play.Engine.GameTimePlaying());
	}

	[Fact]
	public void TheBoardFillsFromTheLevelTheBarsSlideInAndTheGoalBannerCloses()
	{
		UserManager.GetInstance().Corns = 1000;
		// Stage 61 is dealt with 11 rows; every cell in the first nine rows must hold a jewel, and
		// at least one of them must be type 7.
		Play.Start(61, 200);
		Assert.Equal(11, Play.Engine.row);
		bool seventhColour = false;
		for (int x = 0; x < 9; x++)
			for (int y = 0; y < Play.Engine.colum; y++) {
				Assert.True(Play.Engine.GetCubeByPos(x, y) != null);
				seventhColour |= Play.Engine.GetCubeType(x, y) == 7;
			}
		// Stages past 50 deal seven colours.
		Assert.True(seventhColour);
		// The last argument is a precision of one decimal place: the top banner has slid to y 0
		// and the props banner to -896.
		Assert.Equal(0, GameTopBannerView.GetInstance().transform.localPosition.y, 1);
		Assert.Equal(-896, GamePropsBannerView.GetInstance().transform.localPosition.y, 1);
		// The goal banner's text begins with the stage's target score; 300 frames later the banner
		// is gone and no frame has thrown.
		Assert.StartsWith("Get " + StageManager.GetInstance().TargetScore + " score.", BannerText());
		Player.Step(300);
		Assert.Null(BannerText());
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void ASwipeThatMakesALineBreaksItScoresAndTheJewelsFallAndRefill()
	{
		// Stage 1's fixed board has type 3 at (4, 2), and swiping that jewel down is the first
		// training move.
		Play.Start(1);
		Assert.Equal(3, Play.Engine.GetCubeType(4, 2));
		Transform panel = Play.Engine.GamePanel.transform;
		// Jewels are gathered on every frame, so the ones that break and are destroyed during the
		// run are still held; a destroyed Unity object then compares equal to null, and that is
		// how the breaks are counted below.
		System.Collections.Generic.HashSet<GameCube> jewels = new System.Collections.Generic.HashSet<GameCube>();
		Play.Swipe(4, 2, "down", 0);
		// The step runs after each gather, so the board is sampled before the first frame and
		// after each of the 300.
		for (int frame = 0; frame < 300; frame++, Player.Step())
			jewels.UnionWith(Jewels(cube => true));
		Assert.True(GameView.GetInstance().Score >= 300);
		// Each broken jewel shows its score once.
		int broken = 0, shown = 0;
		foreach (GameCube jewel in jewels)
			broken += jewel == null ? 1 : 0;
		// FruitScore clones appear beside the game panel, under its parent, and the test expects
		// one for each broken jewel.
		for (int i = 0; i < panel.parent.childCount; i++)
			shown += panel.parent.GetChild(i).name == "FruitScore(Clone)" ? 1 : 0;
		Assert.Equal(broken, shown);
		Assert.Equal(GameView.GetInstance().Score.ToString(), (Player.Find("UI Root/Views/Game/GameScore").GetComponent(typeof(UILabel)) as UILabel).text);
		// After the fall and refill no cell is empty: every type lies between 1 and 7.
		for (int x = 0; x < Play.Engine.row; x++)
			for (int y = 0; y < Play.Engine.colum; y++)
				Assert.InRange(Play.Engine.GetCubeType(x, y), 1, 7);
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void ASwipeThatMakesNoLineSwapsBack()
	{
		Play.Start(1);
		// The two training swipes are played first, with 300 and 600 frames after them, so the
		// board is past the scripted moves.
		Play.Swipe(4, 2, "down", 300);
		Play.Swipe(4, 5, "right", 600);
		int x, y, score = GameView.GetInstance().Score;
		string direction;
		// FindMove with false must report a swap for the test to continue; the test expects that
		// swap to make no line.
		Assert.True(Play.FindMove(out x, out y, out direction, false));
		GameObject jewel = Play.Engine.GetCubeByPos(x, y);
		Vector3 place = jewel.transform.localPosition;
		Play.Swipe(x, y, direction, 0);
		// The jewel must leave its place within 30 frames, which shows the swap is animated before
		// it is undone.
		Assert.True(Play.StepUntil(() => jewel.transform.localPosition != place, 30));
		Player.Step(200);
		// After 200 more frames the same object is back in its cell at its old position, and the
		// score has not changed.
		Assert.Same(jewel, Play.Engine.GetCubeByPos(x, y));
		Assert.Equal(place, jewel.transform.localPosition);
		Assert.Equal(score, GameView.GetInstance().Score);
	}

	[Fact]
	public void TheTrainingBannersStepOnWithTheShownMatchesAndFourInALineMakesAPowerJewel()
	{
		// Stage 1's banners move on only as the shown matches are made: each swipe brings the next
		// text, the four-in-a-line swipe makes a power jewel within 100 frames, and then the
		// praise text appears and the banner closes.
		Play.Start(1);
		Assert.Equal("Move jewel to match 3!", BannerText());
		Play.Swipe(4, 2, "down", 300);
		Assert.Equal("Match 4 jewels in a row or colum to generate a power jewel!", BannerText());
		Play.Swipe(4, 5, "right", 0);
		Assert.True(Play.StepUntil(() => PowerJewels() > 0, 100));
		Assert.True(Play.StepUntil(() => BannerText() == "Good job! Go on and collect all required jewels to finish this level!"));
		Assert.True(Play.StepUntil(() => BannerText() == null));
	}

	static int PowerJewels()
	{
		return Jewels(cube => cube.IsPowerCube()).Count;
	}

	/// <summary>
	/// Collects the GameCube of every occupied cell whose component passes kind, skipping empty
	/// cells; the component added is the same one kind was called with.
	/// </summary>
	static System.Collections.Generic.List<GameCube> Jewels(System.Func<GameCube, bool> kind)
	{
		System.Collections.Generic.List<GameCube> found = new System.Collections.Generic.List<GameCube>();
		for (int x = 0; x < Play.Engine.row; x++)
			for (int y = 0; y < Play.Engine.colum; y++) {
				GameObject o = Play.Engine.GetCubeByPos(x, y);
				if (o != null && kind(o.GetComponent(typeof(GameCube)) as GameCube))
					found.Add(o.GetComponent(typeof(GameCube)) as GameCube);
			}
		return found;
	}

	[Fact]
	public void AFiveCrossMakesABombAndASixCrossACrossJewel()
	{
		// On stage 2, once the bomb banner shows, one swipe must give exactly one PowerBomb jewel;
		// then the cross banner shows and a second swipe must give exactly one PowerDestroyCross
		// jewel, each within 200 frames.
		Play.Start(2);
		Assert.True(Play.StepUntil(() => BannerText() == "Match 5 jewels form a '+' to generate a bomb power jewel!"));
		Play.Swipe(10, 1, "down", 0);
		Assert.True(Play.StepUntil(() => Jewels(cube => cube.PowerBomb).Count == 1, 200));
		Assert.True(Play.StepUntil(() => BannerText() == "Match 6 jewels form a '+' to generate a cross power jewel!"));
		Play.Swipe(6, 2, "right", 0);
		Assert.True(Play.StepUntil(() => Jewels(cube => cube.PowerDestroyCross).Count == 1, 200));
	}

	[Fact]
	public void FiveInALineMakesAColourBlastThatBreaksEveryJewelOfTheColourItIsSwappedWith()
	{
		// Stage 3 makes a super power jewel from five in a line; the test then waits until the
		// banner, the moving jewels and the moving view window have all settled before swapping
		// it.
		Play.Start(3);
		Assert.True(Play.StepUntil(() => BannerText() == "Match 5 jewels in a row or colum to generate a super power jewel!"));
		Play.Swipe(5, 4, "down", 0);
		Assert.True(Play.StepUntil(() => Jewels(cube => cube.IsPowerSuperBomb()).Count == 1, 200));
		Assert.True(Play.StepUntil(() => BannerText() != null && BannerText().StartsWith("Great!")));
		Assert.True(Play.StepUntil(() => BannerText() == null && !Play.Engine.HaveMovingCubes() && !Play.Engine.IsViewWindowMoving()));
		GameCube blast = Jewels(cube => cube.IsPowerSuperBomb())[0];
		// The neighbour to swap with is the cell one column to the blast's left or, in column 0,
		// the cell to its right: for a blast at (5, 0) that is (5, 1), and the swipe goes right.
		int x = blast.GetCOX(), y = blast.GetCOY() == 0 ? 1 : blast.GetCOY() - 1;
		int colour = Play.Engine.GetCubeType(x, y);
		// Only jewels of that colour in rows at or after Play.FirstRow are expected to break.
		System.Collections.Generic.List<GameCube> same = Jewels(cube => cube.GetCubeType() == colour && cube.GetCOX() >= Play.FirstRow);
		Play.Swipe(blast.GetCOX(), blast.GetCOY(), y < blast.GetCOY() ? "left" : "right", 300);
		// At least three must have been found, and 300 frames after the swap every one of them
		// must be destroyed.
		Assert.True(same.Count >= 3);
		Assert.All(same, cube => Assert.True(cube == null));
	}

	[Fact]
	public void WithNoMoveLeftTheBoardIsDealtAgain()
	{
		UserManager.GetInstance().Corns = 1000;
		// Stage 5 costs coins to start, hence the 1000 set first.
		Play.Start(5);
		int rows = Play.Engine.row, first = Play.FirstRow;
		// Eight columns are assumed; jewels holds every current object so the test can recolour
		// them and later check that all were replaced.
		GameObject[,] jewels = new GameObject[rows, 8];
		for (int x = 0; x < rows; x++)
			for (int y = 0; y < 8; y++)
				jewels[x, y] = Play.Engine.GetCubeByPos(x, y);
		// Colours in 2 x 2 blocks of four, none of the board's own: no swap can make a line of three.
		// The corner in view first takes its right-hand neighbour's colour, which leaves one move
		// until it is set last.
		int corner = 11 + first % 2 * 2;
		Place(jewels, first, 0, corner + 1);
		for (int x = 0; x < rows; x++)
			for (int y = 0; y < 8; y++)
				if (x != first || y != 0)
					Place(jewels, x, y, 11 + x % 2 * 2 + y % 2);
		Place(jewels, first, 0, corner);
		// After 300 frames every recoloured jewel must have been destroyed by a new deal, and the
		// new board must again offer a move.
		Player.Step(300);
		foreach (GameObject jewel in jewels)
			Assert.True(jewel == null);
		int mx, my;
		string direction;
		Assert.True(Play.FindMove(out mx, out my, out direction));
	}

	/// <summary>
	/// Sets the cube's own type and also registers the object with the engine at that cell through
	/// CubeAtPosition, so the two agree.
	/// </summary>
	static void Place(GameObject[,] jewels, int x, int y, int colour)
	{
		(jewels[x, y].GetComponent(typeof(GameCube)) as GameCube).SetCubeType(colour);
		Play.Engine.CubeAtPosition(x, y, colour, jewels[x, y]);
	}

	[Fact]
	public void AfterTwelveIdleSecondsTheHintArrowShowsAMove()
	{
		UserManager.GetInstance().Corns = 1000;
		Play.Start(6);
		int x, y;
		string direction;
		Assert.True(Play.FindMove(out x, out y, out direction));
		// A move is made first, so the arrow starts hidden at alpha 0 and the idle time counts
		// from that move.
		Play.Swipe(x, y, direction, 300);
		UISprite arrow = GameHint.GetInstance().GetComponent(typeof(UISprite)) as UISprite;
		Assert.Equal(0, arrow.alpha);
		// The hint runs on real time, so the wait loops one frame and a 10 ms sleep at a time and
		// gives up two seconds past HINT_GAP_SEC; the arrow must show, and not sooner than one
		// second before the gap.
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (arrow.alpha == 0 && clock.Elapsed.TotalSeconds < GameEngine.HINT_GAP_SEC + 2) {
			Player.Step();
			System.Threading.Thread.Sleep(10);
		}
		Assert.Equal(1, arrow.alpha);
		Assert.InRange(clock.Elapsed.TotalSeconds, GameEngine.HINT_GAP_SEC - 1, GameEngine.HINT_GAP_SEC + 2);
	}

	[Fact]
	public void StageOneIsWonAndRecordedAndNextPlaysStageTwo()
	{
		// The high score is reset so the won stage's score becomes the record.
		UserManager.GetInstance().SetNewHighScore(0);
		Play.Start(1);
		Play.Swipe(4, 2, "down", 300);
		Play.Swipe(4, 5, "right", 400);
		Play.UntilEnd(300);
		Player.Step(300);
		Assert.Equal(UIConstants.VIEW_TYPE_LEVEL_VICTORY, Play.View);
		// The victory stores the stage's score and unlocks stage 2.
		Assert.Equal(GameView.GetInstance().Score, StageManager.StageScore(1));
		Assert.False(StageManager.StageLocked(2));
		Assert.Equal(0, Player.Exceptions);

		GameTopBannerView top = GameTopBannerView.GetInstance();
		Assert.Equal(StageManager.GetInstance().GetGatherNum(2) + "/10", top._gatherNumLabel2.text);
		int stars = StageManager.StageStars(1);
		Assert.Equal(stars, top.GetStageStars());
		Assert.True(stars > 0);
		int shown = 0;
		// The pass panel must show as many stars at alpha 1 as StageStars recorded.
		foreach (UISprite star in StagePassPanel.GetInstance().stars)
			shown += star.alpha == 1 ? 1 : 0;
		Assert.Equal(stars, shown);

		int score = GameView.GetInstance().Score;
		// Restart reloads UserManager from storage, which shows the high score was saved; a later
		// victory one point lower leaves it unchanged.
		Assert.Equal(score, Setup.Restart<UserManager>().GetHighScore());
		GameView.GetInstance().Score = score - 1;
		GameView.GetInstance().StageVictory();
		Assert.Equal(score, Setup.Restart<UserManager>().GetHighScore());

		// After 10 frames, Next is playing stage 2.
		Play.Tap("UI Root/Views/LevelVictory/NextButton");
		Player.Step(10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(2, StageManager.GetInstance().CurrentStage);
	}

	[Fact]
	public void WhenTheTimeRunsOutAStageIsLostAndRetryPlaysItAgain()
	{
		UserManager.GetInstance().Corns = 1000;
		Play.Start(6);
		// A zero time limit ends the stage within 300 frames as lost, with the clock at 00:00;
		// Retry then restarts stage 6 with the clock running.
		Play.Engine.timeLimit = 0;
		Player.Step(300);
		Assert.Equal(UIConstants.VIEW_TYPE_LEVEL_FAILED, Play.View);
		Assert.Equal("00:00", GameTopBannerView.GetInstance()._timeClockLabel.text);

		Play.Tap("UI Root/Views/LevelFailed/RetryButton");
		Player.Step(10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(6, StageManager.GetInstance().CurrentStage);
		Assert.True(Play.Engine.GameTimePlaying());
	}
}
