/*
 * Builds the main game scene in one pass of Build, which fills static fields before the helpers
 * need them. It stores the three layer indices and the GUI camera in sGUI, sPopup, sMenu and
 * sCamera, which Menu and GameMain read, so they are set before any menu is made.
 * GamePrefabs.Build runs first because the launcher, SoundPool, texture loader, puzzle screen and
 * effect manager are all given its static prefabs. GameMain makes the puzzle screen, whose
 * components GameManager, EffectManager and the tutorials then look up or receive. Objects that
 * must point at each other are made before the ones that hold the references.
 */
using UnityEngine;

/// <summary>
/// Builds the game scene as the inspector wired it: cameras, the data and manager singletons, the
/// menus and popups under GUIManager, the puzzle board and the tutorial objects. Everything is made
/// under an inactive root and woken at the end, in the order it was made: menus before
/// GameManager, so that their Start runs first.
/// </summary>
public static partial class GameScene
{
	/// <summary>
	/// Layer indices looked up at the start of Build and used by the menu builders.
	/// </summary>
	static int sGUI, sPopup, sMenu;
	/// <summary>
	/// The GUI camera, made early in Build; every Menu and the puzzle controller take it, so it
	/// must exist before the first of them is built.
	/// </summary>
	static Camera sCamera;

	public static void Build()
	{
		sGUI = LayerMask.NameToLayer("GUI");
		sPopup = LayerMask.NameToLayer("Popup");
		sMenu = LayerMask.NameToLayer("Menu");
		// Must run before anything below reads a GamePrefabs field, or those fields are still
		// null.
		GamePrefabs.Build();

		GameObject root = new GameObject("GameScene");
		// While the root is inactive no component wakes up, so references assigned after
		// AddComponent are in place before any Awake or Start reads them.
		root.SetActive(false);

		GameObject cameraObject = SceneKit.Obj("GUICamera", root);
		// 500 units back, looking towards the GUI objects at z near 0.
		cameraObject.transform.localPosition = new Vector3(0, 0, -500);
		sCamera = cameraObject.AddComponent<Camera>();

		SceneKit.Obj("GameData", root).AddComponent<GameData>();
		GameString strings = SceneKit.Obj("GameString", root).AddComponent<GameString>();
		strings.Strings = GameContent.Strings();
		// Four spacing slots each for character and line spacing.
		strings.characterSpacings = new float[4];
		strings.lineSpacings = new float[4];
		SceneKit.Obj("LocalizeTextureLoader", root).AddComponent<LocalizeTextureLoader>().LocalizeMaterialsList = GamePrefabs.LocalizedTextures;
		SoundPool sounds = SceneKit.Obj("SoundPool", root).AddComponent<SoundPool>();
		sounds.Sounds = GamePrefabs.Sounds;
		sounds.BGMs = GamePrefabs.Musics;

		GameObject parametersObject = SceneKit.Obj("Parameters", root);
		// All the list components share this one object, which PuzzleLogic and GameManager are
		// later given whole.
		Parameters parameters = parametersObject.AddComponent<Parameters>();
		parameters.fires = parametersObject.AddComponent<FireList>();
		parameters.fires.fires = GameContent.Fires();
		parameters.audiences = parametersObject.AddComponent<SpecialAudienceList>();
		parameters.audiences.audience = GameContent.Audiences();
		parameters.stages = parametersObject.AddComponent<StageList>();
		parameters.stages.Stages = GameContent.Stages();
		parameters.system = parametersObject.AddComponent<PuzzleSystem>();
		GameContent.SetRules(parameters.system);
		parameters.honors = parametersObject.AddComponent<HonorList>();
		parameters.honors.honors = GameContent.Honors();
		SceneKit.Obj("MessageManager", root).AddComponent<MessageManager>();
		SceneKit.Obj("CoinState", root).AddComponent<CoinState>();

		GameObject stageCamera = SceneKit.Obj("StageCamera", root);
		stageCamera.transform.localPosition = new Vector3(0, 20, -100);
		stageCamera.AddComponent<Camera>().orthographic = false;
		stageCamera.AddComponent<CameraManager>().mPathName = new string[] { "CameraPath" };
		iTweenPath path = stageCamera.AddComponent<iTweenPath>();
		path.pathName = "CameraPath";
		// Four nodes whose first and last match the camera's start, so the path ends where it
		// began.
		path.nodes.AddRange(new Vector3[] { new Vector3(0, 20, -100), new Vector3(40, 25, -90), new Vector3(-40, 25, -90), new Vector3(0, 20, -100) });

		GameObject launcherObject = SceneKit.Obj("FireLauncher", root);
		FireLauncher launcher = launcherObject.AddComponent<FireLauncher>();
		launcher.normalBalls = GamePrefabs.NormalBalls;
		launcher.spawnPoints = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// Launch points at x = -30, 0 and 30.
			launcher.spawnPoints[i] = SceneKit.Obj("SpawnPoint" + i, launcherObject, -30 + 30 * i, 0).transform;
		}
		launcher.randomX = 5;
		launcher.randomZ = 5;
		launcher.speedInit = 30;
		launcher.speedRandomY = 3;

