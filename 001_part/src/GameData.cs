using System;
using System.Globalization;
using UnityEngine;


/// <summary>
/// ゲームデータの永続化に関する処理を記述.
/// </summary>
/// 

public class GameData : EL_Singleton<GameData> 
{
	// SAVE DATA KEY ------------- //
	private const string	SYSTEM_USE_BGM					= "SystemUseBGM";
	/// <summary>
	/// These strings are the PlayerPrefs keys of existing saves. Renaming one strands the stored
	/// value, and the getter falls back to its default.
	/// </summary>
	private const string	SYSTEM_USE_SE					= "SystemUseSE";
	private const string	SYSTEM_USE_VIBE					= "SystemUseVibe";
	private const string	SYSTEM_INITIALIZED				= "SystemInitialized";
	private const string	PLAYER_LV						= "PlayerLv";
	private const string	PLAYER_EXP						= "PlayerExp";
	private const string	PLAYER_POINT					= "PlayerPoint";
	private const string	PLAYER_COIN						= "PlayerCoin";
	private const string	PLAYER_HONOR					= "PlayerHonor";
	//
	public	const int		FIREWORKS_NORMAL_NUM			= 4;
	public	const int		FIREWORKS_SPECIAL_NUM			= 36;
	public const int		AUDIENCE_NUM					= 21;
	public const int		MAP_NUM							= 7;
	/// <summary>
	/// {0:0} writes the index as a whole number, so index 5 gives the key UnlockFirework_5. Each
	/// index is a separate PlayerPrefs entry.
	/// </summary>
	private const string	UNLOCK_FIREWORK					= "UnlockFirework_{0:0}";
	private const string	UNLOCK_AUDIENCE					= "UnlockAudience_{0:0}";
	private const string	UNLOCK_MAP						= "UnlockMap_{0:0}";
	private const string	ACTIVE_MAP_ID					= "ActiveMapID";
	//
	private const string	STAGE_HISCORE					= "HiScore_{0:0}";
	//
	private const string	BOOT_SERVER_TIME				= "BootServerTime";
	private const string	DAILY_PRESENT_SLOT				= "DailyPresent";
	private const string	DAILY_PRESENT_FIRST				= "DailyPresentFirst";
	private const string	TUTORIAL_MODE					= "TutorialMode";
	private const string	ADS_REMOVER						= "AdsRemover";
	private const string	COIN_UP_DATE					= "CoinUpDate";
	private const string    DISPLAY_REVIEW_WINDOW           = "DispReviewWnd";
	private const string	OPENING_PLAYED					= "OpeningPlayed";
	private const string	ENDING_PLAYED					= "EndingPlayed";
	//
	private const string	HARD_MODE_UNLOCKED				= "HardModeUnlocked";
	private const string	HARD_MODE_ACTICE				= "HardModeActive";
	private const string	HARD_MODE_AUDIENCE				= "HardModeAudience_{0:0}";
	
	// -------------------------- //
	private static int	sActiveMapID;
	private static bool sIsDailyPresentSlot;
	private static bool sIsDairyPresentEnable;

	
	/// <summary>
	/// Gets the use BGM.
	/// </summary>
	/// <returns><c>true</c>, if bgm is used, <c>false</c> otherwise.</returns>
	
	public	static bool	GetUseBGM()
	{
		// Only a stored 1 counts as on. A missing key reads 0, so these flags stay off until set
		// or initialized.
		return (PlayerPrefs.GetInt(SYSTEM_USE_BGM) == 1);
	}
	
	/// <summary>
	/// Gets the use SE.
	/// </summary>
	/// <returns><c>true</c>, if se is used, <c>false</c> otherwise.</returns>

	public	static bool	GetUseSE()
	{
		return (PlayerPrefs.GetInt(SYSTEM_USE_SE) == 1);
	}
	
	/// <summary>
	/// Uses the vibe.
	/// </summary>
	/// <returns><c>true</c>, if vibe is used, <c>false</c> otherwise.</returns>
	
	public	static	bool	GetUseVIBE()
	{
		return (PlayerPrefs.GetInt(SYSTEM_USE_VIBE) == 1);
	}
	
	/// <summary>
	/// Sets the use bg.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>

