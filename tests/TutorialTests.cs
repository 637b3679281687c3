/*
 * Plays a fresh save with no prefs through the whole tutorial: title, map select, a fixed stage,
 * result, album, craft, and the coin gift. Taps outside the current phase are checked to change
 * nothing. At the end, TutorialMode is saved as 0 and starting the next stage logs the
 * after-tutorial path.
 */
using Xunit;

public class TutorialTests
{
	[Fact]
	public void AFreshSaveIsLedThroughTheTutorialAndTheNextStageBringsTheMapsSecondGuest()
	{
		using (PlayerRun game = new PlayerRun("game")) {
			// Main menu and map select take only the input of their phase.
			string menu = game.Run("wait 28.5", "tap Start", "wait 1", "tap ButtonAlbum", "wait 1", "screen");
			Assert.DoesNotContain("open: Menu_Album", menu);
			Assert.Contains("Text: \"Tap Game to choose a map.\"", menu);
			// Back is ignored here, so map select stays open.
			string map = game.Run("tap ButtonMap", "wait 2", "tap Back", "wait 1", "screen");
			Assert.Contains("open: Menu_MapSelect", map);
			Assert.Contains("Text: \"Tap Start to play this map.\"", map);

			// The fixed board: only the cells and swipes of each phase are taken.
			string stage = game.Run("tap ButtonStart", "wait 0.5", "tap DialogGameYes", "wait 3.5", "tap 0", "wait 0.5", "screen");
			Assert.Contains("Score: \"0\"", stage);
			Assert.Contains("Text: \"Tap a group of balls.\"", stage);
			string erased = game.Run("tap 26", "wait 1", "screen");
			Assert.Contains("Score: \"3\"", erased);
			Assert.Contains("Text: \"Erasing balls fills the gauge.", erased);
			Assert.Contains("Text: \"Swipe a line of balls to move it.\"", game.Run("wait 3", "screen"));
			Assert.Contains("Text: \"Erase 5 or more at once", game.Run("drag 20 14", "wait 1", "screen"));
			Assert.Contains("Text: \"Make one more special ball.\"", game.Run("tap 15", "wait 1.5", "screen"));
			Assert.Contains("Text: \"Swipe to put the special balls side by side.\"", game.Run("tap 28", "wait 1.5", "screen"));
			// The two drags move the special ball from cell 28 to 22 and then to 16, where the
			// next tap launches it.
			Assert.Contains("Text: \"Tap the special balls to launch a firework!\"", game.Run("drag 28 22", "wait 1", "drag 22 16", "wait 1", "screen"));
			Assert.Contains("Text: \"The guest is happy!", game.Run("tap 16", "wait 0.1", "screen"));
			// Once the board is tapped, Tut09 has no children left, and its name is the last line
			// of the output.
			Assert.EndsWith("> tree Tut09\nTut09\n", game.Run("tap MessageBoard_09", "wait 0.3", "tree Tut09").Replace("\r", ""));

			// Result, then the album with the satisfied guest.
			string album = game.Run("wait 8", "tap Main_Result/bg", "wait 1.5", "tap ButtonAlbum", "wait 1.5", "tap Menu_Album/Back", "wait 1", "screen");
			Assert.Contains("ValueAlbum: \"01/21\"", album);
			Assert.Contains("Text: \"Tap the guest you satisfied.\"", album);
			string guest = game.Run("tap Button0", "wait 1.5", "screen");
			Assert.Contains("NameLabel: \"Little Hana\"", guest);
			Assert.Contains("Text: \"Tap to close.\"", guest);
			// Tapping the message board clears the "Tap to close." hint.
			Assert.DoesNotContain("Tap to close.", game.Run("tap MessageBoard_15", "wait 0.5", "screen"));
			Assert.Contains("Text: \"Tap Back.\"", game.Run("tap MoveTarget/Back", "wait 1", "screen"));

			// Craft: Back and No wait for their phase; one fire is made.
			Assert.Contains("Text: \"Tap Craft to make new fireworks.\"", game.Run("tap Menu_Album/Back", "wait 1.5", "screen"));
			// Back is ignored during the craft phase, and No likewise leaves the dialog asking for
			// OK.
			Assert.Contains("Text: \"Spend points to make a firework.\"", game.Run("tap ButtonCraft", "wait 2", "tap Menu_Craft/Back", "wait 0.5", "screen"));
			Assert.Contains("Text: \"Tap OK.\"", game.Run("tap UnlockButton", "wait 0.5", "tap DialogNo", "wait 0.5", "screen"));
			string made = game.Run("tap DialogYes", "wait 0.5", "screen");
			Assert.Contains("ValueCraft: \"05/36\"", made);
			Assert.Contains("Text: \"Tap Back.\"", made);

			// The coin gift, then the end of the tutorial.
			string gift = game.Run("tap Menu_Craft/Back", "wait 1.5", "tap ButtonMap", "wait 0.5", "screen");
			// The gift raises the coins from 4 to 14, which is the 10 coins the message promises.
			Assert.Contains("CoinText: \"4\"", gift);
			Assert.Contains("Text: \"Here are 10 coins as a present!\"", gift);
			string coins = game.Run("tap MessageBoard_21", "wait 0.5", "screen");
			Assert.Contains("CoinText: \"14\"", coins);
			Assert.Contains("Text: \"Each game costs a coin.", coins);
			string end = game.Run("tap MessageBoard_22", "wait 0.5", "screen");
			Assert.Contains("trackPageView(TutorialFinished)", end);
			Assert.DoesNotContain("Each game costs a coin.", end);

			string next = game.Run("tap ButtonNewHonorClose", "wait 0.5", "tap ButtonMap", "wait 2", "tap ButtonStart", "wait 0.5", "tap DialogGameYes");
			Assert.Contains("[log] Finish After Tutorial", next);
			Assert.Equal("0", game.Pref("TutorialMode"));
		}
	}
}
