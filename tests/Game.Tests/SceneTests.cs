/*
 * Loads the scene and checks that it opens on the main menu without exceptions, that all nine
 * views are registered, and that every prefab the engine, the cubes and the windows clone from is
 * assigned and inactive in the hierarchy, so none shows until it is cloned.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void TheSceneOpensOnItsMainMenuWithEveryViewAndPrefabSet()
	{
		Setup.Scene(60);
		Assert.Equal(0, Player.Exceptions);
		Assert.Equal(UIConstants.VIEW_TYPE_MAIN_MENU, UIManager.GetInstance().CurrentView());
		// View ids 1 to 9 must all be filled; the assert message names the missing id.
		for (int id = 1; id <= 9; id++)
			Assert.True(UIManager.GetInstance().views[id] != null, "view " + id);

		GameEngine engine = GameEngine.GetInstance();
		GameCube cube = engine.cubePrefab.GetComponent(typeof(GameCube)) as GameCube;
		MessageWindow window = MessageWindow.GetInstance();
		foreach (GameObject prefab in new[] { engine.cubeBackgroundPrefab, engine.powerBulletPrefab, engine.starScaleInPrefab,
			engine.starScaleOutPrefab, engine.whiteSquareScaleOutPrefab, engine.magicRowPrefab, engine.magicColumPrefab,
			engine.magicSquarePrefab, engine.magicAllPrefab, engine.DestroyWallEffectPrefab, cube.FruitScorePrefab,
			cube.GatherBulletPrefab, cube.TrappedPrefab, cube.TrappedTextPrefab, cube.FruitChainPrefab, cube.EggLinePrefab,
			cube.DestroyEffectRed, cube.DestroyingEffectPrefab, GameTopBannerView.GetInstance().coinsBulletPrefab,
			window.messageWindowPrefab, window.warningWindowPrefab, window.goldCornsPurchaseWindowPrefab,
			window.settingWindowPrefab, window.stageTargetBannerPrefab, window.pauseWindowPrefab, window.reviewWindowPrefab,
			GlobalLeaderBoardPanel.GetInstance().adsItemPrefab })
			Assert.True(prefab != null && !prefab.activeInHierarchy);
	}
}
