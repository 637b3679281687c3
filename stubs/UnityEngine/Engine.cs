// Stand-in for the Unity engine's player loop and its static services (Time, Input, Screen,
// Application, Debug). Engine is the host's side: scene builders and the player call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int startedFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Engine
	{
		class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		static List<GameObject> sObjects = new List<GameObject>();
		static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> sPendingAwake = new List<MonoBehaviour>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static List<Invocation> sInvokes = new List<Invocation>();
		static List<Object> sDestroyQueue = new List<Object>();
		internal static List<Rigidbody> sBodies = new List<Rigidbody>();
		internal static List<Animation> sAnimations = new List<Animation>();
		internal static List<ParticleAnimator> sAnimators = new List<ParticleAnimator>();

		// Where the player's output goes: logs, sounds, URLs and device calls.
		public static TextWriter Out = Console.Out;
		public static bool QuitRequested;
		internal static int FrameCount;

		public static void Print(string line) { Out.WriteLine(line); }

		public static GameObject MakePrefab(GameObject go) { go.isPrefabRoot = true; return go; }

		internal static void Register(GameObject go) { sObjects.Add(go); }
		internal static void Register(MonoBehaviour mb) { sBehaviours.Add(mb); sPendingAwake.Add(mb); }

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in sObjects.ToArray()) {
				if (!go.destroyed && !go.isAsset) yield return go;
			}
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			sPendingAwake.Remove(mb);
			Call(mb, "Awake");
		}

		// Awake runs once an object is first active, in the order the objects were made.
		internal static void AwakePending()
		{
			foreach (MonoBehaviour mb in sPendingAwake.ToArray()) {
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Awake(mb);
			}
		}

		static object Call(MonoBehaviour mb, string message)
		{
			foreach (MethodInfo m in Messages.Find(mb.GetType(), message)) {
				if (m.GetParameters().Length == 0) return Messages.Call(m, mb, null);
			}
			return null;
		}

		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !sDestroyQueue.Contains(obj)) sDestroyQueue.Add(obj);
		}

		// Runs one frame of 1/60 s scaled by Time.timeScale.
		public static void Step()
		{
			FrameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.unscaledTime += 1 / 60f;

			bool started;
			do {
				started = false;
				foreach (MonoBehaviour mb in sBehaviours.ToArray()) {
					if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					started = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine);
				}
			} while (started);

			foreach (Rigidbody body in sBodies.ToArray()) body.Integrate(Time.deltaTime);
			Each("Update");
			RunInvokes();
			RunCoroutines();
			foreach (Animation a in sAnimations.ToArray()) a.Advance(Time.deltaTime);
			foreach (ParticleAnimator a in sAnimators.ToArray()) a.Advance(Time.deltaTime);
			Each("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once per frame here. Unity calls it several times per frame, once for
			// each GUI event such as layout and repaint.
			Each("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			FlushDestroyed();
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray()) {
				if (mb.started && mb.isActiveAndEnabled) Call(mb, message);
			}
		}

		// Sends a message with one argument to every active behaviour, as the host does for
		// OnApplicationPause.
		public static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray()) {
				if (mb.isActiveAndEnabled) Messages.Send(mb, message, value, true);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			sInvokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in sInvokes.ToArray()) {
				if (inv.owner.destroyed) { sInvokes.Remove(inv); continue; }
				if (inv.at > Time.time) continue;
				if (inv.rate < 0) sInvokes.Remove(inv);
				else inv.at = Math.Max(inv.at + inv.rate, Time.time);
				Messages.Send(inv.owner, inv.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = mb, routine = routine, startedFrame = FrameCount };
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in sCoroutines.ToArray()) {
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
					sCoroutines.Remove(co);
					continue;
				}
				if (co.startedFrame == FrameCount || co.resumeAt > Time.time) continue;
				Advance(co);
			}
		}

		// Runs to the next yield: null waits a frame, WaitForSeconds its time.
		static void Advance(Coroutine co)
		{
			if (!co.routine.MoveNext()) { sCoroutines.Remove(co); return; }
			// Only WaitForSeconds is waited on. Any other yielded value, a nested coroutine
			// included, resumes the next frame, whereas Unity waits for a yielded Coroutine to
			// finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0;
		}

		// Destroy takes effect at the end of the frame; a GameObject takes its children with it.
		static void FlushDestroyed()
		{
			while (sDestroyQueue.Count > 0) {
				Object[] queue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				// Unlike Unity, no OnDisable or OnDestroy message is sent.
				foreach (Object o in queue) {
					if (o is GameObject) {
						GameObject go = (GameObject)o;
						if (go.transform != null) go.transform.SetParentLocal(null);
						MarkDestroyed(go);
					}
					else if (o is Component) {
						Component c = (Component)o;
						c.destroyed = true;
						c.gameObject.components.Remove(c);
					}
					else o.destroyed = true;
				}
			}
			sObjects.RemoveAll(go => go.destroyed);
			sBehaviours.RemoveAll(mb => mb.destroyed);
			sPendingAwake.RemoveAll(mb => mb.destroyed);
			sBodies.RemoveAll(b => b.destroyed);
			sAnimations.RemoveAll(a => a.destroyed);
			sAnimators.RemoveAll(a => a.destroyed);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}
	}

	public static class Time
	{
		public static float deltaTime = 1 / 60f;
		public static float time;
		internal static float unscaledTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Advances 1/60 s per Step rather than following the wall clock as Unity does.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static bool lockCursor;
	}

	public static class Application
	{
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("[log] " + message); }
		public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
		public static void LogError(object message) { Engine.Print("[error] " + message); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The player sets the mouse and keys before each frame; there is no touch screen.
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool sMouseDown, sMouseUp;
		static readonly HashSet<string> sKeysDown = new HashSet<string>();

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		/// <summary>
		/// Only the left button (0) is ever reported down or up. Unity tracks the other buttons
		/// too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && sMouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sMouseUp; }
		/// <summary>
		/// Any name is accepted and reads false unless it was pressed. Unity throws an
		/// ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKeyDown(string name) { return sKeysDown.Contains(name.ToLowerInvariant()); }
		/// <summary>
		/// Always 0 here, while Unity reads the axis from the input devices.
		/// </summary>
		public static float GetAxis(string axisName) { return 0; }

		public static void PressMouse(Vector3 position) { mousePosition = position; sMouseDown = true; }
		public static void ReleaseMouse(Vector3 position) { mousePosition = position; sMouseUp = true; }
		public static void PressKey(string name) { sKeysDown.Add(name.ToLowerInvariant()); }

		internal static void EndFrame() { sMouseDown = false; sMouseUp = false; sKeysDown.Clear(); }
	}
}
