using UnityEngine;

public class StageList : MonoBehaviour 
{
	/// <summary>
	/// ステージのリスト.
	/// </summary>
	
	public Stage[]		Stages;
	
	/// <summary>
	/// ステージの数.
	/// </summary>
	
	int					stageNum;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	
	void Awake()
	{
		// Cached once. Before Awake, both getters return null for every index.
		stageNum = Stages.Length;
	}
	
	/// <summary>
	/// Gets the stage.
	/// </summary>
	/// <returns>The stage.</returns>
	/// <param name="index">Index.</param>
	
	public Stage GetStage(int index)
	{
		if(index<0 || index>=stageNum)
		{
			return null;
		}
			
		return Stages[index];
	}
	
	/// <summary>
	/// Loads the stage.
	/// </summary>
	/// <returns>The stage.</returns>
	/// <param name="index">Index.</param>
	
	public GameObject LoadStage(int index)
	{
		if(index<0 || index>=stageNum)
		{
			return null;
		}

		Stage	stage = Stages[index];
		string	file	= stage.ResourcePath;
		
		UnityEngine.Object load = Resources.Load(file);
		
		// Instantiate throws if the path loaded nothing.
		GameObject obj = Instantiate(load) as GameObject;

		// The local reference is dropped first so UnloadUnusedAssets can free assets that no live
		// object still uses.
		load = null;
		
		Resources.UnloadUnusedAssets();
		
		return obj;
	}
}
