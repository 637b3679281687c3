/*
 * Builds each menu and popup of the game scene in code. Every builder creates the menu component
 * with Menu<T> on a render layer, hangs sprites, labels, empty locator objects and buttons under
 * it at fixed offsets, and stores them in the menu's fields. Coordinates are centred on the
 * screen, so 0, 0 is the middle and the visible area runs from -320 to 320 across and -480 to 480
 * up. Locator and OutLocator pairs are empty objects marking where a piece rests on screen and
 * where it sits off it. MenuButton, ViewArea, ScrollArea and ResultLine build the parts that
 * several menus repeat.
 */
using UnityEngine;

/// <summary>
/// The menus and popups of the game scene, with a button object for every name that their
/// OnButtonPressed switches on, at distinct places on the 640 x 960 screen.
/// </summary>
public static partial class GameScene
{
	/// <summary>
	/// Main menu on the GUI layer: a full-screen backing, the point board, six menu buttons, the
	/// Kuma button and two dialogs, all children of the menu object.
	/// </summary>
	static ExMenu_Common CommonMenu(GameObject gui)
	{
		ExMenu_Common menu = Menu<ExMenu_Common>("CommonMenu", gui, sGUI);
		GameObject go = menu.gameObject;
		menu.Back = SceneKit.Sprite("Back", go, 0, 0, 640, 960);
		// The board rests at y 380, just under the 480 top edge; OutLocatorPointBoard at y 700
		// marks its spot above the screen.
		menu.PointBoard = SceneKit.Sprite("PointBoard", go, 0, 380, 600, 120);
		GameObject board = menu.PointBoard.gameObject;
		menu.HonorText = SceneKit.Label("HonorText", board, -150, 25);
		menu.RankText = SceneKit.Label("RankText", board, -150, -25);
		menu.CoinText = SceneKit.Label("CoinText", board, 60, 25);
		menu.PointText = SceneKit.Label("PointText", board, 200, 25);
		menu.CoinUpTimeLabel = SceneKit.Label("CoinUpTimeLabel", board, 60, -25);
		// Set to fixed English text here rather than looked up by a GameString key.
		menu.CoinUpTimeLabel.text = "Next coin";
		menu.CoinUpTime = SceneKit.Label("CoinUpTime", board, 200, -25);
		menu.DailyIcon = SceneKit.Sprite("DailyIcon", board, 280, 0, 40, 40).gameObject;
		menu.LocatorPointBoard = SceneKit.Obj("LocatorPointBoard", go, 0, 380);
		menu.OutLocatorPointBoard = SceneKit.Obj("OutLocatorPointBoard", go, 0, 700);
		menu.LocatorTitle = SceneKit.Obj("LocatorTitle", go, 0, 400);
		// LocatorSwapIn lies 600 to the right of LocatorTitle at the same height, almost a screen
		// width away.
		menu.LocatorSwapIn = SceneKit.Obj("LocatorSwapIn", go, 600, 400);

		// The Game button is named ButtonMap, so its handler and its locators (LocatorButtonMap,
		// OutLocatorButtonMap) go by that name, not by ButtonGame.
		menu.ButtonGame = MenuButton(menu, "ButtonMap", 0, 200, out menu.ButtonGameText, out menu.LocatorGame, out menu.OutLocatorGame);
		menu.ButtonAlbum = MenuButton(menu, "ButtonAlbum", 0, 100, out menu.ButtonAlbumText, out menu.LocatorAlbum, out menu.OutLocatorAlbum);
		menu.ButtonCraft = MenuButton(menu, "ButtonCraft", 0, 0, out menu.ButtonCraftText, out menu.LocatorCraft, out menu.OutLocatorCraft);
		menu.ButtonShop = MenuButton(menu, "ButtonShop", 0, -100, out menu.ButtonShopText, out menu.LocatorShop, out menu.OutLocatorShop);
		// Option and Help share the row at y -220, left and right of centre, so MenuButton sends
		// Option off to the left and Help off to the right.
		menu.ButtonOption = MenuButton(menu, "ButtonOption", -150, -220, out menu.ButtonOptionText, out menu.LocatorOption, out menu.OutLocatorOption);
		menu.ButtonHelp = MenuButton(menu, "ButtonHelp", 150, -220, out menu.ButtonHelpText, out menu.LocatorHelp, out menu.OutLocatorHelp);
		// Value labels and the new and craft icons are children of the button objects, so they
		// move with their buttons.
		menu.ValueAlbum = SceneKit.Label("ValueAlbum", menu.ButtonAlbum.gameObject, 70, 0);
		menu.ValueCraft = SceneKit.Label("ValueCraft", menu.ButtonCraft.gameObject, 70, 0);
		menu.AlbumNewIcon = SceneKit.Sprite("AlbumNewIcon", menu.ButtonAlbum.gameObject, -90, 30, 40, 40).gameObject;
		menu.CraftCreateIcon = SceneKit.Sprite("CraftCreateIcon", menu.ButtonCraft.gameObject, -90, 30, 40, 40).gameObject;

		// Kuma rests at the bottom left, -250, -330; its off-screen spot is x 420 on the same row.
		menu.LocatorKuma = SceneKit.Obj("LocatorKuma", go, -250, -330);
		menu.OutLocatorKuma = SceneKit.Obj("OutLocatorKuma", go, 420, -330);
		menu.Kuma = SpriteButton("ButtonKuma", menu, -250, -330);
		// Added to the button's own object, so the animation plays on the same sprite that takes
		// the taps.
		menu.KumaAnimation = menu.Kuma.gameObject.AddComponent<exSpriteAnimation>();

		menu.DialogNewHonor = Dialog("DialogNewHonor", menu);
		menu.NewHonorName = SceneKit.Label("NewHonorName", menu.DialogNewHonor, 0, 120);
		menu.NewHonorDesc = SceneKit.Label("NewHonorDesc", menu.DialogNewHonor, 0, 60);
		menu.NewHonorMessage = SceneKit.Label("NewHonorMessage", menu.DialogNewHonor, 0, 0);
		// Parented to the dialog so it shows and hides with it; the menu is passed along as in the
		// other Button calls.
		Button("ButtonNewHonorClose", menu.DialogNewHonor, menu, -100, -150);
		menu.DialogHardMode = Dialog("DialogHardMode", menu);
		menu.DialogHardModeDesc = SceneKit.Label("DialogHardModeDesc", menu.DialogHardMode, 0, 60);
		// This close button sits at x 100 and the honour dialog's at -100, so the two names never
		// share a spot.
		Button("ButtonHardModeClose", menu.DialogHardMode, menu, 100, -150);
		return menu;
	}

