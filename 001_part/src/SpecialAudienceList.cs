using UnityEngine;

public class SpecialAudienceList : MonoBehaviour 
{
	public SpecialAudience[] audience;
	public int MasterWeight;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public SpecialAudience GetAudience(int index)
	{
		// An out-of-range index returns null instead of throwing.
		if(index < 0 || index >= audience.Length)
		{
			return null;
		}
		
		return audience[index];
	}
}
