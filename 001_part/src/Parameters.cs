using UnityEngine;

/// <summary>
/// ゲーム内の各データの参照を一か所に保持するクラス.
/// </summary>
/// 

public class Parameters : EL_Singleton<Parameters> 
{
	public FireList				fires;			// 花火の情報
	public SpecialAudienceList	audiences;		// 特別客の情報
	public StageList			stages;			// ステージの情報
	public PuzzleSystem			system;			// ゲーム設定の情報
	public HonorList			honors;			// 称号の情報

	/// <summary>
	/// privateの静的変数
	/// </summary>
	
	private static FireList				sFireworks;
	private static SpecialAudienceList	sAudiences;
	private static StageList			sStages;
	private static PuzzleSystem			sSystem;
	private static HonorList			sHonors;
	
	/// <summary>
	/// Gets or sets the audiences.
	/// </summary>
	/// <value>The audiences.</value>

	public static SpecialAudienceList Audiences 
	{ 
		get 
		{
			return sAudiences;
		}
		set
		{
			// The setters replace only the statics. The instance fields keep their inspector
			// values, and a later Initialize overwrites any change made here.
			sAudiences = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the fireworks.
	/// </summary>
	/// <value>The fireworks.</value>

	public static FireList Fireworks 
	{ 
		get 
		{
			return sFireworks;
		}
		set
		{
			sFireworks = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the stages.
	/// </summary>
	/// <value>The stages.</value>

	public static StageList Stages 
	{ 
		get 
		{
			return sStages;
		}
		set
		{
			sStages = value;
		}
	}

	/// <summary>
	/// ステージのパラメーター
	/// </summary>
	/// <value>The puzzle system parameter.</value>
	
	public static PuzzleSystem PuzzleSysParameter 
	{ 
		get 
		{
			return sSystem;
		}
		
		set
		{
			sSystem = value;
		}
	}

	/// <summary>
	/// 称号のデータ
	/// </summary>
	/// <value>The honors.</value>
	
	public static HonorList Honors 
	{ 
		get 
		{
			return sHonors;
		}
		
		set
		{
			sHonors = value;
		}
	}
	
	/// <summary>
	/// パラメータの初期化
	/// </summary>

	protected override void Initialize()
	{
		// Copies the inspector references into the statics that the static properties read. Until
		// this runs, those properties return null.
		sFireworks = fires;
		sAudiences = audiences;
		sStages = stages;
		sSystem = system;
		sHonors = honors;
	}
	
}