	/// <summary>
	/// A main-menu button with its label, its place and its place off the screen.
	/// </summary>
	static exSprite MenuButton(ExMenu_Common menu, string name, float x, float y, out exSpriteFont text, out GameObject locator, out GameObject outLocator)
	{
		// For ButtonOption at -150, -220 this makes LocatorButtonOption at that spot and
		// OutLocatorButtonOption at -640, -220; a button at x 0, like ButtonMap, counts as right
		// and gets 640.
		exSprite sprite = SpriteButton(name, menu, x, y);
		text = SceneKit.Label("Text", sprite.gameObject, 0, 0);
		locator = SceneKit.Obj("Locator" + name, menu.gameObject, x, y);
		// The off-screen x is a flat ±640, not an offset from x, so every button waits the same
		// distance from centre on its side.
		outLocator = SceneKit.Obj("OutLocator" + name, menu.gameObject, x < 0 ? -640 : 640, y);
		return sprite;
	}

	static ExMenu_OpeningAnimation OpeningAnimation(GameObject gui, FireLauncher launcher)
	{
		ExMenu_OpeningAnimation menu = Menu<ExMenu_OpeningAnimation>("Menu_OpeningAnimation", gui, sGUI);
		menu.fireLauncher = launcher;
		menu.Background = SceneKit.Sprite("Background", menu.gameObject, 0, 0, 640, 960).gameObject;
		// The two film strips stand at x ±300, just inside the 320 side edges.
		menu.FilmLeft = SceneKit.Obj("FilmLeft", menu.gameObject, -300, 0).AddComponent<exSpriteAnimation>();
		menu.FilmRight = SceneKit.Obj("FilmRight", menu.gameObject, 300, 0).AddComponent<exSpriteAnimation>();
		// The sentence and Kuma containers are stored as prefab references; nothing is placed in
		// the scene for them here.
		menu.OpeningSentence1ContainerPrefab = GamePrefabs.Sentence1;
		menu.OpeningSentence2ContainerPrefab = GamePrefabs.Sentence2;
		menu.OpeningKumaAnimation1ContainerPrefab = GamePrefabs.KumaAnimation1;
		menu.OpeningKumaAnimation2ContainerPrefab = GamePrefabs.KumaAnimation2;
		Button("SkipButton", menu, 250, 420);
		return menu;
	}

