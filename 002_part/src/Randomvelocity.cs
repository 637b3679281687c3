/// <summary>
/// Drifts the object in local space, choosing a fresh random velocity every 0.3 seconds.
/// </summary>
[System.Serializable]
public class Randomvelocity : UnityEngine.MonoBehaviour {
    public float speed;
    private float randomx;
    private float randomy;
    private float randomz;
    public bool useYrandom;

    public Randomvelocity() {
        this.useYrandom = true;
    }

    public virtual void Start() {
        // The first pick comes after 0.3 s, so the object stays still until then.
        this.InvokeRepeating("NewDir", 0.3f, 0.3f);
    }

    public virtual void NewDir() {
        this.randomx = UnityEngine.Random.Range(-this.speed, this.speed);
        // With useYrandom off, randomy keeps its last value, which is zero if it was never drawn.
        if (this.useYrandom) this.randomy = UnityEngine.Random.Range(-this.speed, this.speed);
        this.randomz = UnityEngine.Random.Range(-this.speed, this.speed);
    }

    public virtual void Update() {
        this.transform.Translate(new UnityEngine.Vector3(this.randomx, this.randomy, this.randomz) * UnityEngine.Time.deltaTime);
    }
}
