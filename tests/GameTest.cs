using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, as the start does, with its own saved-values file, and reads what it prints.</summary>
public abstract class GameTest : IDisposable {
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");
	readonly TextWriter stdout = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
		Console.SetOut(output);
		PlayerLoop.Reset();
		PlatformSettings.initialized = false;
	}

	/// <summary>Starts the program at a scene, as `--scene NAME` does.</summary>
	protected void Boot(string scene) { Start.Boot(scene); }

	/// <summary>Sends one command line and returns what it printed.</summary>
	protected string Cmd(string line) {
		int from = output.GetStringBuilder().Length;
		Start.Command(line);
		return output.ToString().Substring(from);
	}

	/// <summary>Ends this start and begins a new one on the same saved values, as quitting and starting the program again does.</summary>
	protected void Restart(string scene) { PlatformSettings.initialized = false; Boot(scene); }

	protected static void Set(string key, int value) { PlayerPrefs.SetInt(key, value); }
	protected static int Get(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }

	public void Dispose() {
		Console.SetOut(stdout);
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