	static ExMenu_Opening Opening(GameObject gui)
	{
		ExMenu_Opening menu = Menu<ExMenu_Opening>("Menu_Opening", gui, sGUI);
		menu.fadeTexture = new Texture2D();
		// The logo is created at y 700, above the 480 top edge.
		menu.Logo = SceneKit.Sprite("Logo", menu.gameObject, 0, 700, 500, 200);
		menu.StartObj = SceneKit.Obj("StartObj", menu.gameObject);
		// The Start label is the face of a button named ButtonStatus inside StartObj, so hiding
		// StartObj hides both.
		menu.Start = SceneKit.Label("Start", Button("ButtonStatus", menu.StartObj, menu, 0, -200).gameObject, 0, 0);
		menu.KumaAnimation = SceneKit.Obj("Kuma", menu.gameObject, -200, -350).AddComponent<exSpriteAnimation>();
		menu.right = SceneKit.Obj("FireworkRight", menu.gameObject, 200, 100).AddComponent<exSpriteAnimation>();
		menu.left = SceneKit.Obj("FireworkLeft", menu.gameObject, -200, 100).AddComponent<exSpriteAnimation>();
		return menu;
	}

	static ExMenu_MapSelect MapSelect(GameObject gui)
	{
		ExMenu_MapSelect menu = Menu<ExMenu_MapSelect>("Menu_MapSelect", gui, sGUI);
		GameObject go = menu.gameObject;
		menu.MapIconLocator = SceneKit.Obj("MapIconLocator", go, 0, 150);
		// Order matters: index 0 is the previous map, 1 the next, 2 the far previous and 3 the far
		// next, 220 apart either side of the centre icon.
		menu.AnotherMapIconLocator = new GameObject[] {
			SceneKit.Obj("PrevMapLocator", go, -220, 150), SceneKit.Obj("NextMapLocator", go, 220, 150),
			SceneKit.Obj("FarPrevMapLocator", go, -440, 150), SceneKit.Obj("FarNextMapLocator", go, 440, 150),
		};
		menu.MapName = SceneKit.Label("MapName", go, 0, 300);
		menu.ClipArea = SceneKit.Obj("InfoWindow", go, 0, -100).AddComponent<exSoftClip>();
		menu.HiScoreValue = SceneKit.Label("HiScoreValue", go, 0, -240);
		menu.AudienceLocators = new GameObject[3];
		// Three guest slots at x -180, 0 and 180, one per guest a map lists; each gets a locator,
		// a VipButton0 to VipButton2 on it, a rank label 70 below and a badge 60 above.
		for (int i = 0; i < 3; i++) {
			float x = -180 + 180 * i;
			menu.AudienceLocators[i] = SceneKit.Obj("AudienceLocator" + i, go, x, -100);
			Button("VipButton" + i, menu, x, -100);
			// RankTexts and HardBadge are written by index, not created, so the menu must already
			// hold arrays of at least three.
			menu.RankTexts[i] = SceneKit.Label("RankText" + i, go, x, -170);
			menu.HardBadge[i] = SceneKit.Sprite("HardBadge" + i, go, x, -40, 40, 40);
		}
		Button("Back", menu, -250, 420);
		Button("ButtonStart", menu, 0, -330);
		Button("ButtonNextMap", menu, 270, 150);
		Button("ButtonPrevMap", menu, -270, 150);
		// The swipe collider is 400 by 200 over the map icons; the Next and Prev buttons at ±270
		// lie outside its ±200 width.
		GameObject swipe = SceneKit.Obj("SwipeDetector", go, 0, 150);
		// Pushed 10 back, the opposite of the -10 used elsewhere to bring a dialog in front, so
		// nearer colliders at this spot take taps first.
		swipe.transform.localPosition += Vector3.forward * 10;
		SceneKit.Collider(swipe, 400, 200);

		// Four dialogs follow, each with its own button names (DialogGameYes, DialogNoCoinYes,
		// DialogInviteYes and so on), so one handler can tell them apart.
		menu.DialogCoin = Dialog("DialogCoin", menu);
		menu.DialogCoinDesc = SceneKit.Label("DialogCoinDesc", menu.DialogCoin, 0, 120);
		menu.CurrentCoinText = SceneKit.Label("CurrentCoinText", menu.DialogCoin, -80, 40);
		menu.NextCoinText = SceneKit.Label("NextCoinText", menu.DialogCoin, 80, 40);
		Button("DialogGameYes", menu.DialogCoin, menu, -100, -120);
		Button("DialogGameNo", menu.DialogCoin, menu, 100, -120);
		menu.DialogNewMap = Dialog("DialogNewMap", menu);
		menu.DialogNewMapIconLocator = SceneKit.Obj("DialogNewMapIconLocator", menu.DialogNewMap, -120, 60);
		menu.DialogMapNo = SceneKit.Label("DialogMapNo", menu.DialogNewMap, 80, 130);
		menu.DialogMapName = SceneKit.Label("DialogMapName", menu.DialogNewMap, 80, 90);
		menu.DialogKumaMessage = SceneKit.Label("DialogKumaMessage", menu.DialogNewMap, 0, -20);
		menu.DialogNewMapDesc = SceneKit.Label("DialogNewMapDesc", menu.DialogNewMap, 0, -70);
		Button("DialogNewMapClose", menu.DialogNewMap, menu, 0, -150);
		menu.DialogNoCoin = Dialog("DialogNoCoin", menu);
		menu.DialogNoCoinMessage = SceneKit.Label("DialogNoCoinMessage", menu.DialogNoCoin, 0, 80);
		Button("DialogNoCoinYes", menu.DialogNoCoin, menu, -100, -120);
		Button("DialogNoCoinNo", menu.DialogNoCoin, menu, 100, -120);
		menu.DialogInvite = Dialog("DialogInvite", menu);
		menu.DialogInviteMessage = SceneKit.Label("DialogInviteMessage", menu.DialogInvite, 0, 120);
		menu.DialogInviteCurrCoin = SceneKit.Label("DialogInviteCurrCoin", menu.DialogInvite, -80, 40);
		menu.DialogInviteNextCoin = SceneKit.Label("DialogInviteNextCoin", menu.DialogInvite, 80, 40);
		// The guest-info label is the face of a DialogInviteInfo button in the invite dialog.
		menu.DialogInviteVipInfo = SceneKit.Label("DialogInviteVipInfo", Button("DialogInviteInfo", menu.DialogInvite, menu, 0, -40).gameObject, 0, 0);
		Button("DialogInviteYes", menu.DialogInvite, menu, -100, -120);
		Button("DialogInviteNo", menu.DialogInvite, menu, 100, -120);
		return menu;
	}

