/*
 * Colors a firework burst with one random pick from explosionColors. Unless it is a basic
 * explosion, it also sprays trail objects that carry that color. With crackling on, it spawns a
 * second effect once 0.65 seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class FW_Explosion : MonoBehaviour {
public Transform LauncherPoint;
public Renderer glow;
public bool useTrailColor = true;
public bool isBasicExplosion = true;
public Color[] explosionColors;


public Transform trail;
public int trails;
public float trailVelocity;

public bool explosionDetail;
public bool crackling;
public Transform cracklingEffect;
float time;
bool isCracked;

	// Use this for initialization
	void Start () {

		if (audio)
		{
			audio.pitch = Random.Range(0.8f,1.2f);
		}
		// explosionColors must hold at least one color; this single pick feeds the glow, this
		// renderer and every trail.
		Color randomColor = explosionColors[Random.Range(0,explosionColors.Length)];
		if (glow)
		{
			glow.material.color = new Color(randomColor.r, randomColor.g, randomColor.b, 0.1f);
		}
		if (explosionDetail)
		{
			renderer.material.color = randomColor;
		}
		if(isBasicExplosion)
		{
			renderer.material.color = randomColor;
		}
		else
		{
		for (int i = 0; i <trails; i++)
		{
		Transform spawnTrail;
		// Each trail is parented under the scene object named Launcher, which must exist. SetColor
		// below runs before the trail's own Start, so FW_Gravity applies this color when it
		// starts.
		spawnTrail = Instantiate(trail, transform.position, transform.rotation) as Transform;
		spawnTrail.transform.parent = GameObject.Find("Launcher").transform;
		if(useTrailColor) // Is trail color based.
		{
			FW_Gravity gravity = spawnTrail.gameObject.GetComponent<FW_Gravity>();
			gravity.SetColor(randomColor);
		}
		//Trail vetocirty
		float randomX = Random.Range(-trailVelocity, trailVelocity);
		float randomY = Random.Range(-trailVelocity, trailVelocity);
		float randomZ = Random.Range(-trailVelocity, trailVelocity);
		// Each axis is drawn on its own between -trailVelocity and trailVelocity, so trails
		// scatter in all directions.
		spawnTrail.rigidbody.velocity = new Vector3(randomX, randomY, randomZ);
		}
		}
		if (crackling)
		{
		time = 0;
		isCracked = false;
		}
	}	

	void Crackling()
	{
		Transform crackle = Instantiate(cracklingEffect, transform.position, transform.rotation) as Transform;
		crackle.renderer.material.color = renderer.material.color;
		// Set here so Update spawns the crackle only once.
		isCracked =true;
	}
	
	private IEnumerator PlayAudienceEffectCoroutine()
	{
		yield return new WaitForSeconds(0.5f * Time.timeScale);
	}

	// Update is called once per frame
	void Update ()
	{
		if (crackling)
		{
			if (isCracked == false)
			{
				time += Time.deltaTime;
				if (time >0.65f)
				{
					Crackling();
				}
			}
		}
	}
}
