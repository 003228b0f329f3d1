/*
 * Walks the coin shop and the purchase windows through the scene: opening and closing the purchase
 * window, store requests and their answers, offers greyed once used up, the coin cap, the way from
 * too few coins through Help, and what a message's OK does for each type. The store's answer comes
 * from AndroidPurchases.TestAnswer, which holds the cancelled answer except inside Paid, so any
 * tap outside Paid is an unpaid purchase. IAPConnection.Purchasing marks an open request: a tap
 * sets it and the answer clears it a frame later. Singleton state lasts between tests, so each
 * test starts with Fresh, and tests that change AdDisabled or Stage set them back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	const string Window = "UI Root/MessageWindow/GoldCornsPurchaseWindow(Clone)";
	const string Warning = "UI Root/MessageWindow/WarningWindow(Clone)";
	const string Message = "UI Root/MessageWindow/MessageWindow(Clone)";
	const string Shop = "UI Root/Views/Shop/";
	const string Failed = "Purchase failed! Try it later!";
	const string Succeed = "Purchase succeed. Have fun!!";

	/// <summary>No request open, five lives, limits and ads as a new player has them.</summary>
	static void Fresh()
	{
		// With Purchasing left true, the next tap would show the processing warning instead of
		// asking the store.
		IAPConnection.GetInstance().Purchasing = false;
		UserManager.GetInstance().AdDisabled = false;
		PlayerPrefs.SetInt("MaxLivesRecord", 5);
		PlayerPrefs.SetInt("NoLimitLifeRecord", 0);
	}

	/// <summary>
	/// Returns the text of a window's message label, or null when the window is not open.
	/// </summary>
	static string Text(string window)
	{
		GameObject label = Player.Find(window + "/Message-Label");
		return label == null ? null : (label.GetComponent(typeof(UILabel)) as UILabel).text;
	}

	/// <summary>Taps the path and runs the frames (a window's tweens take 96 frames each way).</summary>
	static void Tap(string path, int frames = 2)
	{
		Play.Tap(path);
		Player.Step(frames);
	}

	/// <summary>
	/// Runs act with the store answering paid, and restores the cancelled answer even if an assert
	/// inside throws.
	/// </summary>
	static void Paid(System.Action act)
	{
		AndroidPurchases.TestAnswer = "RESULT_OK";
		try { act(); }
		finally { AndroidPurchases.TestAnswer = "RESULT_USER_CANCELED"; }
	}

	static Color Colour(string offer) { return (Player.Find(Shop + offer).GetComponent(typeof(UISprite)) as UISprite).color; }

	[Fact]
	public void ThePurchaseWindowOpensFromThePropsAndTimePlusAndClosesWithItsCloseButton()
	{
		Fresh();
		Play.Start(1);
		UserManager.GetInstance().Corns = 0;
		// With no coins, the Hammer opens the purchase window; after 100 frames it has slid to y 0
		// and holds its ten children.
		Tap("UI Root/Anchor (Top)/GamePropsBannerView/Hammer", 100);
		Assert.Equal(0, Player.Find(Window).transform.localPosition.y, 1);
		Assert.Equal(10, Player.Find(Window).transform.childCount);
		// Closing takes 200 frames before the window is gone.
		Tap(Window + "/Close", 200);
		Assert.Null(Player.Find(Window));

		// TimePlus with no coins asks first, and OK then opens the purchase window.
		Tap("UI Root/Views/Game/TimePlusButton");
		Assert.Equal("Not enough gold corns!!! get more???", Text(Message));
		Tap(Message + "/OK", 100);
		Assert.Null(Player.Find(Message));
		Assert.NotNull(Player.Find(Window + "/RemoveAd"));
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void AnOfferTappedAsksTheStoreAndTheUnpaidAnswerShowsPurchaseFailed()
	{
		Fresh();
		Setup.Scene();
		UserManager.GetInstance().Corns = 0;
		Tap("UI Root/Views/Help/GetCoinsYES", 100);
		// With zero frames the request is still open right after the tap; one frame later the
		// cancelled answer closes it and adds nothing.
		Tap(Window + "/400C", 0);
		Assert.True(IAPConnection.GetInstance().Purchasing);
		Player.Step();
		Assert.Equal(Failed, Text(Warning));
		Assert.False(IAPConnection.GetInstance().Purchasing);
		Assert.Equal(0, UserManager.GetInstance().Corns);
		Tap(Warning + "/OK");
		Assert.Null(Player.Find(Warning));

		MusicManager music = MusicManager.GetInstance();
		SettingManager.GetInstance().SetSEEnable(true);
		// lastPlayed is cleared so the button sound must come from the Restore tap, which shows no
		// warning.
		music.GetComponent<AudioSource>().lastPlayed = null;
		Tap(Window + "/Restore");
		Assert.Same(music.soundEffects[MusicManager.SE_BUTTON], music.GetComponent<AudioSource>().lastPlayed);
		Assert.Null(Player.Find(Warning));
	}

	[Fact]
	public void ATapWhileARequestIsOpenShowsProcessingAndAsksNothing()
	{
		Fresh();
		Setup.Scene();
		IAPConnection.GetInstance().Purchasing = true;
		Tap(Shop + "1440C", 10);
		Assert.Equal("Processing previous request. Please wait!", Text(Warning));
		Assert.True(IAPConnection.GetInstance().Purchasing);
	}

	[Fact]
	public void UsedUpOffersAreGreyedAndTheirTapsIgnored()
	{
		Fresh();
		// Eight lives, unlimited lives and no ads are the states that use up the three offers;
		// they are set before the scene loads so the shop draws those offers grey.
		LifeManager.GetInstance().ExpandMaxLivesTo(8);
		LifeManager.GetInstance().EnalbeNoLimitLife();
		UserManager.GetInstance().AdDisabled = true;
		Setup.Scene();
		Color grey = new Color(0.4f, 0.4f, 0.4f, 1.0f);
		foreach (string offer in new[] { "ExtraLife", "NoLimitLife", "RemoveAd" }) {
			Assert.Equal(grey, Colour(offer));
			Tap(Shop + offer, 10);
			Assert.Null(Player.Find(Warning));
			Assert.False(IAPConnection.GetInstance().Purchasing);
		}
		// A coin offer, which never runs out, stays white.
		Assert.Equal(new Color(1, 1, 1, 1), Colour("400C"));
		UserManager.GetInstance().AdDisabled = false;
	}

	[Fact]
	public void EachPaidOfferGivesWhatPurchaseCornsGivesForIt()
	{
		Fresh();
		Setup.Scene();
		string[] offers = { "400C", "1440C", "2800C", "6400C", "20000C", "ExtraLife", "NoLimitLife", "RemoveAd" };
		// Coins each paid offer adds, in offer order: 400C adds 500 and 20000C adds 25000. The
		// last three add no coins but raise the lives ceiling to 8, lift the life limit and turn
		// ads off in both UserManager and AdBannerManager.
		int[] coins = { 500, 1600, 3000, 7000, 25000, 0, 0, 0 };
		Paid(delegate {
			for (int i = 0; i < offers.Length; i++) {
				UserManager.GetInstance().Corns = 1000;
				// Three frames cover the tap, the answer and the warning.
				Tap(Shop + offers[i], 3);
				Assert.Equal(1000 + coins[i], UserManager.GetInstance().Corns);
				Assert.Equal(Succeed, Text(Warning));
				Assert.False(IAPConnection.GetInstance().Purchasing);
				Tap(Warning + "/OK");
			}
		});
		Assert.Equal(8, LifeManager.GetInstance().MaxLives);
		Assert.True(LifeManager.GetInstance().NoLimitLife);
		Assert.True(UserManager.GetInstance().AdDisabled);
		Assert.True(AdBannerManager.GetInstance().AdDisabled);
		UserManager.GetInstance().AdDisabled = false;
	}

	[Fact]
	public void AnUnpaidAnswerGivesNothingAndEndsTheRequestSoTheNextTapAsksAgain()
	{
		Fresh();
		Setup.Scene();
		// The first unpaid tap must have closed its request, or the second tap would show the
		// processing warning rather than Failed.
		Tap(Shop + "ExtraLife", 3);
		Tap(Shop + "RemoveAd", 3);
		Assert.Equal(Failed, Text(Warning));
		Assert.Equal(5, LifeManager.GetInstance().MaxLives);
		Assert.False(UserManager.GetInstance().AdDisabled);
		Assert.False(IAPConnection.GetInstance().Purchasing);
	}

	[Fact]
	public void PaidCoinsStopAt99999()
	{
		Fresh();
		Setup.Scene();
		UserManager.GetInstance().Corns = 99800;
		// 99800 plus 500 would be 100300; the total stops at 99999.
		Paid(delegate { Tap(Shop + "400C", 3); });
		Assert.Equal(99999, UserManager.GetInstance().Corns);
	}

	[Fact]
	public void NotEnoughCoinsToPlayLeadsThroughHelpToTheWindowOrBackToTheMenu()
	{
		Fresh();
		Setup.Scene();
		// From stage 2 a start costs coins, so with none the main menu's Play button asks the
		// player to get more.
		UserManager.GetInstance().Stage = 2;
		UserManager.GetInstance().Corns = 0;
		Tap("UI Root/Views/MainMenu/PlayButton");
		// OK leads to Help rather than straight to the window. There, NO returns to the menu
		// without opening the window or a request, YES opens the window, and Back returns to the
		// menu.
		Tap(Message + "/OK");
		Assert.Equal(UIManager.VIEW_ID.HELP, Play.View);
		Assert.Null(Player.Find(Message));
		Tap("UI Root/Views/Help/GetCoinsNO", 100);
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
		Assert.Null(Player.Find(Window));
		Assert.False(IAPConnection.GetInstance().Purchasing);
		Tap("UI Root/Views/MainMenu/PlayButton");
		Tap(Message + "/OK");
		Tap("UI Root/Views/Help/GetCoinsYES", 100);
		Assert.Equal(0, Player.Find(Window).transform.localPosition.y, 1);
		Tap("UI Root/Views/Help/BackButton");
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
		UserManager.GetInstance().Stage = 1;
	}

	[Fact]
	public void MessageOkActsOnTheTypeAndNoOnlyCloses()
	{
		Fresh();
		Setup.Scene();
		MessageWindow window = MessageWindow.GetInstance();
		// For type 1, NO only closes the message and OK opens the shop.
		window.ShowMessage(string.Empty, "shop?", 1);
		Tap(Message + "/NO");
		Assert.Null(Player.Find(Message));
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);

		window.ShowMessage(string.Empty, "shop?", 1);
		Tap(Message + "/OK");
		Assert.Equal(UIManager.VIEW_ID.SHOP, Play.View);
		Tap(Shop + "BackButton");
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);

		// For type 5, OK opens the purchase window.
		window.ShowMessage(string.Empty, "purchase?", 5);
		Tap(Message + "/OK", 100);
		Assert.NotNull(Player.Find(Window));

		// For type 6, OK writes an "[open url] " line to Player.Out and closes the message; the
		// output is captured here and restored in finally.
		StringWriter said = new StringWriter();
		TextWriter out0 = Player.Out;
		Player.Out = said;
		try {
			window.ShowMessage(string.Empty, "review?", 6);
			Tap(Message + "/OK");
		}
		finally { Player.Out = out0; }
		Assert.StartsWith("[open url] ", said.ToString());
		Assert.Null(Player.Find(Message));
	}
}
