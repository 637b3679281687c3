using UnityEngine;

public class AdsRemoverChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GameData.GetAdsRemover()) {
			transform.localPosition += Vector3.up * -80f;
		}
	}
}
