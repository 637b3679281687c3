/*
 * Keeps the unlock flags of the special fireworks in a static array that mirrors GameData.
 * InitStatus must run first so the array holds the saved values, and SetUnlocked writes to both
 * the array and GameData. Out-of-range indexes read as locked and are ignored on writes.
 */
using UnityEngine;

public class FireworksStatus : EL_Singleton<FireworksStatus> {
	
	private static bool[] unlockState = new bool[GameData.FIREWORKS_SPECIAL_NUM];

	public static void InitStatus() {
		EL_Singleton<FireworksStatus>.GetInstance().Initialize();
	}
	
	protected override void Initialize() {
		for(int i=0; i<GameData.FIREWORKS_SPECIAL_NUM; ++i) {
			unlockState[i] = GameData.GetFireworkUnlock(i);
		}
	}
	
	public static bool IsUnlocked(int index) {
		if(index < 0 || index >= GameData.FIREWORKS_SPECIAL_NUM) {
			return false;
		}
		return unlockState[index];
	}
	
	public static void SetUnlocked(int index, bool val) {
		if(index < 0 || index >= GameData.FIREWORKS_SPECIAL_NUM) {
			return;
		}
		unlockState[index] = val;
		GameData.SetFireworkUnlock(index, val);
	}

	/// <summary>
	/// Counts set flags. KumaStatus adds this count to the satisfied-audience count to decide honor
	/// rank.
	/// </summary>
	public static int GetUnlockedCount() {
		int count = 0;
		for(int i = 0; i<unlockState.Length; ++i) {
			if(IsUnlocked(i)) {
				++count;
			}
		}
		return count;
	}
	
	public static bool IsUnlockCompleted() {
		return GetUnlockedCount() == GameData.FIREWORKS_SPECIAL_NUM;
	}

}
