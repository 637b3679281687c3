using UnityEngine;

/// <summary>
/// ゲームで取得するスコアに関する記述.
/// </summary>
	
public class GameScores : MonoBehaviour 
{
	private	int	Score;
	private	int	MaxTapCombo;
	private	int	MaxChain;
	private	int	MaxSameTypeChain;
	private	int	PleasureCount;
	private	int	UnlockedAudienceID;
	private	int	CurrentAudienceID;
	
	/// <summary>
	/// One entry per block type, indices 0 to 5. Any other index throws IndexOutOfRangeException in
	/// the erase-count methods.
	/// </summary>
	private	int[]	EraseCounts		= new int[6];

	// Use this for initialization
	void Start () 
	{
		// Clears the counters so a new component starts at zero with no audience.
		Reset ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// ゲームのリセット
	/// </summary>

	public	void Reset()
	{
		Score				= 0 ;
		MaxTapCombo			= 0 ;
		MaxChain			= 0 ;
		MaxSameTypeChain	= 0 ;

		for(int i = 0 ; i < EraseCounts.Length ; ++i)
		{
			EraseCounts[i] = 0;
		}
		// -1 means no audience for this game.
		UnlockedAudienceID	= -1;
		CurrentAudienceID	= -1;
	}
	
	/// <summary>
	/// ゲームセーブ処理
	/// </summary>

	public	void Save()
	{
	}
	
	/// <summary>
	/// Gets the score.
	/// </summary>
	/// <returns>The score.</returns>

	public	int	GetScore()
	{
		return Score;
	}
	
	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="s">The score.</param>

	public	void SetScore(int s)
	{
		Score = s;
	}
	
	/// <summary>
	/// Adds the score.
	/// </summary>
	/// <param name="s">The score.</param>

	public	void AddScore(int s)
	{
		// There is no clamp, so a very large total can overflow int and wrap to a negative value.
		Score += s ;
	}
	
	/// <summary>
	/// Gets the max tap combo.
	/// </summary>
	/// <returns>The max tap combo.</returns>

	public	int	GetMaxTapCombo()
	{
		return MaxTapCombo;
	}
	
	/// <summary>
	/// Sets the max tap combo.
	/// </summary>
	/// <param name="tap">タップのコンボ数.</param>

	public	void	SetMaxTapCombo(int tap)
	{
		// Keeps the larger value, so this can only raise the maximum. SetMaxChain and
		// SetMaxSameTypeChain work the same way, and only Reset lowers them.
		MaxTapCombo = Mathf.Max( tap , MaxTapCombo );
	}
	
	/// <summary>
	/// Gets the max chain.
	/// </summary>
	/// <returns>The max chain.</returns>

	public	int GetMaxChain()
	{
		return MaxChain;
	}
	
	/// <summary>
	/// Sets the max chain.
	/// </summary>
	/// <param name="chain">スコアのコンボ数.</param>

	public	void	SetMaxChain(int chain)
	{
		MaxChain = Mathf.Max( chain , MaxChain );
	}
	
	/// <summary>
	/// Gets the erase count.
	/// </summary>
	/// <returns>消した数.</returns>
	/// <param name="index">ブロックのタイプ.</param>

	public	int	GetEraseCount(int index)
	{
		return EraseCounts[index];
	}
	
	/// <summary>
	/// Sets the erase count.
	/// </summary>
	/// <param name="index">ブロックのタイプ.</param>
	/// <param name="val">消した数.</param>

	public void SetEraseCount(int index , int val)
	{
		EraseCounts[index] = val;
	}
	
	/// <summary>
	/// Adds the erase count.
	/// </summary>
	/// <param name="index">ブロックのタイプ.</param>
	/// <param name="val">消した数.</param>

	public void AddEraseCount(int index , int val)
	{
		EraseCounts[index] += val;
	}
	
	/// <summary>
	/// Gets the max type of the same chain.
	/// 同じブロックの最大コンボ.
	/// </summary>
	/// <returns>The max same type chain.</returns>

	public	int	GetMaxSameTypeChain()
	{
		return MaxSameTypeChain;
	}
	
	/// <summary>
	/// Sets the max type of the same chain.
	/// </summary>
	/// <param name="val">Value.</param>

	public	void	SetMaxSameTypeChain(int val)
	{
		MaxSameTypeChain = Mathf.Max( val , MaxSameTypeChain );
	}
	
	/// <summary>
	/// Gets the pleasure count.
	/// </summary>
	/// <returns>The pleasure count.</returns>

	public	int	GetPleasureCount()
	{
		return PleasureCount;
	}
	
	/// <summary>
	/// Sets the pleasure count.
	/// </summary>
	/// <param name="val">Value.</param>

	public	void	SetPleasureCount(int val)
	{
		PleasureCount = val;
	}
	
	/// <summary>
	/// Gets the unlock audience I.
	/// </summary>
	/// <returns>The unlock audience I.</returns>

	public	int	GetUnlockAudienceID()
	{
		return UnlockedAudienceID;
	}
	
	/// <summary>
	/// Sets the unlock audience I.
	/// </summary>
	/// <param name="id">Identifier.</param>
	
	public	void	SetUnlockAudienceID(int id)
	{
		UnlockedAudienceID = id;
	}
	
	/// <summary>
	/// Gets the current audience I.
	/// </summary>
	/// <returns>The current audience I.</returns>
	
	public	int	GetCurrentAudienceID()
	{
		return CurrentAudienceID;
	}
	
	/// <summary>
	/// Sets the current audience I.
	/// </summary>
	/// <param name="id">Identifier.</param>
	
	public	void	SetCurrentAudienceID(int id)
	{
		CurrentAudienceID = id;
	}

	/// <summary>
	/// ステージクライアントまで送るスコアを得る
	/// </summary>
	/// <returns>The result score.</returns>

	public int GetStagePoint()
	{	
		// The score is divided by 100 and rounded up: 250 gives 3, 200 gives 2, 0 gives 0. The
		// float division loses exactness above about 16.7 million.
		return Mathf.CeilToInt(Score / 100f);
	}
	
	public void dumpScore()
	{
		Debug.Log("SCORE=" + Score + "  TAPCOMBO= "+MaxTapCombo +"  MAXCHAIN="+MaxChain + "  SAMECHAIN="+MaxSameTypeChain);
		// Prints only types 1 to 3, so entries 0, 4 and 5 do not appear.
		Debug.Log("TYPE1=" + EraseCounts[1] + "  TYPE2= "+EraseCounts[2] +"  TYPE3="+EraseCounts[3]);
	}
}
