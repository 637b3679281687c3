using UnityEngine;

/// <summary>
/// Adds 0.05 degrees of yaw every frame, so the speed depends on the frame rate.
/// </summary>
public class RotateCelestialSphere : MonoBehaviour {
	float y = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		y+=0.05f;
		gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0,y,0));
	}
}
