/*
 * Builds the game's fixed content from parallel tables of names and numbers: fires, guests, maps,
 * honours, puzzle rules and English strings. Fires, Audiences and Stages size their arrays from
 * GameData counts and read the tables by index, so each table must be at least as long as its
 * count; Honors takes its size from honorConditions. Most numbers come from the index by simple
 * linear formulas. Each builder stores localisation keys made with the same format strings that
 * Strings uses to register the text, so a key format changed in one place must be changed in the
 * other. Strings then turns the tables into GameString entries that hold only the English slot.
 */
using System.Collections.Generic;

/// <summary>
/// The data the inspector held: fires, guests, maps, honours, puzzle rules, strings and sound ids.
/// </summary>
public static class GameContent
{
	/// <summary>
	/// Read at i % 4 for fire i, whose hand balls are colour i % 4 + 1, so entry 0 names ball
	/// colour 1, entry 1 names colour 2, and so on.
	/// </summary>
	static string[] colourNames = { "Blue", "Green", "Orange", "Purple" };
	/// <summary>
	/// Read at i / 4, so every four fires share a kind; nine kinds cover fire IDs 0 to 35, and a
	/// larger fire count would read past the end.
	/// </summary>
	static string[] fireKinds =
	{
		"Peony", "Chrysanthemum", "Willow", "Ring", "Palm", "Crackle", "Pillar", "Niagara", "Star Mine",
	};

	/// <summary>
	/// Read by guest ID in Audiences and by its own length in Strings, so guestDescriptions must be
	/// at least as long; map i shows guests 3i to 3i + 2, so seven maps reach guest 20, the last
	/// entry.
	/// </summary>
	static string[] guestNames =
	{
		"Little Hana", "Old Fisherman", "Lantern Seller",
		"Harbour Master", "The Critic", "Sailor Cat",
		"Shrine Maiden", "Monk", "Fox Spirit",
		"Surfer", "Ice Cream Man", "Mermaid",
		"Samurai", "Lord of the Castle", "Ninja",
		"Mountain Climber", "Lake Fairy", "Old Tengu",
		"Office Worker", "Pop Star", "Moon Rabbit",
	};

	/// <summary>
	/// Same order as guestNames; entry i becomes the VIP_DESC key of guest i.
	/// </summary>
	static string[] guestDescriptions =
	{
		"A little girl seeing her first fireworks.",
		"He watches the sky from his boat every summer.",
		"She sells paper lanterns at the festival.",
		"He knows every ship in the harbour.",
		"He has seen every show in the country. Hard to please.",
		"A cat who sailed the seven seas.",
		"She prays for a good festival every year.",
		"He loves quiet, but not on festival night.",
		"A fox who comes to town in disguise.",
		"He rides the waves by day and watches the sky by night.",
		"He sells ice cream on the beach.",
		"She comes up from the sea only for fireworks.",
		"A proud warrior with a soft heart.",
		"He watches the show from the castle tower.",
		"Nobody sees him come. Everybody sees him smile.",
		"He climbs to the top for the best view.",
		"She lives in the lake and loves reflections.",
		"A long-nosed spirit of the mountain.",
		"Tired from work, he looks up at the sky.",
		"The brightest star in the city.",
		"She came down from the moon to see the show.",
	};

	// Each guest's favourite fire (three guests a map: guest g is on map g/3).
	static int[] guestFavorites =
	{
		2, 1, 4, 3, 6, 8, 7, 10, 12, 11, 14, 17, 16, 19, 22, 21, 25, 28, 27, 31, 35,
	};

	/// <summary>
	/// Must cover GameData.MAP_NUM for Stages; Strings registers a MAP_NAME key for every entry,
	/// whatever the map count.
	/// </summary>
	static string[] stageNames =
	{
		"Riverside", "Harbour Town", "Shrine Hill", "Seaside", "Castle Town", "Mountain Lake", "Night City",
	};

