/*
 * Drives one launched firework shell, showing the trail object while it rises. When timeToIgnition
 * passes or the shell starts falling, it swaps to the ignition object and freezes its physics.
 * Outside demo mode it plays a launch sound at start and, at ignition, a burst sound chosen by
 * ExplosionType.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {
	
	public GameObject ignitionObject;
	public GameObject trailObject;
	public int fireID;
	public float timeToIgnition;
	float elapsedTime;
	public bool isDemoMode;

	private bool isIgnited = false;
	public bool isNormalFire = false;
	public bool isNiagaraType = false;

	public int ExplosionType = 0;

	private bool enableEffectCutin = false;
	
	// Use this for initialization
	void Start () {
		elapsedTime = 0;
		ignitionObject.SetActiveRecursively(false);
		trailObject.SetActiveRecursively(true);
		// The launcher calls SetPlaySound before Start runs, so the flag already gates this launch
		// sound.
		if (isDemoMode == false && isPlaySound == true && timeToIgnition > 0) {
			int index = Random.Range(0, 2);
			string key = "SE_LAUNCH" + (index+1);
			SoundPool.PlaySE(key);
		}
	}

	private bool isPlaySound = true;
	
	// Update is called once per frame
	void Update () {
		if (isIgnited)
			return;

		elapsedTime += Time.deltaTime;
		// Until ignition, the shell copies the camera's rotation on each frame.
		transform.rotation = CameraManager.GetInstance().transform.rotation;
		if (elapsedTime > timeToIgnition || rigidbody.velocity.y < 0)
		{
			isIgnited = true;
			ignitionObject.SetActiveRecursively(true);
			trailObject.SetActiveRecursively(false);
			// Making the body kinematic holds the shell where it burst.
			if (rigidbody)
				rigidbody.isKinematic = true;

			//sound
			if (isDemoMode == false) {
				string localizeKey = Parameters.Fireworks.GetFire(fireID).LocalizeKey; 
				string str = GameString.GetString(localizeKey);
				if (isPlaySound == true) {
					int index;
					string key = string.Empty;
					// Types 0 and 1 pick one of several numbered keys at random, and types 2 to 7
					// each use one fixed key; any other type leaves key empty.
					if (ExplosionType == 0) {
						index = Random.Range(0, 4);
						key = "SE_EXPLOSION" + (index+1);
					}
					else if (ExplosionType == 1) {
						index = Random.Range(0, 2);
						key = "SE_SAKU" + (index+1);
					}
					else if (ExplosionType == 2) {
						key = "SE_PILLAR";
					}
					else if (ExplosionType == 3) {
						key = "SE_SP20";
					}
					else if (ExplosionType == 4) {
						key = "SE_SP28";
					}
					else if (ExplosionType == 5) {
						key = "SE_SP33";
					}
					else if (ExplosionType == 6) {
						key = "SE_SP34";
					}
					else if (ExplosionType == 7) {
						key = "SE_SP35";
					}
				
					SoundPool.PlaySE(key);
				}
			}
		}
	}
	
	/// <summary>
	/// It takes no arguments, so it suits a parameterless SendMessage callback.
	/// </summary>
	public void DestroyCallBack()
	{
		Destroy(gameObject);
	}

	public void SetPlaySound(bool flag) {
		isPlaySound = flag;
	}

	public void SetEnableEffectCutin(bool flag) {
		enableEffectCutin = flag;
	}
}