	static ExMenu_Shop ShopMenu(GameObject gui)
	{
		ExMenu_Shop menu = Menu<ExMenu_Shop>("Menu_Shop", gui, sGUI);
		GameObject go = menu.gameObject;
		// With its top at 300, the 600 by 600 backing is centred at 0 and covers y 300 down to
		// -300.
		menu.viewableClip = ViewArea(go, 300, out menu.viewableBack, out menu.viewableLineBottom);
		menu.ItemList = SceneKit.Obj("ItemList", go);
		GameObject ads = Button("AdsRemver", menu.ItemList, menu, 0, 220).gameObject;
		menu.AdsHead = SceneKit.Label("AdsHead", ads, 0, 20);
		menu.AdsText = SceneKit.Label("AdsText", ads, 0, -20);
		menu.PointHead = SceneKit.Label("PointHead", menu.ItemList, -150, 170);
		menu.PointText = SceneKit.Label("PointText", menu.ItemList, 150, 170);
		menu.CoinHead = SceneKit.Label("CoinHead", menu.ItemList, -150, -30);
		menu.CoinText = SceneKit.Label("CoinText", menu.ItemList, 150, -30);
		// Four point buttons at x -225, -75, 75 and 225, named Point1 to Point4, then three coin
		// buttons at -150, 0 and 150, named Coin1 to Coin3.
		for (int i = 0; i < 4; i++) {
			Button("Point" + (i + 1), menu.ItemList, menu, -225 + 150 * i, 110);
		}
		for (int i = 0; i < 3; i++) {
			Button("Coin" + (i + 1), menu.ItemList, menu, -150 + 150 * i, -90);
		}
		// The daily button carries its own text label and the same kind of icon the main menu's
		// point board shows.
		GameObject daily = Button("DailyBonus", menu.ItemList, menu, 0, -220).gameObject;
		menu.DailyText = SceneKit.Label("DailyText", daily, 0, 0);
		menu.DailyIcon = SceneKit.Sprite("DailyIcon", daily, 120, 0, 40, 40).gameObject;
		// The daily dialog's button is Close; the Back button below belongs to the menu itself.
		menu.DailyDialog = Dialog("DailyDialog", menu);
		menu.DailyDialogText = SceneKit.Label("DailyDialogText", menu.DailyDialog, 0, 60);
		Button("Close", menu.DailyDialog, menu, 0, -150);
		Button("Back", menu, -250, 420);
		return menu;
	}

