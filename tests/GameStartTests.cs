/*
 * Plays the game scene through PlayerRun commands (tap, wait, drag, background, foreground,
 * screen, tree) and checks the printed text and the saved preferences. It covers the opening and
 * its skip on a later start, the menu's status values and honour dialog, coin refill timing,
 * first-run defaults that outlive a restart under another culture, the sound query after returning
 * to the foreground, and the one-time review prompt. PlayerRun.Returning and PlayerRun.SaveFolder
 * take lines in the key, tab, value form that PlayerPrefs keeps in its file.
 */
using System;
using System.Globalization;
using Xunit;

public class GameStartTests
{
	// A game from the main menu, given up at once.
	static readonly string[] RetiredGame =
	{
		"tap ButtonMap", "wait 2.5", "tap ButtonStart", "wait 0.5", "tap DialogGameYes", "wait 3",
		"tap Pause", "wait 0.5", "tap ButtonRetire", "wait 0.5", "tap RetireDialogYes", "wait 1", "screen",
	};

	[Fact]
	public void OpeningRunsToTheTitleWhoseStartOpensTheMainMenuAndALaterStartMaySkipIt()
	{
		string folder;
		using (PlayerRun game = new PlayerRun("game")) {
			// The folder is kept so the second run below starts from what this one saved.
			folder = game.Folder;
			// The first opening cannot be skipped.
			string story = game.Run("wait 0.5", "tap SkipButton", "wait 6", "screen");
			Assert.Contains("open: Menu_OpeningAnimation", story);
			Assert.Contains("\"But the town had no fireworks any more.\"", story);
			// The waits add up along the opening: 0.5 + 6 + 2 + 8 + 3 + 2 is 21.5 s by the
			// FireLauncher check, and the title comes 5 s later.
			Assert.Contains("OpeningKumaAnimation1(Clone)", game.Run("wait 2", "tree Menu_OpeningAnimation"));
			Assert.Contains("\"Tonight the sky lights up again!\"", game.Run("wait 8", "screen"));
			Assert.Contains("OpeningKumaAnimation2(Clone)", game.Run("wait 3", "tree Menu_OpeningAnimation"));
			Assert.Contains("FireBall(Clone)", game.Run("wait 2", "tree FireLauncher"));

			// After the zoom the title's logo drops; then the start button and the fireworks come.
			string title = game.Run("wait 5", "screen");
			// With carriage returns gone, the trailing newline makes this match Menu_Opening
			// itself and not Menu_OpeningAnimation.
			Assert.Contains("open: Menu_Opening\n", title.Replace("\r", ""));
			Assert.DoesNotContain("START", title);
			string start = game.Run("wait 2.5", "tree Menu_Opening", "wait 2", "tree FireLauncher");
			Assert.Contains("Start: \"START\"", start);
			Assert.Contains("FireworkLeft", start);
			Assert.Contains("NormalBall", start);

			string menu = game.Run("tap ButtonStatus", "wait 1", "screen");
			Assert.Contains("open: CommonMenu", menu);
			// These are the fresh-save values: 5 coins, 3000 points and 4 of 36 fireworks,
			// matching the defaults checked in the first-run test.
			foreach (string value in new[] { "HonorText: \"Fireworks Fan\"", "RankText: \"Rank 0\"", "CoinText: \"5\"", "PointText: \"3000\"", "ValueCraft: \"04/36\"", "ValueAlbum: \"00/21\"" }) {
				Assert.Contains(value, menu);
			}
		}
		using (PlayerRun again = new PlayerRun("game", folder)) {
			// The title is open only 0.1 s after the tap, so the saved state lets this start skip
			// the opening.
			string skipped = again.Run("wait 0.5", "tap SkipButton", "wait 0.1", "screen");
			Assert.DoesNotContain("Menu_OpeningAnimation", skipped);
			Assert.Contains("open: Menu_Opening", skipped);
		}
	}

