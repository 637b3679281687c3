/*
 * Relays an iOS Twitter event outcome to the result screen's reward dialog: true on success, false
 * on failure.
 */
using UnityEngine;

public class TWEventListenerIosEx : TwitterEventListener
{
	public Main_Result result;

	protected override void OnSuccess ()
	{
		Debug.Log("TWEventListenerIos OnSuccess");
		result.OpenRewardDialog(true);
	}
	
	protected override void OnFailed ()
	{
		Debug.Log("TWEventListenerIos OnFailed");
		result.OpenRewardDialog(false);
	}
}