		GameObject scoresObject = SceneKit.Obj("GameScores", root);
		GameScores scores = scoresObject.AddComponent<GameScores>();
		PleasureScore pleasure = SceneKit.Obj("Pleasure", scoresObject).AddComponent<PleasureScore>();
		pleasure.Score = scores;
		// Same maximum as the pleasure gauge on the puzzle screen, 100.
		pleasure.MaxValue = 100;

		GameObject guiObject = SceneKit.Obj("GUIManager", root);
		guiObject.layer = sGUI;
		GUIManager gui = guiObject.AddComponent<GUIManager>();
		// Layouts are in a 640 by 960 reference resolution.
		gui.BasedResolution = new Vector2(640, 960);
		GameObject gameMain = GameMain(guiObject, launcherObject, scoresObject, parametersObject);
		ExMenu_Common common = CommonMenu(guiObject);
		gui.CommonMenu = common.gameObject;
		gui.GameMain = gameMain;
		// Built apart from the list because tutorial phase 15 needs its object as a button
		// receiver.
		ExMenu_Album album = AlbumMenu(guiObject);
		gui.MenuList = new GameObject[] {
			OpeningAnimation(guiObject, launcher).gameObject, Opening(guiObject).gameObject, MapSelect(guiObject).gameObject,
			ShopMenu(guiObject).gameObject, CraftMenu(guiObject).gameObject, album.gameObject, HelpMenu(guiObject).gameObject,
			OptionMenu(guiObject).gameObject, Ending(guiObject, launcher).gameObject, StatusMenu(guiObject).gameObject,
		};
		// Built ahead so the share event listeners below can be given it.
		Main_Result result = ResultPopup(guiObject, scores);
		gui.PopupList = new GameObject[] {
			Menu<Main_Ready>("Main_Ready", guiObject, sPopup).gameObject, PausePopup(guiObject).gameObject, result.gameObject,
			LosePopup(guiObject).gameObject, AudienceInfo(guiObject).gameObject, Purchased(guiObject).gameObject,
		};
		gui.Debugger = Menu<ExMenu_Debugger>("Debugger", guiObject, sPopup).gameObject;

		EffectManager effects = SceneKit.Obj("EffectManager", root).AddComponent<EffectManager>();
		effects.UIManager = gameMain;
		effects.FireworksNameCutin = GamePrefabs.NameCutin;
		// A point 300 above the puzzle screen's origin, under GameMain.
		effects.IconCollectLocator = SceneKit.Obj("IconCollectLocator", gameMain, 0, 300);
		effects.GoodPopups = GamePrefabs.GoodPopups;

		GameObject tutorialObject = SceneKit.Obj("TutorialManager", root);
		tutorialObject.layer = sGUI;
		TutorialManager tutorial = tutorialObject.AddComponent<TutorialManager>();
		for (int i = 0; i < TutorialManager.CONTENTS_COUNT; i++) {
			// TutorialObjects must already be sized to CONTENTS_COUNT; each phase gets the game
			// screen, album and common menu as possible receivers.
			tutorial.TutorialObjects[i] = GamePrefabs.Tutorial(i, tutorialObject, gameMain, album.gameObject, common.gameObject);
		}

		SceneKit.Obj("ItemShop", root).AddComponent<ItemShop>();
		SceneKit.Obj("FBEventListener", root).AddComponent<FBEventListenerEx>().result = result;
		SceneKit.Obj("TWEventListener", root).AddComponent<TWEventListenerEx>().result = result;
		SceneKit.Obj("TWEventListenerIos", root).AddComponent<TWEventListenerIosEx>().result = result;

