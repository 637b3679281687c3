/*
 * Spawns a clear effect under ParentObject when StartRequest is called. Once TimeToDestroy has
 * passed, it optionally sends Payload to a callback object and then destroys itself, and Update
 * does nothing before StartRequest. A Normal fire with a count at or above
 * PuzzleLogic.CONNECTED_YAKU_CHANGE gets CollectEffect at scale 3.5. Every other case gets
 * EraseEffect at scale 2.
 */
using UnityEngine;

public class SplitParticleSpreader : MonoBehaviour {
	public Transform	ParentObject;
	public int			ParticleType;
	public GameObject	MiniIcon;
	public GameObject	EraseEffect;
	public GameObject	CollectEffect;
	public int			ParticleCount;
	public float		TimeToDestroy;
	
	float				elapsedTime = 0;
	bool				isStarted = false;
	
	public GameObject	CallBackBeforeDestroy;
	public string		CallBackMathod;
	public CallBackPayLoad	Payload;
	
	// Use this for initialization
	void Start ()
	{

	}
	
	/// <summary>
	/// Carries the fire category, type ID and count that choose the effect and are handed to the
	/// callback.
	/// </summary>
	public class CallBackPayLoad : UnityEngine.Object
	{
		public FireLauncher.Category FireCategory;
		public int TypeID;
		public int Count;

		public CallBackPayLoad( FireLauncher.Category cat, int type, int cnt ) {
			FireCategory = cat;
			TypeID = type;
			Count = cnt;

		}
	}
	
	// Update is called once per frame
	void Update () {
		if ( isStarted == false )
			return;
		
		elapsedTime += Time.deltaTime;
		
		// The check is strictly greater-than, so the callback and the destruction happen on the
		// first frame after TimeToDestroy. DontRequireReceiver means a target without the method
		// raises no error.
		if ( elapsedTime > TimeToDestroy ) {
			if ( CallBackBeforeDestroy != null && CallBackMathod != string.Empty ) {
				CallBackBeforeDestroy.SendMessage( CallBackMathod, Payload, SendMessageOptions.DontRequireReceiver );
			}
			Destroy( gameObject );
		}
	}
	
	/// <summary>
	/// Payload must be set before this call, since its category and count are read here. Calling it
	/// again restarts the timer and spawns another effect.
	/// </summary>
	public void StartRequest()
	{
		isStarted = true;
		elapsedTime = 0;
		
		if ( Payload.FireCategory == FireLauncher.Category.Normal ) {
			if ( Payload.Count >= PuzzleLogic.CONNECTED_YAKU_CHANGE ) {
				GameObject effect = (GameObject)GameObject.Instantiate( CollectEffect, ParentObject.position, Quaternion.identity );
				effect.transform.parent = ParentObject.transform;
				effect.transform.localPosition = new Vector3( 0, 0, -10 );
				effect.transform.localScale = new Vector3( 3.5f, 3.5f, 1 );
			} else {
				GameObject effect = (GameObject)GameObject.Instantiate( EraseEffect, ParentObject.position, Quaternion.identity );
				effect.transform.parent = ParentObject.transform;
				effect.transform.localPosition = new Vector3( 0, 0, -10 );
				effect.transform.localScale = new Vector3( 2.0f, 2.0f, 1 );
			}
		}
		else {
			GameObject effect = (GameObject)GameObject.Instantiate( EraseEffect, ParentObject.position, Quaternion.identity );
			effect.transform.parent = ParentObject.transform;
			effect.transform.localPosition = new Vector3( 0, 0, -10 );
			effect.transform.localScale = new Vector3( 2.0f, 2.0f, 1 );
		}
	}
}
