/// <summary>
/// Gives the object a uniformly random orientation once, when it starts.
/// </summary>
[System.Serializable]
public class RandomRotation : UnityEngine.MonoBehaviour {
    public virtual void Start() {
        this.transform.rotation = UnityEngine.Random.rotation;
    }
}
