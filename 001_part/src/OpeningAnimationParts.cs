/*
 * Returns a part by index; an index outside the array throws.
 */
using UnityEngine;

public class OpeningAnimationParts : MonoBehaviour {
	public GameObject[]	parts;
	
	public GameObject getParts(int pos)
	{
		return parts[pos];
	}
}
