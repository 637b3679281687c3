using UnityEngine;

/// <summary>
/// ゲームのルールためのパラメータ
/// </summary>

public class PuzzleSystem : MonoBehaviour 
{	
	/// <summary>
	/// Inspector-tuned values read by other code. Nothing here checks their ranges.
	/// </summary>
	public	float		PlayTimePerGame;
	
	// 1 stage
	public	int			NormalConnectedBlockErase;
	public	int			NormalConnectedBlockGreat;
	public	int			NormalConnectedBlockFever;
	
	// exred
	public	int			YakuConnectedErase;
	public	int			YakuConnectedChange;
	public	int			YakuCreateAtFever;
	
	// Use this for initialization
	void Start ()
	{
	}

	void Update ()
	{
	}
};