	[Fact]
	public void MainMenuShowsTheStatusOpensItsScreensAndAnnouncesANewHonourOnce()
	{
		// Fireworks 0 to 3 are unlocked, so one unlock in the craft screen makes the fifth that
		// raises the honour below.
		using (PlayerRun game = PlayerRun.Returning("SystemInitialized\t1", "SystemUseSE\t1", "PlayerCoin\t4", "PlayerPoint\t1000", "UnlockMap_0\t1",
				"UnlockFirework_0\t1", "UnlockFirework_1\t1", "UnlockFirework_2\t1", "UnlockFirework_3\t1")) {
			string menu = game.Run("screen", "tree CommonMenu/PointBoard");
			foreach (string value in new[] { "RankText: \"Rank 0\"", "CoinText: \"4\"", "PointText: \"1000\"", "CoinUpTime: \"14:", "ValueCraft: \"04/36\"", "DailyIcon" }) {
				Assert.Contains(value, menu);
			}
			// ButtonKuma only reaches the device helper, whose call AndroidJavaClass prints with
			// the [device] prefix.
			Assert.Contains("[device] jp.brarovik.fireworks.AppHelper.goDeveloperSite()", game.Run("tap ButtonKuma"));

			// A fifth firework raises the honour; back on the menu a dialog tells of it, once.
			Assert.Contains("open: Menu_Craft", game.Run("tap ButtonCraft", "wait 2.5", "screen"));
			string back = game.Run("tap UnlockButton", "wait 0.5", "tap DialogYes", "wait 0.5", "tap Menu_Craft/Back", "wait 1.5", "screen");
			Assert.Contains("NewHonorName: \"Apprentice\"", back);
			Assert.Contains("RankText: \"Rank 1\"", back);
			Assert.DoesNotContain("NewHonorName", game.Run("tap ButtonNewHonorClose", "wait 0.5", "screen"));
			Assert.Contains("open: Menu_Help", game.Run("tap ButtonHelp", "wait 1.5", "screen"));
			string again = game.Run("tap Menu_Help/Back", "wait 1", "screen");
			Assert.Contains("open: CommonMenu", again);
			// Coming back from help must neither replay the happy sound nor show the honour again.
			Assert.DoesNotContain("SE_HAPPY", again);
			Assert.DoesNotContain("NewHonorName", again);
		}
	}

	[Fact]
	public void CoinsComeBackOneEveryFifteenMinutesFromTheSavedTime()
	{
		// Worked: 40 minutes at 3 coins holds two full 15-minute periods, so 3 + 2 gives the 5
		// checked next, and the saved time then lies within a minute of now.
		using (PlayerRun game = PlayerRun.Returning("SystemInitialized\t1", "UnlockMap_0\t1", "PlayerCoin\t3", "CoinUpDate\t" + DateTime.Now.AddMinutes(-40).ToString(CultureInfo.InvariantCulture))) {
			Assert.Contains("CoinText: \"5\"", game.Run("screen"));
			Assert.True(DateTime.Now - DateTime.Parse(game.Pref("CoinUpDate"), CultureInfo.InvariantCulture) < TimeSpan.FromMinutes(1));

			// A game costs a coin; the next one comes 15 minutes after the two were given.
			string menu = game.Run(RetiredGame);
			Assert.Contains("CoinText: \"4\"", menu);
			Assert.Contains("CoinUpTime: \"14:", menu);
		}
	}

