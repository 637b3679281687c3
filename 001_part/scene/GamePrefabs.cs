/*
 * Builds, once per run, the prefabs that the game's components are handed or load by path, and
 * keeps them in public static fields. GameScene.Build calls Build before it reads any of these
 * fields. Build first stores the GUI layer in sGUI, which GuiButton and FillTutorial read. The
 * private helpers Sprite, BallIcon, Ball, Parts and Sound each make one kind of prefab through
 * SceneKit and attach the components and settings that kind needs. Tutorial is called later, once
 * per phase, to put tutorial objects into the live scene with the real button receivers.
 */
using UnityEngine;

/// <summary>
/// The game's prefabs: those the inspector held, and a placeholder for every path that the code
/// loads with Resources.Load, each with the components its callers use.
/// </summary>
public static class GamePrefabs
{
	/// <summary>
	/// Only indexes 0..3 and 10..13 are filled, so 4..9 stay null.
	/// </summary>
	public static GameObject[] BallIcons;
	public static GameObject[] EraseEffects;
	public static GameObject[] HandIcons;
	public static GameObject KiraKira;
	public static GameObject NameCutin;
	public static GameObject[] GoodPopups;
	public static GameObject[] NormalBalls;
	public static GameObject AlbumRow;
	public static GameObject CraftRow;
	public static GameObject NewIcon;
	public static OpeningAnimationParts Sentence1, Sentence2, KumaAnimation1, KumaAnimation2;
	/// <summary>
	/// Filled by Sound: effects get a 1-unit clip that does not loop, music a 60-unit clip that
	/// loops.
	/// </summary>
	public static SoundPool.SoundKeyValuePair[] Sounds, Musics;
	/// <summary>
	/// One entry per TextureKeys key, each with four texture paths that Build registers.
	/// </summary>
	public static LocalizeTextureLoader.LocalizeTextureKeyValuePair[] LocalizedTextures;

