using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Menu = "UI Root/Views/MainMenu/";

	static Transform SettingWindow() { return MessageWindow.GetInstance().transform.FindChild("SettingWindow(Clone)"); }

	static AudioClip LastSound() { return (MusicManager.GetInstance().GetComponent(typeof(AudioSource)) as AudioSource).lastPlayed; }

	static string Text(string path) { return (Player.Find(path).GetComponent(typeof(UILabel)) as UILabel).text; }

	static Transform Grid() { return Player.Find("UI Root/Views/GlobalLeaderBoard/GlobalLeaderBoardPanel/grid").transform; }

	/// <summary>What the player prints while the action runs.</summary>
	static string Printed(Action action)
	{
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
		Assert.Equal(0, window.localPosition.y, 1);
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
		Assert.Equal("OK", Text(Menu + "ChangeNickNameButton/Label"));
		Player.Type("Alice");
		Play.Tap(Menu + "ChangeNickNameButton");
		Assert.Equal("MODIFY", Text(Menu + "ChangeNickNameButton/Label"));
		Assert.Equal("Alice", Text(Menu + "MyInfoPanel/NameLabel"));
		Assert.Equal("Alice", Setup.Restart<UserManager>().GetUserName());
	}

	[Fact]
	public void GameCenterButtonSignsInAndShowsTheLeaderboard()
	{
		Setup.Scene();
		Assert.Contains("[game center] leaderboard shown", Printed(() => Play.Tap(Menu + "GameCenterButton")));
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void GlobalScoresShowsALoadingRowThenAppRowsThatOpenTheirStoreLinks()
	{
		Setup.Scene();
		Play.Tap(Menu + "GlobalScoresButton");
		Assert.Equal(9, Play.View);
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
		user.SetUserName("ABCDEFGHIJKLM");
		Assert.Equal("ABCDEFGHIJ", user.GetUserName());
		Assert.Equal("ABCDEFGHIJ", Setup.Restart<UserManager>().GetUserName());
		user.SetUserName("");
		Assert.Equal("HIGH SCORE", user.GetUserName());
		Assert.Equal("HIGH SCORE", Setup.Restart<UserManager>().GetUserName());
	}

	[Fact]
	public void TheLeaderboardIsRebuiltAfreshWithoutDuplicates()
	{
		Setup.Scene();
		GlobalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();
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
	public void SoundEffectsStayOffWhileTheSettingRecordSaysSo()
	{
		DataManager.saveRecord("SettingRecord", new byte[] { 1, 1, 0 });
		Setup.Restart<SettingManager>();
		try {
			Setup.Scene();
			Play.Tap(Menu + "SettingButton");
			Assert.Null(LastSound());
			Player.Step(120);
			Assert.NotNull(SettingWindow());
		} finally {
			SettingManager.GetInstance().SetSEEnable(true);
		}
	}
}
