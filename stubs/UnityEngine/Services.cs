// Stand-in for the Unity engine's services: Time, Input, Screen, Application, PlayerPrefs, Resources, Debug, WWW and device info.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float time, timeScale = 1, realtimeSinceStartup, timeSinceLevelLoad, fixedDeltaTime = 0.02f, unscaledDeltaTime;
		public static int frameCount;
		internal static float frameDelta;
		internal static bool inFixed;
		internal static void Advance(float step) {
			frameCount++;
			unscaledDeltaTime = step;
			frameDelta = step * timeScale;
			time += frameDelta;
			timeSinceLevelLoad += frameDelta;
			// This grows by the simulated step, not by wall-clock time as in Unity.
			realtimeSinceStartup += step;
		}
		internal static void Reset() { time = realtimeSinceStartup = timeSinceLevelLoad = frameDelta = unscaledDeltaTime = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	/// <summary>
	/// Only these keys exist, and their numeric values don't follow Unity's KeyCode, so keys cast
	/// from integers differ.
	/// </summary>
	public enum KeyCode { None, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public int fingerId;
		public TouchPhase phase;
	}

	/// <summary>Fed by the start: keys pressed for a frame, fingers held on the screen, the accelerometer.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>Presses a key for one frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); held.Add(key); released.Add(key); }
		internal static void EndFrame() {
			down.Clear();
			foreach (KeyCode k in released) held.Remove(k);
			released.Clear();
		}
		internal static void Reset() { down.Clear(); held.Clear(); released.Clear(); touches = new Touch[0]; acceleration = Vector3.zero; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen {
		/// <summary>
		/// The screen is a fixed 800 by 480, while Unity reports the device's real size.
		/// </summary>
		public static int width = 800, height = 480;
		public static int sleepTimeout;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, German, French, Italian, Spanish, Portuguese, Polish, Russian, Unknown }

	public static class Application {
		/// <summary>
		/// This is always Android, whatever machine runs it, while Unity reports the actual
		/// platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>From the machine's culture.</summary>
		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
					case "en": return SystemLanguage.English;
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					case "es": return SystemLanguage.Spanish;
					case "pt": return SystemLanguage.Portuguese;
					case "pl": return SystemLanguage.Polish;
					case "ru": return SystemLanguage.Russian;
					default: return SystemLanguage.Unknown;
				}
			}
		}
		/// <summary>A network unless the GAME_OFFLINE setting is 1.</summary>
		public static NetworkReachability internetReachability {
			get { return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static int loadedLevel { get { return PlayerLoop.loadedLevel; } }
		public static string loadedLevelName { get { return PlayerLoop.loadedLevelName; } }
		public static void LoadLevel(string name) { PlayerLoop.RequestLevel(name); }
		public static void LoadLevel(int index) { PlayerLoop.RequestLevel(index); }
		/// <summary>
		/// This only logs the address, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); PlayerLoop.quitRequested = true; }
	}

	public static class QualitySettings {
		static int level;
		/// <summary>
		/// This only stores the index, while Unity switches the rendering settings.
		/// </summary>
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class SystemInfo {
		public static string deviceModel { get { return Environment.MachineName; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int graphicsMemorySize { get { return 0; } }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Warnings and errors print to standard output like Log, without Unity's log levels.
		/// </summary>
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	/// <summary>Saved to the file named by the GAME_PREFS setting (default prefs.txt in the working folder) after each change.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string Path { get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "prefs.txt"; } }
		static Dictionary<string, object> Values { get { if (values == null) Load(); return values; } }

		internal static void Reload() { values = null; }
		static void Load() {
			values = new Dictionary<string, object>();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path)) {
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = Uri.UnescapeDataString(p[2]);
				values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? (object)int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}
		public static void Save() {
			File.WriteAllLines(Path, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
		/// <summary>
		/// Each change rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		/// <summary>Every saved value, for the start's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(kv => kv.Key, StringComparer.Ordinal); } }
	}

	public class TextAsset : Object {
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>Files under Resources/ beside the game, and the prefabs the start registers.</summary>
	public static class Resources {
		public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static Object Load(string path) {
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab)) return prefab;
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
			// Only the last part of the path is matched, with any extension, so folders in the
			// path are ignored, unlike Unity.
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
		}
		public static Object Load(string path, Type type) {
			Object o = Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>Downloads with HttpClient in the background; error is set when it fails.</summary>
	public class WWW {
		readonly System.Threading.Tasks.Task<byte[]> task;
		public string url;
		public WWW(string url) {
			this.url = url;
			task = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetByteArrayAsync(url);
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted || task.IsCanceled ? (task.Exception != null ? task.Exception.GetBaseException().Message : "canceled") : null; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// No image is decoded: the texture is 1 by 1 after a non-empty download and 0 by 0
		/// otherwise, unlike Unity.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(bytes.Length > 0 ? 1 : 0, bytes.Length > 0 ? 1 : 0); } }
	}
}
