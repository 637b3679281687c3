/// <summary>
/// Holds the random velocity that UpdateSettings pushes into smoke emitters.
/// </summary>
[System.Serializable]
public class SmokeSettingsClass {
    public UnityEngine.Vector3 randomVelocity;
}