	// The fires whose burst has its own sound, SE_SP20 .. SE_SP35: ExplosionType 3 .. 7.
	static readonly int[] SpecialFires = { 20, 28, 33, 34, 35 };
	/// <summary>
	/// A shell's burst colour is Colours[fireID % 4], so fire 6 uses the third entry and so does
	/// fire 2.
	/// </summary>
	static readonly Color[] Colours = { new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.5f, 1), new Color(0.3f, 1, 0.4f), new Color(1, 0.9f, 0.3f) };
	/// <summary>
	/// Each key gets a material of the same name and four textures, "Texture/&lt;key&gt;_0" to
	/// "_3".
	/// </summary>
	static readonly string[] TextureKeys = { "GUI_Opening", "GUI_OpeningKuma", "GUI_Back02", "GUI_Ending", "GUI_Photo00", "GUI_Photo01", "GUI_Photo02", "GUI_Fires", "GUI_Help00", "GUI_Help01" };
	/// <summary>
	/// Layer index of "GUI", set at the start of Build; GuiButton and FillTutorial read it, so they
	/// only get the right layer after Build has set it.
	/// </summary>
	static int sGUI;

	public static void Build()
	{
		// This must come before the GuiButton calls below, which copy sGUI onto their buttons.
		sGUI = LayerMask.NameToLayer("GUI");

		// Cell value c (1..4) uses [c-1], its special ball (c+10) uses [c+9].
		BallIcons = new GameObject[14];
		EraseEffects = new GameObject[4];
		HandIcons = new GameObject[4];
		NormalBalls = new GameObject[4];
		for (int c = 1; c <= 4; c++) {
			BallIcons[c - 1] = BallIcon("Ball" + c);
			// For c = 2, "Ball2" goes to [1] and "SpecialBall2" to [11], which is where cell value
			// 12 looks.
			BallIcons[c + 9] = BallIcon("SpecialBall" + c);
			GameObject effect = SceneKit.Prefab("EraseEffect" + c);
			// The spreader's particle type is zero-based, one less than the cell value.
			SplitParticleSpreader spreader = effect.AddComponent<SplitParticleSpreader>();
			spreader.ParticleType = c - 1;
			spreader.TimeToDestroy = 0.3f;
			// Both effect sprites carry a lifetime (0.5 and 0.8), so Sprite gives them AutoDestroy
			// and they remove themselves.
			spreader.EraseEffect = Sprite("Erase" + c, 40, 40, 0.5f);
			spreader.CollectEffect = Sprite("Collect" + c, 40, 40, 0.8f);
			EraseEffects[c - 1] = effect;
			HandIcons[c - 1] = Sprite("HandIcon" + c, 40, 40, 0);
			// Normal balls reuse the cell's index as fireID with explosion type 0, so their burst
			// colour is Colours[c - 1].
			NormalBalls[c - 1] = Ball("NormalBall" + c, c - 1, 0);
		}
		// Lifetime 3 makes the sparkle destroy itself; NewIcon, with 0, stays.
		KiraKira = Sprite("KiraKira", 30, 30, 3);
		NewIcon = Sprite("NewIcon", 40, 40, 0);

		NameCutin = SceneKit.Prefab("FireworksNameCutin");
		NameCutin.AddComponent<exSpriteFont>();
		// One 2-unit clip named after the object, for FireworksNameAnim to play.
		SceneKit.Clips(NameCutin, 2, "FireworksNameCutin");
		NameCutin.AddComponent<FireworksNameAnim>();

		GoodPopups = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GoodPopups[i] = Sprite("GoodPopup" + i, 200, 60, 0);
			GoodEffectTransition transition = GoodPopups[i].AddComponent<GoodEffectTransition>();
			// The chain count label sits 40 below the popup's centre and moves with it.
			transition.ChainText = SceneKit.Label("ChainText", GoodPopups[i], 0, -40);
			transition.MoveY = 60;
			transition.MoveTime = 1;
		}

		AlbumRow = SceneKit.Prefab("AlbumRow");
		Album_ScrollElement album = AlbumRow.AddComponent<Album_ScrollElement>();
		album.Buttons = new EX2D_Button[3];
		album.IconLocator = new GameObject[3];
		album.RankTexts = new exSpriteFont[3];
		album.HardBadge = new exSprite[3];
		for (int j = 0; j < 3; j++) {
			// The three slots are at x = -180, 0 and 180.
			float x = -180 + 180 * j;
			album.IconLocator[j] = SceneKit.Obj("IconLocator" + j, AlbumRow, x, 0);
			album.Buttons[j] = GuiButton("Button" + j, AlbumRow, x, 0, null, null);
			album.RankTexts[j] = SceneKit.Label("RankText" + j, AlbumRow, x, -60);
			// The badge sits 50 right of and 50 above each slot's centre.
			album.HardBadge[j] = SceneKit.Sprite("HardBadge" + j, AlbumRow, x + 50, 50, 40, 40);
		}

		// Name, sub text and hand stay in view; the fire icon and its points show once unlocked,
		// the lock icon, cost and unlock button while locked.
		CraftRow = SceneKit.Prefab("CraftRow");
		GameObject locked = SceneKit.Obj("LockMode", CraftRow), unlocked = SceneKit.Obj("UnlockMode", CraftRow);
		Craft_ScrollElement craft = CraftRow.AddComponent<Craft_ScrollElement>();
		craft.LockMode = locked;
		craft.UnlockMode = unlocked;
		craft.Icon = SceneKit.Sprite("Icon", CraftRow, -230, 0, 110, 110);
		craft.Name = SceneKit.Label("Name", CraftRow, -100, 45);
		craft.SubText = SceneKit.Label("SubText", CraftRow, 100, 45);
		craft.YakuNumber = SceneKit.Label("YakuNumber", CraftRow, -50, -30);
		craft.handLocator = new Transform[6];
		for (int j = 0; j < 6; j++) {
			// Six hand slots at x = -100, -55, -10, 35, 80, 125, all on the same row as
			// YakuNumber.
			craft.handLocator[j] = SceneKit.Obj("HandLocator" + j, CraftRow, -100 + 45 * j, -30).transform;
		}
		// Under UnlockMode, so the fire icon slot and points hide together when that child is
		// switched off.
		craft.iconLocator = SceneKit.Obj("IconLocator", unlocked, -230, 0).transform;
		craft.PointNumText = SceneKit.Label("PointNumText", unlocked, 220, -30);
		// These four are under LockMode and show only while the row is locked.
		craft.lockIconLocator = SceneKit.Obj("LockIconLocator", locked, -230, 0).transform;
		craft.UnlockPointText = SceneKit.Label("UnlockPointText", locked, 220, 20);
		craft.EnableUnlockButton = SceneKit.Obj("EnableUnlockButton", locked, 220, -35);
		// Both unlock buttons share one spot; the element shows whichever applies.
		craft.DisableUnlockButton = SceneKit.Obj("DisableUnlockButton", locked, 220, -35);
		// Only the disabled button gets a visible black 100 by 50 sprite.
		SceneKit.Sprite("Sprite", craft.DisableUnlockButton, 0, 0, 100, 50).color = Color.black;
		// The real button lives under EnableUnlockButton, so it is only reachable when that object
		// is active.
		craft.UnlockButton = GuiButton("UnlockButton", craft.EnableUnlockButton, 0, 0, null, null);

		Sentence1 = Parts("OpeningSentence1", 3, null);
		Sentence2 = Parts("OpeningSentence2", 3, null);
		// The bear parts take one animated object each, with the clip name Parts adds to it.
		KumaAnimation1 = Parts("OpeningKumaAnimation1", 1, "Kuma_Opening_Animation1");
		KumaAnimation2 = Parts("OpeningKumaAnimation2", 1, "Kuma_Opening_Animation2");

		Sounds = Sound(GameContent.SoundEffects, 1, false);
		Musics = Sound(GameContent.Musics, 60, true);

		LocalizedTextures = new LocalizeTextureLoader.LocalizeTextureKeyValuePair[TextureKeys.Length];
		for (int i = 0; i < TextureKeys.Length; i++) {
			LocalizeTextureLoader.LocalizeTextureKeyValuePair entry = new LocalizeTextureLoader.LocalizeTextureKeyValuePair();
			entry.ID = TextureKeys[i];
			// Each entry owns a fresh material named after its key.
			entry.materialObject = new Material { name = TextureKeys[i] };
			// entry.paths is written by index and never allocated here, so the class must supply
			// at least four slots.
			for (int l = 0; l < 4; l++) {
				entry.paths[l] = "Texture/" + TextureKeys[i] + "_" + l;
				// A placeholder texture is registered under each path so that loading
				// "Texture/GUI_Help00_2", for example, finds an object of that name.
				Resources.Register(entry.paths[l], new Texture2D { name = entry.paths[l] });
			}
			LocalizedTextures[i] = entry;
		}

		// What the code loads by path.
		for (int i = 0; i < GameData.MAP_NUM; i++) {
			// D2 pads the index, so map 3 registers "Map/Stage_03" holding prefab "Stage_03".
			GameObject stage = SceneKit.Resource(string.Format("Map/Stage_{0:D2}", i), SceneKit.Prefab(string.Format("Stage_{0:D2}", i)));
			SceneKit.Obj("Sky", stage);
			// Ground sits 10 units below Sky in the stage.
			SceneKit.Obj("Ground", stage, 0, -10);
			SceneKit.Resource(string.Format("Map/MapIcon_{0:D2}", i), Sprite("MapIcon", 200, 200, 0));
		}
		for (int i = 0; i < GameData.AUDIENCE_NUM; i++) {
			for (int state = 0; state < 3; state++) {
				// Three icon states per audience member, e.g. "Audience/1/Icon_05" for state 1 of
				// member 5.
				SceneKit.Resource(string.Format("Audience/{0}/Icon_{1:D2}", state, i), Sprite(string.Format("Icon{0}_{1:D2}", state, i), 120, 120, 0));
			}
			SceneKit.Resource(string.Format("Audience/MiniPhoto/Mini_{0:D2}", i), Sprite("Mini", 100, 100, 0));
			SceneKit.Resource(string.Format("Audience/Photo/Photo_{0:D2}", i), Sprite("Photo", 300, 300, 0));
		}
		SceneKit.Resource("Audience/Icon_Lock", Sprite("Icon_Lock", 120, 120, 0));
		for (int i = 0; i < 3; i++) {
			SceneKit.Resource("IconFrame/Frame" + i, Sprite("Frame" + i, 140, 140, 0));
		}
		SceneKit.Resource("Fire/FireIcon_Lock", Sprite("FireIcon_Lock", 100, 100, 0));
		for (int i = 0; i < GameData.FIREWORKS_SPECIAL_NUM; i++) {
			SceneKit.Resource(string.Format("Fire/FireIcon_{0:D2}", i), Sprite("FireIcon", 100, 100, 0));
			// IndexOf gives the fire's place in SpecialFires or -1; fire 28 gives 1 and so
			// ExplosionType 4, while fire 5 gives -1 and type 0.
			int special = System.Array.IndexOf(SpecialFires, i);
			SceneKit.Resource(string.Format("Fire/FireBall_{0:D2}", i), Ball("FireBall", i, special < 0 ? 0 : special + 3));
		}
		foreach (string logo in new string[] { "logo_ready_start", "logo_cong", "logo_turnover", "logo_highscore", "logo_finish", "logo_vip" }) {
			// Each logo prefab gets one 1-unit clip named after the logo.
			SceneKit.Clips(SceneKit.Resource("EffectPrefab/" + logo, Sprite(logo, 400, 120, 0)), 1, logo);
		}
		for (int i = 0; i < TutorialManager.CONTENTS_COUNT; i++) {
			// These prefabs are built with no receivers, so their button phases have no
			// CallBackClass; the scene's own tutorial objects come from Tutorial instead.
			SceneKit.Resource(string.Format("Tutorial/Tut{0:D2}", i), FillTutorial(SceneKit.Prefab("Tut"), i, null, null, null));
		}
		for (int i = 0; i < 7; i++) {
			GameObject page = SceneKit.Resource("Prefab/Help/Help" + i, SceneKit.Prefab("Help"));
			Help_ScrollElement help = page.AddComponent<Help_ScrollElement>();
			// Page i reads its text from key "GUI_HELP_DESC" + i, for i = 0..6.
			help.LocalizeResourceKey = "GUI_HELP_DESC" + i;
			help.ContentText = SceneKit.Label("ContentText", page, 0, -150);
		}
	}

	/// <summary>
	/// The tutorial object of a phase, made in the scene under parent; the message boards of
	/// phases 9, 15, 21 and 22 are buttons that their screen hands to TutorialManager.
	/// </summary>
	public static GameObject Tutorial(int phase, GameObject parent, GameObject gameUI, GameObject album, GameObject mainMenu)
	{
		// The scene object is named "Tut" plus the padded phase, e.g. "Tut09", the same names as
		// the loadable prefabs.
		return FillTutorial(SceneKit.Obj(string.Format("Tut{0:D2}", phase), parent), phase, gameUI, album, mainMenu);
	}

	static GameObject FillTutorial(GameObject go, int phase, GameObject gameUI, GameObject album, GameObject mainMenu)
	{
		string name = string.Format("MessageBoard_{0:D2}", phase);
		// Low on the screen and in front, below the puzzle board and clear of the menu buttons.
		GameObject board = SceneKit.Obj(name, go, 0, -420);
		// Moving z by -200 brings the board towards a camera placed at negative z.
		board.transform.localPosition += Vector3.forward * -200;
		exSpriteFont text = SceneKit.Label("Text", board, 0, 0);
		// Every phase from 21 upward takes this branch, not just 21 and 22.
		if (phase == 9 || phase == 15 || phase >= 21) {
			board.layer = sGUI;
			// The 400 by 60 collider on the GUI layer is what lets a tap reach the button.
			SceneKit.Collider(board, 400, 60);
			EX2D_Button button = board.AddComponent<EX2D_Button>();
			button.Name = name;
			// Phase 9 goes to the game screen with "OnPressButtonEx", the method its other buttons
			// use; 15 goes to the album and the rest to the common menu, both with
			// "OnButtonPressed".
			button.CallBackClass = phase == 9 ? gameUI : phase == 15 ? album : mainMenu;
			button.MethodToInvoke = phase == 9 ? "OnPressButtonEx" : "OnButtonPressed";
		}
		TutorialMessageLinker linker = go.AddComponent<TutorialMessageLinker>();
		// The message key follows the phase, e.g. "TUTORIAL_15".
		linker.LocalizeKey = string.Format("TUTORIAL_{0:D2}", phase);
		linker.Text = text;
		linker.MessageBoard = board;
		return go;
	}

	// A prefab with a sprite; with a lifetime it also destroys itself.
	static GameObject Sprite(string name, float width, float height, float lifetime)
	{
		GameObject go = SceneKit.Prefab(name);
		exSprite sprite = go.AddComponent<exSprite>();
		sprite.width = width;
		sprite.height = height;
		// A lifetime of 0 or less adds no AutoDestroy, so the prefab lives until removed.
		if (lifetime > 0) {
			go.AddComponent<AutoDestroy>().TimeToDestroy = lifetime;
		}
		return go;
	}

	// A ball whose two sprite animations are played by a row or column slide (index 1 when positive).
	static GameObject BallIcon(string name)
	{
		// Ball icons are 90 by 90, a little smaller than the 100-unit puzzle cells.
		GameObject go = Sprite(name, 90, 90, 0);
		exSpriteAnimation animation = go.AddComponent<exSpriteAnimation>();
		// Clip order matters: SlideDown is index 0 and SlideUp index 1.
		animation.animations.Add(new exSpriteAnimClip { name = "SlideDown" });
		animation.animations.Add(new exSpriteAnimClip { name = "SlideUp" });
		return go;
	}

	// A shell: it flies with its trail, then bursts, and the burst destroys the shell at its end.
	static GameObject Ball(string name, int fireID, int explosionType)
	{
		GameObject ball = SceneKit.Prefab(name);
		GameObject ignition = SceneKit.Obj("Ignition", ball), trail = SceneKit.Obj("Trail", ball);
		FireBall fire = ball.AddComponent<FireBall>();
		fire.fireID = fireID;
		// Ignition after 1.5 and a burst that ends after 1.5 more, when the burst calls
		// DestroyCallBack on the shell.
		fire.timeToIgnition = 1.5f;
		fire.ExplosionType = explosionType;
		fire.ignitionObject = ignition;
		fire.trailObject = trail;
		ball.AddComponent<Rigidbody>();
		ignition.AddComponent<Renderer>();
		FireAnimationController burst = ignition.AddComponent<FireAnimationController>();
		// Two emit colours: white first, then the fire's colour.
		burst.emitColor = new Color[] { Color.white, Colours[fireID % 4] };
		burst.EndTime = 1.5f;
		burst.CallBackClass = ball;
		burst.MethodToInvoke = "DestroyCallBack";
		trail.AddComponent<Renderer>();
		return ball;
	}

	static EX2D_Button GuiButton(string name, GameObject parent, float x, float y, GameObject receiver, string method)
	{
		// Wraps SceneKit.Button and moves the button onto the GUI layer.
		EX2D_Button button = SceneKit.Button(name, parent, x, y, receiver, method);
		button.gameObject.layer = sGUI;
		return button;
	}

	// Sentences: three labels; the bear: one sprite animation with its clip.
	static OpeningAnimationParts Parts(string name, int count, string clip)
	{
		GameObject go = SceneKit.Prefab(name);
		OpeningAnimationParts parts = go.AddComponent<OpeningAnimationParts>();
		parts.parts = new GameObject[count];
		for (int i = 0; i < count; i++) {
			if (clip == null) {
				// The three sentence labels stack at y = 100, 0 and -100.
				parts.parts[i] = SceneKit.Label("Sentence" + (i + 1), go, 0, 100 - 100 * i).gameObject;
			} else {
				parts.parts[i] = SceneKit.Obj("Kuma", go);
				parts.parts[i].AddComponent<exSpriteAnimation>().animations.Add(new exSpriteAnimClip { name = clip });
			}
		}
		return parts;
	}

	static SoundPool.SoundKeyValuePair[] Sound(string[] ids, float length, bool loop)
	{
		// An empty ids array gives an empty result.
		SoundPool.SoundKeyValuePair[] pairs = new SoundPool.SoundKeyValuePair[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			GameObject go = SceneKit.Prefab(ids[i]);
			go.AddComponent<AudioSource>().loop = loop;
			// Each sound prefab pairs an AudioSource, looping or not, with a OneShotSE holding a
			// clip of the given length, both named by its ID.
			go.AddComponent<OneShotSE>().SE = SceneKit.Clip(ids[i], length);
			pairs[i] = new SoundPool.SoundKeyValuePair { ID = ids[i], Object = go };
		}
		return pairs;
	}
}
