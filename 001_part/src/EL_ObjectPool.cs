using UnityEngine;

/// <summary>
/// Singleton that makes copies of prefabs and keeps them under its own object.
/// </summary>
public class EL_ObjectPool<T> : EL_Singleton<T> where T : EL_ObjectPool<T>
{
	public static GameObject Generate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject obj = (GameObject)Instantiate(prefab, position, rotation);
		obj.transform.parent = GetInstance().transform;
		return obj;
	}
}
