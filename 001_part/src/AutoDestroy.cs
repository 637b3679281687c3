using UnityEngine;

/// <summary>
/// Destroys its GameObject once TimeToDestroy seconds have passed since Start, counted in scaled
/// frame time.
/// </summary>
public class AutoDestroy : MonoBehaviour {

	public float TimeToDestroy;
	
	private float elapsed;

	// Use this for initialization
	void Start () {
		elapsed = 0;
	}
	
	// Update is called once per frame
	void Update () {
		elapsed += Time.deltaTime;
		if(elapsed >= TimeToDestroy) {
			Destroy(gameObject);
		}
	}
}