	/// <summary>
	/// The clipped area that grows open under its top edge, with its backing and bottom line.
	/// </summary>
	static exSoftClip ViewArea(GameObject menu, float top, out exSprite back, out exSprite lineBottom)
	{
		// Only the line moves with the clip; the backing is a sibling placed once at top - 300, so
		// its 600 height spans from top down to top - 600.
		exSoftClip clip = SceneKit.Obj("Clip", menu, 0, top).AddComponent<exSoftClip>();
		back = SceneKit.Sprite("ViewBack", menu, 0, top - 300, 600, 600);
		// The line starts at the clip's origin, the top edge, and is 600 wide and 4 high.
		lineBottom = SceneKit.Sprite("LineBottom", clip.gameObject, 0, 0, 600, 4);
		return clip;
	}

	/// <summary>
	/// The scroll area behind a list: a collider named ScrollArea; the rows go under the clip.
	/// </summary>
	static GameObject ScrollArea(GameObject menu)
	{
		// At y -50 and 640 by 700 it spans y 300 down to -400, covering the 250 to -350 view that
		// Craft and Album build with ViewArea.
		GameObject area = SceneKit.Obj("ScrollArea", menu, 0, -50);
		// Pushed back 10 like the swipe detectors, so buttons over the list still take their taps.
		area.transform.localPosition += Vector3.forward * 10;
		SceneKit.Collider(area, 640, 700);
		return area;
	}

	static ExMenu_Craft CraftMenu(GameObject gui)
	{
		ExMenu_Craft menu = Menu<ExMenu_Craft>("Menu_Craft", gui, sGUI);
		GameObject go = menu.gameObject;
		menu.viewableClip = ViewArea(go, 250, out menu.viewableBack, out menu.viewableLineBottom);
		menu.CurrentPoint = SceneKit.Label("CurrentPoint", go, 150, 380);
		GameObject area = ScrollArea(go);
		Craft_ScrollController scroll = area.AddComponent<Craft_ScrollController>();
		// A layer mask with only the sGUI bit set; with sGUI at 8, for example, the mask is 256.
		scroll.ScrollLayer = 1 << sGUI;
		scroll.UICamera = sCamera;
		scroll.ScrollElementPrefab = GamePrefabs.CraftRow;
		scroll.HandIconPrefabs = GamePrefabs.HandIcons;
		scroll.Clip = menu.viewableClip;
		scroll.CurrentPoint = menu.CurrentPoint;
		// The same dialog object is held by both the menu and the scroll controller.
		menu.ConfirmDialog = scroll.ConfirmDialog = Dialog("ConfirmDialog", menu);
		// In front of a main-menu dialog left open behind (the tutorial keeps the new-honour one).
		menu.ConfirmDialog.transform.localPosition += Vector3.forward * -10;
		scroll.DialogFireName = SceneKit.Label("DialogFireName", menu.ConfirmDialog, 0, 100);
		scroll.DialogFireDesc = SceneKit.Label("DialogFireDesc", menu.ConfirmDialog, 0, 40);
		// Unlike the other buttons, these send OnButtonPressed to the scroll area object, where
		// the Craft_ScrollController sits, not to the menu.
		SceneKit.Button("DialogYes", menu.ConfirmDialog, -100, -120, area, "OnButtonPressed");
		SceneKit.Button("DialogNo", menu.ConfirmDialog, 100, -120, area, "OnButtonPressed");
		menu.scrollController = scroll;
		Button("Back", menu, -250, 420);
		return menu;
	}

