using System.Collections.Generic;
using System.Linq;
using Xunit;

public class StageTests
{
	static readonly string[] StartStage = { "tap ButtonMap", "wait 1", "tap ButtonStart", "wait 0.5", "tap DialogGameYes", "wait 3" };

	// Seed 1: guest 2 (favourite fire 4, three blue) is invited; a blue chain of 8 fills the pleasure
	// gauge and leaves three specials, lined up by two drags and launched as fire 4.
	static readonly string[] SatisfyGuest2 = {
		"tap ButtonMap", "wait 1", "tap VipButton2", "wait 0.5", "tap DialogInviteYes", "wait 3", "drag 4 10", "wait 0.5",
		"tap 11", "wait 1.6", "drag 22 16", "wait 0.5", "drag 16 10", "wait 0.5", "tap 10",
	};

	// A save past its first run: map 0 and fires 0-3 open, 3000 points, sound on; then the lines.
	static string[] Save(params string[] lines)
	{
		List<string> save = new List<string> { "SystemInitialized\t1", "UnlockMap_0\t1", "PlayerPoint\t3000", "SystemUseBGM\t1", "SystemUseSE\t1" };
		for (int i = 0; i < 4; i++) save.Add("UnlockFirework_" + i + "\t1");
		save.AddRange(lines);
		return save.ToArray();
	}

	// Starts the game on the main menu as PlayerRun.Returning does, from the save in folder or a
	// returning player's new save.
	static PlayerRun Returning(int seed, string folder = null)
	{
		PlayerRun game = new PlayerRun("game", folder ?? PlayerRun.SaveFolder("TutorialMode\t0", "OpeningPlayed\t1"), seed);
		game.ToMenu();
		return game;
	}

	[Fact]
	public void MapSelectGoesRoundTheRingAndStartsAStageForACoin()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			string map = game.Run("tap ButtonMap", "wait 1", "screen", "tree AudienceLocator1");
			Assert.Contains("MapName: \"Riverside\"", map);
			Assert.Contains("RankText1: \"Rank 1\"", map);
			Assert.Contains("AudienceLocator1\n  Frame0(Clone)\n  Icon_Lock(Clone)", map.Replace("\r", ""));

			string next = game.Run("tap ButtonNextMap", "wait 0.5", "screen", "tree MapIconLocator");
			Assert.Contains("MapName: \"???????\"", next);
			Assert.Contains("FireIcon_Lock(Clone)", next);
			Assert.Contains("MapName: \"Riverside\"", game.Run("drag SwipeDetector ButtonNextMap", "wait 0.5", "screen"));
			Assert.Contains("RankText2: \"Rank 9\"", game.Run("tap ButtonPrevMap", "wait 0.5", "screen"));
			game.Run("tap ButtonNextMap", "wait 0.5");

