/*
 * Tracks each special audience's three-step state and a separate hard-mode flag in static arrays
 * that InitStatus loads from GameData. The setters write through to GameData. Out-of-range reads
 * return Locked or false, and out-of-range writes are ignored. Only Satisfied counts toward
 * GetUnlockedCount, which KumaStatus adds to the fireworks count when ranking honor.
 */
using UnityEngine;

public class SpecialAudienceStatus : EL_Singleton<SpecialAudienceStatus> {
	
	public enum State {
		Locked,
		NotSatisfied,
		Satisfied,
	}
	private static State[] currentState = new State[GameData.AUDIENCE_NUM];
	private static bool[] hardState = new bool[GameData.AUDIENCE_NUM];
	

	public static void InitStatus() {
		EL_Singleton<SpecialAudienceStatus>.GetInstance().Initialize();
	}
	
	protected override void Initialize() {
		for(int i=0; i<GameData.AUDIENCE_NUM; ++i) {
			// Stored ints map by enum order: 0 is Locked, 1 is NotSatisfied and 2 is Satisfied.
			// Reordering State would change what saved values mean.
			currentState[i] = (State)GameData.GetAudienceState(i);
			hardState[i] = GameData.GetHardAudienceState(i);
		}
	}
	
	public static State GetState(int index) {
		if(index < 0 || index >= GameData.AUDIENCE_NUM) {
			return State.Locked;
		}
		return currentState[index];
	}
	
	public static void SetState(int index, State val) {
		if(index < 0 || index >= GameData.AUDIENCE_NUM) {
			return;
		}
		currentState[index] = val;
		// Saved as the enum's int value, the same mapping Initialize reads back.
		GameData.SetAudienceState(index, (int)val);
	}
	
	public static int GetUnlockedCount() {
		int count = 0;
		for(int i = 0; i<currentState.Length; ++i) {
			if(GetState(i) == State.Satisfied) {
				++count;
			}
		}
		return count;
	}
	
	/// <summary>
	/// True only when every audience is Satisfied; NotSatisfied does not count.
	/// </summary>
	public static bool IsUnlockCompleted() {
		return GetUnlockedCount() == GameData.AUDIENCE_NUM;
	}
	
	public static bool GetHardModeState(int index) {
		if(index < 0 || index >= GameData.AUDIENCE_NUM) {
			return false;
		}
		return hardState[index];
	}
	
	public static void SetHardModeState(int index, bool val) {
		if(index < 0 || index >= GameData.AUDIENCE_NUM) {
			return;
		}
		hardState[index] = val;
		GameData.SetHardAudienceState(index, val);
	}
}