	public static void SetUseBGM(bool flag)
	{
		PlayerPrefs.SetInt(SYSTEM_USE_BGM, flag ? 1:0);
	}
	
	/// <summary>
	/// Sets the use S.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>

	public static void SetUseSE(bool flag)
	{
		PlayerPrefs.SetInt(SYSTEM_USE_SE, flag ? 1:0);
	}

	/// <summary>
	/// Sets the use vi b.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>

	public static void SetUseVIBE(bool flag)
	{
		PlayerPrefs.SetInt(SYSTEM_USE_VIBE, flag ? 1:0);
	}

	/// <summary>
	/// Gets the player lv.
	/// </summary>
	/// <returns>The player lv.</returns>

	public	static int GetPlayerLv()
	{
		return PlayerPrefs.GetInt(PLAYER_LV, 1);
	}
	
	/// <summary>
	/// Gets the player exp.
	/// </summary>
	/// <returns>The player exp.</returns>

	public	static int	GetPlayerExp()
	{
		return PlayerPrefs.GetInt(PLAYER_EXP, 0);
	}
	
	/// <summary>
	/// Gets the player point.
	/// </summary>
	/// <returns>The player point.</returns>
	/// 

	public	static int	GetPlayerPoint()
	{
		return PlayerPrefs.GetInt(PLAYER_POINT, 0);
	}
	
	/// <summary>
	/// Gets the player coin.
	/// </summary>
	/// <returns>The player coin.</returns>

	public static int GetPlayerCoin()
	{
		// The default 10 applies only while no coin value is stored. InitializeSaveData writes 5.
		return PlayerPrefs.GetInt(PLAYER_COIN, 10);
	}
	
	/// <summary>
	/// Gets the player honor.
	/// </summary>
	/// <returns>The player honor.</returns>

	public static int GetPlayerHonor()
	{
		return PlayerPrefs.GetInt(PLAYER_HONOR, 0);
	}

	/// <summary>
	/// Sets the player lv.
	/// </summary>
	/// <param name="val">Value.</param>

	public	static void	SetPlayerLv(int val)
	{
		PlayerPrefs.SetInt(PLAYER_LV, val);
	}
	
	/// <summary>
	/// Sets the player exp.
	/// </summary>
	/// <param name="val">Value.</param>

	public	static void	SetPlayerExp(int val)
	{
		PlayerPrefs.SetInt(PLAYER_EXP, val);
	}
	
	/// <summary>
	/// Sets the player point.
	/// </summary>
	/// <param name="val">Value.</param>
	
	public	static void	SetPlayerPoint(int val)
	{
		PlayerPrefs.SetInt(PLAYER_POINT, val);
	}
	
	/// <summary>
	/// Sets the player coin.
	/// </summary>
	/// <param name="val">Value.</param>

	public static void SetPlayerCoin(int val)
	{
		PlayerPrefs.SetInt(PLAYER_COIN, val);
	}
	
	/// <summary>
	/// Sets the player honor.
	/// </summary>
	/// <param name="val">Value.</param>

	public static void SetPlayerHonor(int val)
	{
		PlayerPrefs.SetInt(PLAYER_HONOR, val);
	}
	
	/// <summary>
	/// Gets the firework unlock.
	/// </summary>
	/// <returns><c>true</c>, if firework unlock was gotten, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>

	public	static bool	GetFireworkUnlock(int index)
	{
		return (PlayerPrefs.GetInt(String.Format(UNLOCK_FIREWORK,index),0) == 1);
	}
	
	/// <summary>
	/// Gets the audience state.
	/// </summary>
	/// <returns>The audience unlock.</returns>
	/// <param name="index">Index.</param>

	public	static int GetAudienceState(int index)
	{
		// Unlike the other unlock getters, this returns the raw stored int, so states other than 0
		// and 1 come back unchanged.
		return (PlayerPrefs.GetInt(String.Format(UNLOCK_AUDIENCE,index),0));
	}
	
	/// <summary>
	/// Gets the map unlock.
	/// </summary>
	/// <returns><c>true</c>, if map unlock was gotten, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	
	public	static bool	GetMapUnlock(int index)
	{
		return (PlayerPrefs.GetInt(String.Format(UNLOCK_MAP,index),0) == 1);
	}
		
	/// <summary>
	/// Sets the firework unlock.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="val">If set to <c>true</c> value.</param>

