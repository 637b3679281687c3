[System.Serializable]
public class UpdateSettings : UnityEngine.MonoBehaviour {
    public UnityEngine.Color[] colors;
    public Explosion[] fireWorks;
    public UnityEngine.ParticleEmitter[] smokeEffects;
    public UnityEngine.GameObject[] glowEffects;
    public Rocket rocket;
    public SmokeSettingsClass smokeSettings;
    public float glowGrow;

    public UpdateSettings() {
    }

    /// <summary>
    /// Copies colors by index into every firework and the rocket; each target array must be at
    /// least as long as colors or indexing throws.
    /// </summary>
    public virtual void ChangeColors() {
        var fireworkIndex = 0;
        while (fireworkIndex < UnityScript.Lang.Extensions.get_length(this.fireWorks)) {
            var colorIndex = 0;
            while (colorIndex < UnityScript.Lang.Extensions.get_length(this.colors)) {
                this.fireWorks[fireworkIndex].explosionColors[colorIndex] = this.colors[colorIndex];
                colorIndex++;
            }
            fireworkIndex++;
        }
        var rocketColorIndex = 0;
        while (rocketColorIndex < UnityScript.Lang.Extensions.get_length(this.colors)) {
            this.rocket.colors[rocketColorIndex] = this.colors[rocketColorIndex];
            rocketColorIndex++;
        }
    }

    /// <summary>
    /// Every glow object needs a ParticleAnimator, or the cast result is null and setting sizeGrow
    /// throws.
    /// </summary>
    public virtual void SmokeSettings() {
        for (var i = 0; i < UnityScript.Lang.Extensions.get_length(this.smokeEffects); i++)
            this.smokeEffects[i].rndVelocity = this.smokeSettings.randomVelocity;
        for (var j = 0; j < UnityScript.Lang.Extensions.get_length(this.glowEffects); j++)
            ((UnityEngine.ParticleAnimator)this.glowEffects[j].GetComponent(typeof(UnityEngine.ParticleAnimator))).sizeGrow = this.glowGrow;
    }
}