			string coin = game.Run("tap ButtonStart", "wait 0.5", "screen");
			Assert.Contains("CurrentCoinText: \"5\"", coin);
			Assert.Contains("NextCoinText: \"4\"", coin);
			Assert.Contains("open: Main_Ready", game.Run("tap DialogGameYes", "wait 0.5", "screen"));
			Assert.Equal("4", game.Pref("PlayerCoin"));
		}
	}

	[Fact]
	public void MapSelectShowsGuestsByStateAndSendsTheLastCoinlessStartToTheShop()
	{
		string folder;
		using (PlayerRun game = PlayerRun.Returning(Save("PlayerCoin\t1", "UnlockMap_1\t1", "UnlockAudience_0\t2", "UnlockAudience_1\t1",
				"HardModeUnlocked\t1", "HardModeActive\t1", "HardModeAudience_0\t1", "HiScore_0\t1234"))) {
			folder = game.Folder;
			string map = game.Run("tap ButtonMap", "wait 1", "tree Menu_MapSelect").Replace("\r", "");
			Assert.Contains("AudienceLocator0\n    Frame2(Clone)\n    Icon2_00(Clone)\n  VipButton0\n  RankText0: \"\"\n  HardBadge0\n", map);
			Assert.Contains("AudienceLocator1\n    Frame1(Clone)\n    Icon1_01(Clone)\n  VipButton1\n  RankText1: \"\"\n  AudienceLocator2", map);
			Assert.Contains("HiScoreValue: \"1234\"", map);

			// With one coin a guest button shows the guest; a locked guest shows nothing.
			Assert.Contains("NameLabel: \"Old Fisherman\"", game.Run("tap VipButton1", "wait 1", "screen"));
			Assert.DoesNotContain("open: Popup_AudienceInfo", game.Run("tap Popup_AudienceInfo/MoveTarget/Back", "wait 1", "tap VipButton2", "wait 1", "screen"));

			// The last coin goes on a stage; retired, the next start offers the shop.
			game.Run("tap ButtonStart", "wait 0.5", "tap DialogGameYes", "wait 3", "tap Pause", "wait 0.3", "tap ButtonRetire", "wait 0.5", "tap RetireDialogYes", "wait 1");
			string noCoin = game.Run("tap ButtonMap", "wait 1", "tap ButtonNextMap", "wait 0.5", "tap ButtonStart", "wait 0.5", "screen");
			Assert.Contains("MapName: \"Harbour Town\"", noCoin);
			Assert.Contains("DialogNoCoinMessage: \"You have no coins. Go to the shop?\"", noCoin);
			Assert.Contains("open: Menu_Shop", game.Run("tap DialogNoCoinYes", "wait 1", "screen"));
			Assert.Equal(400f, (float)game.Find("CommonMenu/ButtonShop").transform.position.y);
			Assert.Equal("0", game.Pref("PlayerCoin"));
		}
		// The map chosen last is saved.
		using (PlayerRun again = Returning(1, folder)) {
			Assert.Contains("MapName: \"Harbour Town\"", again.Run("tap ButtonMap", "wait 1", "screen"));
			Assert.DoesNotContain("open: Menu_MapSelect", again.Run("tap Menu_MapSelect/Back", "wait 1", "screen"));
		}
	}
	[Fact]
	public void StageErasesAChainMakesSpecialsAndLaunchesTheirHand()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			string ready = game.Run("tap ButtonMap", "wait 1", "tap ButtonStart", "wait 0.5", "tap DialogGameYes", "wait 2.4", "tree Main_Ready", "tap 15", "wait 0.6", "screen");
			Assert.Contains("logo_ready_start(Clone)", ready);
			Assert.Contains("BlueTimeText: \"120\"", ready);

			// A pair of blue stays but takes a turn; a column drag brings a blue chain of 8 together.
			string pair = game.Run("tap 8", "wait 0.5", "tree 8", "drag 4 10", "wait 0.5", "tree 10", "screen").Replace("\r", "");
			Assert.Contains("8\n  Ball1(Clone)", pair);
			Assert.Contains("10\n  Ball1(Clone)", pair);
			Assert.Contains("BlueTimeText: \"118\"", pair);

			// 8 + 5*4 = 28 points fill map 0's gauge of 25: guest 0 comes, favourite orange x2.
			string chain = game.Run("tap 11", "wait 0.1", "screen", "wait 1.5", "tree 11", "tree 22", "tree VipIconArea", "screen").Replace("\r", "");
			Assert.Contains("ChainText: \"8 Chain\"", chain);
			Assert.Contains("[sound] BGM_VIPPER", chain);
			Assert.Contains("11\n  SpecialBall1(Clone)", chain);
			Assert.Contains("22\n  SpecialBall1(Clone)", chain);
			Assert.Contains("FavIconLocator\n      HandIcon3(Clone)\n    FavNum: \"x2\"\n  Icon0_00(Clone)", chain);
			Assert.Contains("Score: \"29\"", chain);

			// A row drag lines up three blue specials, fire 0: 29 + (10 + 3*5) * 2.1 + 100.
			string hand = game.Run("drag 22 23", "wait 0.5", "tap 11", "wait 0.1", "screen", "wait 1.5", "tree FireLauncher");
			Assert.Contains("FireworksNameCutin(Clone): \"Blue Peony\"", hand);
			Assert.Contains("[sound] SE_ERASE3", hand);
			Assert.Contains("FireBall(Clone)", hand);
			// The shell bursts for 1.5 s and is then destroyed.
			string burning = game.Run("wait 1.6", "tree FireLauncher");
			Assert.Contains("[sound] SE_EXPLOSION", burning);
			Assert.Contains("Ignition", burning);
			string burst = game.Run("wait 1.4", "tree FireLauncher", "screen");
			Assert.DoesNotContain("(Clone)", burst.Substring(0, burst.IndexOf("> screen")));
			Assert.Contains("Score: \"181\"", burst);
		}
	}
	[Fact]
	public void CombosBreakBelowTheEraseThresholdALoneSpecialStaysAndScrollModeMovesNothing()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			game.Run(StartStage.Take(5).ToArray());
			// At 120 turns the counter punches once; restarted every frame it stayed at half size.
			float largest = 0;
			for (int i = 0; i < 30; i++) {
				game.Run("wait 0.1");
				largest = System.Math.Max(largest, (float)game.Find("BlueTimeText").transform.localScale.x);
			}
			Assert.True(largest > 1.5f);
			// The board is no larger than the view: in scroll mode a drag moves nothing and takes no
			// turn; nor does a tap while the board is busy.
			string scroll = game.Run("tap MapScroll", "drag 4 10", "wait 0.5", "tree 10", "tap MapScroll", "tap 11", "tap 15", "wait 0.1", "screen").Replace("\r", "");
			Assert.Contains("10\n  Ball2(Clone)", scroll);
			Assert.Contains("ChainText: \"5 Chain\"", scroll);
			Assert.Contains("ComboValue: \"1  Hit\"", scroll);

			// 5 + 2*4 = 13 at combo 1, then 3 * 1.1 at combo 2.
			string combo = game.Run("wait 1.5", "tap 15", "wait 1", "screen");
			Assert.Contains("ComboValue: \"2  Hit\"", combo);
			Assert.Contains("Score: \"16\"", combo);
			string alone = game.Run("tap 8", "wait 0.5", "tap 11", "wait 0.5", "tree 11", "screen").Replace("\r", "");
			Assert.DoesNotContain("ComboValue", alone);
			Assert.Contains("11\n  SpecialBall1(Clone)", alone);
			Assert.Contains("BlueTimeText: \"116\"", alone);
		}
	}

	[Fact]
	public void PauseStopsPlayUntilResumeAndRetireEndsTheStage()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			game.Run(StartStage);
			string paused = game.Run("tap 15", "wait 0.5", "tap Pause", "wait 3", "tap 11", "wait 1", "tree 11", "screen").Replace("\r", "");
			Assert.Contains("[sound] SE_LAUNCH", paused);
			Assert.DoesNotContain("SE_EXPLOSION", paused);
			Assert.Contains("11\n  Ball1(Clone)", paused);
			Assert.Contains("BlueTimeText: \"119\"", paused);
			Assert.Contains("[sound] SE_EXPLOSION", game.Run("tap ButtonResume", "wait 2"));

			Assert.Contains("RetireDialogText", game.Run("tap Pause", "wait 0.3", "tap ButtonRetire", "wait 0.5", "screen"));
			string no = game.Run("tap RetireDialogNo", "wait 0.5", "screen");
			Assert.DoesNotContain("RetireDialogText", no);
			Assert.Contains("open: Main_Pause", no);
			// Twice: the dialog left closing by the first retire must not close the second.
			for (int i = 0; i < 2; i++) {
				string retired = game.Run("tap ButtonRetire", "wait 0.5", "tap RetireDialogYes", "wait 1", "screen");
				Assert.Contains("[sound] BGM_TITLE", retired);
				Assert.DoesNotContain("open: Main_Pause", retired);
				game.Run(StartStage);
				game.Run("tap Pause", "wait 0.3");
			}
		}
	}

	[Fact]
	public void WithoutAGuestTheStageRunsToTimeUpAndItsResultGivesTips()
	{
		// Seed 3 brings no guest to the first stage.
		using (PlayerRun game = Returning(3)) {
			game.Run(StartStage);
			Assert.DoesNotContain("Main_Result", game.Run("tap 14", "wait 3", "screen"));
			string end = game.Run(Enumerable.Repeat("tap 0", 119).Concat(new[] { "wait 0.1", "tree Main_Result" }).ToArray());
			Assert.Contains("[sound] SE_TIMEUP", end);
			Assert.Contains("logo_turnover(Clone)", end);

			// Score 3, combo bonus 3*1/100, no turns left, no guest: total 3, 0 points.
			string board = game.Run("wait 9", "screen", "tap FeedTwitter").Replace("\r", "");
			Assert.Contains("Value: \"3\"\nValue: \"0\"\nValue: \"0\"\nValue: \"0\"\nValue: \"3\"\nValue: \"0\"", board);
			Assert.Contains("TipsText: ", board);
			Assert.Contains("no active object FeedTwitter", board);
			Assert.Equal("3", game.Pref("HiScore_0"));
			Assert.DoesNotContain("open: Main_Result", game.Run("tap Main_Result/Back", "wait 1", "screen"));
		}
	}
	[Fact]
	public void SatisfiedGuestResultCountsUpUnlocksAndRewardsOneTweet()
	{
		// Fires 0-6 and guests 0-1 make 9 unlocks, rank 1; guest 2 makes 10, rank 2.
		string[] fires = Enumerable.Range(4, 3).Select(i => "UnlockFirework_" + i + "\t1").ToArray();
		using (PlayerRun game = PlayerRun.Returning(Save(fires.Concat(new[] { "PlayerCoin\t2", "UnlockAudience_0\t2", "UnlockAudience_1\t2", "UnlockAudience_2\t1" }).ToArray()))) {
			string invite = game.Run(SatisfyGuest2.Take(4).Concat(new[] { "screen" }).ToArray());
			Assert.Contains("DialogInviteCurrCoin: \"2\"", invite);
			Assert.Contains("DialogInviteNextCoin: \"0\"", invite);
			string played = game.Run(SatisfyGuest2.Skip(4).Concat(new[] { "wait 0.1", "screen", "wait 2", "tree Main_Result" }).ToArray());
			Assert.Contains("FireworksNameCutin(Clone): \"Blue Chrysanthemum\"", played);
			Assert.Contains("logo_cong(Clone)", played);
			Assert.Contains("[sound] BGM_SUCCESS", played);

			// Score 29 + (30 + 3*5) * 3 * 2.1 + 300 = 612; combo 612*1/100; turns 612*115/100; bonus 1000.
			string board = game.Run("wait 9", "tree Main_Result").Replace("\r", "");
			Assert.Contains("Value: \"612\"\n    LocatorMaxHitBonusGroup\n    MaxHitBonusGroup\n      Value: \"6\"", board);
			Assert.Contains("TurnBonusGroup\n      Value: \"703\"\n    LocatorVipBonusGroup\n    VipBonusGroup\n      Value: \"1000\"", board);
			Assert.Contains("TotalScoreGroup\n      Value: \"2321\"\n    LocatorResultPointGroup\n    ResultPointGroup\n      Value: \"232\"", board);
			Assert.Contains("logo_highscore(Clone)", board);
			Assert.Equal("3232", game.Pref("PlayerPoint"));
			Assert.Equal("2321", game.Pref("HiScore_0"));
			Assert.Equal("2", game.Pref("UnlockAudience_2"));
			Assert.Equal("1", game.Pref("UnlockMap_1"));
			Assert.Equal("0", game.Pref("PlayerCoin"));

			string facebook = game.Run("tap FeedFaceBook", "wait 1", "screen");
			Assert.Contains("[facebook] Kuma's Fireworks: I satisfied Lantern Seller at Riverside with 2321 points! My title: Ball Roller", facebook);
			Assert.DoesNotContain("RewardDialogText", facebook);
			string tweet = game.Run("tap FeedTwitter", "wait 1", "tap TwitterDialogYes", "wait 1", "screen");
			Assert.Contains("[url] https://twitter.com/intent/tweet?text=I%20satisfied%20Lantern%20Seller%20at%20Riverside", tweet);
			Assert.Contains("RewardDialogText", tweet);
			Assert.Equal("6232", game.Pref("PlayerPoint"));
			// The guard behind the reward dialog takes a tap beside it.
			Assert.Contains("RewardDialogText", game.Run("tap FeedFaceBook", "wait 1", "screen"));

			// Once rewarded, the share button leaves like any other tap.
			string menu = game.Run("tap RewardDialogOk", "wait 1", "tap FeedTwitter", "wait 1", "screen");
			Assert.Contains("NewHonorName: \"Ball Roller\"", menu);
			Assert.Contains("PointText: \"6232\"", menu);
			Assert.Contains("ValueAlbum: \"03/21\"", menu);

			// The album marks the new guest until its info is seen.
			Assert.Contains("NewIcon(Clone)", game.Run("tap ButtonNewHonorClose", "wait 0.5", "tap ButtonAlbum", "wait 3", "tree Button2"));
			string seen = game.Run("tap Button2", "wait 1", "tap Popup_AudienceInfo/MoveTarget/Back", "wait 1", "tree Button2", "tap Menu_Album/Back", "wait 2", "screen");
			Assert.DoesNotContain("NewIcon", seen);
			Assert.DoesNotContain("AlbumNewIcon", game.Run("tree ButtonAlbum"));
			Assert.Contains("DialogMapName: \"Harbour Town\"", game.Run("tap ButtonMap", "wait 1", "screen"));
		}
	}

	[Fact]
	public void HardModeJudgesTheGuestOnItsHardTarget()
	{
		// Guest 2's favourite gives 135 of its hard target 240: half satisfied, and play goes on.
		string[] save = Save("UnlockFirework_4\t1", "PlayerCoin\t2", "UnlockAudience_2\t1", "HardModeUnlocked\t1", "HardModeActive\t1");
		using (PlayerRun game = PlayerRun.Returning(save)) {
			string played = game.Run(SatisfyGuest2.Concat(new[] { "wait 2", "tree VipIconArea", "screen" }).ToArray());
			Assert.Contains("FireworksNameCutin(Clone): \"Blue Chrysanthemum\"", played);
			Assert.Contains("Icon1_02(Clone)", played);
			Assert.DoesNotContain("open: Main_Result", played);
		}
	}

	[Fact]
	public void LastUnlockLeadsToTheEndingWhoseSkipOpensHardMode()
	{
		List<string> all = new List<string> { "PlayerCoin\t2" };
		for (int i = 0; i < 36; i++) all.Add("UnlockFirework_" + i + "\t1");
		for (int i = 0; i < 21; i++) all.Add("UnlockAudience_" + i + "\t" + (i == 2 ? 1 : 2));
		using (PlayerRun game = PlayerRun.Returning(Save(all.ToArray()))) {
			game.Run(SatisfyGuest2);
			string ending = game.Run("wait 11", "tap Main_Result/Back", "wait 2", "screen", "tree FireLauncher");
			Assert.Contains("open: Menu_EndingAnimation", ending);
			Assert.Contains("FireBall(Clone)", ending);
			Assert.Contains("NormalBall", ending);
			Assert.Equal("1", game.Pref("EndingPlayed"));
			Assert.DoesNotContain("SkipButton", game.Run("tree Menu_EndingAnimation"));

			string menu = game.Run("wait 2", "tap SkipButton", "wait 1", "screen");
			Assert.Contains("open: CommonMenu", menu);
			Assert.Contains("DialogHardModeDesc: \"Hard mode is open! Turn it on in Option.\"", menu);
			Assert.Contains("HonorText: \"Fireworks King\"", menu);
			Assert.Equal("1", game.Pref("HardModeUnlocked"));

			// Both notices close with their buttons and do not come again.
			string closed = game.Run("tap ButtonHardModeClose", "tap ButtonNewHonorClose", "wait 0.5", "screen");
			Assert.DoesNotContain("DialogHardModeDesc", closed);
			string again = game.Run("tap ButtonHelp", "wait 1.5", "tap Menu_Help/Back", "wait 1.5", "screen");
			Assert.Contains("open: CommonMenu", again);
			Assert.DoesNotContain("DialogHardModeDesc", again);
			Assert.DoesNotContain("NewHonorName", again);
		}
	}
}
