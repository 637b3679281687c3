using UnityEngine;

/// <summary>
/// Singleton that makes copies of prefabs.
/// </summary>
public class EL_ObjectPool<T> : EL_Singleton<T> where T : EL_ObjectPool<T>
{
	public static GameObject Generate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return (GameObject)Instantiate(prefab, position, rotation);
	}
}
