/*
 * Builds the game's whole object tree in code, then hands the console to Player.Run, which steps
 * frames and feeds taps to objects found by path. Load must run first. It makes the inactive
 * Prefabs holder that every Prefab call hangs from, then the scaled UI root. The Build methods
 * hang the engine, banners, windows and views from that root and fill the scripts' fields with the
 * objects they made. Make and its wrappers place every object, so each position is in pixels of
 * its parent. Object names become the path segments that the console's tap and show commands look
 * up.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's scene, built in code (in Unity this was the scene file): the UI root with the
/// persistent objects, the views that UIManager switches, and the prefabs, kept under an inactive
/// holder so that only their copies run. Art is blank: a sprite is only a name.
/// </summary>
public class MainScene
{
	/// <summary>
	/// Set only by Load. Prefab reads its transform, so calling Prefab before Load throws a
	/// NullReferenceException.
	/// </summary>
	static GameObject _prefabs;
	
	public static void Main()
	{
		// Load runs first, so the whole tree exists before the console's first frame calls Start
		// on its scripts.
		Load();
		Player.Run(Console.In, Console.Out);
	}
	
	/// <summary>
	/// An object with these components under parent, at (x, y) in the parent's pixels.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The parent is set first because the parent setter keeps world position and scale by
		// rewriting the local values. Under the UI root (scale 2/Screen.height), a fresh object's
		// scale of 1 would become Screen.height/2. The next two lines then put the object back
		// into the parent's own pixels.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(1, 1, 1);
		// A type listed twice gets two components, and GetComponent later returns the first of
		// them.
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}
	
	static T Make<T>(string name, Transform parent, float x, float y, params Type[] components) where T : Component
	{
		GameObject go = Make(name, parent, x, y, components);
		// Reuses a T (or a subclass of T) already added from components, so
		// Make<MusicManager>(..., typeof(MusicManager)) yields one MusicManager, not two. A T is
		// added only when none was listed.
		return go.GetComponent(typeof(T)) as T ?? go.AddComponent(typeof(T)) as T;
	}
	
	static UISprite Sprite(string name, Transform parent, float x, float y, string spriteName)
	{
		UISprite sprite = Make<UISprite>(name, parent, x, y);
		sprite.spriteName = spriteName;
		return sprite;
	}
	
	static UILabel Label(string name, Transform parent, float x, float y, string text)
	{
		UILabel label = Make<UILabel>(name, parent, x, y);
		label.text = text;
		return label;
	}
	
	/// <summary>
	/// A button: a sprite named after it, an image button and its script.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, params Type[] scripts)
	{
		GameObject go = Make(name, parent, x, y, scripts);
		// The sprite comes from the scripts when they list UISprite (the props and shop buttons
		// do), or is added otherwise. It is named after the button, so the object name, the sprite
		// name and the console path segment are the same word.
		go.AddComponent<UIImageButton>();
		(go.GetComponent(typeof(UISprite)) as UISprite ?? go.AddComponent<UISprite>()).spriteName = name;
		return go;
	}
	
	/// <summary>
	/// A button that sends functionName to target when clicked.
	/// </summary>
	static GameObject MessageButton(string name, Transform parent, float x, float y, GameObject target, string functionName)
	{
		// Button has already added UIButtonMessage from its scripts list, so this GetComponent
		// finds it.
		UIButtonMessage message = Button(name, parent, x, y, typeof(UIButtonMessage)).GetComponent(typeof(UIButtonMessage)) as UIButtonMessage;
		// The method is named only by this string, so the compiler does not check it against
		// target.
		message.target = target;
		message.functionName = functionName;
		return message.gameObject;
	}
	
	static GameObject Prefab(string name, params Type[] components)
	{
		// Every prefab sits at (0, 0) under the inactive holder. It and its children are therefore
		// inactive in the hierarchy, and their scripts get no frame calls.
		return Make(name, _prefabs.transform, 0, 0, components);
	}
	
	public static void Load()
	{
		// Made before anything else, because the Build methods below call Prefab.
		_prefabs = new GameObject("Prefabs");
		_prefabs.SetActive(false);
		
		// NGUI's root: 2 world units for the screen's 1136 pixels.
		GameObject root = new GameObject("UI Root");
		root.AddComponent<MyUIRoot>();
		// One world unit equals Screen.height/2 pixels, so every child position below is in screen
		// pixels from the centre. For example, y = Screen.height/2 is the top edge.
		root.transform.localScale = new Vector3(2.0f / Screen.height, 2.0f / Screen.height, 2.0f / Screen.height);
		Transform ui = root.transform;
		
		Camera camera = Make<Camera>("Camera", ui, 0, 0);
		MusicManager music = Make<MusicManager>("MusicManager", ui, 0, 0, typeof(AudioSource), typeof(MusicManager));
		// Each clip is named after its index, se0 to se35.
		music.soundEffects = new AudioClip[36];
		for (int i = 0; i < music.soundEffects.Length; i++)
		{
			music.soundEffects[i] = new AudioClip();
			music.soundEffects[i].name = "se" + i;
		}
		
		BuildGameEngine(ui);
		// Sits at the top edge, half the screen height above the centre. Both banners hang from
		// it, so their y values count down from the top.
		Transform top = Make("Anchor (Top)", ui, 0, Screen.height / 2).transform;
		BuildTopBanner(top);
		BuildPropsBanner(top);
		
		Make("SkillManager", ui, 0, 0, typeof(SkillManager));
		Make("GameCenterConnection", ui, 0, 0, typeof(GameCenterConnection));
		Make("IABConnection", ui, 0, 0, typeof(IABConnection));
		Make("MyUnityGameObjectReceiver", ui, 0, 0, typeof(MyUnityGameObjectReceiver));
		// Made before the message window, because the pause prefab's Resume, Restart and Menu
		// buttons target this object.
		GameObject pause = Make("PauseWindow", ui, 0, 0, typeof(PauseWindow));
		BuildMessageWindow(ui, pause);
		
		// Made last. It gets the camera made above and the views built on the next line.
		UIManager manager = Make<UIManager>("UIManager", ui, 0, 0);
		manager.uiCamera = camera;
		manager.views = BuildViews(Make("Views", ui, 0, 0).transform);
	}
	
	static void BuildGameEngine(Transform ui)
	{
		// The board's bottom left corner; tiles are 80 pixels, 8 columns and 9 rows in view.
		GameEngine engine = Make<GameEngine>("GameEngine", ui, -320, -400);
		// With 80-pixel tiles, the 8 columns span x -320 to 320 and the 9 rows span y -400 to 320
		// around the root's centre.
		engine.tileWidth = engine.tileHeight = 80;
		engine._cubeMoveSpeed = 300;
		engine._cubeTypeCount = 6;
		engine.timeMode = true;
		Transform anchor = Make("Anchor", engine.transform, 0, 0).transform;
		Make("BackgroundPanel", anchor, 0, 0, typeof(UIPanel));
		Transform panel = Make("GamePanel", anchor, 0, 0, typeof(UIPanel)).transform;
		Make("GameHint", panel, 0, 0, typeof(UISprite), typeof(GameHint));
		// Starts off screen at y 2000, so the console's show command skips it there.
		Make("Chui", panel, 0, 2000, typeof(UISprite), typeof(ChuiScript));
		
		// The cube's effect fields point to prefabs outside its own tree. Copying a cube remaps
		// only references inside the copied tree, so every copy keeps pointing at these shared
		// prefabs.
		GameObject cube = Prefab("Cube", typeof(GameCube), typeof(UIImageButton));
		Sprite("Background", cube.transform, 0, 0, "");
		GameCube script = cube.GetComponent(typeof(GameCube)) as GameCube;
		// One blank DestroyEffect prefab fills all six colour fields on this line and the next.
		script.DestroyEffectRed = script.DestroyEffectBlue = script.DestroyEffectYellow = Prefab("DestroyEffect");
		script.DestroyEffectGreen = script.DestroyEffectOri = script.DestroyEffectPurple = script.DestroyEffectRed;
		// One Effect prefab fills the seven fields on this line and the next.
		script.SelecteEffect = script.DestroyingEffectPrefab = script.StrikeEffectPrefab = Prefab("Effect");
		script.PowerPrefab = script.PowerBombPrefab = script.PowerBombTypePrefab = script.TrappedEffectPrefab = script.SelecteEffect;
		script.FruitScorePrefab = Prefab("FruitScore", typeof(UILabel));
		script.GatherBulletPrefab = Prefab("GatherBullet", typeof(GatherBullet));
		// The bullet's sprite is a child object named s, not a component on the bullet itself.
		Sprite("s", script.GatherBulletPrefab.transform, 0, 0, "");
		script.TrappedPrefab = Prefab("Trapped", typeof(UIFilledSprite));
		script.TrappedTextPrefab = Prefab("TrappedText", typeof(UILabel));
		script.FruitChainPrefab = Prefab("FruitChain", typeof(UISprite));
		script.EggLinePrefab = Prefab("EggLine", typeof(UISprite));
		
		engine.cubePrefab = cube;
		engine.cubeBackgroundPrefab = Prefab("CubeBackground", typeof(UISprite), typeof(GameCubeBackground));
		engine.powerBulletPrefab = Prefab("PowerBullet", typeof(UISprite), typeof(PowerBulletScript));
		engine.starScaleInPrefab = Prefab("StarScaleIn", typeof(UISprite), typeof(StarScaleInEffect));
		engine.starScaleOutPrefab = Prefab("StarScaleOut", typeof(UISprite), typeof(StarScaleOutEffect));
		engine.whiteSquareScaleOutPrefab = Prefab("WhiteSquareScaleOut", typeof(UISprite), typeof(WhiteSquareScaleOut));
		// All four magic fields share one MagicEffect prefab.
		engine.magicColumPrefab = engine.magicRowPrefab = engine.magicSquarePrefab = engine.magicAllPrefab = Prefab("MagicEffect");
		engine.DestroyWallEffectPrefab = Prefab("WallEffect");
	}
	
	static void BuildTopBanner(Transform top)
	{
		// Shown at y 0 under the top anchor, hidden above the screen.
		GameTopBannerView view = Make<GameTopBannerView>("GameTopBannerView", top, 0, 250);
		Transform t = view.transform;
		view.coinsBulletPrefab = Prefab("CoinsBullet", typeof(UISprite), typeof(CoinsBulletScript));
		view.coinsBulletTargetObj = Sprite("Coins", t, 250, -60, "coins").gameObject;
		
		// Moves and Time share the spot (-220, -80). The five target objects below all share (0,
		// -140).
		view.targetMovesObj = Make("Moves", t, -220, -80);
		view._movesLabel = Label("MovesLabel", view.targetMovesObj.transform, 0, 0, "");
		view.targetTimeObj = Make("Time", t, -220, -80);
		view._timeClockFilledSprite = Make<UIFilledSprite>("Clock", view.targetTimeObj.transform, 0, 0);
		view._timeClockLabel = Label("TimeLabel", view.targetTimeObj.transform, 0, -40, "");
		
		view.targetScoreObj = Make("TargetScore", t, 0, -80);
		view._scoreSLider = Make<UIFilledSprite>("ScoreSlider", view.targetScoreObj.transform, 0, 0);
		// Stretched by scale to 200 by 20. The fill next to it keeps scale 1.
		view._scoreSLider.transform.localScale = new Vector3(200, 20, 1);
		view._scoreFill = Make<UIFilledSprite>("ScoreFill", view.targetScoreObj.transform, 0, 0);
		view._stageScoreLabel = Label("TargetScoreLabel", view.targetScoreObj.transform, 0, -30, "");
		// Three stars at x -60, 0 and 60, 30 pixels above the score bar.
		view._star1 = Make<UIFilledSprite>("Star1", view.targetScoreObj.transform, -60, 30);
		view._star2 = Make<UIFilledSprite>("Star2", view.targetScoreObj.transform, 0, 30);
		view._star3 = Make<UIFilledSprite>("Star3", view.targetScoreObj.transform, 60, 30);
		
		// Object names differ from the field names: targetMudObj is TargetGlass, and
		// targetMushroomObj below is TargetStone. Console paths use the object names.
		view.targetMudObj = Make("TargetGlass", t, 0, -140);
		view._mudLabel = Label("GlassLabel", view.targetMudObj.transform, 0, 0, "");
		
		view.targetGatherObj = Make("TargetGather", t, 0, -140);
		Transform gather = view.targetGatherObj.transform;
		// Three columns at x -80, 0 and 80: the fruit at y 0, its count 30 below, and its OK mark
		// 20 to the right of the count.
		view._gatherFruit1 = Sprite("Fruit1", gather, -80, 0, "");
		view._gatherFruit2 = Sprite("Fruit2", gather, 0, 0, "");
		view._gatherFruit3 = Sprite("Fruit3", gather, 80, 0, "");
		view._gatherNumLabel1 = Label("Count1", gather, -80, -30, "");
		view._gatherNumLabel2 = Label("Count2", gather, 0, -30, "");
		view._gatherNumLabel3 = Label("Count3", gather, 80, -30, "");
		view._gatherOK1 = Sprite("OK1", gather, -60, -30, "");
		view._gatherOK2 = Sprite("OK2", gather, 20, -30, "");
		view._gatherOK3 = Sprite("OK3", gather, 100, -30, "");
		
		view.targetDiamondObj = Make("TargetDiamond", t, 0, -140);
		view._diamondSprite = Sprite("Diamond", view.targetDiamondObj.transform, -40, 0, "diamond");
		view._diamondLabel = Label("DiamondLabel", view.targetDiamondObj.transform, 20, 0, "");
		
		view.targetMushroomObj = Make("TargetStone", t, 0, -140);
		view._mushroomLabel = Label("StoneLabel", view.targetMushroomObj.transform, 0, 0, "");
		
		view.targetRescueObj = Make("TargetRescue", t, 0, -140);
		view._rescueFillSprite = Make<UIFilledSprite>("RescueFill", view.targetRescueObj.transform, -40, 0);
		view._rescueLabel = Label("RescueLabel", view.targetRescueObj.transform, 20, 0, "");
	}
	
	static void BuildPropsBanner(Transform top)
	{
		// Shown at y -896 under the top anchor (near the bottom of the screen), hidden below it.
		GamePropsBannerView view = Make<GamePropsBannerView>("GamePropsBannerView", top, 0, -1200);
		// names, prices and the view fields below are matched by index. names[i] is the button's
		// object and sprite name, prices[i] is its cost, and i + 1 is its targetType (AddTime 1
		// through Reshuffle 7).
		string[] names = { "AddTime", "Hammer", "Row", "Column", "Bomb", "ColourBlast", "Reshuffle" };
		int[] prices = { 100, 300, 200, 200, 200, 300, 50 };
		UISprite[] sprites = new UISprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// x = -270 + 90i spaces the seven buttons evenly from -270 (i = 0) to 270 (i = 6).
			// UISprite is listed so that Button reuses it instead of adding a second.
			GameObject button = Button(names[i], view.transform, -270 + i * 90, -150, typeof(UISprite), typeof(PropsButton));
			PropsButton props = button.GetComponent(typeof(PropsButton)) as PropsButton;
			props.targetType = i + 1;
			props.coinsCost = prices[i];
			sprites[i] = button.GetComponent(typeof(UISprite)) as UISprite;
		}
		// Index order decides which button each view field holds: Hammer goes to buttonChui, and
		// ColourBlast goes to buttonDestroyType. Reordering names moves buttons between fields.
		view.buttonAddTime = sprites[0];
		view.buttonChui = sprites[1];
		view.buttonDestroyRow = sprites[2];
		view.buttonDestroyColum = sprites[3];
		view.buttonDestroyBomb = sprites[4];
		view.buttonDestroyType = sprites[5];
		view.buttonRefresh = sprites[6];
		view.priceAddTime = prices[0];
		view.priceChui = prices[1];
		view.priceDestroyRow = prices[2];
		view.priceDestroyColum = prices[3];
		view.priceDestroyBomb = prices[4];
		view.priceDestroyType = prices[5];
		view.priceRefresh = prices[6];
	}
	
	static void BuildMessageWindow(Transform ui, GameObject pause)
	{
		MessageWindow window = Make<MessageWindow>("MessageWindow", ui, 0, 0);
		// w is the live window, not a prefab. The Close buttons inside the prefabs target it, and
		// copying a prefab does not remap references outside its tree, so the copies still point
		// here.
		GameObject w = window.gameObject;
		
		window.messageWindowPrefab = Prefab("MessageWindow");
		Label("Message-Label", window.messageWindowPrefab.transform, 0, 40, "");
		// OK and NO serve as both object and sprite names. Each prefab holds its own, so equal
		// names under different parents still give distinct paths.
		Button("OK", window.messageWindowPrefab.transform, -100, -60, typeof(MessageOKButton));
		Button("NO", window.messageWindowPrefab.transform, 100, -60, typeof(MessageNOButton));
		
		window.warningWindowPrefab = Prefab("WarningWindow");
		Label("Message-Label", window.warningWindowPrefab.transform, 0, 40, "");
		Button("OK", window.warningWindowPrefab.transform, 0, -60, typeof(MessageOKButton));
		
		window.goldCornsPurchaseWindowPrefab = Prefab("GoldCornsPurchaseWindow");
		// The purchase window gets its own set of offer buttons, separate from the set in the Shop
		// view.
		BuildShop(window.goldCornsPurchaseWindowPrefab.transform);
		MessageButton("Close", window.goldCornsPurchaseWindowPrefab.transform, 250, 400, w, "PurchaseClose");
		
		window.settingWindowPrefab = Prefab("SettingWindow");
		MessageButton("Close", window.settingWindowPrefab.transform, 250, 300, w, "CloseSettingWindow");
		string[] settings = { "MagicEffect", "Music", "SoundEffects" };
		// The loop index becomes setting (MagicEffect 0, Music 1, SoundEffects 2), with the
		// buttons stacked at y 150, 50 and -50.
		for (int i = 0; i < settings.Length; i++)
		{
			(Button(settings[i], window.settingWindowPrefab.transform, 0, 150 - i * 100, typeof(SettingSwitch)).GetComponent(typeof(SettingSwitch)) as SettingSwitch).setting = i;
		}
		
		window.stageTargetBannerPrefab = Prefab("StageTargetBanner");
		Label("Label", window.stageTargetBannerPrefab.transform, 0, 0, "");
		Make("SlicedSprite (whiteBg)", window.stageTargetBannerPrefab.transform, 0, 0, typeof(UISlicedSprite));
		
		// This shares its name with the live PauseWindow object. Being inactive under the holder,
		// it is passed over by GameObject.Find, which returns only objects active in the
		// hierarchy.
		window.pauseWindowPrefab = Prefab("PauseWindow");
		Label("TargetLabel", window.pauseWindowPrefab.transform, 0, 250, "").gameObject.AddComponent<StageTargetBannerText>();
		// These three buttons target the live pause object made in Load, not anything inside this
		// prefab.
		MessageButton("Resume", window.pauseWindowPrefab.transform, 0, 100, pause, "Resume");
		MessageButton("Restart", window.pauseWindowPrefab.transform, 0, 0, pause, "Restart");
		MessageButton("Menu", window.pauseWindowPrefab.transform, 0, -100, pause, "BackToMenu");
		
		window.reviewWindowPrefab = Prefab("ReviewWindow");
		MessageButton("Close", window.reviewWindowPrefab.transform, 250, 300, w, "CloseReviewWindow");
	}
	
	/// <summary>
	/// The eight offers and the restore button, in the shop view and in the purchase window.
	/// </summary>
	static void BuildShop(Transform parent)
	{
		string[] names = { "400C", "1440C", "2800C", "6400C", "20000C", "ExtraLife", "NoLimitLife", "RemoveAd" };
		// The cast below gives each name the PurchaseType whose value is its index, so names must
		// follow those values.
		for (int i = 0; i < names.Length; i++)
		{
			// The buttons step down 80 pixels from y 320 to -240 (i = 7), and Restore sits 100
			// below the last one.
			GameObject button = Button(names[i], parent, 0, 320 - i * 80, typeof(UISprite), typeof(PurchaseCoinsButtonFruitSplash));
			(button.GetComponent(typeof(PurchaseCoinsButtonFruitSplash)) as PurchaseCoinsButtonFruitSplash)._purchaseType =
				(PurchaseCoinsButtonFruitSplash.PurchaseType)i;
		}
		Button("Restore", parent, 0, -340, typeof(RestoreButton));
	}
	
	static GameObject[] BuildViews(Transform views)
	{
		// Ten slots, indexed by the UIConstants and UIManager.VIEW_ID values and by the literals
		// 4, 6 and 9. A slot that nothing assigns stays null, and an index of 10 or more throws
		// IndexOutOfRangeException.
		GameObject[] view = new GameObject[10];
		
		// Each line stores the view in its slot and takes its transform in one expression, so the
		// children below are built under that view.
		Transform menu = (view[UIConstants.VIEW_TYPE_MAIN_MENU] = Make("MainMenu", views, 0, 0)).transform;
		Sprite("GameTitle", menu, 0, 400, "").gameObject.AddComponent<GameTitle>();
		MyInfoPanel info = Make<MyInfoPanel>("MyInfoPanel", menu, 0, 250);
		info.nameLabel = Label("NameLabel", info.transform, 0, 0, "");
		info.nameInput = Make<UIInput>("NameInput", info.transform, 0, -40);
		// The MODIFY label is a child of the button, not of the menu.
		Label("Label", Button("ChangeNickNameButton", menu, 200, 250, typeof(ChangeNickNameButton)).transform, 0, 0, "MODIFY");
		Button("PlayButton", menu, 0, 50, typeof(ContinuePlayButton));
		Button("SettingButton", menu, -200, -150, typeof(SettingButton));
		Button("GameCenterButton", menu, 0, -150, typeof(GameCenterButton));
		Button("GlobalScoresButton", menu, 200, -150, typeof(GlobalScoresButtone));
		Button("AboutButton", menu, -200, -300, typeof(AboutButton));
		Button("BoostViewButton", menu, 0, -300, typeof(BoostViewButton));
		Button("AchievementButton", menu, 200, -300, typeof(AchievementButton));
		
		// GameView sits on the view object itself, and the score and buttons below are its
		// children.
		Transform game = (view[UIConstants.VIEW_TYPE_GAME] = Make("Game", views, 0, 0, typeof(GameView))).transform;
		Make("GameScore", game, 0, 360, typeof(UILabel), typeof(GameScore));
		Button("SystemButton", game, -260, 500, typeof(SystemButton));
		Button("TimePlusButton", game, 260, 500, typeof(TimePlusButton));
		
		Transform failed = (view[UIConstants.VIEW_TYPE_LEVEL_FAILED] = Make("LevelFailed", views, 0, 0)).transform;
		Label("Label", failed, 0, 200, "Level failed");
		Button("RetryButton", failed, -120, 0, typeof(StageReplayButton));
		Button("BackButton", failed, 120, 0, typeof(HelpBackButton));
		
		Transform about = (view[4] = Make("About", views, 0, 0)).transform;
		Label("Label", about, 0, 200, "A match-3 jewel game.");
		Button("BackButton", about, 0, -400, typeof(HelpBackButton));
		
		Transform victory = (view[UIConstants.VIEW_TYPE_LEVEL_VICTORY] = Make("LevelVictory", views, 0, 0)).transform;
		StagePassPanel pass = Make<StagePassPanel>("StagePassPanel", victory, 0, 200);
		// The stars are ordered left to right, at x -120, 0 and 120.
		pass.stars = new UISprite[] { Sprite("Star1", pass.transform, -120, 0, "star"), Sprite("Star2", pass.transform, 0, 0, "star"),
			Sprite("Star3", pass.transform, 120, 0, "star") };
		Button("NextButton", victory, 120, -100, typeof(StageNextButton));
		Button("ReplayButton", victory, -120, -100, typeof(StageReplayButton));
		
		Transform boost = (view[6] = Make("Boost", views, 0, 0)).transform;
		Button("ChooseBoostButton", boost, 0, 0, typeof(ChooseBoostButton));
		Button("BackButton", boost, 0, -400, typeof(HelpBackButton));
		
		Transform shop = (view[UIManager.VIEW_ID.SHOP] = Make("Shop", views, 0, 0)).transform;
		// The Shop view gets its own offer buttons, apart from the set inside the purchase window
		// prefab.
		BuildShop(shop);
		Button("BackButton", shop, 0, -450, typeof(HelpBackButton));
		
		Transform help = (view[UIManager.VIEW_ID.HELP] = Make("Help", views, 0, 0)).transform;
		Label("Label", help, 0, 200, "Get more gold coins?");
		Button("GetCoinsYES", help, -120, 0, typeof(GetCoinsYES));
		Button("GetCoinsNO", help, 120, 0, typeof(GetCoinsNO));
		Button("BackButton", help, 0, -400, typeof(HelpBackButton));
		
		Transform leaders = (view[9] = Make("GlobalLeaderBoard", views, 0, 0)).transform;
		GlobalLeaderBoardPanel board = Make<GlobalLeaderBoardPanel>("GlobalLeaderBoardPanel", leaders, 0, 300);
		Make("grid", board.transform, 0, 0, typeof(UIGrid));
		// The ad item prefab lives under the holder, though its field is on this board. Its labels
		// and sprites are children at x -100, 150, -250 and 250.
		board.adsItemPrefab = Prefab("AdsItem", typeof(UISprite), typeof(AdsAppClick));
		Label("Name-Label", board.adsItemPrefab.transform, -100, 0, "");
		Label("Price-Label", board.adsItemPrefab.transform, 150, 0, "");
		Sprite("App-Icon", board.adsItemPrefab.transform, -250, 0, "");
		Sprite("App-bookmark", board.adsItemPrefab.transform, 250, 0, "");
		Button("BackButton", leaders, 0, -450, typeof(HelpBackButton));
		return view;
	}
}
