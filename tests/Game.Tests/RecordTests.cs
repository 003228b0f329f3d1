/*
 * Checks the saved records: user and setting values read back after Setup.Restart reloads the
 * manager, a user record of the wrong size is replaced by defaults and written back at full size,
 * raw records round-trip through DataManager, and the lives ceiling only grows and is kept in
 * prefs.txt.
 */
using UnityEngine;
using Xunit;

public class RecordTests
{
	[Fact]
	public void UserAndSettingRecordsSurviveARestart()
	{
		UserManager user = UserManager.GetInstance();
		user.Corns = 1234;
		user.Stage = 7;
		SettingManager.GetInstance().SetSEEnable(false);

		UserManager reloaded = Setup.Restart<UserManager>();
		Assert.Equal(1234, reloaded.Corns);
		Assert.Equal(7, reloaded.Stage);
		Assert.False(Setup.Restart<SettingManager>().IsSEEnable());
		// Turned back on so later tests start with sound effects enabled.
		SettingManager.GetInstance().SetSEEnable(true);
	}

	[Fact]
	public void AWrongSizeRecordFallsBackToDefaultsAndIsWrittenBack()
	{
		// Seven bytes is not the user record's size, so the reload applies the defaults (500
		// coins, stage 1, the default name) and writes a 25-byte record in its place.
		DataManager.saveRecord("UserRecord", new byte[7]);
		UserManager user = Setup.Restart<UserManager>();
		Assert.Equal(500, user.Corns);
		Assert.Equal(1, user.Stage);
		Assert.Equal("HIGH SCORE", user.GetUserName());
		Assert.Equal(25, DataManager.loadRecord("UserRecord").Length);
	}

	[Fact]
	public void ARecordLoadsBackAndAMissingOneLoadsEmpty()
	{
		DataManager.saveRecord("TestRecord", new byte[] { 1, 2, 3 });
		Assert.Equal(new byte[] { 1, 2, 3 }, DataManager.loadRecord("TestRecord"));
		Assert.Empty(DataManager.loadRecord("NoSuchRecord"));
	}

	[Fact]
	public void MaxLivesOnlyRisesAndIsKeptOnDisk()
	{
		LifeManager lives = LifeManager.GetInstance();
		Assert.True(lives.MaxLives >= 5);
		// Asking for 6 after 8 leaves the ceiling at 8.
		lives.ExpandMaxLivesTo(8);
		lives.ExpandMaxLivesTo(6);
		Assert.Equal(8, lives.MaxLives);
		Assert.Contains("MaxLivesRecord=8", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "prefs.txt")));
	}
}
