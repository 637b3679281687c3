using UnityEngine;

/// <summary>
/// Plays its clip once on Start and then destroys its own GameObject, or replays the clip if the
/// AudioSource is set to loop.
/// </summary>
public class OneShotSE : MonoBehaviour {

	public AudioClip SE;
	
	private float mLength;
	private float mSeconds;
	// Use this for initialization
	void Start () {
		mLength = SE.length;
		mSeconds = 0;
		audio.PlayOneShot(SE);
	}
	
	// Update is called once per frame
	void Update () {
		// PlayOneShot reports no end, so elapsed time is counted against the clip length to know
		// when playback has finished.
		if(mSeconds >= mLength) {
			if(audio.loop == true) {
				LoopRestart();
			}
			else {
				Destroy(gameObject);
			}
		}
		mSeconds += Time.deltaTime;
	}

	private void LoopRestart() {
		mSeconds = 0;
		audio.PlayOneShot(SE);
	}
}
