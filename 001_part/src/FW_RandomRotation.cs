using UnityEngine;

/// <summary>
/// Gives a random orientation on spawn.
/// </summary>
public class FW_RandomRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.rotation = Random.rotation;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
