/*
 * A MonoBehaviour whose Start and Update hooks both have empty bodies.
 */
using UnityEngine;

public class ExMenu_Tutorial : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
