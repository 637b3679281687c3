/// <summary>
/// Fires copies of rocket at random intervals, parents them to the launcher and sends them along
/// its local up axis with random scatter.
/// </summary>
[System.Serializable]
public class RocketLauncher : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform rocket;
    public float timeMin;
    public float timeMax;
    public float randomxz;
    public float speed;
    public float speedRandom;
    public bool stop;
    private float time;
    private float nextfire;

    public RocketLauncher() {
        this.timeMin = 0.2f;
        this.timeMax = 1;
    }

    public virtual void Update() {
        // Schedules Launch using time, which Launch itself redraws on each call.
        this.InvokeRepeating("Launch", this.time, this.time);
    }

    public virtual void Launch() {
        if (this.stop) return;
        this.time = UnityEngine.Random.Range(this.timeMin, this.timeMax);
        // nextfire allows one rocket per random gap; with timeMin 0.2 and timeMax 1, the next one
        // may follow 0.2 to 1 s later.
        if (UnityEngine.Time.time <= this.nextfire) return;
        this.nextfire = UnityEngine.Time.time + UnityEngine.Random.Range(this.timeMin, this.timeMax);
        var rocketInstance = (UnityEngine.Transform)UnityEngine.Object.Instantiate(this.rocket, this.transform.position, this.transform.rotation);
        rocketInstance.transform.parent = this.transform;
        var randomX = UnityEngine.Random.Range(-this.randomxz, this.randomxz);
        var randomZ = UnityEngine.Random.Range(-this.randomxz, this.randomxz);
        // The local vector (x, speed±speedRandom, z) is turned into world space, so the scatter
        // follows the launcher's rotation.
        rocketInstance.rigidbody.velocity = this.transform.TransformDirection(randomX, this.speed + UnityEngine.Random.Range(-this.speedRandom, this.speedRandom), randomZ);
    }
}
