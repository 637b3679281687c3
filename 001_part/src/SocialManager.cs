using UnityEngine;

/// <summary>
/// Hands the game's posts to the share plug-ins.
/// </summary>
public static class SocialManager
{
	public static void PostFeedFaceBook(string appName, string message, int vipperID)
	{
		FacebookEventListener.Post(appName, message);
	}
}
