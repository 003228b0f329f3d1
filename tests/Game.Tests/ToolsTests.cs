/*
 * Exercises the in-game tools through the scene: arming and using props, buying time, the pause
 * window reached by the system button, the back key or going to the background, the back key on
 * the end views and the menu, and the interstitial asked for on coming back. Playing starts a
 * stage through the main menu and only then sets the coins, so every charge is read against a
 * known balance. The stage clock runs on real time, so Elapse moves its private start time back by
 * reflection, and Used reads the counted seconds off the clock sprite. Interstitials counts the
 * lines the ad code writes to Player.Out.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The in-game tools: the props bar, buying time, the pause window, the back key and the ads on coming back.</summary>
public class ToolsTests
{
	const string Bar = "UI Root/Anchor (Top)/GamePropsBannerView/";
	const string Game = "UI Root/Views/Game/";
	const string Window = "UI Root/MessageWindow/";

	static UserManager User { get { return UserManager.GetInstance(); } }

	/// <summary>
	/// A prop reads as armed when its sprite is tinted, with red below 1.
	/// </summary>
	static bool Dimmed(string prop) { return (Player.Find(Bar + prop).GetComponent(typeof(UISprite)) as UISprite).color.r < 1; }

	/// <summary>
	/// The prop type the bar has armed, or PROP_TYPE_NONE when none is.
	/// </summary>
	static int Armed { get { return GamePropsBannerView.GetInstance().PressedPropType(); } }

	static bool Shown(string window) { return Player.Find(Window + window) != null; }

	/// <summary>
	/// A jewel counts as gone once it is destroyed or while it is being destroyed.
	/// </summary>
	static bool Gone(GameObject jewel) { return jewel == null || (jewel.GetComponent(typeof(GameCube)) as GameCube).IsDestroying(); }

	/// <summary>Seconds the stage clock has counted, as its filled sprite shows them.</summary>
	static double Used
	{
		get
		{
			// One frame runs first so the sprite shows the clock's current value; with a 120 s
			// limit, a fill of 0.25 reads as 30 s.
			Player.Step();
			return GameTopBannerView.GetInstance()._timeClockFilledSprite.fillAmount * Play.Engine.timeLimit;
		}
	}

	/// <summary>Sets the stage clock as if that many seconds had gone by (the clock is real time).</summary>
	static void Elapse(double seconds)
	{
		// Writes GameEngine's private _gameStartTime as now minus the seconds; if the field is
		// renamed, GetField returns null and this line throws.
		typeof(GameEngine).GetField("_gameStartTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Play.Engine, DateTime.Now.AddSeconds(-seconds));
	}

	/// <summary>Stage 7 (free play, a gather stage that the board's own first matches do not win) under way,
	/// with coins to spend.</summary>
	static void Playing(int coins, int stage = 7)
	{
		// Setting Stage before the scene loads makes PlayButton start that stage; 1000 coins cover
		// a paid start, and 600 frames let the board and banners settle before the given coins are
		// set.
		User.Stage = stage;
		Setup.Scene();
		User.Corns = 1000;
		Play.Tap("UI Root/Views/MainMenu/PlayButton");
		Player.Step(600);
		User.Corns = coins;
	}

	// ---- the jobs, through the scene ----

	[Fact]
	public void APropArmsOnAClickDisarmsOnTheNextAndTheHammerBreaksTheTappedJewelForItsPrice()
	{
		Playing(1000);
		// Tapping the Hammer twice arms and then disarms it without a charge; armed again, a tap
		// on a jewel costs 300, breaks the jewel and disarms the prop.
		Play.Tap(Bar + "Hammer");
		Assert.True(Dimmed("Hammer"));
		Play.Tap(Bar + "Hammer");
		Assert.False(Dimmed("Hammer"));
		Assert.Equal(1000, User.Corns);

		Play.Tap(Bar + "Hammer");
		GameObject jewel = Play.Engine.GetCubeByPos(4, 4);
		Player.Tap(jewel);
		Assert.Equal(700, User.Corns);
		Assert.True(Gone(jewel));
		Assert.False(Dimmed("Hammer"));
		Assert.Equal(GamePropsBannerView.PROP_TYPE_NONE, Armed);
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void TimePlusGivesBackAMinuteForItsPrice()
	{
		Playing(1000);
		// 100 s used, minus the minute that TimePlus gives back, leaves 40; the range allows up to
		// 41.
		Elapse(100);
		Play.Tap(Game + "TimePlusButton");
		Assert.Equal(1000 - User.TIMEPLUS_COST_CORNS, User.Corns);
		Assert.InRange(Used, 40, 41);
	}

	[Fact]
	public void SystemButtonBackKeyAndBackgroundPauseAndTheWindowResumesRestartsOrGoesToTheMenu()
	{
		Playing(1000);
		// The system button pauses the game and shows the pause window; Resume closes the window
		// and ends the pause.
		Play.Tap(Game + "SystemButton");
		Player.Step(100);
		Assert.True(Shown("PauseWindow(Clone)"));
		Assert.True(Play.Engine.IsGamePause());
		Play.Tap(Window + "PauseWindow(Clone)/Resume");
		Assert.True(Play.StepUntil(() => !Shown("PauseWindow(Clone)")));
		Assert.False(Play.Engine.IsGamePause());

		// The back key pauses as well; Restart replays the stage, so a clock set 100 s ahead reads
		// under 5.
		Player.Key(KeyCode.Escape);
		Player.Step(100);
		Assert.True(Play.Engine.IsGamePause());
		Elapse(100);
		Play.Tap(Window + "PauseWindow(Clone)/Restart");
		Assert.True(Play.StepUntil(() => !Shown("PauseWindow(Clone)")));
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.True(Used < 5);

		Player.Step(400);
		// Going to the background pauses the game after the board has run 400 frames; Menu leaves
		// the stage with its clock stopped.
		Player.ApplicationPause(true);
		Player.Step(100);
		Assert.True(Play.Engine.IsGamePause());
		Play.Tap(Window + "PauseWindow(Clone)/Menu");
		Assert.True(Play.StepUntil(() => Play.View == UIConstants.VIEW_TYPE_MAIN_MENU));
		Assert.False(Play.Engine.GameTimePlaying());
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void TheBackKeyClosesAMessageLeavesTheEndViewsAndAsksBeforeQuitting()
	{
		Playing(1000);
		// A zero time limit fails the stage. The back key takes the failed view to the main menu;
		// on the menu it asks whether to quit, and with the question open it closes it, as NO
		// does.
		Play.Engine.timeLimit = 0;
		Assert.True(Play.StepUntil(() => Play.View == UIConstants.VIEW_TYPE_LEVEL_FAILED));
		Player.Key(KeyCode.Escape);
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);

		Player.Key(KeyCode.Escape);
		Assert.Equal("Are you sure to quit game?", MessageText());
		Player.Key(KeyCode.Escape);
		Player.Step();
		Assert.Null(MessageText());
		Player.Key(KeyCode.Escape);
		Play.Tap(Window + "MessageWindow(Clone)/NO");
		Player.Step();
		Assert.Null(MessageText());
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
	}

	static string MessageText()
	{
		GameObject label = Player.Find(Window + "MessageWindow(Clone)/Message-Label");
		return label == null ? null : (label.GetComponent(typeof(UILabel)) as UILabel).text;
	}

	[Fact]
	public void ComingBackFromTheBackgroundAsksForAnInterstitialAtMostOnceInTheGap()
	{
		Setup.Scene();
		// Two trips to the background and back ask for one interstitial.
		Assert.Equal(1, Interstitials(2));
	}

	// ---- the rules they rest on ----

	[Theory]
	[InlineData("Row", 200)]
	[InlineData("Column", 200)]
	[InlineData("Bomb", 200)]
	[InlineData("ColourBlast", 300)]
	public void ArmingAnotherPropMovesTheArmingAndATapClearsItsCellsForItsPriceOnce(string prop, int price)
	{
		Playing(1000);
		Play.Tap(Bar + "Hammer");
		Play.Tap(Bar + prop);
		Assert.False(Dimmed("Hammer"));
		Assert.True(Dimmed(prop));
		// The index of the first row in view: a panel y of minus two tile heights gives 2.
		int first = -(int)Math.Round(Play.Engine.GamePanel.transform.localPosition.y / Play.Engine.tileHeight);
		GameObject[,] jewels = new GameObject[Play.Engine.row, Play.Engine.colum];
		int[,] types = new int[Play.Engine.row, Play.Engine.colum];
		for (int x = 0; x < Play.Engine.row; x++)
			for (int y = 0; y < Play.Engine.colum; y++) {
				jewels[x, y] = Play.Engine.GetCubeByPos(x, y);
				types[x, y] = Play.Engine.GetCubeType(x, y);
			}
		// The first tap uses the prop on (4, 4); the second tap, on (6, 6), must not charge again.
		Player.Tap(jewels[4, 4]);
		Player.Tap(jewels[6, 6]);
		Assert.Equal(1000 - price, User.Corns);
		for (int x = first; x < first + 9; x++)
			for (int y = 0; y < Play.Engine.colum; y++) {
				// Row clears row 4, Column clears column 4, Bomb clears the 3 x 3 block around (4,
				// 4), and ColourBlast clears every jewel of (4, 4)'s type; only the nine rows in
				// view are checked.
				bool cleared = prop == "Row" ? x == 4 : prop == "Column" ? y == 4 :
					prop == "Bomb" ? Math.Abs(x - 4) <= 1 && Math.Abs(y - 4) <= 1 : types[x, y] == types[4, 4];
				Assert.True(cleared == Gone(jewels[x, y]), prop + " at " + x + "," + y);
			}
	}

	[Fact]
	public void AddTimeAndReshuffleActAndChargeOnTheClickAndAddTimeGivesBackNoMoreThanTheTimeUsed()
	{
		Playing(1000);
		// With 30.5 s used, AddTime charges 100 at the click, arms nothing and gives back at most
		// the time used, so the clock reads 0 to 1 rather than going below zero.
		Elapse(30.5);
		Play.Tap(Bar + "AddTime");
		Assert.InRange(Used, 0, 1);
		Assert.Equal(900, User.Corns);
		Assert.Equal(GamePropsBannerView.PROP_TYPE_NONE, Armed);

		GameObject jewel = Play.Engine.GetCubeByPos(4, 4);
		// Reshuffle charges 50 and removes the jewels at once; new ones fill the board later.
		Play.Tap(Bar + "Reshuffle");
		Assert.Equal(850, User.Corns);
		Assert.True(jewel == null);
		Assert.True(Play.StepUntil(() => Play.Engine.GetCubeByPos(4, 4) != null));
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void WithTooFewCoinsNothingIsChargedAndGoldCornsAreOfferedAndOutOfPlayTimePlusDoesNothing()
	{
		// 299 coins are one short of the Hammer's 300, so it does not arm and the purchase window
		// opens instead.
		Playing(299);
		Play.Tap(Bar + "Hammer");
		Assert.Equal(GamePropsBannerView.PROP_TYPE_NONE, Armed);
		Assert.True(Shown("GoldCornsPurchaseWindow(Clone)"));
		Play.Tap(Window + "GoldCornsPurchaseWindow(Clone)/Close");
		Assert.True(Play.StepUntil(() => !Shown("GoldCornsPurchaseWindow(Clone)")));

		// One coin short of TIMEPLUS_COST_CORNS, the question shows, the clock gives nothing back,
		// and OK opens the window without a charge.
		User.Corns = User.TIMEPLUS_COST_CORNS - 1;
		double used = Used;
		Play.Tap(Game + "TimePlusButton");
		Assert.Equal("Not enough gold corns!!! get more???", MessageText());
		Assert.True(Used >= used);
		Play.Tap(Window + "MessageWindow(Clone)/OK");
		Assert.True(Shown("GoldCornsPurchaseWindow(Clone)"));
		Assert.Equal(User.TIMEPLUS_COST_CORNS - 1, User.Corns);

		// On a fresh scene's main menu no stage is playing, so TimePlus neither charges nor asks.
		Setup.Scene();
		User.Corns = 1000;
		Play.Tap(Game + "TimePlusButton");
		Assert.Equal(1000, User.Corns);
		Assert.Null(MessageText());
	}

	[Fact]
	public void ThePausedClockDoesNotCountThePause()
	{
		Playing(1000);
		double used = Used;
		Play.Tap(Game + "SystemButton");
		// 300 ms pass while the game is paused; the counted time may grow by at most 0.2 s.
		System.Threading.Thread.Sleep(300);
		Play.Tap(Window + "PauseWindow(Clone)/Resume");
		Assert.True(Play.StepUntil(() => !Play.Engine.IsGamePause()));
		Assert.InRange(Used - used, 0, 0.2);
	}

	[Fact]
	public void SystemButtonIsIgnoredWhileTheStageIsEnding()
	{
		Playing(1000);
		Play.Engine.timeLimit = 0;
		// Within 10 frames of a zero limit the stage is pending its end, and the system button
		// then opens no pause window.
		Assert.True(Play.StepUntil(() => Play.Engine.GamePendingEnd(), 10));
		Play.Tap(Game + "SystemButton");
		Player.Step(100);
		Assert.False(Shown("PauseWindow(Clone)"));
	}

	[Fact]
	public void TheBackKeyOnTheVictoryViewGoesToTheMainMenu()
	{
		Playing(1000, 5);
		// With the score already at the target, breaking one jewel with the Hammer ends stage 5 in
		// victory, and the back key then goes to the main menu.
		GameView.GetInstance().Score = StageManager.GetInstance().TargetScore;
		Play.Tap(Bar + "Hammer");
		Player.Tap(Play.Engine.GetCubeByPos(4, 4));
		Assert.True(Play.StepUntil(() => Play.View == UIConstants.VIEW_TYPE_LEVEL_VICTORY, 1000));
		Player.Key(KeyCode.Escape);
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
	}

	[Fact]
	public void NoInterstitialIsAskedForWhenAdsAreOff()
	{
		Setup.Scene();
		// With ads off no interstitial may be asked for; AdDisabled is restored in finally.
		User.AdDisabled = true;
		try {
			Assert.Equal(0, Interstitials(1));
		} finally {
			User.AdDisabled = false;
		}
	}

	/// <summary>Goes to the background and back that many times; counts the interstitials asked for.</summary>
	static int Interstitials(int times)
	{
		TextWriter out0 = Player.Out;
		StringWriter said = new StringWriter();
		Player.Out = said;
		try {
			for (int i = 0; i < times; i++) {
				Player.ApplicationPause(true);
				Player.ApplicationPause(false);
			}
		} finally {
			Player.Out = out0;
		}
		// Each ask writes "[interstitial asked]", so splitting on it gives one piece more than the
		// number of asks; Player.Out is restored even if a pause throws.
		return said.ToString().Split("[interstitial asked]").Length - 1;
	}
}