		GameManager manager = SceneKit.Obj("GameManager", root).AddComponent<GameManager>();
		// Found on GameMain, where GameMain added it.
		manager.PuzzleController = gameMain.GetComponent<PuzzleUIController>();
		manager.UICamera = sCamera;
		manager.StageController = parametersObject;
		manager.Launcher = launcher;
		// Looks up the "Kuma" child GameMain made; renaming that child makes Find return null and
		// this line throw.
		manager.Kuma = gameMain.transform.Find("Kuma").gameObject;

		// Everything made under root wakes up now.
		root.SetActive(true);
	}

	/// <summary>
	/// A menu or popup: its controller, the open, close and idle clips, the GUI camera and the layer
	/// that its buttons are on.
	/// </summary>
	static T Menu<T>(string name, GameObject parent, int layer) where T : EX2D_GUIController
	{
		GameObject go = SceneKit.Obj(name, parent);
		go.layer = layer;
		// Open and Close as 0.3-unit clips; the Idle line below uses go.animation, so it relies on
		// this call having given the object an Animation.
		SceneKit.Clips(go, 0.3f, "Open", "Close");
		go.animation.AddClip(new AnimationClip(), "Idle");
		T menu = go.AddComponent<T>();
		menu.GUICamera = sCamera;
		// A one-bit mask of the menu's layer, e.g. layer 9 gives 512.
		menu.GUILayerMask = 1 << layer;
		menu.OpenAnimationName = "Open";
		menu.CloseAnimationName = "Close";
		menu.IdleAnimationName = "Idle";
		return menu;
	}

	static EX2D_Button Button(string name, Component menu, float x, float y)
	{
		// Buttons send "OnButtonPressed" to the menu's own object.
		return SceneKit.Button(name, menu.gameObject, x, y, menu.gameObject, "OnButtonPressed");
	}

	static EX2D_Button Button(string name, GameObject parent, Component menu, float x, float y)
	{
		// Same as above, but the button hangs under another parent inside the menu.
		return SceneKit.Button(name, parent, x, y, menu.gameObject, "OnButtonPressed");
	}

	/// <summary>
	/// A dialog in front of its menu.
	/// </summary>
	static GameObject Dialog(string name, Component menu)
	{
		GameObject go = SceneKit.Obj(name, menu.gameObject);
		// z of -100 puts the dialog nearer the camera than its menu.
		go.transform.localPosition = new Vector3(0, 0, -100);
		SceneKit.Sprite("Board", go, 0, 0, 500, 400);
		return go;
	}

	static exSprite SpriteButton(string name, Component menu, float x, float y)
	{
		// The clickable object also carries a 200 by 80 sprite.
		exSprite sprite = Button(name, menu, x, y).gameObject.AddComponent<exSprite>();
		sprite.width = 200;
		sprite.height = 80;
		return sprite;
	}

	static GameObject GameMain(GameObject gui, GameObject launcher, GameObject scores, GameObject parameters)
	{
		GameObject go = SceneKit.Obj("GameMain", gui);
		// PuzzleCell, PuzzleHandChecker, PuzzleUIController and PuzzleLogic share the GameMain
		// object, and the logic is handed the checker directly.
		go.AddComponent<PuzzleCell>();
		PuzzleHandChecker checker = go.AddComponent<PuzzleHandChecker>();
		PuzzleUIController ui = go.AddComponent<PuzzleUIController>();
		PuzzleLogic logic = go.AddComponent<PuzzleLogic>();
		logic.HandChecher = checker;
		logic.SpecialAudienceObject = parameters;
		logic.GameScoreObject = scores;
		ui.GUICamera = sCamera;
		ui.Panels = new GameObject[36];
		ui.Icons = new GameObject[36];
		for (int i = 0; i < 36; i++) {
			// A 6 by 6 grid: cell i sits in column i % 6 and row i / 6, so cell 13 is column 1,
			// row 2, at (-150, -130); each panel is named by its index.
			ui.Panels[i] = SceneKit.Obj(i.ToString(), go, -250 + 100 * (i % 6), -330 + 100 * (i / 6));
			// A 100 by 100 collider per cell, as wide as the grid spacing, so taps on adjacent
			// cells don't overlap.
			SceneKit.Collider(ui.Panels[i], 100, 100);
			ui.Panels[i].AddComponent<PuzzlePiece>();
		}
		// Indexed by cell value as set up in GamePrefabs.Build.
		ui.IconPrefabs = GamePrefabs.BallIcons;
		ui.YakuIconPrefabs = new GameObject[0];
		ui.SpawnPoints = new Transform[6];
		for (int i = 0; i < 6; i++) {
			// One spawn point above each column, at the column's x and y = 300.
			ui.SpawnPoints[i] = SceneKit.Obj("SpawnPoint" + i, go, -250 + 100 * i, 300).transform;
		}
		ui.FireworksLauncher = launcher;
		ui.PanelEraseEffect = GamePrefabs.EraseEffects;
		ui.TimeLabel = SceneKit.Label("TimeLabel", go, 200, 360);
		ui.BlueTimeText = SceneKit.Label("BlueTimeText", go, 200, 320);
		ui.RedTimeText = SceneKit.Label("RedTimeText", go, 200, 320);
		// Red and blue texts share a spot; the blue one is current at start.
		ui.TimeText = ui.BlueTimeText;
		ui.SatisfyLabel = SceneKit.Label("SatisfyLabel", go, -200, 360);
		ui.ScoreSprite = SceneKit.Sprite("ScoreBack", go, 0, 400, 300, 80);
		// Label and value are children of the score backing and move with it.
		ui.ScoreLabel = SceneKit.Label("ScoreLabel", ui.ScoreSprite.gameObject, -60, 0);
		ui.Score = SceneKit.Label("Score", ui.ScoreSprite.gameObject, 60, 0);
		ui.Kuma = SceneKit.Obj("Kuma", go, -165, -420);
		ui.Kuma.AddComponent<exSpriteAnimation>();
		ui.Scores = scores;
		// Pause and MapScroll call "OnPressButtonEx" on the puzzle screen itself.
		SceneKit.Button("Pause", go, 250, 420, go, "OnPressButtonEx");
		SceneKit.Button("MapScroll", go, -250, 420, go, "OnPressButtonEx");

		GameObject gaugeObject = SceneKit.Obj("PleasureGauge", go, -290, 0);
		GaugeController2 gauge = gaugeObject.AddComponent<GaugeController2>();
		gauge.BackGauge = SceneKit.Obj("BackGauge", gaugeObject).transform;
		gauge.GaugeArea = SceneKit.Obj("GaugeArea", gaugeObject).AddComponent<exSoftClip>();
		// The fore gauge lies inside the soft clip area, so only its part within the area shows.
		gauge.ForeGauge = SceneKit.Obj("ForeGauge", gauge.GaugeArea.gameObject).transform;
		gauge.MaxValue = 100;
		// A max value of 100 maps to a height of 300.
		gauge.MaxHeight = 300;
		gauge.ChargeTime = 0.5f;
		ui.PleasureGauge = gaugeObject;

		GameObject comboObject = SceneKit.Obj("Combo", go, 0, 250);
		// A 0.5-unit "ComboHit" clip for the combo counter.
		SceneKit.Clips(comboObject, 0.5f, "ComboHit");
		comboObject.AddComponent<ComboController>().ComboValue = SceneKit.Label("ComboValue", comboObject, 0, 0);

		GameObject vipperObject = SceneKit.Obj("VipperManager", go);
		VipperManager vipper = vipperObject.AddComponent<VipperManager>();
		vipper.GaugeArea = SceneKit.Obj("VipGaugeArea", vipperObject, -320, 230);
		vipper.text = SceneKit.Label("VipText", vipper.GaugeArea, 0, 30);
		vipper.Gauge = SceneKit.Obj("VipGauge", vipper.GaugeArea).AddComponent<exSoftClip>();
		vipper.IconArea = SceneKit.Obj("VipIconArea", vipperObject, 380, 230);
		// The balloon sits in the icon area, and its icon slot and count move with it.
		vipper.FavBaloon = SceneKit.Obj("FavBaloon", vipper.IconArea, -80, 60);
		vipper.FavIconLocator = SceneKit.Obj("FavIconLocator", vipper.FavBaloon);
		vipper.FavNum = SceneKit.Label("FavNum", vipper.FavBaloon, 30, 0);
		// The hand and sparkle prefabs come from GamePrefabs, so its Build must already have run.
		vipper.FavHandPrefabs = GamePrefabs.HandIcons;
		vipper.KiraKiraPrefab = GamePrefabs.KiraKira;
		return go;
	}
}
