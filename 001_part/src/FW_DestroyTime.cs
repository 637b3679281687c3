using UnityEngine;

/// <summary>
/// Destroys its object once more than time seconds have passed.
/// </summary>
public class FW_DestroyTime : MonoBehaviour {
public float time;
float elapsed;
	// Use this for initialization
	void Start () {
		elapsed =0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		elapsed += Time.deltaTime;
		if (elapsed > time)
		{
			Destroy(gameObject);
		}
	}
}
