using UnityEngine;

public class MissionList : MonoBehaviour 
{
	/// <summary>
	/// ミッションのリストを持つ.
	/// </summary>
	
	public Mission[]	Missions;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Gets the mission.
	/// </summary>
	/// <returns>The mission.</returns>
	
	public Mission GetMission()
	{
		// Integer Range excludes its max, so every entry can be picked. An empty array throws.
		return Missions[UnityEngine.Random.Range(0,Missions.Length)];
	}
}
