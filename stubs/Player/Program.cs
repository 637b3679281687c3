// Stand-in for the host program: `Player game|fireworks [--seed N]` builds that scene and reads
// the player's commands from standard input until quit, the end of input or Application.Quit.
using System;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length == 0) {
			Console.Error.WriteLine("usage: Player game|fireworks [--seed N]");
			return 2;
		}
		int seed = -1;
		int at = Array.IndexOf(args, "--seed");
		if (at >= 0 && at + 1 < args.Length) seed = int.Parse(args[at + 1]);
		Session session = new Session(args[0], "PlayerPrefs.txt", seed, Console.Out);
		string line;
		while (!session.Ended && (line = Console.ReadLine()) != null) session.Run(line);
		session.End();
		return 0;
	}
}
