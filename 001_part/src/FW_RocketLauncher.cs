/*
 * Spawns rockets from this point on request and colors each one through FW_Rocket.SetColorIndex;
 * while stop is set, Launch does nothing.
 */
using UnityEngine;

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

		GameObject newRocket = (GameObject)GameObject.Instantiate(rocket, transform.position, transform.rotation);
		newRocket.transform.parent = transform;		
		float randomX = Random.Range(-randomxz, randomxz);
		float randomZ = Random.Range(-randomxz, randomxz);
		// Velocity is in launcher space: x and z come from -randomxz to randomxz, and y is speed
		// plus or minus speedRandom, e.g. speed 20 and speedRandom 5 give 15 to 25.
		newRocket.rigidbody.velocity = transform.TransformDirection(randomX, speed + Random.Range(-speedRandom, speedRandom), randomZ);

		FW_Rocket rocketScript = newRocket.GetComponent<FW_Rocket>();
		rocketScript.SetColorIndex(index);
	}
}
