using UnityEngine;

/// <summary>
/// Copies its parent's colour every frame so children follow fades.
/// </summary>
public class FW_GetParentColor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.parent)
		{
			renderer.material.color = transform.parent.renderer.material.color;
		}
	}
}
