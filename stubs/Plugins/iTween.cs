// Stand-in for the iTween plug-in: MoveTo, ScaleTo, ValueTo, PunchScale, PunchPosition, Pause,
// Resume and Hash, and iTweenPath's named paths. A tween is a component on the object it moves;
// keys are case-insensitive; callbacks go by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeInOutExpo, easeOutBounce }
	public enum LoopType { none, loop, pingPong }

	static bool sPaused;

	Hashtable args;
	string method;
	float time, delay, elapsed;
	EaseType easeType;
	LoopType loopType;
	bool isLocal, ignoreTimeScale, running, reverse;
	float lastRealTime;
	Vector3 from, to;
	Vector3[] path;
	float valueFrom, valueTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// An odd argument left over at the end is dropped here. iTween's own Hash logs an error
		// and returns null instead.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punchscale"); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punchposition"); }
	public static void Pause() { sPaused = true; }
	public static void Resume() { sPaused = false; }

	static void Launch(GameObject target, Hashtable given, string method)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in given) args[((string)e.Key).ToLowerInvariant()] = e.Value;
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.method = method;
		tween.time = Float(args, "time", 1);
		tween.delay = Float(args, "delay", 0);
		// Only enum values are read for easetype and looptype here, so a name passed as a string
		// fails the cast. iTween also accepts the ease or loop name as a string.
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.lastRealTime = Time.realtimeSinceStartup;
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry e in a) {
			if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key])) return false;
		}
		return true;
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current
	{
		get {
			if (method == "scale" || method == "punchscale") return transform.localScale;
			return isLocal ? transform.localPosition : transform.position;
		}
		set {
			if (method == "scale" || method == "punchscale") transform.localScale = value;
			else if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	// As in iTween, a tween without delay starts in Start, before any Update of its frame.
	void Start()
	{
		if (delay <= 0) Begin();
	}

	// A tween of the same kind already running on the object gives way to the new one, unless
	// they are the same: then the new one is dropped.
	void Begin()
	{
		running = true;
		if (method != "value") {
			foreach (Component c in gameObject.GetComponents(typeof(iTween))) {
				iTween other = (iTween)c;
				if (other == this || !other.running || other.method != method) continue;
				iTween loser = Same(args, other.args) ? this : other;
				loser.enabled = false;
				Destroy(loser);
				if (loser == this) return;
			}
		}
		from = Current;
		to = from;
		if (method == "value") {
			valueFrom = Float(args, "from", 0);
			valueTo = Float(args, "to", 0);
		}
		else if (method == "punchscale" || method == "punchposition") {
			to = args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(Float(args, "x", 0), Float(args, "y", 0), Float(args, "z", 0));
		}
		else if (args.Contains("path")) {
			path = (Vector3[])args["path"];
		}
		else {
			if (args.Contains(method == "scale" ? "scale" : "position")) to = (Vector3)args[method == "scale" ? "scale" : "position"];
			to = new Vector3(Float(args, "x", to.x), Float(args, "y", to.y), Float(args, "z", to.z));
		}
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		if (sPaused) return;
		if (!running) {
			delay -= dt;
			if (delay > 0) return;
			Begin();
			if (!enabled) return;
		}
		elapsed += dt;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		Apply(reverse ? 1 - t : t);
		if (t < 1) return;
		if (loopType == LoopType.none) Destroy(this);
		else {
			elapsed = 0;
			if (loopType == LoopType.pingPong) reverse = !reverse;
		}
		Callback("oncomplete", args["oncompleteparams"]);
	}

	void Apply(float t)
	{
		float e = Ease(easeType, t);
		switch (method) {
		case "value":
			Callback("onupdate", valueFrom + (valueTo - valueFrom) * e);
			break;
		case "punchscale":
		case "punchposition":
			Current = from + to * (Mathf.Sin(t * Mathf.Deg2Rad * 720) * (1 - t));
			break;
		default:
			Current = path != null ? AlongPath(e) : from + (to - from) * e;
			break;
		}
	}

	// Piecewise straight between the path's nodes, at even speed.
	Vector3 AlongPath(float t)
	{
		// iTween itself curves through the nodes on a Catmull-Rom spline. This stub joins them
		// with straight segments and measures the length along those segments.
		float total = 0;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float d = t * total;
		for (int i = 1; i < path.Length; i++) {
			float step = Vector3.Distance(path[i - 1], path[i]);
			if (d <= step && step > 0) return Vector3.Lerp(path[i - 1], path[i], d / step);
			d -= step;
		}
		return path[path.Length - 1];
	}

	void Callback(string key, object value)
	{
		if (!args.Contains(key)) return;
		GameObject target = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (target != null) target.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type) {
		case EaseType.easeOutExpo:
			return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		case EaseType.easeInOutExpo:
			if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
			return t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
		case EaseType.easeOutBounce:
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		default:
			return t;
		}
	}
}

// A named path of nodes, found by GetPath while its object is in the scene.
public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();
	static readonly Dictionary<string, iTweenPath> sPaths = new Dictionary<string, iTweenPath>();

	void Awake()
	{
		sPaths[pathName.ToLowerInvariant()] = this;
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		if (sPaths.TryGetValue(requestedName.ToLowerInvariant(), out p) && p != null) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
