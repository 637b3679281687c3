// Stand-in for the host program that Unity is: builds a scene, runs its frames and carries out
// the player's commands (tap, drag, wait, key, click, screen, tree, background, foreground, quit),
// printing what a person would read on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Session
{
	bool mQuit;

	public Session(string scene, string prefsPath, int seed, TextWriter output)
	{
		Engine.Out = output;
		PlayerPrefs.FilePath = prefsPath;
		if (seed >= 0) UnityEngine.Random.seed = seed;
		switch (scene) {
		case "game": GameScene.Build(); break;
		case "fireworks": FireworksScene.Build(); break;
		default: throw new ArgumentException("unknown scene " + scene + ": use game or fireworks");
		}
	}

	public bool Ended { get { return mQuit || Engine.QuitRequested; } }

	// Unity writes PlayerPrefs on a normal quit.
	public void End() { PlayerPrefs.Save(); }

	public void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || Ended) return;
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		Engine.Print("> " + line.Trim());
		switch (words[0]) {
		case "tap": {
				Vector3? p = ScreenPoint(arg);
				if (p == null) return;
				Input.PressMouse(p.Value); Frame();
				Input.ReleaseMouse(p.Value); Frame();
				break;
			}
		case "drag": {
				string[] names = arg.Split(' ');
				Vector3? from = ScreenPoint(names[0]), to = names.Length > 1 ? ScreenPoint(names[1]) : null;
				if (from == null || to == null) return;
				Input.PressMouse(from.Value); Frame();
				for (int i = 1; i <= 4; i++) { Input.mousePosition = Vector3.Lerp(from.Value, to.Value, i / 4f); Frame(); }
				Input.ReleaseMouse(to.Value); Frame();
				break;
			}
		case "wait":
			// "wait 0.5" runs Math.Round(0.5 × 60) = 30 frames, a fixed 60 per second; Unity's
			// real frame rate is not fixed like this.
			for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0 && !Ended; i--) Frame();
			break;
		case "key": Input.PressKey(arg); Frame(); break;
		case "click": GUI.Click(arg); Frame(); break;
		case "screen": Screen(); break;
		case "tree": {
				GameObject go = GameObject.Find(arg);
				if (go == null) Engine.Print("no active object " + arg);
				else Tree(go.transform, 0);
				break;
			}
		case "background": Engine.Broadcast("OnApplicationPause", true); break;
		case "foreground": Engine.Broadcast("OnApplicationPause", false); break;
		case "quit": mQuit = true; break;
		default: Engine.Print("unknown command " + words[0]); break;
		}
	}

	void Frame() { if (!Ended) Engine.Step(); }

	// The screen point of an active object: its collider's centre, else its position.
	Vector3? ScreenPoint(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Engine.Print("no active object " + name); return null; }
		BoxCollider box = go.GetComponent<BoxCollider>();
		Vector3 world = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
		Camera camera = null;
		foreach (GameObject o in Engine.SceneObjects()) {
			Camera c = o.GetComponent<Camera>();
			if (c == null || !o.activeInHierarchy || !c.orthographic) continue;
			if ((c.cullingMask & (1 << go.layer)) != 0) { camera = c; break; }
			if (camera == null) camera = c;
		}
		return camera.WorldToScreenPoint(world);
	}

	void Screen()
	{
		foreach (GameObject go in Engine.SceneObjects()) {
			if (go.activeInHierarchy && IsMenu(go)) Engine.Print("open: " + go.name);
		}
		foreach (GameObject go in Engine.SceneObjects()) {
			string text = Label(go);
			if (go.activeInHierarchy && text != null) Engine.Print(go.name + ": " + text);
		}
		if (GUI.Labels.Count > 0) Engine.Print("gui: " + string.Join(" ", GUI.Labels));
	}

	void Tree(Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string text = Label(t.gameObject);
		Engine.Print(new string(' ', depth * 2) + t.name + (text != null ? ": " + text : string.Empty));
		foreach (Transform child in t) Tree(child, depth + 1);
	}

	static bool IsMenu(GameObject go)
	{
		foreach (Component c in go.GetComponents(typeof(Component))) {
			for (Type t = c.GetType(); t != null; t = t.BaseType) {
				if (t.Name == "EX2D_GUIController") return true;
			}
		}
		return false;
	}

	// The text of a label (exSpriteFont) on the object, or null.
	static string Label(GameObject go)
	{
		foreach (Component c in go.GetComponents(typeof(Component))) {
			if (c.GetType().Name != "exSpriteFont" || !((Behaviour)c).enabled) continue;
			FieldInfo f = c.GetType().GetField("text");
			return "\"" + f.GetValue(c) + "\"";
		}
		return null;
	}
}