	[Fact]
	public void AtFiveCoinsTheClockWaitsSoASpentCoinTakesAFullPeriod()
	{
		// Two hours at 5 coins earn nothing: after the game the count is 4 and the saved time is
		// within a minute of now, so the next coin is a full period away.
		using (PlayerRun game = PlayerRun.Returning("SystemInitialized\t1", "UnlockMap_0\t1", "PlayerCoin\t5", "CoinUpDate\t" + DateTime.Now.AddHours(-2).ToString(CultureInfo.InvariantCulture))) {
			string menu = game.Run(RetiredGame);
			Assert.Contains("CoinText: \"4\"", menu);
			Assert.Contains("CoinUpTime: \"14:", menu);
			Assert.Equal("4", game.Pref("PlayerCoin"));
			Assert.True(DateTime.Now - DateTime.Parse(game.Pref("CoinUpDate"), CultureInfo.InvariantCulture) < TimeSpan.FromMinutes(1));
		}
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndProgressOutlivesARestart()
	{
		string folder;
		// The saved times are read back after the device's locale changes.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// th-TH formats dates in the Thai Buddhist calendar, so this checks that times saved here
		// still read back correctly once the culture is restored below.
		CultureInfo.CurrentCulture = new CultureInfo("th-TH");
		using (PlayerRun game = new PlayerRun("game", PlayerRun.SaveFolder("OpeningPlayed\t1"))) {
			folder = game.Folder;
			game.ToMenu();
			Assert.Equal("3000", game.Pref("PlayerPoint"));
			Assert.Equal("5", game.Pref("PlayerCoin"));
			Assert.Equal("1", game.Pref("UnlockMap_0"));
			Assert.Equal("0", game.Pref("UnlockMap_1"));
			Assert.Equal("1", game.Pref("UnlockFirework_3"));
			Assert.Equal("0", game.Pref("UnlockFirework_4"));
			// The tutorial is on; a game spends a coin.
			Assert.Null(game.Pref("TutorialMode"));
			// The run ends 0.5 s into the game, so the coin spent on starting must already be
			// saved for the restart to show 4.
			game.Run("tap ButtonMap", "wait 2.5", "tap ButtonStart", "wait 0.5", "tap DialogGameYes", "wait 0.5");
		}
		CultureInfo.CurrentCulture = culture;
		using (PlayerRun again = new PlayerRun("game", folder)) {
			again.ToMenu();
			string menu = again.Run("screen");
			Assert.Contains("CoinText: \"4\"", menu);
			Assert.Contains("CoinUpTime: \"14:", menu);
			Assert.Contains("PointText: \"3000\"", menu);
			Assert.Contains("ValueCraft: \"04/36\"", menu);
			Assert.Contains("\"Tap Game to choose a map.\"", menu);
		}
	}

	[Fact]
	public void AfterTheForegroundTheDeviceIsAskedWhetherSoundMayResume()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			// Nothing is asked on a plain start; after the return exactly one query is expected
			// and no [audio] line may follow it.
			Assert.DoesNotContain("getSoundResume", game.Run("wait 0.5"));
			string back = game.Run("background", "foreground", "wait 0.5");
			Assert.Equal(1, PlayerRun.Count(back, "[device] jp.brarovik.fireworks.AppHelper.getSoundResume()"));
			Assert.DoesNotContain("[audio]", back);
		}
	}

	[Fact]
	public void TheReviewPromptComesOnceAfterAGameWithTheSatisfiedReviewer()
	{
		// The reviewer (guest 4, on map 1) was satisfied before; he is invited and the turns run out.
		using (PlayerRun game = PlayerRun.Returning("SystemInitialized\t1", "UnlockMap_0\t1", "UnlockMap_1\t1", "UnlockAudience_4\t2")) {
			game.Run("tap ButtonMap", "wait 2.5", "tap ButtonNextMap", "wait 1", "tap VipButton1", "wait 0.5", "tap DialogInviteYes", "wait 3");
			// 130 drags, 0.2 s apart, 26 s in all, play on until the turns run out.
			for (int turn = 0; turn < 130; turn++) {
				game.Run("drag 0 5", "wait 0.2");
			}
			string menu = game.Run("wait 8", "tap Main_Result", "wait 1", "screen");
			Assert.Contains("open: CommonMenu", menu);
			Assert.Equal(1, PlayerRun.Count(menu, "[device] jp.brarovik.fireworks.AppHelper.goReview()"));
			// The saved flag is in place before the second game, which must not call goReview
			// again.
			Assert.Equal("1", game.Pref("DispReviewWnd"));

			string next = game.Run(RetiredGame);
			Assert.Contains("open: CommonMenu", next);
			Assert.DoesNotContain("goReview", next);
		}
	}
}
