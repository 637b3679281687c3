/// <summary>
/// Each frame copies the parent renderer's _TintColor onto this object's material, when parented.
/// </summary>
[System.Serializable]
public class GetParentColor : UnityEngine.MonoBehaviour {
    public virtual void Update() {
        if (this.transform.parent)
            this.renderer.material.SetColor("_TintColor", this.transform.parent.renderer.material.GetColor("_TintColor"));
    }
}