	public static void SetFireworkUnlock(int index, bool val)
	{
		PlayerPrefs.SetInt(String.Format(UNLOCK_FIREWORK,index),val ? 1:0);
	}
	
	/// <summary>
	/// Sets the audience state.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="val">Value.</param>

	public static void SetAudienceState(int index, int val)
	{
		PlayerPrefs.SetInt(String.Format(UNLOCK_AUDIENCE,index), val);
	}
	
	/// <summary>
	/// Sets the map unlock.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="val">If set to <c>true</c> value.</param>

	public static void SetMapUnlock(int index, bool val)
	{
		PlayerPrefs.SetInt(String.Format(UNLOCK_MAP,index),val ? 1:0);
	}

	/// <summary>
	/// Gets the current map.
	/// </summary>
	/// <returns>The current map.</returns>

	public static int	GetCurrentMap()
	{
		return sActiveMapID;
	}

	/// <summary>
	/// Returns the value just assigned, so the call can be used inline.
	/// </summary>
	public static int	SetCurrentMap(int mapID)
	{
		PlayerPrefs.SetInt(ACTIVE_MAP_ID, mapID);
		return (sActiveMapID = mapID);
	}
	
	/// <summary>
	/// Gets the hi score.
	/// </summary>
	/// <returns>The hi score.</returns>
	/// <param name="index">Index.</param>

	public static int	GetHiScore(int index)
	{
		return (PlayerPrefs.GetInt(String.Format(STAGE_HISCORE,index),0));
	}
	
	/// <summary>
	/// Sets the hi score.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="val">Value.</param>
	
	public static void SetHiScore(int index, int val)
	{
		PlayerPrefs.SetInt(String.Format(STAGE_HISCORE,index),val);
	}
	
	/// <summary>
	/// Gets the tutorial mode.
	/// </summary>
	/// <returns><c>true</c>, if tutorial mode was gotten, <c>false</c> otherwise.</returns>
	/// 

	public	static bool	GetTutorialMode()
	{
		// Tutorial reads as on when never stored, and InitializeSaveData does not write it.
		return (PlayerPrefs.GetInt(TUTORIAL_MODE,1) == 1);
	}
	
	/// <summary>
	/// Sets the tutorial mode.
	/// </summary>
	/// <param name="val">Value.</param>

	public static void SetTutorialMode(bool val)
	{
		PlayerPrefs.SetInt(TUTORIAL_MODE,val ? 1:0);
	}
	
	/// <summary>
	/// Gets the ads remover.
	/// </summary>
	/// <returns><c>true</c>, if ads remover was gotten, <c>false</c> otherwise.</returns>

	public static bool GetAdsRemover()
	{
		return (PlayerPrefs.GetInt(ADS_REMOVER,0) == 1);
	}

	/// <summary>
	/// Sets the ads remover.
	/// </summary>
	/// <param name="val">Value.</param>

	public static void SetAdsRemover(bool val)
	{
		PlayerPrefs.SetInt(ADS_REMOVER,val ? 1:0);
	}
	
	/// <summary>
	/// Gets the coin up date.
	/// </summary>
	/// <returns>The coin up date.</returns>

	public static string GetCoinUpDate()
	{
		return PlayerPrefs.GetString(COIN_UP_DATE);
	}
	
	/// <summary>
	/// Sets the coin up date.
	/// </summary>
	/// <param name="date">Date.</param>

	public static void SetCoinUpDate(string date)
	{
		PlayerPrefs.SetString(COIN_UP_DATE,date);
	}

	/// <summary>
	/// Gets the Review Window state.
	/// </summary>
	/// <returns>the Review Window state.</returns>

	public static int GetReviewWindowState()
	{
		return PlayerPrefs.GetInt(DISPLAY_REVIEW_WINDOW,0);
	}
	
	/// <summary>
	/// Sets the Review Window state.
	/// </summary>
	/// <param name="state">New App state.</param>
	public static void SetReviewWindowState(int state)
	{
		PlayerPrefs.SetInt(DISPLAY_REVIEW_WINDOW,state);
	}

	/// <summary>
	/// Gets the opning played.
	/// </summary>
	/// <returns>The opening played state.</returns>
	public static int GetOpeningPlayed()
	{
		return PlayerPrefs.GetInt(OPENING_PLAYED,0);
	}

