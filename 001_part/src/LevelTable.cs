using UnityEngine;

/// <summary>
/// 各レベルに必要な経験値を持つ.
/// </summary>
/// 

public class LevelTable : MonoBehaviour
{
	private const int MAX_LV = 99;
	
	public int[] NextLevelExp = new int[MAX_LV];
	
	// 次のレベルまでに計算する
	public int GetNextExp(int currentLv)
	{
		if(currentLv < 1 || currentLv >= MAX_LV)
		{
			return 0;
		}
		
		int ret = 0;
		// Sums the first currentLv entries. With 10, 20, 30, level 2 gives 30. Levels outside 1 to
		// 98 give 0.
		for(int i = 0 ; i < currentLv; i++)
		{
			ret += NextLevelExp[i];
		}
		
		return ret;
	}
	
	// 経験値高を与えると、そこからレベルを逆算する
	public int	GetLvFromCurrentExp(int currentExp)
	{
		int lvup = MAX_LV;
		
		// Returns the first level whose cumulative total exceeds the exp, or MAX_LV if none does.
		for(int i = 0; i < MAX_LV ; i++)
		{
			if(currentExp < GetNextExp(i))
			{
				lvup = i;
				break;
			}
		}
		
		return lvup;
	}
	
	// Use this for initialization
	public void Start () 
	{
	}
}
