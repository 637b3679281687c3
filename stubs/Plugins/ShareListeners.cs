// Stand-in for the share plug-ins (Facebook, Twitter): their event listeners, and the Facebook
// post. These are sign-in services; with no account here, every post fails.
using UnityEngine;

public class FacebookEventListener : MonoBehaviour
{
	protected virtual void OnSuccess() { }
	protected virtual void OnFailed() { }

	public static void Post(string appName, string message)
	{
		Engine.Print("[facebook] " + appName + ": " + message + " (no account: failed)");
		foreach (GameObject go in Engine.SceneObjects()) {
			if (go.activeInHierarchy) foreach (Component c in go.GetComponents(typeof(FacebookEventListener))) ((FacebookEventListener)c).OnFailed();
		}
	}
}

public class TwitterEventListener : MonoBehaviour
{
	protected virtual void OnSuccess() { }
	protected virtual void OnFailed() { }
}

public class TwitterAndroidEventListener : MonoBehaviour
{
	protected virtual void OnSuccess() { }
	protected virtual void OnFailed() { }
}