	static ExMenu_Album AlbumMenu(GameObject gui)
	{
		ExMenu_Album menu = Menu<ExMenu_Album>("Menu_Album", gui, sGUI);
		GameObject go = menu.gameObject;
		menu.viewableClip = ViewArea(go, 250, out menu.viewableBack, out menu.viewableLineBottom);
		// Same layout as Craft, without the point label or confirm dialog; rows and new icons come
		// from prefabs.
		Album_ScrollController scroll = ScrollArea(go).AddComponent<Album_ScrollController>();
		scroll.ScrollLayer = 1 << sGUI;
		scroll.UICamera = sCamera;
		scroll.ScrollElementPrefab = GamePrefabs.AlbumRow;
		scroll.Clip = menu.viewableClip;
		scroll.NewIconPrefab = GamePrefabs.NewIcon;
		menu.scrollController = scroll;
		Button("Back", menu, -250, 420);
		return menu;
	}

	static ExMenu_Help HelpMenu(GameObject gui)
	{
		ExMenu_Help menu = Menu<ExMenu_Help>("Menu_Help", gui, sGUI);
		GameObject go = menu.gameObject;
		menu.MenuTitle = SceneKit.Label("MenuTitle", go, 0, 420);
		// Three content spots a screen width apart, read by index: 0 at -640, 1 at the centre, 2
		// at 640.
		menu.ContentLocator = new GameObject[] { SceneKit.Obj("LocatorLeft", go, -640, 0), SceneKit.Obj("LocatorCenter", go, 0, 0), SceneKit.Obj("LocatorRight", go, 640, 0) };
		Button("Back", menu, -250, 420);
		Button("ButtonNext", menu, 250, -400);
		Button("ButtonPrev", menu, -250, -400);
		// The collider is 500 by 600 at the centre; the Next and Prev buttons at y -400 lie below
		// its -300 edge.
		GameObject swipe = SceneKit.Obj("SwipeDetector", go);
		swipe.transform.localPosition += Vector3.forward * 10;
		SceneKit.Collider(swipe, 500, 600);
		return menu;
	}

	static ExMenu_Option OptionMenu(GameObject gui)
	{
		ExMenu_Option menu = Menu<ExMenu_Option>("Menu_Option", gui, sGUI);
		menu.MenuTitle = SceneKit.Label("MenuTitle", menu.gameObject, 0, 420);
		// Each setting is a sprite button with its state label 80 to the right as a child, so the
		// label moves with it.
		menu.BGM = SpriteButton("BGM", menu, 0, 150);
		menu.BGMStateText = SceneKit.Label("BGMStateText", menu.BGM.gameObject, 80, 0);
		menu.SE = SpriteButton("SE", menu, 0, 0);
		menu.SEStateText = SceneKit.Label("SEStateText", menu.SE.gameObject, 80, 0);
		menu.HardMode = SpriteButton("HardMode", menu, 0, -150);
		menu.HardModeText = SceneKit.Label("HardModeText", menu.HardMode.gameObject, 80, 0);
		Button("Back", menu, -250, 420);
		return menu;
	}

