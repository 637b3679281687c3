/*
 * On start, sets ScoreBack's local y to 405 and keeps its x and z.
 */
using UnityEngine;

public class MainUIPosition : MonoBehaviour {
	public GameObject ScoreBack;
	public GameObject Panel;
	
	void Start ()
	{
		Vector3 vec = ScoreBack.transform.localPosition;
		vec.y = 405;
		ScoreBack.transform.localPosition = vec;
	}
	
	void Update ()
	{

	}
}
