/*
 * Plays sound effects and background music by string ID from two inspector-filled lists of prefab
 * entries. Initialize copies those lists into static arrays and EL_IDMap lookups, so the static
 * Play methods work without an instance. PlaySE spawns a new object on each call through Generate.
 * PlayBGM keeps at most one tracked music object, returning it when the same ID is asked for again
 * and destroying it before a different track starts.
 */
using UnityEngine;

public class SoundPool : EL_ObjectPool<SoundPool>
{
	[System.Serializable]
	public class SoundKeyValuePair : EL_IDMapValue<string>, System.IComparable<SoundKeyValuePair>
	{
		public string ID;
		public GameObject Object;

		// デフォルトコンストラクタ
		public SoundKeyValuePair() {
			ID = string.Empty;
			Object = null;
		}

		public string GetID() { return ID; }
		/// <summary>
		/// Orders entries by their ID string.
		/// </summary>
		public int CompareTo(SoundKeyValuePair other) { return ID.CompareTo(other.ID); }
	}

	public SoundKeyValuePair[] Sounds;
	public SoundKeyValuePair[] BGMs;

	// キャッシュデータ
	private static SoundKeyValuePair[] sSounds;
	private static EL_IDMap<string, SoundKeyValuePair> sSoundMap;
	private static SoundKeyValuePair[] sBGMs;
	private static EL_IDMap<string, SoundKeyValuePair> sBGMMap;
	private static GameObject sCurrentBGM;
	private static string sCurrentBGMID = string.Empty;

	// SEの再生
	public static GameObject PlaySE(string iID) {
		// オプション設定状態を確認
		if (GameData.GetUseSE() == false) {
			return null;
		}
		
		// Relies on Initialize having built the maps; before that, sSoundMap is null.
		if (!sSoundMap.ContainsKey(iID)) {
			return null;
		}
		
		if (sSoundMap[iID].Object == null) {
			return null;
		}
		return Generate(sSoundMap[iID].Object, Vector3.zero, Quaternion.identity);
	}
	
	// BGMの再生
	public static GameObject PlayBGM(string iID) {
		// オプション設定状態を確認
		if (GameData.GetUseBGM() == false) {
			// When music is turned off, this returns null without stopping a track that is already
			// playing.
			return null;
		}
		
		if (!sBGMMap.ContainsKey(iID)) {
			return null;
		}
		
		if (sBGMMap[iID].Object == null) {
			return null;
		}

		// 同じ曲はそのまま継続を許可する
		if (sCurrentBGMID == iID) {
			return sCurrentBGM;
		}
		
		StopBGM();
		sCurrentBGM = Generate(sBGMMap[iID].Object, Vector3.zero, Quaternion.identity);
		sCurrentBGMID = iID;
		return sCurrentBGM;
	}

	// 現在のBGMを停止する
	public static void StopBGM() {
		// Does nothing when no track is tracked. Clearing the ID means a later request for the
		// same ID generates a fresh object.
		if(sCurrentBGM != null) {
			Destroy(sCurrentBGM);
			sCurrentBGM = null;
			sCurrentBGMID = string.Empty;
		}
	}

	public static string GetCurrentBGMID() {
		return sCurrentBGMID;
	}
	
	protected override void Initialize()
	{
		base.Initialize();
		
		sSounds = Sounds;
		sSoundMap = new EL_IDMap<string, SoundKeyValuePair>(sSounds, string.Empty);

		sBGMs = BGMs;
		sBGMMap = new EL_IDMap<string, SoundKeyValuePair>(sBGMs, string.Empty);
		
		// Turns off this component's per-frame updates; the static play methods still work.
		enabled = false;
	}
}
