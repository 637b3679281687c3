/*
 * Relays an Android Twitter event outcome to the result screen's reward dialog: true on success,
 * false on failure.
 */
using UnityEngine;

public class TWEventListenerEx : TwitterAndroidEventListener
{
	public Main_Result result;

	protected override void OnSuccess ()
	{
		Debug.Log("TWEventListener OnSuccess");
		result.OpenRewardDialog(true);
	}
	
	protected override void OnFailed ()
	{
		Debug.Log("TWEventListener OnFailed");
		result.OpenRewardDialog(false);
	}
}
