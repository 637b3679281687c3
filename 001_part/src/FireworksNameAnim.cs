/*
 * Drives a three-phase animation with a mode counter in Update. The object first rises 2 units per
 * frame for half a second. It then starts a half-second iTween move to local height 300 (370 when
 * ads are removed), together with a full spin applied through UpdateHandler. It destroys itself
 * once 2 seconds have passed since Start.
 */
using UnityEngine;

public class FireworksNameAnim : MonoBehaviour {
	
	private float elapsed;
	private int mode;
	private float y;
	
	// Use this for initialization
	void Start () {
		elapsed = 0;
		mode = 0;
		y = 300;
		if(EL_Singleton<GameManager>.GetInstance().isAdsRemover) {
			y += 70;
		}
	}
	
	// Update is called once per frame
	void Update () {
		elapsed += Time.deltaTime;
		switch(mode) {
		case 0:
			transform.position += Vector3.up * 2;
			if(elapsed >= 0.5f) {
				++mode;
			}
			break;
		case 1:
			// The mode advances before the tweens are created, so they start on one frame only.
			++mode;
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, y, transform.localPosition.z), "isLocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear));
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 360.0f, "time", 0.5f, "onupdate", "UpdateHandler", "oncomplete", "CompleteHandler"));
			break;
		case 2:
			if(elapsed >= 2) {
				Destroy(gameObject);
			}
			break;
		}
	}

	private void UpdateHandler(float angle)
	{
		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}
	
	private void CompleteHandler()
	{
		transform.localRotation = Quaternion.Euler(0, 0, 0);
	}
}
