/*
 * Moves the object along its local axes at a random velocity that is redrawn every 0.3 seconds;
 * until the first draw at 0.3 seconds it stands still.
 */
using UnityEngine;

public class FW_RandomVerocity : MonoBehaviour {

	// Use this for initialization
	public float speed;
	float randomx;
	float randomy;
	float randomz;
	public bool useYrandom = true;
	void Start () {
		InvokeRepeating("NewDir",0.3f,0.3f);
	
	}

	// Update is called once per frame
	void Update ()
	{
		transform.Translate(new Vector3(randomx*Time.deltaTime, randomy*Time.deltaTime, randomz*Time.deltaTime));
	}

	void NewDir()
	{
		randomx = Random.Range(-speed, speed);
		if (useYrandom)
		{
		randomy = Random.Range(-speed, speed);
		}
		randomz = Random.Range(-speed, speed);
	}
}
