/*
 * Drives the fireworks scene through commands given to PlayerRun.Run and checks the text each call
 * returns. It covers the rocket, explosion and trail clones under RocketLauncher, the fly-mode
 * hint that the F key hides, and a finale that empties the launcher and then ends the run. It also
 * covers Quit App, and the settings and ninja components, which it reaches through dynamic.
 */
using Xunit;

public class FireworksShowTests
{
	[Fact]
	public void RocketsBurstIntoTrailsThatGoAwayAndTheFinaleEndsTheShow()
	{
		using (PlayerRun show = new PlayerRun("fireworks")) {
			string early = show.Run("wait 6", "tree RocketLauncher");
			Assert.Contains("Rocket(Clone)", early);
			Assert.Contains("Explosion(Clone)", early);
			Assert.Contains("Trail(Clone)", early);

			Assert.Contains("Press F to exit/begin FlyMode!", show.Run("click Fly Mode", "screen"));
			Assert.DoesNotContain("FlyMode!", show.Run("key f", "wait 0.1", "screen"));

			// Fast launches for 15 s, then the last bursts fall and fade away.
			string finale = show.Run("click Start Finale", "wait 21", "tree RocketLauncher");
			// Carriage returns are dropped so the check holds under any line ending; the tree must
			// end with RocketLauncher alone, with no clone left under it.
			Assert.EndsWith("> tree RocketLauncher\nRocketLauncher\n", finale.Replace("\r", ""));
			Assert.False(show.Ended);
			show.Run("wait 5");
			Assert.True(show.Ended);
		}
	}

	[Fact]
	public void QuitAppEndsAtOnce()
	{
		using (PlayerRun show = new PlayerRun("fireworks")) {
			show.Run("click Quit App");
			Assert.True(show.Ended);
		}
	}

	[Fact]
	public void SettingsCopyColoursAndSmokeAndTheNinjaPlaysAClip()
	{
		using (PlayerRun show = new PlayerRun("fireworks")) {
			// dynamic lets the test read the game's fields and call its methods without naming
			// their types at compile time.
			dynamic settings = show.Find("Settings").GetComponent("UpdateSettings");
			settings.ChangeColors();
			Assert.Equal(settings.colors[1], settings.rocket.colors[1]);
			Assert.Equal(settings.colors[3], settings.fireWorks[2].explosionColors[3]);
			settings.SmokeSettings();
			Assert.Equal(settings.smokeSettings.randomVelocity, settings.smokeEffects[0].rndVelocity);
			Assert.Equal(0.5f, settings.glowEffects[0].GetComponent("ParticleAnimator").sizeGrow);

			dynamic animation = show.Find("Ninja").GetComponent("Animation");
			show.Find("Ninja").GetComponent("ninja").PlayAnimationClip("Wave");
			Assert.True(animation.IsPlaying("Wave"));
		}
	}
}
