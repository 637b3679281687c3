using UnityEngine;

/// <summary>
/// Adds a constant vertical force every frame on top of physics.
/// </summary>
public class FireGravity : MonoBehaviour {
	public float forceY;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (rigidbody)
			rigidbody.AddForce(0, forceY, 0);
	}
}
