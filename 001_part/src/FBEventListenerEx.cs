/*
 * Relays a Facebook share outcome to the result screen's reward dialog: true on success, false on
 * failure.
 */
using UnityEngine;

public class FBEventListenerEx : FacebookEventListener
{
	public Main_Result result;

	protected override void OnSuccess ()
	{
		Debug.Log("FBEventListener OnSuccess");
		result.OpenRewardDialog(true);
	}
	
	protected override void OnFailed ()
	{
		Debug.Log("FBEventListener OnFailed");
		result.OpenRewardDialog(false);
	}
}
