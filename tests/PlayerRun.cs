using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Runs the stand-in player in a load context of its own, so each run starts with fresh statics as
/// a new start of the program would. PlayerPrefs live in Folder, which a later run can share.
/// </summary>
sealed class PlayerRun : IDisposable
{
	sealed class Context : AssemblyLoadContext
	{
		readonly string mDir;
		public Context(string dir) : base(true) { mDir = dir; }
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(mDir, name.Name + ".dll");
			return name.Name != "Microsoft.CSharp" && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly Context mContext;
	readonly dynamic mSession;
	readonly StringWriter mOutput = new StringWriter();
	public readonly string Folder;

	public PlayerRun(string scene, string folder = null, int seed = 1)
	{
		Folder = folder ?? SaveFolder();
		string dir = Path.GetDirectoryName(typeof(PlayerRun).Assembly.Location);
		mContext = new Context(dir);
		Type session = mContext.LoadFromAssemblyPath(Path.Combine(dir, "Player.dll")).GetType("Session");
		mSession = Activator.CreateInstance(session, scene, Path.Combine(Folder, "PlayerPrefs.txt"), seed, mOutput);
	}

	public bool Ended { get { return mSession.Ended; } }

	/// <summary>
	/// The game for a returning player: a save whose tutorial is done and whose opening was seen,
	/// plus the given lines ("Key\tValue"), already on the main menu.
	/// </summary>
	public static PlayerRun Returning(params string[] prefs)
	{
		PlayerRun game = new PlayerRun("game", SaveFolder(prefs.Prepend("OpeningPlayed\t1").Prepend("TutorialMode\t0").ToArray()));
		game.ToMenu();
		return game;
	}

	/// <summary>
	/// A new folder whose save holds the given lines ("Key\tValue").
	/// </summary>
	public static string SaveFolder(params string[] prefs)
	{
		string folder = Directory.CreateTempSubdirectory("player").FullName;
		File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), prefs);
		return folder;
	}

	public static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	/// <summary>
	/// From a start whose opening was seen to the main menu.
	/// </summary>
	public string ToMenu()
	{
		return Run("wait 0.5", "tap SkipButton", "wait 2.5", "tap ButtonStatus", "wait 1");
	}

	/// <summary>
	/// A saved value, as the file holds it now.
	/// </summary>
	public string Pref(string key)
	{
		foreach (string line in File.ReadAllLines(Path.Combine(Folder, "PlayerPrefs.txt"))) {
			if (line.StartsWith(key + "\t")) return line.Substring(key.Length + 1);
		}
		return null;
	}

	/// <summary>
	/// Runs the commands and returns what the player printed meanwhile.
	/// </summary>
	public string Run(params string[] commands)
	{
		int start = mOutput.GetStringBuilder().Length;
		foreach (string command in commands) mSession.Run(command);
		return mOutput.ToString().Substring(start);
	}

	/// <summary>
	/// The scene's active object of that name, to call what only a test calls.
	/// </summary>
	public dynamic Find(string name)
	{
		foreach (Assembly a in mContext.Assemblies) {
			if (a.GetName().Name == "UnityEngine") return a.GetType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { name });
		}
		return null;
	}

	public void Dispose()
	{
		mSession.End();
		mContext.Unload();
	}
}