	static ExMenu_EndingAnimation Ending(GameObject gui, FireLauncher launcher)
	{
		ExMenu_EndingAnimation menu = Menu<ExMenu_EndingAnimation>("Menu_EndingAnimation", gui, sGUI);
		menu.fireLauncher = launcher;
		menu.SkipButton = Button("SkipButton", menu, 250, 420).gameObject;
		// Placed at y 700, above the screen, as the opening logo is.
		menu.ConguratulationLogo = SceneKit.Sprite("CongratulationLogo", menu.gameObject, 0, 700, 500, 200);
		menu.dummy = SceneKit.Obj("Dummy", menu.gameObject);
		return menu;
	}

	static ExMenu_Status StatusMenu(GameObject gui)
	{
		ExMenu_Status menu = Menu<ExMenu_Status>("Menu_Status", gui, sGUI);
		menu.PointText = SceneKit.Label("PointText", menu.gameObject, 0, 380);
		string[] names = { "ButtonMap", "ButtonShop", "ButtonHelp", "ButtonCraft", "ButtonAlbum", "ButtonOption", "ButtonMoreGames" };
		// Seven buttons in one column from y 250 down in steps of 100, so the last,
		// ButtonMoreGames, is at -350.
		for (int i = 0; i < names.Length; i++) {
			Button(names[i], menu, 0, 250 - 100 * i);
		}
		return menu;
	}

	static Main_Result ResultPopup(GameObject gui, GameScores scores)
	{
		// Built on the sMenu layer, where the other popups use sPopup and the menus sGUI.
		Main_Result menu = Menu<Main_Result>("Main_Result", gui, sMenu);
		GameObject go = menu.gameObject;
		menu.Score = scores;
		menu.Back = SceneKit.Sprite("Back", go, 0, 0, 640, 640);
		menu.bg = SceneKit.Sprite("bg", go, 0, 0, 600, 800).gameObject;
		menu.Result = SceneKit.Obj("Result", go);
		menu.resultScore = SceneKit.Label("ResultScore", menu.Result, 0, 330);
		// Six rows at y 250, 180, 110, 40, -40 and -120; each returns its value label and gives
		// back its group and locator.
		menu.mGameScore = ResultLine(menu.Result, "GameScoreGroup", 250, out menu.GameScoreGroup, out menu.LocatorGameScoreGroup);
		menu.Combo = ResultLine(menu.Result, "MaxHitBonusGroup", 180, out menu.MaxHitBonusGroup, out menu.LocatorMaxHitBonusGroup);
		menu.time = ResultLine(menu.Result, "TurnBonusGroup", 110, out menu.TurnBonusGroup, out menu.LocatorTurnBonusGroup);
		menu.VIP = ResultLine(menu.Result, "VipBonusGroup", 40, out menu.VipBonusGroup, out menu.LocatorVipBonusGroup);
		menu.Total = ResultLine(menu.Result, "TotalScoreGroup", -40, out menu.TotalScoreGroup, out menu.LocatorTotalScoreGroup);
		menu.Point = ResultLine(menu.Result, "ResultPointGroup", -120, out menu.ResultPointGroup, out menu.LocatorResultPointGroup);
		menu.TipsBoard = SceneKit.Obj("TipsBoard", go, 0, -250);
		menu.TipsText = SceneKit.Label("TipsText", menu.TipsBoard, 0, 0);
		menu.FaceBookButton = Button("FeedFaceBook", menu, -120, -380).gameObject;
		menu.TwitterButton = Button("FeedTwitter", menu, 120, -380).gameObject;
		menu.SnsPostText = SceneKit.Label("SnsPostText", go, 0, -320);
		menu.TwitterDialog = Dialog("TwitterDialog", menu);
		menu.TwitterDialogText = SceneKit.Label("TwitterDialogText", menu.TwitterDialog, 0, 60);
		menu.TwitterDialogYes = Button("TwitterDialogYes", menu.TwitterDialog, menu, -100, -150).gameObject;
		menu.TwitterDialogNo = Button("TwitterDialogNo", menu.TwitterDialog, menu, 100, -150).gameObject;
		menu.RewardDialog = Dialog("RewardDialog", menu);
		// Brought 10 forward, in front of the share dialog built just above.
		menu.RewardDialog.transform.localPosition += Vector3.forward * -10;
		menu.RewardDialogText = SceneKit.Label("RewardDialogText", menu.RewardDialog, 0, 60);
		menu.RewardDialogOk = Button("RewardDialogOk", menu.RewardDialog, menu, 0, -150).gameObject;
		// A button covering the whole screen, brought 90 forward; its collider is resized after
		// creation to 640 by 960.
		menu.DialogGuard = Button("DialogGuard", menu, 0, 0).gameObject;
		menu.DialogGuard.transform.localPosition += Vector3.forward * -90;
		// If Button left no BoxCollider on the object, GetComponent returns null and this line
		// throws.
		menu.DialogGuard.GetComponent<BoxCollider>().size = new Vector3(640, 960, 1);
		return menu;
	}

