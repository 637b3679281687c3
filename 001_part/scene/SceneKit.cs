using UnityEngine;

/// <summary>
/// Small helpers for the scene builders: objects are parented before their components are added,
/// so nothing wakes up before the whole scene is wired.
/// </summary>
public static class SceneKit
{
	public static GameObject Obj(string name, GameObject parent)
	{
		return Obj(name, parent, 0, 0);
	}

	public static GameObject Obj(string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.layer = parent.layer;
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// An asset: it gets no messages until it is instantiated.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		return Engine.MakePrefab(new GameObject(name));
	}

	public static GameObject Resource(string path, GameObject prefab)
	{
		Resources.Register(path, prefab);
		return prefab;
	}

	public static exSpriteFont Label(string name, GameObject parent, float x, float y)
	{
		return Obj(name, parent, x, y).AddComponent<exSpriteFont>();
	}

	public static exSprite Sprite(string name, GameObject parent, float x, float y, float width, float height)
	{
		exSprite sprite = Obj(name, parent, x, y).AddComponent<exSprite>();
		sprite.width = width;
		sprite.height = height;
		return sprite;
	}

	/// <summary>
	/// A button that sends method(button) to the receiver when the GUI raycast hits it.
	/// </summary>
	public static EX2D_Button Button(string name, GameObject parent, float x, float y, GameObject receiver, string method)
	{
		GameObject go = Obj(name, parent, x, y);
		Collider(go, 80, 60);
		EX2D_Button button = go.AddComponent<EX2D_Button>();
		button.Name = name;
		button.CallBackClass = receiver;
		button.MethodToInvoke = method;
		return button;
	}

	public static BoxCollider Collider(GameObject go, float width, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1);
		return box;
	}

	public static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names) {
			animation.AddClip(new AnimationClip { length = length }, name);
		}
		return animation;
	}

	public static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}
}
