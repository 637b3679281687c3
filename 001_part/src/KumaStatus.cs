/*
 * Holds the player's points, coins and honor in static fields. InitStatus loads them from
 * GameData, and every setter or adder writes all three back through Save. Coins are clamped to
 * 0..MAX_COIN and points are capped above at MAX_POINT. CheckHonorRankUp derives a rank from the
 * total of unlocked special fireworks and satisfied audiences.
 */
using UnityEngine;

public class KumaStatus : EL_Singleton<KumaStatus> {
	
	public const int MAX_LV = 99;
	public const int MAX_COIN = 999;
	public const int MAX_POINT = 999999;
	
	private static int lv;
	private static int exp;
	private static int point;
	private static int coin;
	private static int honor;
	private static bool isLevelUp = false;
	
	public static void InitStatus() {
		EL_Singleton<KumaStatus>.GetInstance().Initialize();
	}
	
	protected override void Initialize() {
		point = GameData.GetPlayerPoint();
		coin = GameData.GetPlayerCoin();
		honor = GameData.GetPlayerHonor();
	}
	
	public static void Save() {
		GameData.SetPlayerPoint(point);
		GameData.SetPlayerCoin(coin);
		GameData.SetPlayerHonor(honor);
		GameData.Save();
	}
	
	public static int GetPoint() {
		return point;
	}
	
	public static void AddPoint(int num) {
		point += num;
		point = Mathf.Min(point, MAX_POINT);
		Save();
	}
	
	public static int GetCoin() {
		return coin;
	}
	
	public static void AddCoin(int num) {
		coin += num;
		coin = Mathf.Max(coin, 0);
		coin = Mathf.Min(coin, MAX_COIN);
		Save();
	}
	
	public static void SetCoin(int num) {
		coin = num;
		coin = Mathf.Max(coin, 0);
		coin = Mathf.Min(coin, MAX_COIN);
		Save();
	}
	
	public static int GetHonor() {
		return honor;
	}
	
	public static void SetHonor(int num) {
		honor = num;
		Save();
	}
    
    /// <summary>
    /// Walks the honors in order and returns the last index before the first unmet UnlockCondition.
    /// For example, with conditions 0, 5, 10 and a count of 7: i = 0 and i = 1 are met, then 10
    /// &gt; 7 stops the walk at rank 1. If every condition is met, the rank is the last index; an
    /// empty list gives 0.
    /// </summary>
    public static int CheckHonorRankUp()
    {
        
		int unlockFireWorkCount = FireworksStatus.GetUnlockedCount() + SpecialAudienceStatus.GetUnlockedCount();
		
		int rank = 0;
		for(int i=0,n=Parameters.Honors.honors.Length;i<n;++i) {
			if(Parameters.Honors.GetHonor(i).UnlockCondition > unlockFireWorkCount) {
				rank = i - 1;
				if(rank < 0) {
					rank = 0;
				}
				break;
			}
			else {
				rank = i;
			}
		}

        return rank;
    }
}
