using UnityEngine;

public class FireList : MonoBehaviour 
{
	/// <summary>
	/// 花火データリスト.
	/// </summary>
		
	public Fire[]		fires;
	
	/// <summary>
	/// 花火データの数.
	/// </summary>
	
	int		firesListSize;
	
	/// <summary>
	/// Awake this instance.
	/// 初期化.
	/// </summary>
	
	void Awake()
	{
		// The size is cached once here. Before Awake it is 0, so GetFire returns null for every
		// index.
		firesListSize = fires.Length;
	}
	
	/// <summary>
	/// Gets the fire.
	/// データを取得.
	/// </summary>
	/// <returns>The fire.</returns>
	/// <param name="index">Index.</param>
	
	public Fire GetFire(int index)
	{
		if(index<0 || index>=firesListSize)
		{
			return null;
		}
			
		return fires[index];
	}
}
