/*
 * Holds a localization key and a sprite-font text for one help page.
 */
using UnityEngine;

public class Help_ScrollElement : MonoBehaviour {
	public	string			LocalizeResourceKey;
	
	public	exSpriteFont	ContentText;
	
	void Start () {

	}
	
	void Update () {
	
	}
}
