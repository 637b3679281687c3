/*
 * Shrinks x and y by the ratio of the screen aspect to the aspect of GUIManager's BasedResolution
 * when the screen is narrower. Otherwise the scale saved in Awake stays.
 */
using UnityEngine;

public class ResolutionAdjustment : MonoBehaviour {
	Vector3 mDefaultScale;
	
	void Awake()
	{
		mDefaultScale = transform.localScale;
	}
	
	void Start ()
	{
		float basedRatio = GUIManager.GetInstance().BasedResolution.x / GUIManager.GetInstance().BasedResolution.y;
		
		float ratio = (float)Screen.width / Screen.height;
		float rateX = ratio / basedRatio;

		// For example, a base of 640x960 (0.667) on 1080x1920 (0.5625) gives 0.84.
		if( rateX < 1.0f ) {
			Vector3 scale = new Vector3( mDefaultScale.x * rateX, mDefaultScale.y * rateX, mDefaultScale.z );
			gameObject.transform.localScale = scale;
		}
	}
}
