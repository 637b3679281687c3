using UnityEngine;

/// <summary>
/// Base for a component kept once in the scene. GetInstance finds the scene's instance, or makes
/// one on a new GameObject; Awake records the instance and calls Initialize.
/// </summary>
public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T sInstance;

	public static T GetInstance()
	{
		if (sInstance == null) {
			sInstance = (T)FindObjectOfType(typeof(T));
			if (sInstance == null) {
				sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return sInstance;
	}

	protected virtual void Awake()
	{
		sInstance = (T)this;
		Initialize();
	}

	protected virtual void Initialize()
	{
	}
}
