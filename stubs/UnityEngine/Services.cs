// Stand-in for the Unity engine's services: PlayerPrefs (kept in a file), Resources (what the
// scene builder registered), SystemLanguage, and AndroidJavaClass, the device side of the game's
// Java helpers, which prints each call and answers as a device without the feature would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Where the values are kept between runs of the player.
		public static string FilePath = "PlayerPrefs.txt";
		static Dictionary<string, string> sValues;

		static Dictionary<string, string> Values
		{
			get {
				if (sValues == null) {
					sValues = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) sValues[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return sValues;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { sAssets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Missing art is a blank placeholder.
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (sAssets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
			Object blank = typeof(Texture).IsAssignableFrom(type) ? (Object)new Texture2D() : Engine.MakePrefab(new GameObject(path));
			blank.name = path;
			return blank;
		}

		public static void UnloadUnusedAssets() { }
	}

	public enum SystemLanguage { Chinese, English, Japanese, Korean }

	public class AndroidJavaClass
	{
		readonly string mClassName;

		public AndroidJavaClass(string className) { mClassName = className; }

		public void CallStatic(string methodName, params object[] args) { Called(methodName, args); }

		/// <summary>
		/// No Java runs: the call is only printed, and the answer is an empty string or the type's
		/// default, where Unity would call the static Java method.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Called(methodName, args);
			if (methodName == "getApplicationBootTime") return (T)(object)DateTime.Now.ToString();
			if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
			return default(T);
		}

		void Called(string methodName, object[] args)
		{
			Engine.Print("[device] " + mClassName + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}
}
