/// <summary>
/// Plays the named clip on this object's Animation component when asked.
/// </summary>
[System.Serializable]
public class ninja : UnityEngine.MonoBehaviour {
    public virtual void PlayAnimationClip(string anim) {
        this.animation.Play(anim);
    }
}
