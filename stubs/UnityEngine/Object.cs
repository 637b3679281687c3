// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with Unity 4's activation, messages, Instantiate and Destroy rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int sNextID;
		[NonSerialized] internal int instanceID = ++sNextID;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string mName = string.Empty;

		public virtual string name { get { return mName; } set { mName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return instanceID; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		/// <summary>
		/// Only components of active GameObjects are searched, so asking for typeof(GameObject)
		/// gives null here, while Unity's FindObjectOfType can also return a GameObject.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }

		// A copy of a plain asset such as a Material.
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.instanceID = ++sNextID; return o; }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true;
		[NonSerialized] internal bool isPrefabRoot;
		[NonSerialized] Transform mTransform;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) Attach(new Transform());
			Engine.Register(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Transform) mTransform = (Transform)c;
			if (c is MonoBehaviour) Engine.Register((MonoBehaviour)c);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }

		// A prefab and everything under it is an asset: it gets no messages and is never found.
		public bool isAsset { get { Transform t = mTransform; while (t.parent != null) t = t.parent; return t.gameObject.isPrefabRoot; } }

		public bool activeInHierarchy
		{
			get {
				for (Transform t = mTransform; t != null; t = t.parent) {
					if (!t.gameObject.activeSelf) return false;
				}
				return !isAsset;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.AwakePending();
		}

		public void SetActiveRecursively(bool value)
		{
			SetRecursively(transform, value);
			Engine.AwakePending();
		}

		static void SetRecursively(Transform t, bool value)
		{
			t.gameObject.activeSelf = value;
			foreach (Transform child in t) SetRecursively(child, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Awake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}

		// Unity 4 searches active objects only, this one first.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in mTransform) {
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		void Send(string methodName, object value, bool useValue, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour && !c.destroyed) received |= Messages.Send(c, methodName, value, useValue);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Unity 4 finds active objects by name, or by a path of names from a root.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.activeInHierarchy && go.name == path[path.Length - 1] && Matches(go.transform, path)) return go;
			}
			return null;
		}

		static bool Matches(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--) {
				if (t == null || t.name != path[i]) return false;
				t = t.parent;
			}
			return true;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } internal set { mGameObject = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so switching it calls no OnEnable or OnDisable, unlike Unity's
		/// enabled property, which does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		internal bool isActiveAndEnabled { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	// Finds a message on a behaviour by name, walking from its type to its bases, private methods
	// included; the first type that declares the name decides.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (sCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
				}
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			sCache[key] = found;
			return found;
		}

		// The one-parameter form with the argument, else the parameterless one.
		internal static bool Send(Component target, string name, object value, bool useValue)
		{
			MethodInfo zero = null;
			foreach (MethodInfo m in Find(target.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && useValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
					Call(m, target, new object[] { value });
					return true;
				}
				if (ps.Length == 0) zero = m;
			}
			if (zero == null) return false;
			Call(zero, target, null);
			return true;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try {
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}
	}

	// Instantiate: clones a hierarchy, copies serialized fields and points references that lead
	// inside the copied hierarchy at the copies.
	static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			// An object outside a hierarchy is copied by CloneAsset with its name unchanged, while
			// Unity's Instantiate adds (Clone) to the copy's name.
			if (src == null) return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CloneObject(src, map, pairs);
			foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map);
			root.name = src.name + "(Clone)";
			if (position.HasValue) root.transform.localPosition = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			Engine.AwakePending();
			return original is Component ? map[original] : root;
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.activeSelf = src.activeSelf;
			dst.layer = src.layer;
			map[src] = dst;
			foreach (Component c in src.components) {
				if (c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				pairs.Add(new Component[] { c, copy });
				dst.Attach(copy);
			}
			foreach (Transform child in src.transform) {
				GameObject childCopy = CloneObject(child.gameObject, map, pairs);
				childCopy.transform.SetParentLocal(dst.transform);
			}
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Fields of the game's own types are copied only when public, so a private
					// field marked SerializeField keeps its constructor value in the clone, unlike
					// Unity, which copies it.
					if (!engineType && !f.IsPublic) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Type type = v.GetType();
			if (type.IsArray) {
				Array a = (Array)v;
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false)) {
				object copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
