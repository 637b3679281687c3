/*
 * Refills the player's coins over time, one coin for each full 15 minutes, but only up to
 * ADD_MAX_COIN. The time of the last refill is kept in GameData as an invariant-culture string.
 * Initialize loads that time, or saves the current time when none is stored. Update then runs
 * every frame, reads and sets the count through KumaStatus, and raises a static flag when it
 * credits coins. GetTimeRemaining, IsCoinUpdated and IsEnable expose this static state, and
 * SetCoinUpdated lets a caller clear the flag.
 */
using UnityEngine;
using System.Globalization;

public class CoinState : EL_Singleton<CoinState> {

	public const int ADD_MAX_COIN = 5;

	/// <summary>
	/// One refill period in milliseconds: 15 × 60 × 1000 = 900000.
	/// </summary>
	private static double coinUpSpanms = 15 * 60 * 1000;
	private static System.DateTime lastUpdatedDate;
	private static bool isUpdateEnable = true;
	private static bool isCoinUpdated = false;
	
	protected override void Initialize()
	{
		
		string dateTime = GameData.GetCoinUpDate();
		
		if(dateTime != null && dateTime != string.Empty) {
			lastUpdatedDate = System.DateTime.Parse(dateTime, CultureInfo.InvariantCulture);
		}
		else {
			lastUpdatedDate = System.DateTime.Now;
			GameData.SetCoinUpDate(lastUpdatedDate.ToString(CultureInfo.InvariantCulture));
			GameData.Save();
		}
		
		Debug.Log("lastUpdatedDate: "+lastUpdatedDate);
	
	}

	void Update() {
		
		// The timed refill only tops up to ADD_MAX_COIN. Coins above that, such as bought ones,
		// are left alone, and the clock stays at now so the next coin takes a full period.
		if(KumaStatus.GetCoin() >= ADD_MAX_COIN) {
			isUpdateEnable = false;
			lastUpdatedDate = System.DateTime.Now;
			GameData.SetCoinUpDate(lastUpdatedDate.ToString(CultureInfo.InvariantCulture));
			return;
		}
		else {
			isUpdateEnable = true;
		}
		
		
		System.DateTime now = System.DateTime.Now;
		System.TimeSpan timeSpan = now - lastUpdatedDate;
			
		// Whole periods elapsed, truncated. For example, 40 minutes is 2400000 / 900000, which
		// gives 2 coins.
		int providingCoinTotal = (int)(timeSpan.TotalMilliseconds / coinUpSpanms);
		if(providingCoinTotal > 0) {
			
			Debug.Log("timeSpan: "+timeSpan+" providingCoinTotal: "+ providingCoinTotal);
			
			int coinUpdatedTotal = KumaStatus.GetCoin() + providingCoinTotal;
			if(KumaStatus.GetCoin() < ADD_MAX_COIN) {
				if(coinUpdatedTotal > ADD_MAX_COIN) {
					KumaStatus.SetCoin(ADD_MAX_COIN);
				}
				else {
					KumaStatus.SetCoin(coinUpdatedTotal);
				}

				// The clock restarts at now, not at the end of the last whole period, so the
				// leftover 10 minutes from the 40-minute example is dropped.
				GameData.SetCoinUpDate(now.ToString(CultureInfo.InvariantCulture));
				lastUpdatedDate = now;
				GameData.Save();

				SetCoinUpdated(true);
			}
		}
	}
	
	public static string GetTimeRemaining() {
		System.TimeSpan timeSpan = System.DateTime.Now - lastUpdatedDate;
		// Seconds left in the current period. For example, 5 minutes elapsed gives (900000 -
		// 300000) / 1000 = 600, which formats as "10:00".
		int remainSec = (int)((coinUpSpanms - timeSpan.TotalMilliseconds) / 1000.0);
		// Negative once a full period has passed but Update has not yet credited it or moved the
		// clock.
		if(remainSec < 0) {
			return "--:--";
		}
		else {
			int min = remainSec/60;
			int sec = remainSec%60;
			return string.Format("{0:D2}", min) +":"+ string.Format("{0:D2}", sec);
		}
	}
	
	public static bool IsCoinUpdated() {
		return isCoinUpdated;
	}
	
	public static void SetCoinUpdated(bool flag) {
		isCoinUpdated = flag;
	}
	
	public static bool IsEnable() {
		return isUpdateEnable;
	}
}
