using UnityEngine;

/// <summary>
/// Fires one rocket per Launch call unless stop is set.
/// </summary>
public class FW_RocketLauncher : MonoBehaviour {
public GameObject rocket;
public float randomxz;
public float speed;
public float speedRandom;
public bool stop;
public float timeMin = 0.2f;
public float timeMax =1.0f;
float time;
float nextfire;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Launch(int index)
	{
		if (stop)
			return;

		GameObject rocket1 = (GameObject)GameObject.Instantiate(rocket, transform.position, transform.rotation);
		rocket1.transform.parent = transform;		
		float randomX = Random.Range(-randomxz, randomxz);
		float randomZ = Random.Range(-randomxz, randomxz);
		// Upward speed plus random spread, X and Z jitter given in launcher space.
		rocket1.rigidbody.velocity = transform.TransformDirection(randomX, speed + Random.Range(-speedRandom, speedRandom), randomZ);

		FW_Rocket manager = rocket1.GetComponent<FW_Rocket>();
		manager.SetColorIndex(index);
	}
}
