using UnityEngine;
using Xunit;

public class PlayTests
{
	static string BannerText()
	{
		Transform banner = MessageWindow.GetInstance().transform.FindChild("StageTargetBanner(Clone)");
		return banner == null ? null : (banner.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel).text;
	}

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
		Play.Start(1, 10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(600, user.Corns);

		Play.Start(5, 10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(600 - user.CONTINUE_COST_CORNS, user.Corns);

		Play.Start(5, 10);
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, Play.View);
		Assert.Equal("Not enough gold corns, get more now?", MessageText());
		Assert.False(Play.Engine.GameTimePlaying());
	}

	[Fact]
	public void TheBoardFillsFromTheLevelTheBarsSlideInAndTheGoalBannerCloses()
	{
		UserManager.GetInstance().Corns = 1000;
		Play.Start(5, 200);
		Assert.Equal(11, Play.Engine.row);
		for (int x = 0; x < 9; x++)
			for (int y = 0; y < Play.Engine.colum; y++)
				Assert.True(Play.Engine.GetCubeByPos(x, y) != null);
		Assert.Equal(0, GameTopBannerView.GetInstance().transform.localPosition.y, 1);
		Assert.Equal(-896, GamePropsBannerView.GetInstance().transform.localPosition.y, 1);
		Assert.StartsWith("Get " + StageManager.GetInstance().TargetScore + " score.", BannerText());
		Player.Step(300);
		Assert.Null(BannerText());
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void ASwipeThatMakesALineBreaksItScoresAndTheJewelsFallAndRefill()
	{
		Play.Start(1);
		Assert.Equal(3, Play.Engine.GetCubeType(4, 2));
		Play.Swipe(4, 2, "down", 300);
		Assert.True(GameView.GetInstance().Score >= 300);
		Assert.Equal(GameView.GetInstance().Score.ToString(), (Player.Find("UI Root/Views/Game/GameScore").GetComponent(typeof(UILabel)) as UILabel).text);
		for (int x = 0; x < Play.Engine.row; x++)
			for (int y = 0; y < Play.Engine.colum; y++)
				Assert.InRange(Play.Engine.GetCubeType(x, y), 1, 7);
		Assert.Equal(0, Player.Exceptions);
	}

	[Fact]
	public void ASwipeThatMakesNoLineSwapsBack()
	{
		Play.Start(1);
		Play.Swipe(4, 2, "down", 300);
		Play.Swipe(4, 5, "right", 600);
		int x, y, score = GameView.GetInstance().Score;
		string direction;
		Assert.True(Play.FindMove(out x, out y, out direction, false));
		GameObject jewel = Play.Engine.GetCubeByPos(x, y);
		Vector3 place = jewel.transform.localPosition;
		Play.Swipe(x, y, direction, 0);
		Assert.True(Play.StepUntil(() => jewel.transform.localPosition != place, 30));
		Player.Step(200);
		Assert.Same(jewel, Play.Engine.GetCubeByPos(x, y));
		Assert.Equal(place, jewel.transform.localPosition);
		Assert.Equal(score, GameView.GetInstance().Score);
	}

	[Fact]
	public void TheTrainingBannersStepOnWithTheShownMatchesAndFourInALineMakesAPowerJewel()
	{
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
		int n = 0;
		for (int x = 0; x < Play.Engine.row; x++)
			for (int y = 0; y < Play.Engine.colum; y++) {
				GameObject o = Play.Engine.GetCubeByPos(x, y);
				if (o != null && (o.GetComponent(typeof(GameCube)) as GameCube).IsPowerCube())
					n++;
			}
		return n;
	}

	[Fact]
	public void StageOneIsWonAndRecordedAndNextPlaysStageTwo()
	{
		Play.Start(1);
		Play.Swipe(4, 2, "down", 300);
		Play.Swipe(4, 5, "right", 400);
		Play.UntilEnd(300);
		Player.Step(300);
		Assert.Equal(UIConstants.VIEW_TYPE_LEVEL_VICTORY, Play.View);
		Assert.Equal(GameView.GetInstance().Score, StageManager.StageScore(1));
		Assert.False(StageManager.StageLocked(2));
		Assert.Equal(0, Player.Exceptions);

		Play.Tap("UI Root/Views/LevelVictory/NextButton");
		Player.Step(10);
		Assert.Equal(UIConstants.VIEW_TYPE_GAME, Play.View);
		Assert.Equal(2, StageManager.GetInstance().CurrentStage);
	}

	[Fact]
	public void WhenTheTimeRunsOutAStageIsLostAndRetryPlaysItAgain()
	{
		UserManager.GetInstance().Corns = 1000;
		Play.Start(6, 300);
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
