// Stand-in for the Unity engine's built-in components: physics bodies and colliders, rendering, particles, audio, camera, light, animation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }
		/// <summary>
		/// No mass is kept, so Force acts as Acceleration and Impulse acts as VelocityChange, which
		/// in Unity holds only for a body of mass 1.
		/// </summary>
		Vector3 Change(Vector3 v, ForceMode mode) {
			if (isKinematic) return Vector3.zero;
			switch (mode) {
				case ForceMode.Force:
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				default: return v;
			}
		}
	}

	public struct Bounds {
		public Vector3 min, max;
		public Vector3 center { get { return (min + max) * 0.5f; } }
		public Vector3 size { get { return max - min; } }
		public bool Intersects(Bounds b) {
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		public virtual Bounds bounds { get { Vector3 p = transform.position; return new Bounds { min = p, max = p }; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds {
			get {
				Bounds b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
				for (int i = 0; i < 8; i++) {
					Vector3 c = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
					b.min = new Vector3(Mathf.Min(b.min.x, c.x), Mathf.Min(b.min.y, c.y), Mathf.Min(b.min.z, c.z));
					b.max = new Vector3(Mathf.Max(b.max.x, c.x), Mathf.Max(b.max.y, c.y), Mathf.Max(b.max.z, c.z));
				}
				return b;
			}
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				Vector3 e = new Vector3(r, r, r);
				return new Bounds { min = c - e, max = c + e };
			}
		}
	}

	public class Collision {
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>Each fixed step: bodies move by their velocity, and overlapping boxes raise trigger and collision messages.</summary>
	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); }

		static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.asset; }

		internal static void Step(float dt) {
			List<GameObject> live = PlayerLoop.objects.Where(g => !g.destroyed && !g.asset && g.activeInHierarchy).ToList();
			// Bodies move only by their velocity: useGravity is never read and overlapping
			// colliders are not pushed apart, unlike Unity.
			foreach (Rigidbody r in live.SelectMany(g => g.GetComponents<Rigidbody>()).ToList()) {
				if (r.isKinematic) continue;
				r.transform.position += r.velocity * dt;
				float w = r.angularVelocity.magnitude;
				if (w > 1e-6f) r.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, r.angularVelocity) * r.transform.rotation;
			}
			List<Collider> colliders = live.SelectMany(g => g.GetComponents<Collider>()).Where(Live).ToList();
			Dictionary<Collider, Bounds> box = colliders.ToDictionary(c => c, c => c.bounds);
			Dictionary<Collider, Rigidbody> body = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<Collider> moving = colliders.Where(c => body[c] != null).ToList();
			foreach (Collider a in moving) {
				foreach (Collider b in colliders) {
					if (a == b || body[a] == body[b] || !box[a].Intersects(box[b])) continue;
					if (body[b] != null && now.Contains((b, a))) continue;
					now.Add((a, b));
				}
			}
			foreach ((Collider a, Collider b) in now.ToList()) {
				if (!Live(a) || !Live(b)) continue;
				bool began = !touching.Contains((a, b)) && !touching.Contains((b, a));
				// Triggers get only OnTriggerEnter and contacts get only Enter and Stay, found by
				// box overlap, while Unity also sends the Exit messages and OnTriggerStay and
				// tests the real shapes.
				if (a.isTrigger || b.isTrigger) {
					if (!began) continue;
					Tell(a, "OnTriggerEnter", b, body[a]);
					Tell(b, "OnTriggerEnter", a, body[b]);
				} else {
					string m = began ? "OnCollisionEnter" : "OnCollisionStay";
					Tell(a, m, new Collision { collider = b }, body[a]);
					Tell(b, m, new Collision { collider = a }, body[b]);
				}
			}
			touching = now;
		}

		static void Tell(Collider c, string method, object value, Rigidbody r) {
			Messages.Send(c.gameObject, method, value);
			if (r != null && r.gameObject != c.gameObject) Messages.Send(r.gameObject, method, value);
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a shader here, while Unity returns null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] materials = { new Material((Shader)null) };
		/// <summary>
		/// The getter returns the shared material itself, while Unity's getter first gives this
		/// renderer its own copy.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object {
		public Vector3[] vertices, normals;
		public Vector4[] tangents;
		public Vector2[] uv;
		public Color[] colors;
		public int[] triangles;
		public void Clear() { vertices = normals = null; tangents = null; uv = null; colors = null; triangles = null; }
	}
	public class MeshFilter : Component { public Mesh mesh; }

	/// <summary>Keeps whether it plays and how many particles were asked for; nothing is drawn.</summary>
	public class ParticleSystem : Component {
		public bool isPlaying;
		public int particleCount;
		public float startSize = 1;
		public Color startColor = Color.white;
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
		public void Emit(int count) { particleCount += count; }
		/// <summary>
		/// No particle ever dies, so particleCount only grows until Clear, while in Unity it drops
		/// as particles expire.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) { }
	}

	public class AudioClip : Object {
		public float length;
	}

	/// <summary>Plays nothing audible: keeps its clip, volume and whether it is playing for the clip's length.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, ignoreListenerVolume;
		float startedAt = -1, pausedAt = -1;
		public bool isPlaying {
			get {
				if (startedAt < 0 || pausedAt >= 0) return false;
				return loop || clip == null || clip.length <= 0 || Time.realtimeSinceStartup - startedAt < clip.length;
			}
		}
		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay) { startedAt = Time.realtimeSinceStartup + delay; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = Time.realtimeSinceStartup; }
		public void Stop() { startedAt = pausedAt = -1; }
	}

	public static class AudioListener { public static float volume = 1; }

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				return PlayerLoop.objects.Where(g => !g.destroyed && !g.asset && g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}

	public class Light : Behaviour {
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Animation : Behaviour {
		public string playing;
		/// <summary>
		/// Only Stop clears playing, so isPlaying stays true after a Unity clip would have ended.
		/// </summary>
		public bool isPlaying { get { return playing != null; } }
		public bool Play() { playing = name; return true; }
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
	}
}
