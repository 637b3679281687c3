using UnityEngine;
using System.Collections;

public class Firework_move : MonoBehaviour {
	public GameObject flower;
	public GameObject tama;
	public GameObject shippo;
	public float BangFlame;
	public Vector3 BangPoint;
	public Vector3 BangPoint_trans;
	public Vector3 initPos;
	float startTime;
	// Use this for initialization
	void Start () {
		// BangFlame is in frames at 30 per second: 90 gives a 3 second rise.
		StartCoroutine(Bang(BangFlame/30));
		flower.transform.position=BangPoint;
		initPos=this.transform.position;
		startTime=Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Time counts from this shell's Start, and Lerp clamps, so the shell stops at
		// BangPoint+BangPoint_trans.
		tama.transform.position=Vector3.Lerp(initPos,BangPoint+BangPoint_trans,(Time.time-startTime)/(BangFlame/30));
		shippo.transform.position=Vector3.Lerp(initPos,BangPoint+BangPoint_trans,(Time.time-startTime)/(BangFlame/30));
	}
	IEnumerator Bang(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		flower.GetComponent<Firework_anim>().enabled=true;
	}
}
