// Stand-in for the Unity engine's player loop: scenes, script lifetime, frames at a fixed step, invokes, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class PlayerLoop {
		internal class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static bool building, buildingAsset;
		static string pendingLevel;
		static float fixedAccumulator;

		/// <summary>Simulated seconds one frame takes.</summary>
		public static float frameStep = 1f / 30f;
		public static int loadedLevel = -1;
		public static string loadedLevelName;
		/// <summary>Set when a script calls Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>Forgets every object, scene and saved state, as a new start of the program does.</summary>
		public static void Reset() {
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			invokes = new List<Invocation>();
			coroutines = new List<Coroutine>();
			destroys = new List<KeyValuePair<Object, float>>();
			scenes.Clear();
			pendingLevel = null;
			loadedLevel = -1;
			loadedLevelName = null;
			quitRequested = false;
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.Reload();
			Random.Reseed();
			Resources.prefabs.Clear();
			Social.Active = new SocialPlatforms.Local();
			AudioListener.volume = 1;
		}

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static IEnumerable<string> SceneNames { get { return scenes.Select(s => s.Key); } }

		/// <summary>Builds a prefab: objects made inside <paramref name="build"/> are assets that no frame runs until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build) {
			bool was = buildingAsset;
			buildingAsset = true;
			try { return build(); } finally { buildingAsset = was; }
		}

		internal static void RequestLevel(string name) {
			if (!scenes.Exists(s => s.Key == name)) throw new ArgumentException("No scene named " + name);
			pendingLevel = name;
		}
		internal static void RequestLevel(int index) { RequestLevel(scenes[index].Key); }

		/// <summary>Loads a scene now: every object not kept with DontDestroyOnLoad is destroyed, the new scene is built and wakes.</summary>
		public static void LoadLevel(string name) {
			pendingLevel = null;
			foreach (GameObject g in objects.ToList())
				if (!g.asset && !g.destroyed && !g.transform.root.gameObject.keep && g.transform.parent == null) DestroyNow(g);
			destroys.RemoveAll(d => d.Key.destroyed);
			HashSet<GameObject> kept = new HashSet<GameObject>(Resources.prefabs.Values.SelectMany(p => p.transform.Tree()));
			objects.RemoveAll(g => g.asset && !kept.Contains(g));
			int index = scenes.FindIndex(s => s.Key == name);
			loadedLevel = index;
			loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			int first = behaviours.Count;
			building = true;
			try { scenes[index].Value(); } finally { building = false; }
			foreach (MonoBehaviour b in behaviours.Skip(first).ToList()) Refresh(b);
		}

		/// <summary>Plays one frame.</summary>
		public static void Frame() {
			Time.Advance(frameStep);
			foreach (MonoBehaviour b in Live()) CallStart(b);
			fixedAccumulator += Time.deltaTime;
			// At most 20 fixed steps run in one frame, while Unity limits catching up with
			// Time.maximumDeltaTime.
			for (int n = 0; Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime && n < 20; n++) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				foreach (MonoBehaviour b in Live()) Messages.Call(b, "FixedUpdate", null);
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			foreach (MonoBehaviour b in Live()) {
				CallStart(b);
				if (Running(b)) Messages.Call(b, "Update", null);
			}
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour b in Live()) Messages.Call(b, "LateUpdate", null);
			Input.EndFrame();
			for (int i = 0; i < destroys.Count; i++) {
				if (destroys[i].Value > Time.time) continue;
				Object o = destroys[i].Key;
				destroys.RemoveAt(i--);
				DestroyNow(o);
			}
			if (quitRequested) return;
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		/// <summary>Plays frames for the given simulated seconds, stopping early if a script quits.</summary>
		public static void Run(float seconds) {
			int frames = Mathf.CeilToInt(seconds / frameStep - 1e-4f);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		static void CallStart(MonoBehaviour b) {
			if (b.started || !Running(b)) return;
			b.started = true;
			Messages.Call(b, "Start", null);
		}

		static bool Running(MonoBehaviour b) { return b.isOn && !b.destroyed; }
		static List<MonoBehaviour> Live() {
			behaviours.RemoveAll(b => b.destroyed);
			return behaviours.Where(Running).ToList();
		}

		internal static void RefreshTree(GameObject g) {
			foreach (GameObject o in g.transform.Tree().ToList())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) Refresh(b);
		}

		/// <summary>Calls Awake, OnEnable and OnDisable as the object's active state and the script's enabled flag change.</summary>
		internal static void Refresh(MonoBehaviour b) {
			GameObject g = b.gameObject;
			if (building || g.asset || b.destroyed) return;
			bool active = g.activeInHierarchy;
			if (active && !b.awoken) {
				b.awoken = true;
				Messages.Call(b, "Awake", null);
				if (b.destroyed) return;
				active = g.activeInHierarchy;
			}
			bool on = active && b.enabledFlag;
			if (on == b.isOn) return;
			b.isOn = on;
			if (!active) coroutines.RemoveAll(c => c.owner == b);
			Messages.Call(b, on ? "OnEnable" : "OnDisable", null);
		}

		internal static void ScheduleDestroy(Object o, float delay) { destroys.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null) {
				Component c = (Component)o;
				if (c is MonoBehaviour) Kill((MonoBehaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> tree = g.transform.Tree().ToList();
			foreach (GameObject x in tree)
				foreach (MonoBehaviour b in x.components.OfType<MonoBehaviour>().ToList()) Kill(b);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			foreach (GameObject x in tree) {
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
			objects.RemoveAll(x => x.destroyed);
		}

		static void Kill(MonoBehaviour b) {
			if (b.isOn) { b.isOn = false; Messages.Call(b, "OnDisable", null); }
			if (b.awoken) Messages.Call(b, "OnDestroy", null);
			b.destroyed = true;
			invokes.RemoveAll(i => i.target == b);
			coroutines.RemoveAll(c => c.owner == b);
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList()) {
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (!i.target.destroyed && i.target.gameObject.activeInHierarchy) Messages.Call(i.target, i.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool Waiting(Coroutine c) {
			object w = c.waiting;
			if (w == null) return false;
			if (w is float) return Time.time < (float)w;
			if (w is WWW) return !((WWW)w).isDone;
			if (w is Coroutine) return !((Coroutine)w).done;
			return false;
		}

		static void Step(Coroutine c) {
			c.waiting = null;
			c.frame = Time.frameCount;
			while (c.stack.Count > 0) {
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception x) { Console.Error.WriteLine(x); c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.waiting = Time.time + ((WaitForSeconds)y).seconds;
				else c.waiting = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.done || c.frame == Time.frameCount || !coroutines.Contains(c) || Waiting(c)) continue;
				Step(c);
			}
		}
	}
}
