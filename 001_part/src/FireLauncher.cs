/*
 * Spawns firework shells from its spawn points, either on request or on a timer in debug, opening
 * or ending mode. Special shells are loaded lazily from resource paths into a cache indexed like
 * the fireworks table; normal shells come from assigned prefabs. Each shell gets a random velocity
 * in its spawn point's space and is marked demo when no stage is running.
 */
using UnityEngine;

public class FireLauncher : MonoBehaviour
{
	public enum Category
	{
		Normal = 0,
		Special = 1,
		Failed = 2,
	}

	private string[] fireBallsPath;
	/// <summary>
	/// LoadFireResource fills this cache. Null entries are loaded on first use, and
	/// UnloadAllFireResources clears them.
	/// </summary>
	private Object[] fireBalls;
	public GameObject[] normalBalls;
	public Transform[] spawnPoints;
	public float randomX;
	public float randomZ;
	public float speedInit;
	public float speedRandomY;
	public float statusModeInterval = 2.5f;
	public float endingModeInterval = 1.2f;

	public bool isDebugMode;
	public bool isOpeningMode;
	public bool isEndingMode;
	
	private float launchTimer;
	private int debugIndex;
	
	// Use this for initialization
	void Start ()
	{
		int count = GameData.FIREWORKS_SPECIAL_NUM;
		fireBallsPath = new string[count];
		fireBalls = new Object[count];
		for (int i = 0; i < count; i++) {
			fireBallsPath[i] = Parameters.Fireworks.GetFire(i).ResourcePath;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The modes are checked in this order, so debug wins over opening, and opening wins over
		// ending.
		if (isDebugMode == true)
		{
			launchTimer += Time.deltaTime;
			if (launchTimer > 1)
			{
				launchTimer = 0;
				Launch(debugIndex);
				// Cycles through every special index in turn, one launch per second, wrapping back
				// to 0.
				debugIndex = (debugIndex + 1) % GameData.FIREWORKS_SPECIAL_NUM;
			}
		}
		else if (isOpeningMode == true)
		{
			launchTimer += Time.deltaTime;
			if (launchTimer > statusModeInterval)
			{
				launchTimer = 0;
				// Random.Range with ints excludes the top value, so this picks normal prefab 0 to
				// 3; three shells go up every statusModeInterval seconds.
				Launch(FireLauncher.Category.Normal, Random.Range(0, 4), 3, true);
			}
		}
		else if (isEndingMode == true)
		{
			launchTimer += Time.deltaTime;
			if (launchTimer > endingModeInterval)
			{
				launchTimer = 0;
				// Six to eight shells go up each time.
				Launch(FireLauncher.Category.Normal, Random.Range(0, 4), Random.Range(6, 9), true);
			}
		}
	}

	/**
	 * load fire resources
	 */
	public void LoadFireResource(int index)
	{
		if (fireBalls[index] == null)
		{
			// Loads each index only once until the cache is cleared; index must be from 0 to
			// FIREWORKS_SPECIAL_NUM - 1.
			fireBalls[index] = Resources.Load(fireBallsPath[index]);
		}
	}

	public void UnloadAllFireResources()
	{
		for (int i = 0; i < GameData.FIREWORKS_SPECIAL_NUM; i++)
		{
			fireBalls[i] = null;
		}
		// The references are dropped first so the unused-asset pass can free the loaded prefabs;
		// later launches load them again.
		Resources.UnloadUnusedAssets();
	}

	/**
	 * launch fire through index
	 */
	public void Launch(int index)
	{
		if (index < 0 || index >= fireBalls.Length)
			return;

		LoadFireResource(index);
		GameObject fire = (GameObject)GameObject.Instantiate(fireBalls[index], spawnPoints[0].position, spawnPoints[0].rotation);
		fire.transform.parent = spawnPoints[0];
		// Example: speedInit 30 and speedRandomY 5 give an upward speed of 25 to 35, with x and z
		// spread by randomX and randomZ.
		fire.rigidbody.velocity = spawnPoints[0].TransformDirection(Random.Range(-randomX, randomX), speedInit + Random.Range(-speedRandomY, speedRandomY), Random.Range(-randomZ, randomZ));
		if (GameManager.IsStage() == false) {
			FireBall ball = fire.GetComponent<FireBall>(); 
			ball.isDemoMode = true;
		}
	}

	/**
	 * launch important fire
	 */
	public void Launch(FireLauncher.Category cat, int index, int count, bool isRandom)
	{
		if (cat == Category.Special)
		{
			if (index < 0 || index >= GameData.FIREWORKS_SPECIAL_NUM)
				return;

			LoadFireResource(index);

			for (int i = 0; i < count; i++) {
				// With isRandom, spawn point 0, 1 or 2 is used, so at least three spawn points are
				// needed; without it, point 0 is used.
				int no = isRandom ? Random.Range(0, 3) : 0;

				GameObject fire = (GameObject)GameObject.Instantiate(fireBalls[index], spawnPoints[no].position, spawnPoints[no].rotation);
				fire.transform.parent = spawnPoints[no];
				fire.rigidbody.velocity = spawnPoints[no].TransformDirection(Random.Range(-randomX, randomX), speedInit + Random.Range(-speedRandomY, speedRandomY), Random.Range(-randomZ, randomZ));
				FireBall ball = fire.GetComponent<FireBall>();
				if (GameManager.IsStage() == false) {
					ball.isDemoMode = true;
				}
				// Only the first shell of a volley plays sound and enables the cut-in, so a volley
				// makes one sound instead of count sounds.
				ball.SetPlaySound(i == 0);
				ball.SetEnableEffectCutin(i == 0);
			}
		}
		else if (cat == Category.Normal)
		{
			if (index < 0 || index >= normalBalls.Length)
				return;
			
			for (int i = 0; i < count; i++) {
				int no = isRandom ? Random.Range(0, 3) : 0;

				GameObject fire = (GameObject)GameObject.Instantiate(normalBalls[index], spawnPoints[no].position, spawnPoints[no].rotation);
				fire.transform.parent = spawnPoints[no];
				fire.rigidbody.velocity = spawnPoints[no].TransformDirection(Random.Range(-randomX, randomX), speedInit + Random.Range(-speedRandomY, speedRandomY), Random.Range(-randomZ, randomZ));
				FireBall ball = fire.GetComponent<FireBall>();
				if (GameManager.IsStage() == false) {
					ball.isDemoMode = true;
				}
				if (i > 0) {
					ball.SetPlaySound(false);
				}
			}
		}
		else if (cat == Category.Failed) {
			for (int i = 0; i < count; i++) {
				int no = isRandom ? Random.Range(0, 3) : 0;
				// A failed launch ignores index and fires random normal prefabs 0 to 3.
				int ballIndex = Random.Range(0, 4);

				GameObject fire = (GameObject)GameObject.Instantiate(normalBalls[ballIndex], spawnPoints[no].position, spawnPoints[no].rotation);
				fire.transform.parent = spawnPoints[no];
				fire.rigidbody.velocity = spawnPoints[no].TransformDirection(Random.Range(-randomX, randomX), speedInit + Random.Range(-speedRandomY, speedRandomY), Random.Range(-randomZ, randomZ));
				FireBall ball = fire.GetComponent<FireBall>();
				if (GameManager.IsStage() == false) {
					ball.isDemoMode = true;
				}
				if (i > 0) {
					ball.SetPlaySound(false);
				}
			}
		}
	}

	public void Launch4OpeningAnimation()
	{
		// Uses the fixed special index 35, so the table must hold more than 35 entries; the upward
		// speed is speedInit minus 25, with no random spread.
		int index = 35;
		LoadFireResource(index);
		GameObject fire = (GameObject)GameObject.Instantiate(fireBalls[index], spawnPoints[0].position, spawnPoints[0].rotation);
		fire.transform.parent = spawnPoints[0];
		fire.rigidbody.velocity = spawnPoints[0].TransformDirection(0, speedInit - 25.0f, 0);
		
		FireBall ball = fire.GetComponent<FireBall>();
		if (GameManager.IsStage() == false) {
			ball.isDemoMode = true;
		}
	}
}
