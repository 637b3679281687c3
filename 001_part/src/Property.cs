/*
 * Holds global settings in static fields. The static constructor calls init once. In release
 * builds, init fixes the save version, turns analytics on and logging off, picks BundleIdentifier
 * from extendIdentifiers by BundleIndex, and resets the language index. Otherwise it applies
 * timeScale to Unity's Time.timeScale.
 */
using UnityEngine;

public static class Property
{
	public enum BUNDLE {
		FIREWORKS,
		RALNETRO,
        BRAROVO,
        NEKOMEDAL,        
		MAX,
	}

    /// <summary>
    /// Equal to the number of entries in extendIdentifiers and of the BUNDLE members before MAX.
    /// </summary>
    public const int MAX_BUNDLES = 4;
    public static int BundleIndex = 0;
	
	public static int LanguageIndex = 0;
	
	public static string SAVE_VERSION = "0";
	public static string BundleIdentifier = "jp.brarovik.fireworks";
	
    public static bool release = true;
    public static bool USE_TIME = false;
	public static float timeScale = 1.0f;
	
	public static bool analytics = false;
	
	public static bool logging = false;
	public static string logfile = "dance.log";
	
	public static SystemLanguage[] supportLanguages = new SystemLanguage[]{
		SystemLanguage.Japanese,
		SystemLanguage.English,
        SystemLanguage.Korean,
		SystemLanguage.Chinese,
	};

    public static string[] extendIdentifiers = new string[] {
	    "jp.brarovik.fireworks",
	    "jp.brarovik.enfireworks",
        "jp.brarovik.krfireworks",
        "jp.brarovik.cnfireworks",
    };

	static Property() {
		init();
	}
	
	/// <summary>
	/// Public, so it can be run again after BundleIndex changes. BundleIdentifier is only re-picked
	/// when init runs.
	/// </summary>
	public static void init() {
		if(release) {
			SAVE_VERSION = "9999";
			analytics = true;
			logging = false;
			// BundleIndex must be between 0 and 3, or the array lookup throws.
			BundleIdentifier = extendIdentifiers[BundleIndex];
			setLanguage();
		}
		else {
			Time.timeScale = timeScale;
		}
	}
	
	private static void setLanguage() {
		LanguageIndex = 0;
	}
}
