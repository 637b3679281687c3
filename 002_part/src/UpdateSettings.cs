/// <summary>
/// Pushes shared colour and particle settings from one inspector object into fireworks, a rocket,
/// smoke emitters and glow effects. ChangeColors and SmokeSettings do not depend on each other, and
/// each applies its part when it is called.
/// </summary>
[System.Serializable]
public class UpdateSettings : UnityEngine.MonoBehaviour {
    public UnityEngine.Color[] colors;
    public Explosion[] fireWorks;
    public UnityEngine.ParticleEmitter[] smokeEffects;
    public UnityEngine.GameObject[] glowEffects;
    public Rocket rocket;
    public SmokeSettingsClass smokeSettings;
    public float glowGrow;

    /// <summary>
    /// Copies colors by index into every firework and the rocket, so each target must hold at least
    /// colors.Length entries.
    /// </summary>
    public virtual void ChangeColors() {
        var fireworkIndex = 0;
        while (fireworkIndex < this.fireWorks.Length) {
            var colorIndex = 0;
            while (colorIndex < this.colors.Length) {
                this.fireWorks[fireworkIndex].explosionColors[colorIndex] = this.colors[colorIndex];
                colorIndex++;
            }
            fireworkIndex++;
        }
        var rocketColorIndex = 0;
        while (rocketColorIndex < this.colors.Length) {
            this.rocket.colors[rocketColorIndex] = this.colors[rocketColorIndex];
            rocketColorIndex++;
        }
    }

    /// <summary>
    /// Every glow object needs a ParticleAnimator, or GetComponent returns null and setting sizeGrow
    /// throws.
    /// </summary>
    public virtual void SmokeSettings() {
        // Every smoke emitter gets the same rndVelocity from smokeSettings.
        for (var i = 0; i < this.smokeEffects.Length; i++)
            this.smokeEffects[i].rndVelocity = this.smokeSettings.randomVelocity;
        // Every glow effect gets the same glowGrow as its sizeGrow.
        for (var j = 0; j < this.glowEffects.Length; j++)
            this.glowEffects[j].GetComponent<UnityEngine.ParticleAnimator>().sizeGrow = this.glowGrow;
    }
}
