/*
 * Caches per-map unlock flags, high scores and the selected map from GameData once InitStatus
 * runs. Each setter updates the cache and GameData together.
 */
using UnityEngine;

public class MapStatus : EL_Singleton<MapStatus> {
	
	private static bool[] unlockState = new bool[GameData.MAP_NUM];
	private static int[] hiscores = new int[GameData.MAP_NUM];
	
	private static int currentMap = 0;
	
	public static void InitStatus() {
		EL_Singleton<MapStatus>.GetInstance().Initialize();
	}
	
	protected override void Initialize() {
		for(int i=0; i<GameData.MAP_NUM; ++i) {
			unlockState[i] = GameData.GetMapUnlock(i);
			hiscores[i] = GameData.GetHiScore(i);
		}
		currentMap = GameData.GetCurrentMap();
	}
	
	public static bool IsUnlocked(int index) {
		if(index < 0 || index >= GameData.MAP_NUM) {
			return false;
		}
		return unlockState[index];
	}
	
	public static void SetUnlocked(int index, bool val) {
		if(index < 0 || index >= GameData.MAP_NUM) {
			return;
		}
		unlockState[index] = val;
		GameData.SetMapUnlock(index, val);
	}
	
	public static int GetCurrentMap() {
		return currentMap;
	}
	
	/// <summary>
	/// The mapID is stored without a range check, unlike the per-index setters.
	/// </summary>
	public static void SetCurrentMap(int mapID) {
		currentMap = mapID;
		GameData.SetCurrentMap(mapID);
	}
	
	/// <summary>
	/// Has no range guard, so an index outside 0..MAP_NUM-1 throws IndexOutOfRangeException.
	/// </summary>
	public static int GetHiScore(int index) {
		return hiscores[index];
	}
	
	public static void SetHiScore(int index, int val) {
		if(index < 0 || index >= GameData.MAP_NUM) {
			return;
		}
		hiscores[index] = val;
		// No GameData.Save call is made here.
		GameData.SetHiScore(index, val);
	}
}
