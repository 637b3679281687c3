using UnityEngine;

/// <summary>
/// Destroys its object once more than time seconds have passed.
/// </summary>
public class FW_DestroyTime : MonoBehaviour {
public float time;
float start;
	// Use this for initialization
	void Start () {
		start =0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		start += Time.deltaTime;
		if (start > time)
		{
			Destroy(gameObject);
		}
	}
}
