/*
 * Flies a rocket upward under a constant force while its drag keeps growing. After a random delay
 * between timeMin and timeMax it spawns a random explosion prefab at its own position and stops
 * its particles.
 */
using UnityEngine;
using System.Collections;

public class FW_Rocket : MonoBehaviour {
public Transform RocketLauncherPoint;
public Transform[] explosions;
public Color[] colors;
public float force;
public float timeMin;
public float timeMax;
public ParticleEmitter glow;
public Transform smokeTrail;
float waitTime;
float elapsedTime;
bool isTriggered;
	
	/// <summary>
	/// The launcher calls this right after Instantiate, before Start runs; index must be within
	/// colors.
	/// </summary>
	public void SetColorIndex(int index) {
		renderer.material.color = colors[index];
	}

	// Use this for initialization
	void Start () {
		renderer.material.SetColor("_TintColor", colors[Random.Range(0,colors.Length)]);	
		audio.time = Random.Range(0.5f,3f);
		waitTime =Random.Range(timeMin,timeMax);

		StartCoroutine(this.CreateExplosion());	
	}
	
	private IEnumerator CreateExplosion()
	{
		yield return new WaitForSeconds(Random.Range(timeMin,timeMax));
		Instantiate(explosions[Random.Range(0,explosions.Length)], transform.position, transform.rotation);

		if (glow)
		{
		Destroy(glow.gameObject);
		}
		particleEmitter.emit = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Drag grows by 0.3 per second, so the climb slows over time.
		rigidbody.drag +=0.3f * Time.deltaTime;
		rigidbody.AddForce(0, force,0);
	}
}