	/// <summary>
	/// Rank needed for each honour, in rising order; its length sets how many honours exist, and
	/// honorNames and honorMessages are read at the same index.
	/// </summary>
	static int[] honorConditions = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 57 };

	static string[] honorNames =
	{
		"Fireworks Fan", "Apprentice", "Ball Roller", "Spark Maker", "Fuse Lighter", "Shell Packer",
		"Sky Painter", "Crowd Pleaser", "Master of Fire", "Grand Master", "Legend of the Night",
		"Fireworks King",
	};

	static string[] honorMessages =
	{
		"Every master starts somewhere.",
		"Your fireworks are getting noticed.",
		"The balls roll your way now.",
		"Your sparks light up the town.",
		"You light the fuse without fear.",
		"Your shells are packed with care.",
		"You paint the night sky.",
		"The crowd cheers for you.",
		"Fire listens to you.",
		"Few can match your shows.",
		"People will tell stories of your nights.",
		"Every firework and every guest. You are the king!",
	};

	/// <summary>
	/// Registered in order as TUTORIAL_00 upward, so inserting a line shifts the key of every line
	/// after it.
	/// </summary>
	static string[] tutorialTexts =
	{
		"Tap Game to choose a map.",
		"Tap Start to play this map.",
		"Tap a group of balls.",
		"Erasing balls fills the gauge. Fill it up and a guest comes.",
		"Swipe a line of balls to move it.",
		"Erase 5 or more at once to make a special ball. Tap here.",
		"Make one more special ball.",
		"Swipe to put the special balls side by side.",
		"Tap the special balls to launch a firework!",
		"The guest is happy! Fill the guest's gauge with fireworks.",
		"The game ends when the turns run out or the guest is satisfied.",
		"A satisfied guest joins your album.",
		"Tap Album.",
		"Tap the guest you satisfied.",
		"Here you see the guest's favourite firework.",
		"Tap to close.",
		"Tap Back.",
		"Tap Craft to make new fireworks.",
		"Spend points to make a firework.",
		"Tap OK.",
		"Tap Back.",
		"Here are 10 coins as a present!",
		"Each game costs a coin. Coins come back over time. Have fun!",
	};

	public static string[] SoundEffects =
	{
		"SE_CANCEL", "SE_ERASE1", "SE_ERASE2", "SE_ERASE3", "SE_FINISH", "SE_HAPPY", "SE_MOVE",
		"SE_READY",
		"SE_SELECT", "SE_TIMEUP", "SE_TURN_WARNING", "SE_VIPPER",
		"SE_LAUNCH1", "SE_LAUNCH2",
		"SE_EXPLOSION1", "SE_EXPLOSION2", "SE_EXPLOSION3", "SE_EXPLOSION4",
		"SE_SAKU1", "SE_SAKU2", "SE_PILLAR",
		"SE_SP20", "SE_SP28", "SE_SP33", "SE_SP34", "SE_SP35",
	};

	public static string[] Musics = { "BGM_TITLE", "BGM_GAME", "BGM_VIPPER", "BGM_SUCCESS", "BGM_FAILD" };

	/// <summary>
	/// Fire i: colour i%4+1, hand of 2+i/4 balls (2 to 10, PuzzleHandChecker's MAX_LEN).
	/// </summary>
	public static Fire[] Fires()
	{
		Fire[] fires = new Fire[GameData.FIREWORKS_SPECIAL_NUM];
		for(int i = 0; i < fires.Length; i++)
		{
			Fire fire = new Fire();
			fire.ID = i;
			// Fire 5, for example: colourNames[1] and fireKinds[1] give "Green Chrysanthemum", the
			// scores are 100 + 250 = 350 and 10 + 25 = 35, and the hand is 2 + 1 = 3 balls of
			// colour 2.
			fire.Name = colourNames[i % 4] + " " + fireKinds[i / 4];
			// The {0:D2} format pads to two digits, so fire 5 gets FIRE_NAME_05, the same key
			// Strings registers for it.
			fire.LocalizeKey = string.Format("FIRE_NAME_{0:D2}", i);
			fire.ResourcePath = string.Format("Fire/FireBall_{0:D2}", i);
			fire.IgnitionScore = 100 + 50 * i;
			fire.AudiencePoint = 10 + 5 * i;
			// Fires 0-3 are free; 4-7 cost 1000-2500, within the starting 3000.
			fire.UnlockPoint = i < GameData.FIREWORKS_NORMAL_NUM ? 0 : 1000 + 500 * (i - GameData.FIREWORKS_NORMAL_NUM);
			fire.HandLength = 2 + i / 4;
			// Every ball in a hand has the one colour, so fires of the same colour differ only in
			// hand length.
			fire.Hand = new int[fire.HandLength];
			for(int j = 0; j < fire.HandLength; j++)
			{
				fire.Hand[j] = i % 4 + 1;
			}
			fires[i] = fire;
		}
		return fires;
	}

	public static SpecialAudience[] Audiences()
	{
		SpecialAudience[] guests = new SpecialAudience[GameData.AUDIENCE_NUM];
		for(int i = 0; i < guests.Length; i++)
		{
			SpecialAudience guest = new SpecialAudience();
			guest.ID = i;
			guest.Name = guestNames[i];
			guest.LocalizeKey = string.Format("VIP_NAME_{0:D2}", i);
			guest.DescriptionKey = string.Format("VIP_DESC_{0:D2}", i);
			// Must be a valid fire ID; the table's values run up to 35.
			guest.FavoriteFireID = guestFavorites[i];
			// Every third guest, the last of each map's three (IDs 2, 5, 8 and so on), is rare.
			guest.IsRare = i % 3 == 2;
			// Guest 0 is the tutorial's: its favourite fire 2, launched by two specials, gives
			// (20 + 2*5) * 3 = 90.
			guest.SatisfactionPoint = 60 + 30 * i;
			// Guest 4, for example, needs 60 + 120 = 180 points and pays 500 + 1000 = 1500; hard
			// mode doubles both to 360 and 3000.
			guest.Bonus = 500 + 250 * i;
			guest.HardModeSatisfactionPoint = 2 * guest.SatisfactionPoint;
			guest.HardModeBonus = 2 * guest.Bonus;
			guests[i] = guest;
		}
		return guests;
	}

	public static Stage[] Stages()
	{
		Stage[] stages = new Stage[GameData.MAP_NUM];
		for(int i = 0; i < stages.Length; i++)
		{
			Stage stage = new Stage();
			stage.ID = i;
			stage.Name = stageNames[i];
			stage.LocalizeKey = string.Format("MAP_NAME_{0:D2}", i);
			stage.ResourcePath = string.Format("Map/Stage_{0:D2}", i);
			stage.IconPrefabPath = string.Format("Map/MapIcon_{0:D2}", i);
			stage.MasterAppearRate = 80;
			// The last map gets -1, meaning no next map.
			stage.NextMapID = i + 1 < stages.Length ? i + 1 : -1;
			stage.RareAudienceAppear = 10;
			// Pleasure gauge. Map 0's 25 is passed by the tutorial's first three erases
			// (3 + 13 + 13).
			stage.SatisfactionPoint = 25 + 50 * i;
			// Map 2, for example, needs 25 + 100 = 125 on the gauge and gives 120 + 20 = 140
			// turns.
			stage.Turn = 120 + 10 * i;
			// Five slots read side by side: map 2 lists guests 6, 7 and 8 with rates 60, 30 and 10
			// and ranks 0, 3 and 5; the last two slots hold -1 with rate 0.
			stage.ApeearAudience = new int[] { 3 * i, 3 * i + 1, 3 * i + 2, -1, -1 };
			stage.AppearRate = new int[] { 60, 30, 10, 0, 0 };
			// Honour rank needed; slot 0 is the fallback guest and always comes.
			stage.AppearLeastFireCount = new int[] { 0, i + 1, i + 3, 0, 0 };
			stage.NextMapAppear = new bool[] { true, true, false, false, false };
			// On the last map there is nothing to open, so every flag is replaced by a new array
			// of five false values.
			if(stage.NextMapID == -1)
			{
				stage.NextMapAppear = new bool[5];
			}
			stages[i] = stage;
		}
		return stages;
	}

	/// <summary>
	/// Rank is counted from unlocked fires plus satisfied guests; a fresh save (4 fires) is rank 0.
	/// </summary>
	public static Honor[] Honors()
	{
		// Honour i needs rank honorConditions[i]: honour 0 needs 0, so it is held from the start,
		// and the last needs 57.
		Honor[] honors = new Honor[honorConditions.Length];
		for(int i = 0; i < honors.Length; i++)
		{
			Honor honor = new Honor();
			honor.ID = i;
			honor.Name = honorNames[i];
			honor.LocalizeKey = string.Format("HONOR_NAME_{0:D2}", i);
			honor.MessageKey = string.Format("HONOR_MSG_{0:D2}", i);
			honor.UnlockCondition = honorConditions[i];
			honors[i] = honor;
		}
		return honors;
	}

	/// <summary>
	/// The tutorial board erases 3, then 5 and 5 (one special each, no fever), then launches two
	/// orange specials as fire 2.
	/// </summary>
	public static void SetRules(PuzzleSystem system)
	{
		system.PlayTimePerGame = 90.0f;
		// With these thresholds a 5-ball erase reaches Great but not Fever, which the tutorial's
		// sequence depends on.
		system.NormalConnectedBlockErase = 3;
		system.NormalConnectedBlockGreat = 5;
		system.NormalConnectedBlockFever = 8;
		system.YakuConnectedErase = 2;
		system.YakuConnectedChange = 5;
		system.YakuCreateAtFever = 3;
	}

	public static GameString.LocalStrings[] Strings()
	{
		List<GameString.LocalStrings> list = new List<GameString.LocalStrings>();
		// Pairs of key then English text; the count must stay even, or the loop below reads past
		// the end.
		string[] table =
		{
			"APP_NAME", "Kuma's Fireworks",
			"VipperSatisfy", "Satisfaction",
			"TERM_YAKU", "Hand",
			"GAME_UI_SCORE", "SCORE",
			"GAME_UI_TIME", "TURN",
			"GAME_UI_SATISFY", "PLEASURE",
			"GUI_OP_START", "START",
			"GUI_TITLE_MAPSELECT", "Game",
			"GUI_TITLE_ALBUM", "Album",
			"GUI_TITLE_CRAFT", "Craft",
			"GUI_TITLE_SHOP", "Shop",
			"GUI_TITLE_OPTION", "Option",
			"GUI_TITLE_HELP", "Help",
			"GUI_COMMON_GET_HONOR", "You got a new title!",
			"NOTIFY_HARD_MODE", "Hard mode is open! Turn it on in Option.",
			"GUI_CRAFT_REQPOINT", "Points needed",
			"GUI_ALBUM_FAV_FIRE", "Favourite firework",
			"GUI_MAP_USE_COIN", "Use 1 coin to play?",
			"GUI_MAP_USE_COIN_INVITE", "Use 2 coins to invite this guest?",
			"GUI_MAP_VIPINFO", "Guest info",
			"GUI_MAP_NO_COIN_DIALOG", "You have no coins. Go to the shop?",
			"GUI_MAP_NEW_MAP_DESC", "A new map is open!",
			"GUI_PAUSE_RESUME", "Resume",
			"GUI_PAUSE_RETIRE", "Retire",
			"GUI_PAUSE_RETIRE_MESSAGE", "Retire this game? The coin is not returned.",
			"DAILY_BUTTON_LABEL", "Daily present",
			"DAILY_DIALOG_TEXT", "Here is today's present: 3000 points!",
			"SHOP_POINT_HEAD", "Points",
			"SHOP_POINT_TEXT", "Points make new fireworks.",
			"SHOP_COIN_HEAD", "Coins",
			"SHOP_COIN_TEXT", "One coin plays one game.",
			"SHOP_ADS_HEAD", "Remove ads",
			"SHOP_ADS_TEXT", "Play without ads.",
			"SNS_TO_FRIEND", "Tell your friends and get 3000 points!",
			"SNS_FORMAT_FACEBOOK", "I satisfied {1} at {0} with {2} points! My title: {3}",
			"SNS_FORMAT_TWITTER", "I satisfied {1} at {0} with {2} points! My title: {3}",
			"SNS_FORMAT_POST_TWITTER", "Post this result to Twitter?",
			"SNS_FORMAT_GET_REWARD", "Thanks for sharing! You got 3000 points.",
			"OPENING_SENTENCE1_01", "In a quiet town lived a bear named Kuma.",
			"OPENING_SENTENCE1_02", "Kuma loved fireworks more than anything.",
			"OPENING_SENTENCE1_03", "But the town had no fireworks any more.",
			"OPENING_SENTENCE2_01", "So Kuma decided to make them himself.",
			"OPENING_SENTENCE2_02", "One ball at a time, one night at a time.",
			"OPENING_SENTENCE2_03", "Tonight the sky lights up again!",
			"TIPS_TXT00", "Erase 5 or more balls at once to make a special ball.",
			"TIPS_TXT01", "Tap a group of special balls to launch a firework.",
			"TIPS_TXT02", "A guest's favourite firework counts three times.",
			"TIPS_TXT03", "Swipe a row or a column to line balls up.",
			"TIPS_TXT04", "Fill the pleasure gauge and a guest comes.",
			"TIPS_TXT05", "Make new fireworks in Craft with your points.",
			"TIPS_TXT06", "Turns left at the end give a bonus.",
			"TIPS_TXT07", "Invite a guest on the map screen for 2 coins.",
			"GUI_HELP_DESC0", "Tap a group of 3 or more balls of one colour to erase them.",
			"GUI_HELP_DESC1", "Swipe a row or a column to move it.",
			"GUI_HELP_DESC2", "Erase 5 or more at once to make a special ball.",
			"GUI_HELP_DESC3", "Tap a group of special balls to launch a firework.",
			"GUI_HELP_DESC4", "Fill the pleasure gauge to bring a guest. Satisfy the guest with fireworks.",
			"GUI_HELP_DESC5", "Spend points in Craft to make new fireworks.",
			"GUI_HELP_DESC6", "Each game costs a coin. A coin comes back every 15 minutes.",
			"MAP_OPEN01", "Let's go to Harbour Town!",
			"MAP_OPEN02", "Let's go up Shrine Hill!",
			"MAP_OPEN03", "Let's go to the seaside!",
			"MAP_OPEN04", "Let's go to Castle Town!",
			"MAP_OPEN05", "Let's go to Mountain Lake!",
			"MAP_OPEN06", "Let's go to Night City!",
		};
		// Steps two at a time, taking table[i] as the key and table[i + 1] as its text.
		for(int i = 0; i < table.Length; i += 2)
		{
			Add(list, table[i], table[i + 1]);
		}
		// Rebuilds each fire name from the two tables with the same formula Fires uses, so the
		// stored key and its text agree.
		for(int i = 0; i < GameData.FIREWORKS_SPECIAL_NUM; i++)
		{
			Add(list, string.Format("FIRE_NAME_{0:D2}", i), colourNames[i % 4] + " " + fireKinds[i / 4]);
		}
		// Runs over guestNames.Length rather than AUDIENCE_NUM, so every table row gets its keys
		// even if fewer guests are built.
		for(int i = 0; i < guestNames.Length; i++)
		{
			Add(list, string.Format("VIP_NAME_{0:D2}", i), guestNames[i]);
			Add(list, string.Format("VIP_DESC_{0:D2}", i), guestDescriptions[i]);
		}
		for(int i = 0; i < stageNames.Length; i++)
		{
			Add(list, string.Format("MAP_NAME_{0:D2}", i), stageNames[i]);
		}
		for(int i = 0; i < honorNames.Length; i++)
		{
			Add(list, string.Format("HONOR_NAME_{0:D2}", i), honorNames[i]);
			Add(list, string.Format("HONOR_MSG_{0:D2}", i), honorMessages[i]);
		}
		for(int i = 0; i < tutorialTexts.Length; i++)
		{
			Add(list, string.Format("TUTORIAL_{0:D2}", i), tutorialTexts[i]);
		}
		// Fixed table entries come first, then the generated ones; Add does not check for repeated
		// IDs.
		return list.ToArray();
	}

	/// <summary>
	/// Fills only Strings[0] with the English text; each new LocalStrings must already hold a
	/// Strings array, or that assignment throws.
	/// </summary>
	static void Add(List<GameString.LocalStrings> list, string id, string english)
	{
		GameString.LocalStrings entry = new GameString.LocalStrings();
		entry.ID = id;
		entry.Strings[0] = english;
		list.Add(entry);
	}
}
