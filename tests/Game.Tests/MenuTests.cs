/*
 * Tests the main menu by tapping its buttons in a freshly built scene, then reading back labels,
 * sprites, the current view, the last sound played and what the player prints. Settings and the
 * user name are written and then read again through Setup.Restart, which checks they survive a
 * reload from disk. Singletons carry state between tests, so each test first sets the values it
 * relies on. Tests that change settings or LANG put them back in finally blocks.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Menu = "UI Root/Views/MainMenu/";

	/// <summary>
	/// Gives null while the setting window is closed.
	/// </summary>
	static Transform SettingWindow() { return MessageWindow.GetInstance().transform.FindChild("SettingWindow(Clone)"); }

	static UISprite Switch(string name) { return SettingWindow().FindChild(name).GetComponent(typeof(UISprite)) as UISprite; }

	static AudioClip LastSound() { return (MusicManager.GetInstance().GetComponent(typeof(AudioSource)) as AudioSource).lastPlayed; }

	static string Text(string path) { return (Player.Find(path).GetComponent(typeof(UILabel)) as UILabel).text; }

	static Transform Grid() { return Player.Find("UI Root/Views/GlobalLeaderBoard/GlobalLeaderBoardPanel/grid").transform; }

	/// <summary>What the player prints while the action runs.</summary>
	static string Printed(Action action)
	{
		// Player.Out is restored in finally, so an action that throws still leaves the original
		// writer in place.
		TextWriter saved = Player.Out;
		StringWriter output = new StringWriter();
		Player.Out = output;
		try {
			action();
		} finally {
			Player.Out = saved;
		}
		return output.ToString();
	}

	[Fact]
	public void SettingButtonClicksAndOpensTheSettingWindowOnceUntilItsCloseButton()
	{
		SettingManager.GetInstance().SetSEEnable(true);
		Setup.Scene();
		Play.Tap(Menu + "SettingButton");
		Assert.Same(MusicManager.GetInstance().soundEffects[MusicManager.SE_BUTTON], LastSound());
		Player.Step(120);
		Transform window = SettingWindow();
		// After 120 steps the window must sit at y 0, compared to one decimal place.
		Assert.Equal(0, window.localPosition.y, 1);
		// A second tap while the window is open must not add another one, so MessageWindow keeps a
		// single child.
		Play.Tap(Menu + "SettingButton");
		Player.Step(120);
		Assert.Equal(1, MessageWindow.GetInstance().transform.childCount);
		Player.Tap(window.FindChild("Close").gameObject);
		Player.Step(120);
		Assert.Null(SettingWindow());
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void ChangeNickNameTakesTheTypedNameWhichComesBackFromDiskAsTyped()
	{
		UserManager.GetInstance().SetUserName("");
		Setup.Scene();
		Play.Tap(Menu + "ChangeNickNameButton");
		// The first tap switches the button to "OK". Typing and tapping again commits the name and
		// switches the button back to "MODIFY".
		Assert.Equal("OK", Text(Menu + "ChangeNickNameButton/Label"));
		Player.Type("Alice");
		Play.Tap(Menu + "ChangeNickNameButton");
		Assert.Equal("MODIFY", Text(Menu + "ChangeNickNameButton/Label"));
		Assert.Equal("Alice", Text(Menu + "MyInfoPanel/NameLabel"));
		Assert.Equal("Alice", Setup.Restart<UserManager>().GetUserName());
		Play.Tap(Menu + "ChangeNickNameButton");
		// A name with é checks that non-ASCII text comes back from disk unchanged.
		Player.Type("José");
		Play.Tap(Menu + "ChangeNickNameButton");
		Assert.Equal("José", Text(Menu + "MyInfoPanel/NameLabel"));
		Assert.Equal("José", Setup.Restart<UserManager>().GetUserName());
	}

	[Fact]
	public void GameCenterButtonSignsInAndShowsTheLeaderboardAndAchievementButtonTheAchievements()
	{
		Setup.Scene();
		Assert.Contains("[game center] leaderboard shown", Printed(() => Play.Tap(Menu + "GameCenterButton")));
		Assert.Contains("[game center] achievements shown", Printed(() => Play.Tap(Menu + "AchievementButton")));
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void GlobalScoresShowsALoadingRowThenAppRowsThatOpenTheirStoreLinks()
	{
		Setup.Scene();
		Play.Tap(Menu + "GlobalScoresButton");
		Assert.Equal(9, Play.View);
		// The grid holds 7 rows, with the loading row first. Tapping the loading row prints
		// nothing, and tapping an app row prints a store link.
		Assert.Equal(7, Grid().childCount);
		Assert.Equal("LOADING... LEADBOARD...", (Grid().GetChild(0).FindChild("Name-Label").GetComponent(typeof(UILabel)) as UILabel).text);
		Assert.Equal("", Printed(() => Player.Tap(Grid().GetChild(0).gameObject)));
		Assert.Contains("[open url] itms-apps://", Printed(() => Player.Tap(Grid().GetChild(1).gameObject)));
		Play.Tap("UI Root/Views/GlobalLeaderBoard/BackButton");
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
	}

	[Fact]
	public void AboutAndBoostOpenTheirViewsAndGoBack()
	{
		Setup.Scene();
		Play.Tap(Menu + "AboutButton");
		// View numbers 4 (About) and 6 (Boost) are compared directly. Choosing a boost keeps the
		// view at 6.
		Assert.Equal(4, Play.View);
		Play.Tap("UI Root/Views/About/BackButton");
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
		Play.Tap(Menu + "BoostViewButton");
		Assert.Equal(6, Play.View);
		Play.Tap("UI Root/Views/Boost/ChooseBoostButton");
		Assert.Equal(6, Play.View);
		Play.Tap("UI Root/Views/Boost/BackButton");
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
	}

	[Fact]
	public void TheTitleIsChineseOnlyWhenTheSystemLanguageIs()
	{
		// LANG is saved and put back in finally, so later tests see the original language.
		string lang = Environment.GetEnvironmentVariable("LANG");
		try {
			Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
			Setup.Scene();
			Assert.Equal("Title", (Player.Find(Menu + "GameTitle").GetComponent(typeof(UISprite)) as UISprite).spriteName);
			Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
			Setup.Scene();
			Assert.Equal("Title-en", (Player.Find(Menu + "GameTitle").GetComponent(typeof(UISprite)) as UISprite).spriteName);
		} finally {
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void ALongNameIsCutToTenAndAnEmptyNameShowsHighScoreAfterARestartToo()
	{
		UserManager user = UserManager.GetInstance();
		// Thirteen letters are cut to the first ten.
		user.SetUserName("ABCDEFGHIJKLM");
		Assert.Equal("ABCDEFGHIJ", user.GetUserName());
		Assert.Equal("ABCDEFGHIJ", Setup.Restart<UserManager>().GetUserName());
		// Expected values match a ten-byte UTF-8 limit: "Josélouis" is nine characters but ten
		// bytes, because é takes two, so the final é does not fit.
		user.SetUserName("Josélouisé");
		Assert.Equal("Josélouis", user.GetUserName());
		Assert.Equal("Josélouis", Setup.Restart<UserManager>().GetUserName());
		// An empty name reads back as "HIGH SCORE", both at once and after a restart.
		user.SetUserName("");
		Assert.Equal("HIGH SCORE", user.GetUserName());
		Assert.Equal("HIGH SCORE", Setup.Restart<UserManager>().GetUserName());
	}

	[Fact]
	public void TheLeaderboardIsRebuiltAfreshWithoutDuplicates()
	{
		Setup.Scene();
		GlobalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();
		// After three rebuilds and one step, the grid still has 7 rows. The row kept from the
		// first build has been destroyed and compares equal to null. Rows sit 100 apart going down
		// from y 0.
		Transform first = Grid().GetChild(1);
		GlobalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();
		GlobalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();
		Player.Step();
		Assert.Equal(7, Grid().childCount);
		Assert.True(first == null);
		for (int i = 0; i < 7; i++)
			Assert.Equal(-100 * i, Grid().GetChild(i).localPosition.y, 1);
	}

	[Fact]
	public void TheSettingSwitchesFlipTheirSettingAndSoundEffectsStayOffAfterAReloadFromDisk()
	{
		// Sound effects start on. The finally block turns all three settings back on for later
		// tests.
		SettingManager.GetInstance().SetSEEnable(true);
		try {
			Setup.Scene();
			Play.Tap(Menu + "SettingButton");
			Player.Step(120);
			Assert.Equal("On", Switch("SoundEffects").spriteName);
			Player.Tap(Switch("SoundEffects").gameObject);
			Assert.Equal("Off", Switch("SoundEffects").spriteName);
			Player.Tap(Switch("Music").gameObject);
			Assert.False(SettingManager.GetInstance().IsBGMEnable());
			Assert.True(SettingManager.GetInstance().IsMagicEffectEnable());
			Player.Tap(Switch("MagicEffect").gameObject);
			Assert.False(SettingManager.GetInstance().IsMagicEffectEnable());
			Player.Tap(SettingWindow().FindChild("Close").gameObject);
			Player.Step(120);

			// The reloaded SettingManager still has sound effects off, and the rebuilt window
			// shows "Off".
			Assert.False(Setup.Restart<SettingManager>().IsSEEnable());
			Setup.Scene();
			Play.Tap(Menu + "SettingButton");
			// With sound effects off, the button tap plays nothing.
			Assert.Null(LastSound());
			Player.Step(120);
			Assert.Equal("Off", Switch("SoundEffects").spriteName);
			// The tap that turns sound effects back on plays nothing itself. The next button tap
			// plays the button sound.
			Player.Tap(Switch("SoundEffects").gameObject);
			Assert.Null(LastSound());
			Play.Tap(Menu + "SettingButton");
			Assert.Same(MusicManager.GetInstance().soundEffects[MusicManager.SE_BUTTON], LastSound());
		} finally {
			SettingManager.GetInstance().SetSEEnable(true);
			SettingManager.GetInstance().SetBGMEnable(true);
			SettingManager.GetInstance().SetMagicEffectEnable(true);
		}
	}
}