	/// <summary>
	/// Sets the open played.
	/// </summary>
	/// <param name="state">The opening played state.</param>
	public static void SetOpeningPlayed(int state)
	{
		PlayerPrefs.SetInt(OPENING_PLAYED,state);
	}
	
	/// <summary>
	/// ED動画が再生済かを取得.
	/// </summary>
	/// <returns><c>true</c>, 再生済, <c>false</c> その他.</returns>
	public static bool GetEndingPlayed()
	{
		return (PlayerPrefs.GetInt(ENDING_PLAYED,0) == 1);
	}
	
	/// <summary>
	/// ED動画再生フラグを設定.
	/// </summary>
	/// <param name="val">再生説済フラグ.</param>
	public static void SetEndingPlayed(bool val)
	{
		PlayerPrefs.SetInt(ENDING_PLAYED,val ? 1:0);
	}

	/// <summary>
	/// Gets the hard mode unlocked.
	/// </summary>
	/// <returns><c>true</c>, if hard mode unlocked was gotten, <c>false</c> otherwise.</returns>
	
	public	static bool	GetHardModeUnlocked()
	{
		return (PlayerPrefs.GetInt(HARD_MODE_UNLOCKED,0) == 1);
	}
	
	/// <summary>
	/// Sets the hard mode unlocked.
	/// </summary>
	/// <param name="val">Value.</param>
	
	public static void SetHardModeUnlocked(bool val)
	{
		PlayerPrefs.SetInt(HARD_MODE_UNLOCKED,val ? 1:0);
	}
	
	/// <summary>
	/// Gets the hard mode active.
	/// </summary>
	/// <returns><c>true</c> アクティブ, <c>false</c> パッシブ.</returns>
	
	public	static bool	GetHardModeActive()
	{
		// Hard mode counts as active only while it is also unlocked, whatever the active key
		// holds.
		if(!GetHardModeUnlocked())
		{
			return false;
		}
		return (PlayerPrefs.GetInt(HARD_MODE_ACTICE,0) == 1);
	}
	
	/// <summary>
	/// Sets the hard mode active.
	/// </summary>
	/// <param name="val">アクティブ状態フラグ.</param>
	
	public static void SetHardModeActive(bool val)
	{
		PlayerPrefs.SetInt(HARD_MODE_ACTICE,val ? 1:0);
	}
	
	/// <summary>
	/// Gets the hard audience state.
	/// </summary>
	/// <returns>The hard audience unlock.</returns>
	/// <param name="index">Index.</param>
	
	public	static bool GetHardAudienceState(int index)
	{
		return (PlayerPrefs.GetInt(String.Format(HARD_MODE_AUDIENCE,index),0) == 1);
	}
	
	/// <summary>
	/// Sets the hard audience state.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="val">Value.</param>
	
