/*
 * Holds one-shot notices for the menus in static fields. New map and new honor are stored with an
 * ID and consumed by their Get calls, which clear the flag. The VIP, review and hard-mode flags
 * are set and read explicitly. HasCreatableFire reports whether any still-locked special firework
 * is affordable with the current Kuma points.
 */
using UnityEngine;

public class MessageManager : EL_Singleton<MessageManager>
{
	static bool hasNewMap;
	static int newMapID;

	static bool hasNewHonor;
	static int newHonorID;

	static bool hasNewVip;
	public static int newVipID;

	static bool showReview;
	static bool notifyHardMode;

	protected override void Initialize()
	{
		hasNewMap = false;
		hasNewHonor = false;
		hasNewVip = false;
		showReview = false;
	}

	//NEW MAP

	public static bool HasNewMap()
	{
		return hasNewMap;
	}

	public static int GetNewMap()
	{
		// Reading consumes the notice: HasNewMap stays false until the next SetNewMap.
		hasNewMap = false;
		return newMapID;
	}

	public static void SetNewMap(int mapID)
	{
		newMapID = mapID;
		hasNewMap = true;
	}

	//NEW HONOR
	
	public static bool HasNewHonor()
	{
		return hasNewHonor;
	}
	
	public static int GetNewHonor()
	{
		hasNewHonor = false;
		return newHonorID;
	}
	
	public static void SetNewHonor(int honorID)
	{
		hasNewHonor = true;
		newHonorID = honorID;
	}

	//Vip
	public static bool HasNewVip()
	{
		return hasNewVip;
	}
	
	public static int GetNewVipID()
	{
		// Unlike GetNewMap, this does not clear hasNewVip; that needs SetNewVip(false).
		return newVipID;
	}
	
	public static void SetNewVip(bool flag)
	{
		hasNewVip = flag;
	}	

	public static void SetNewVipID(int vipID)
	{
		newVipID = vipID;
	}	

	public static bool HasCreatableFire()
	{
		int kumaPoint = KumaStatus.GetPoint();
		
		// Unlocked fireworks are skipped. For example, with 300 points and a locked fire needing
		// 250, this returns true on that fire.
		for (int i = 0; i < GameData.FIREWORKS_SPECIAL_NUM; ++i) {
			if (FireworksStatus.IsUnlocked(i)) {
				continue;	
			}
			int unlockPoint = Parameters.Fireworks.GetFire(i).UnlockPoint;
			if (kumaPoint >= unlockPoint) {
				return true;		
			}
		}
		return false;
	}
	
	public static void SetShowReview(bool flag)
	{
		showReview = flag;
	}
	
	public static bool GetShowReview()
	{
		return showReview;
	}

	public static bool GetNotifyHardMode()
	{
		return notifyHardMode;	
	}
	
	public static void SetNotifyHardMode(bool flag)
	{
		notifyHardMode = flag;	
	}
}
