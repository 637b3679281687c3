/*
 * Drives a PlayerRun game through its menu screens with scripted commands (tap, wait, drag,
 * screen, tree) and checks the returned text dumps and the saved prefs. Saved builds a returning
 * save with some fires already made, and Y reads positions so scroll limits can be checked. Each
 * test owns its run in a using block. A few tests call game.Pref after that block has ended, so
 * they read the prefs as the run left them.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Returns the local y of the object Find gives for the name, which is its position relative to
	/// its parent. Scroll checks compare it against a range after drags.
	/// </summary>
	static float Y(PlayerRun game, string name)
	{
		return game.Find(name).transform.localPosition.y;
	}

	/// <summary>
	/// A save already set up: fires 0 to unlocked-1 made, the given points and honour.
	/// </summary>
	static PlayerRun Saved(int unlocked, params string[] prefs)
	{
		// Each line is a tab-separated key and value. For unlocked = 3 this yields
		// UnlockFirework_0 to UnlockFirework_2 set to 1, then SystemInitialized, then the extra
		// prefs in their given order; unlocked = 0 leaves only SystemInitialized.
		var lines = Enumerable.Range(0, unlocked).Select(i => "UnlockFirework_" + i + "\t1").Append("SystemInitialized\t1");
		return PlayerRun.Returning(lines.Concat(prefs).ToArray());
	}

	[Fact]
	public void CraftUnlocksAFireAfterConfirmRanksUpAndScrolls()
	{
		// The default returning save has fires 0 to 3 made and 3000 points. One unlock at a cost
		// of 1000 leaves 2000 and brings the count to 05/36.
		using (PlayerRun game = PlayerRun.Returning()) {
			// The rows come once the clip has grown.
			string opening = game.Run("tap ButtonCraft", "wait 1.2", "screen");
			Assert.Contains("open: Menu_Craft", opening);
			Assert.DoesNotContain("Blue Peony", opening);
			// Stripping carriage returns lets the expectations use plain newlines whatever line
			// ending the dump uses.
			string list = game.Run("wait 0.5", "screen", "tree CraftRow(Clone)").Replace("\r", "");
			// The count runs over the joined output of both screen and tree, so the tree of a
			// single row adds one to the 36 listed names.
			Assert.Equal(36 + 1, PlayerRun.Count(list, "Name: "));
			Assert.Contains("UnlockPointText: \"1000\"\nName: \"Blue Chrysanthemum\"", list);
			Assert.Contains("Name: \"Blue Crackle\"\nSubText: \"\"\nYakuNumber: \"x7\"", list);
			Assert.Contains("HandLocator1\n    HandIcon1(Clone)", list);

			Assert.Contains("DialogFireName: \"Blue Chrysanthemum\"", game.Run("tap UnlockButton", "wait 0.4", "tree ConfirmDialog"));
			// No closes the dialog without spending anything, so the following Yes is the only
			// unlock.
			Assert.Contains("no active object ConfirmDialog", game.Run("tap DialogNo", "wait 0.4", "tree ConfirmDialog"));
			string unlocked = game.Run("tap UnlockButton", "wait 0.4", "tap DialogYes", "wait 0.4", "screen", "tree Clip");
			Assert.Contains("CurrentPoint: \"2000\"", unlocked);
			Assert.Contains("PointText: \"2000\"", unlocked);
			Assert.Contains("ValueCraft: \"05/36\"", unlocked);
			Assert.Contains("RankText: \"Rank 1\"", unlocked);
			// After the unlock, five rows are in unlock mode and two still show an enabled button.
			Assert.Equal(5, PlayerRun.Count(unlocked, "UnlockMode"));
			Assert.Equal(2, PlayerRun.Count(unlocked, "EnableUnlockButton"));
			Assert.Equal("1", game.Pref("UnlockFirework_4"));
			Assert.Equal("2000", game.Pref("PlayerPoint"));

			// Up as far as the last row allows, then back down to the first.
			game.Run("drag ScrollArea Clip", "wait 1", "drag ScrollArea Clip", "wait 1", "drag ScrollArea Clip", "wait 1");
			// The upper bound is 165 * 35 - 300 = 5475, so three upward drags must carry the rows
			// far along without passing that.
			Assert.InRange(Y(game, "CraftRow(Clone)"), 5000, 165 * 35 - 300);
			game.Run("drag Clip ScrollArea", "wait 1", "drag Clip ScrollArea", "wait 1", "drag Clip ScrollArea", "wait 1");
			// Three drags the other way must bring the rows back within 300 of the start.
			Assert.InRange(Y(game, "CraftRow(Clone)"), 0, 300);

			string back = game.Run("tap Menu_Craft/Back", "wait 1.5", "screen");
			Assert.DoesNotContain("open: Menu_Craft", back);
		}
	}

	[Fact]
	public void UnlockNeedsTheWholeCostAndRaisesTheHonourOnlyAtItsThreshold()
	{
		// Nine fires made (honour 1); fire 9 costs 3500 and fire 10 costs 4000.
		using (PlayerRun game = Saved(9, "PlayerPoint\t7500", "PlayerHonor\t1")) {
			// With 7500 points, fire 9 at 3500 leaves 4000, and fire 10 at 4000 leaves 0. The
			// second tap in the next run then finds no button to press.
			game.Run("tap ButtonCraft", "wait 1.8");
			Assert.Contains("HonorText: \"Ball Roller\"", game.Run("tap UnlockButton", "wait 0.4", "tap DialogYes", "wait 0.4", "screen"));
			string second = game.Run("tap UnlockButton", "wait 0.4", "tap DialogYes", "wait 0.4", "screen", "tap UnlockButton");
			Assert.Contains("CurrentPoint: \"0\"", second);
			Assert.Contains("ValueCraft: \"11/36\"", second);
			Assert.Contains("RankText: \"Rank 2\"", second);
			Assert.Contains("no active object UnlockButton", second);
			// The honour moves from 1 to 2 only once the eleventh fire is made.
			Assert.Equal("2", game.Pref("PlayerHonor"));
			Assert.Equal("1", game.Pref("UnlockFirework_10"));
		}
	}

	[Fact]
	public void AlbumShowsGuestsByStateAndTheirInfoAndScrolls()
	{
		// Guest 0 is saved in state 2, guest 1 in state 1, and the rest in state 0. Each state
		// picks the FrameN and IconN_ prefab seen in the tree.
		using (PlayerRun game = Saved(4, "UnlockAudience_0\t2", "UnlockAudience_1\t1")) {
			string rows = game.Run("tap ButtonAlbum", "wait 1.8", "tree Clip").Replace("\r", "");
			Assert.Equal(7, PlayerRun.Count(rows, "AlbumRow(Clone)"));
			// Seven rows of three give 21 frames. 19 of them carry a lock, one for every guest not
			// saved.
			Assert.Equal(21, PlayerRun.Count(rows, "Frame"));
			Assert.Contains("Frame2(Clone)\n    Button0\n      Icon2_00(Clone)\n    IconLocator1\n      Frame1(Clone)\n    Button1\n      Icon1_01(Clone)\n    IconLocator2", rows);
			Assert.Contains("Frame0(Clone)\n    Button2\n      Icon0_02(Clone)\n        FireIcon_Lock(Clone)\n    RankText2: \"Rank 3\"", rows);
			Assert.Equal(19, PlayerRun.Count(rows, "FireIcon_Lock"));
			// A locked guest's icon has its red channel at zero; the dynamic result is cast so
			// that Assert.Equal compares floats.
			Assert.Equal(0f, (float)game.Find("Button2").transform.Find("Icon0_02(Clone)").GetComponent("exSprite").color.r);

			string info = game.Run("tap Button0", "wait 0.8", "tree Popup_AudienceInfo");
			Assert.Contains("NameLabel: \"Little Hana\"", info);
			Assert.Contains("FavoriteFireName: \"Orange Peony\"", info);
			Assert.Contains("DescriptionText: \"A little girl seeing her first fireworks.\"", info);
			Assert.Contains("Mini(Clone)", info);
			Assert.Contains("Photo(Clone)", info);
			// Closing is animated: the popup is still open 0.3 s after Back and gone 0.5 s later.
			Assert.Contains("open: Popup_AudienceInfo", game.Run("tap Popup_AudienceInfo/MoveTarget/Back", "wait 0.3", "screen"));
			Assert.DoesNotContain("open: Popup_AudienceInfo", game.Run("wait 0.5", "screen"));

			info = game.Run("tap Button1", "wait 0.8", "tree Popup_AudienceInfo");
			Assert.Contains("NameLabel: \"Old Fisherman\"", info);
			// A guest in state 1 shows its info but no photo.
			Assert.DoesNotContain("Photo(Clone)", info);
			game.Run("tap Popup_AudienceInfo/MoveTarget/Back", "wait 0.8");

			game.Run("drag ScrollArea Clip", "wait 1");
			// One drag must leave the rows between 300 and 160 * 6 - 400 = 560.
			Assert.InRange(Y(game, "AlbumRow(Clone)"), 300, 160 * 6 - 400);
			game.Run("drag Clip ScrollArea", "wait 1");
			Assert.InRange(Y(game, "AlbumRow(Clone)"), 0, 300);

			string back = game.Run("tap Menu_Album/Back", "wait 1.5", "screen");
			Assert.DoesNotContain("open: Menu_Album", back);
			// The album count is 01 because it includes only guest 0, saved as 2, and not guest 1,
			// saved as 1.
			Assert.Contains("ValueAlbum: \"01/21\"", back);
		}
	}

	[Fact]
	public void ShopGivesTheDailyBonusAndSendsPurchasesToTheStore()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			string opening = game.Run("tap ButtonShop", "wait 1.2", "screen");
			Assert.Contains("open: Menu_Shop", opening);
			// The daily button's text is absent at 1.2 s and appears by 1.8 s.
			Assert.DoesNotContain("DailyText", opening);
			Assert.Contains("DailyText: \"Daily present\"", game.Run("wait 0.6", "screen"));

			string bonus = game.Run("tap DailyBonus", "wait 1", "tap DailyBonus", "screen");
			Assert.Contains("DailyDialogText: \"Here is today's present: 3000 points!\"", bonus);
			// 3000 saved points plus the 3000 present give 6000.
			Assert.Contains("PointText: \"6000\"", bonus);
			Assert.Equal("0", game.Pref("DailyPresent"));
			// After Close, a further tap shows no dialog, so the present is given only once.
			Assert.DoesNotContain("DailyDialogText", game.Run("tap Close", "tap DailyBonus", "wait 1", "screen"));

			string[] items = { "AdsRemver", "Point1", "Point2", "Point3", "Point4", "Coin1", "Coin2", "Coin3" };
			// Each button's array index must match the number passed to requestMarket, so the
			// order of items matters.
			for (int i = 0; i < items.Length; i++) {
				Assert.Contains("InAppBillingHelper.requestMarket(" + i + ")", game.Run("tap " + items[i]));
			}
			string after = game.Run("wait 0.5", "tap Menu_Shop/Back", "wait 1.5", "screen");
			Assert.DoesNotContain("open: Menu_Shop", after);
			Assert.Contains("PointText: \"6000\"", after);
			// Requesting a purchase credits nothing here, so points and coins are unchanged.
			Assert.Contains("CoinText: \"5\"", after);
		}
	}

	[Fact]
	public void DailyBonusComesOncePerDayAcrossRestarts()
	{
		string folder;
		using (PlayerRun game = PlayerRun.Returning()) {
			game.Run("tap ButtonShop", "wait 1.8", "tap DailyBonus", "wait 1");
			folder = game.Folder;
		}
		// The second boot reuses the first run's folder and so its saved prefs. Points staying at
		// 6000, not 9000, show that no second present came on the same day.
		using (PlayerRun game = new PlayerRun("game", folder)) {
			game.ToMenu();
			Assert.Contains("PointText: \"6000\"", game.Run("tap ButtonShop", "wait 1.8", "tap DailyBonus", "wait 1", "screen"));
		}
		// A later boot day brings a new present.
		using (PlayerRun game = PlayerRun.Returning("DailyPresent\t0", "BootServerTime\t" + DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture))) {
			Assert.Contains("PointText: \"6000\"", game.Run("tap ButtonShop", "wait 1.8", "tap DailyBonus", "wait 1", "screen"));
		}
	}

	[Fact]
	public void BuyItemCreditsTheProductsItKnows()
	{
		PlayerRun game;
		using (game = PlayerRun.Returning()) {
			dynamic shop = game.Find("ItemShop").GetComponent("ItemShop");
			// Coins end at 35 and points at 224000, starting from the default save's 5 coins and
			// 3000 points.
			foreach (string id in new[] { "coin1", "coin2", "coin4", "coin3" }) shop.buyItem("jp.brarovik.fireworks." + id);
			Assert.Equal("35", game.Pref("PlayerCoin"));
			foreach (string id in new[] { "point1", "point2", "point3", "point4" }) shop.buyItem("jp.brarovik.fireworks." + id);
			Assert.Equal("224000", game.Pref("PlayerPoint"));

			dynamic manager = game.Find("GameManager").GetComponent("GameManager");
			Assert.Equal(0f, (float)manager.PuzzleController.transform.localPosition.y);
			shop.buyItem("jp.brarovik.fireworks.adsremover");
			// Buying ad removal moves the puzzle controller down from 0 to -70.
			Assert.Equal(-70f, (float)manager.PuzzleController.transform.localPosition.y);
		}
		Assert.Equal("1", game.Pref("AdsRemover"));
	}

	[Fact]
	public void HelpTurnsSevenPagesBothWaysAndWraps()
	{
		using (PlayerRun game = PlayerRun.Returning()) {
			string[] pages = new string[7];
			string page = game.Run("tap ButtonHelp", "wait 1.2", "tree Menu_Help").Replace("\r", "");
			// The left neighbour of the first page is the last page and the right neighbour is the
			// second, so the pages wrap at both ends.
			Assert.Contains("LocatorLeft\n    Help(Clone)\n      ContentText: \"Each game costs", page);
			Assert.Contains("LocatorRight\n    Help(Clone)\n      ContentText: \"Swipe a row", page);
			for (int i = 0; i < 7; i++) {
				// The text after the first LocatorCenter, cut at quotes, gives the first quoted
				// value under it, which is the centre page's ContentText.
				pages[i] = page.Split("LocatorCenter")[1].Split("\"")[1];
				page = game.Run("tap ButtonNext", "wait 0.4", "tree Menu_Help");
			}
			Assert.Equal(7, pages.Distinct().Count());
			Assert.Equal("Tap a group of 3 or more balls of one colour to erase them.", pages[0]);
			Assert.Equal("Each game costs a coin. A coin comes back every 15 minutes.", pages[6]);
			// Seven Next taps return to the first page.
			Assert.Contains(pages[0], page.Split("LocatorCenter")[1]);

			// Prev from the first page wraps to the seventh; a drag toward ButtonNext then goes
			// back to the sixth, and a drag toward ButtonPrev returns to the seventh.
			Assert.Contains(pages[6], game.Run("tap ButtonPrev", "wait 0.4", "tree LocatorCenter"));
			Assert.Contains(pages[5], game.Run("drag SwipeDetector ButtonNext", "wait 0.4", "tree LocatorCenter"));
			Assert.Contains(pages[6], game.Run("drag SwipeDetector ButtonPrev", "wait 0.4", "tree LocatorCenter"));
			Assert.DoesNotContain("open: Menu_Help", game.Run("tap Menu_Help/Back", "wait 1", "screen"));
		}
	}

	[Fact]
	public void OptionTogglesMusicAndSoundAndHardModeOnceUnlocked()
	{
		PlayerRun game;
		using (game = PlayerRun.Returning()) {
			string options = game.Run("tap ButtonOption", "wait 1.2", "tree Menu_Option", "tree BGM_TITLE(Clone)");
			Assert.Contains("BGMStateText: \"ON\"", options);
			Assert.DoesNotContain("HardMode", options);
			Assert.DoesNotContain("no active object", options);

			string off = game.Run("tap BGM", "wait 0.1", "tree BGM", "tree BGM_TITLE(Clone)");
			Assert.Contains("BGMStateText: \"OFF\"", off);
			// Turning music off removes the title music object, and turning it on again plays it.
			Assert.Contains("no active object BGM_TITLE(Clone)", off);
			Assert.Contains("[sound] BGM_TITLE", game.Run("tap BGM", "wait 0.1"));

			string se = game.Run("tap SE", "wait 0.1", "tree SE");
			Assert.Contains("SEStateText: \"OFF\"", se);
			// With sound off, the tap that switched it produces no sound at all.
			Assert.DoesNotContain("[sound]", se);
			Assert.Contains("[sound] SE_SELECT", game.Run("tap SE", "wait 0.1"));
			Assert.DoesNotContain("open: Menu_Option", game.Run("tap Menu_Option/Back", "wait 1", "screen"));
		}
		// Hard mode only shows once HardModeUnlocked is saved. Its toggle is saved as
		// HardModeActive, which is read after the run ends.
		using (game = PlayerRun.Returning("HardModeUnlocked\t1", "SystemInitialized\t1")) {
			Assert.Contains("HardModeText: \"OFF\"", game.Run("tap ButtonOption", "wait 1.2", "tree HardMode"));
			Assert.Contains("HardModeText: \"ON\"", game.Run("tap HardMode", "tree HardMode"));
		}
		Assert.Equal("1", game.Pref("HardModeActive"));
	}
}