	public static void SetHardAudienceState(int index, bool val)
	{
		PlayerPrefs.SetInt(String.Format(HARD_MODE_AUDIENCE,index),val ? 1:0);
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>

	protected override void Initialize()
	{
		// Until this runs, GetCurrentMap returns 0.
		sActiveMapID = PlayerPrefs.GetInt(ACTIVE_MAP_ID, 0);
	}

	/// <summary>
	///セーブ処理
	/// </summary>

	public	static	void Save()
	{
		// The setters above only stage values. They reach disk here or when Unity saves on a
		// normal quit.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reset this instance.
	/// </summary>

	public	static	void Reset()
	{
		// DeleteAll also clears SystemInitialized, which lets the next call rewrite every default.
		// It erases AdsRemover and the daily present keys too.
		PlayerPrefs.DeleteAll();
		InitializeSaveData();
	}

	public static void InitializeSaveData()
	{
		// Runs once per save. After the flag is set, later calls return at once, so changed
		// defaults never reach existing saves.
		if(PlayerPrefs.GetInt(SYSTEM_INITIALIZED, 0) == 1)
		{
			return;
		}		
		SetMapUnlock(0,true);
		
		// Only map 0 starts unlocked. Maps 1 to 6 are written as locked.
		for(int i = 1; i < MAP_NUM;i++)
		{
			SetMapUnlock(i,false);
		}		
		SetCurrentMap(0);
		
		for(int i = 0 ; i < FIREWORKS_SPECIAL_NUM;i++)
		{
			// Fireworks 0 to 3 start unlocked and 4 to 35 start locked.
			if(i < FIREWORKS_NORMAL_NUM)
			{
				SetFireworkUnlock(i,true);
			}
			else
			{
				SetFireworkUnlock(i,false);
			}
		}
		
		for(int i = 0 ; i < AUDIENCE_NUM;i++)
		{
			SetAudienceState(i,0);
			SetHardAudienceState(i,false);
		}
		
		// Starting balances for a fresh save. They override the getter defaults.
		SetPlayerPoint(3000);
		SetPlayerCoin(5);
		SetPlayerHonor(0);

		for(int i = 0 ; i < MAP_NUM;i++)
		{
			SetHiScore(i,0);
		}

		SetHardModeUnlocked(false);
		SetHardModeActive(false);
		
		// Vibration is not written here, so it reads as off until SetUseVIBE is called.
		SetUseBGM(true);
		SetUseSE(true);

		// The flag is written last, so if setup stops partway the next call runs all of it again.
		PlayerPrefs.SetInt(SYSTEM_INITIALIZED,1);
		Save();
	}

	/// <summary>
	/// Loads the daily present data.
	/// Bootした時には一度だけ実行される.
	/// </summary>
	public static void LoadDailyPresentStatus()
	{
		// A missing slot key reads as 1, so the slot shows until it is explicitly cleared.
		sIsDailyPresentSlot = PlayerPrefs.GetInt(DAILY_PRESENT_SLOT,1) == 1;

		// DateTime.MinValue is treated as no boot time being available.
		DateTime bootDate = Native.GetApplicationBootTime();
		if(bootDate == DateTime.MinValue)
		{
			// Without a boot time, the present is enabled only if native time was received.
			// Nothing is stored in that case.
			if(Native.IsNativeTimeReceived())
			{
				sIsDairyPresentEnable = true;
			}
			else
			{
				sIsDairyPresentEnable = false;
			}
		}
		else
		{
			var beforeBootDate = PlayerPrefs.GetString(BOOT_SERVER_TIME,string.Empty);
			// On the first recorded boot, the present is enabled and this boot time becomes the
			// reference.
			if(beforeBootDate.Equals(string.Empty))
			{
				sIsDairyPresentEnable = true;
				// Written and read in the invariant culture, so a change of locale between runs
				// still reads it.
				PlayerPrefs.SetString(BOOT_SERVER_TIME,bootDate.ToString(CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt(DAILY_PRESENT_SLOT,1);
				sIsDailyPresentSlot = true;
			}
			else
			{
				DateTime preDate = DateTime.Parse(beforeBootDate, CultureInfo.InvariantCulture);
				TimeSpan span = bootDate - preDate;
				// A new day is detected when the day, month or year field is larger than the
				// stored one. For example, day 3 after day 2 of the same month counts. Otherwise
				// the enable flag keeps its previous value and the stored time is left as is.
				if(bootDate.Day > preDate.Day || bootDate.Month > preDate.Month || bootDate.Year > preDate.Year)
				{
					sIsDairyPresentEnable = true;
					PlayerPrefs.SetString(BOOT_SERVER_TIME,bootDate.ToString(CultureInfo.InvariantCulture));
					PlayerPrefs.SetInt(DAILY_PRESENT_SLOT,1);
					sIsDailyPresentSlot = true;
				}
			}
		}

		// Saved at once so the stored boot time survives an abrupt exit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gets the daily present slot flag.
	/// お知らせをショップタブに出すかどうか
	/// </summary>
	/// <returns><c>true</c>, if show flag was gotten, <c>false</c> otherwise.</returns>
	public static bool GetDailyPresentFlag()
	{
		return sIsDailyPresentSlot;
	}
	
	/// <summary>
	/// Sets the daily present slot flag.
	/// お知らせをショップに出すかどうか
	/// </summary>
	public static void SetDailyPresentFlag(bool flag)
	{
		// Written and saved immediately so a cleared slot stays cleared after a restart.
		sIsDailyPresentSlot = flag;
		PlayerPrefs.SetInt(DAILY_PRESENT_SLOT,sIsDailyPresentSlot ? 1:0);
		PlayerPrefs.Save();
	}
}
