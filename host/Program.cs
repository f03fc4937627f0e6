// The start: does the engine's part for the game's scripts. Registers the scenes, loads the first one
// (Splash, or --scene NAME) and takes one command a line from standard input.
using System;

public static class Program {
	public static int Main(string[] args) {
		string scene = "Splash";
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--scene") scene = args[i + 1];
		Start.Boot(scene);
		string line;
		while (!Start.Quit && (line = Console.ReadLine()) != null) Start.Command(line);
		return 0;
	}
}
