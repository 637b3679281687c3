using UnityEngine;

public class Player : MonoBehaviour {
	// spanim contains spritesheet animations
	public exSprite character;

	/// <summary>
	/// _name must match a clip held in the sprite's spanim.
	/// </summary>
	void PlaySpriteAnim(string _name){
		character.spanim.Play(_name);
	}
}
