using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, as the start does, with its own saved-values file, and reads what it prints.</summary>
public abstract class GameTest : IDisposable {
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");
	readonly TextWriter stdout = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter stderr = Console.Error;
	readonly StringWriter errors = new StringWriter();

	protected GameTest() {
		Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
		Console.SetOut(output);
		Console.SetError(errors);
		PlayerLoop.Reset();
		FreshStatics();
	}

	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	/// <summary>Gives the game's and the stand-ins' static fields their first values, as a new process has them.</summary>
	static void FreshStatics() {
		if (firstValues.Count == 0)
			foreach (Assembly a in new[] { typeof(Main).Assembly, typeof(GoogleIABManager).Assembly })
				foreach (Type t in a.GetTypes()) {
					if (t.ContainsGenericParameters) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = Copy(f.GetValue(null));
				}
		foreach (KeyValuePair<FieldInfo, object> kv in firstValues) kv.Key.SetValue(null, Copy(kv.Value));
	}

	static object Copy(object v) {
		if (v is Array) return ((Array)v).Clone();
		if (v is IList || v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
		return v;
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
	protected void Restart(string scene) { FreshStatics(); Boot(scene); }

	protected static void Set(string key, int value) { PlayerPrefs.SetInt(key, value); }
	protected static int Get(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }

	public void Dispose() {
		Console.SetOut(stdout);
		Console.SetError(stderr);
		if (File.Exists(prefs)) File.Delete(prefs);
		Assert.True(errors.ToString() == "", "a script threw: " + errors);
	}
}