	/// <summary>
	/// One line of the result board: its value label in a group that slides in to its locator.
	/// </summary>
	static exSpriteFont ResultLine(GameObject result, string name, float y, out GameObject group, out GameObject locator)
	{
		// Locator and group start at the same point; the group is the object that moves, and the
		// locator keeps its resting place.
		locator = SceneKit.Obj("Locator" + name, result, 0, y);
		group = SceneKit.Obj(name, result, 0, y);
		// The value label sits 150 to the right inside the group, so it moves with the group.
		return SceneKit.Label("Value", group, 150, 0);
	}

	static Main_Pause PausePopup(GameObject gui)
	{
		Main_Pause menu = Menu<Main_Pause>("Main_Pause", gui, sPopup);
		// Ties the pause popup to GameManager.GameMode.Stage.
		menu.enabledMode = GameManager.GameMode.Stage;
		menu.Back = SceneKit.Sprite("Back", menu.gameObject, 0, 0, 640, 960);
		menu.ResumeText = SceneKit.Label("ResumeText", Button("ButtonResume", menu, 0, 100).gameObject, 0, 0);
		menu.RetireText = SceneKit.Label("RetireText", Button("ButtonRetire", menu, 0, -50).gameObject, 0, 0);
		menu.RetireDialog = Dialog("RetireDialog", menu);
		menu.RetireDialogText = SceneKit.Label("RetireDialogText", menu.RetireDialog, 0, 60);
		// The retire buttons sit at y -200, lower than the -120 or -150 used in the other dialogs.
		Button("RetireDialogYes", menu.RetireDialog, menu, -100, -200);
		Button("RetireDialogNo", menu.RetireDialog, menu, 100, -200);
		return menu;
	}

	static Main_Lose LosePopup(GameObject gui)
	{
		Main_Lose menu = Menu<Main_Lose>("Main_Lose", gui, sPopup);
		Button("ButtonBack", menu, 0, -200);
		return menu;
	}

	static Popup_AudienceInfo AudienceInfo(GameObject gui)
	{
		Popup_AudienceInfo menu = Menu<Popup_AudienceInfo>("Popup_AudienceInfo", gui, sPopup);
		// Every part is a child of MoveTarget, created at x 600, so moving that one object carries
		// the whole panel, its Back button included.
		GameObject target = menu.MoveTarget = SceneKit.Obj("MoveTarget", menu.gameObject, 600, 0);
		// Brought 100 forward, in front of the popup's other children.
		target.transform.localPosition += Vector3.forward * -100;
		menu.MiniPhotoLocator = SceneKit.Obj("MiniPhotoLocator", target, -180, 250);
		menu.PhotoLocator = SceneKit.Obj("PhotoLocator", target, 0, -180);
		menu.NameLabel = SceneKit.Label("NameLabel", target, 60, 280);
		menu.FavoriteLabel = SceneKit.Label("FavoriteLabel", target, 60, 230);
		menu.FavoriteFireName = SceneKit.Label("FavoriteFireName", target, 60, 190);
		menu.DescriptionText = SceneKit.Label("DescriptionText", target, 0, 80);
		Button("Back", target, menu, 250, 420);
		return menu;
	}

	static DialogPurchased Purchased(GameObject gui)
	{
		DialogPurchased menu = Menu<DialogPurchased>("DialogPurchased", gui, sPopup);
		// The text label is a child of the dialog, but the Close button is made directly on the
		// menu.
		menu.Dialog = Dialog("Dialog", menu);
		menu.DialogText = SceneKit.Label("DialogText", menu.Dialog, 0, 60);
		Button("Close", menu, 0, -150);
		return menu;
	}
}
