using System;
using UnityEngine;

/// <summary>
/// dotnet run --project host [-- --platform IPhonePlayer] [--prefs FILE]: builds the scene "Main",
/// runs it and reads commands from standard input, one a line, until quit or the end.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		RuntimePlatform platform = RuntimePlatform.Android;
		string prefs = "playerprefs.txt";
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--platform") {
				platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
			}
			else if (args[i] == "--prefs") {
				prefs = args[i + 1];
			}
		}
		Game game = new Game(platform, prefs, true, Console.WriteLine);
		Console.Write(game.Screen());
		string line;
		while (!game.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.WriteLine("> " + line);
			Console.Write(game.Do(line));
		}
	}
}
