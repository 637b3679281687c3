using UnityEngine;

/// <summary>
/// 称号のリスト.
/// </summary>

public class HonorList : MonoBehaviour 
{
	public Honor[]	honors;	// 称号のデータ

	/// <summary>
	/// Start this instance.
	/// </summary>

	void Start () 
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>

	void Update () 
	{
	}

	/// <summary>
	/// Gets the honor.
	/// </summary>
	/// <returns>The honor.</returns>
	/// <param name="index">Index.</param>

	public Honor GetHonor(int index)
	{
		// Bounds use the live array length. An out-of-range index gives null instead of throwing.
		if(index < 0 || index >= honors.Length)
		{
			return null;
		}

		return honors[index];
	}
}
