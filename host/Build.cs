using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>Builds scene objects in code: blank placeholders where a scene asset would hold art.</summary>
public static class Build {
	public static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.SetActive(active);
		return g;
	}

	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component {
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A menu or HUD panel: listed by the start's show command while active.</summary>
	public static GameObject Panel(string name, GameObject parent, bool active) {
		GameObject g = Obj(name, parent, active);
		Scenes.Panels.Add(g);
		return g;
	}

	public static UILabel Label(string name, GameObject parent, string text = "") {
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>Makes an object a button whose press sends the method (with arg, where given) to target.</summary>
	public static GameObject Button(GameObject button, GameObject target, string method, object arg = null) {
		ButtonMessage b = button.AddComponent<ButtonMessage>();
		b.target = target;
		b.functionName = method;
		b.arg = arg == null ? null : arg.ToString();
		ButtonMessage.All.Add(b);
		return button;
	}

	public static List<T> Many<T>(string prefix, int count, GameObject parent) where T : Component {
		List<T> list = new List<T>();
		for (int i = 0; i < count; i++) list.Add(Add<T>(prefix + i, parent));
		return list;
	}

	public static List<GameObject> Objs(string prefix, int count, GameObject parent, bool active = true) {
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < count; i++) list.Add(Obj(prefix + i, parent, active));
		return list;
	}

	/// <summary>Fills each empty serialized field of an engine or NGUI type with a blank child named after the field,
	/// and each empty list with an empty list; fields of the game's own script types are left to the caller.</summary>
	public static T Fill<T>(T script) where T : Component {
		for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object v = f.GetValue(script);
				if (v != null && !(v is UnityEngine.Object && !(UnityEngine.Object)v)) continue;
				object made = Blank(f.FieldType, f.Name, script.gameObject);
				if (made != null) f.SetValue(script, made);
			}
		}
		return script;
	}

	static bool Ours(Type t) { return t.Assembly == typeof(GameObject).Assembly || t.Assembly == typeof(UILabel).Assembly; }

	static object Blank(Type type, string name, GameObject parent) {
		if (type == typeof(GameObject)) return Obj(name, parent);
		if (type == typeof(Transform)) return Obj(name, parent).transform;
		if (type == typeof(AudioClip)) return new AudioClip { name = name, length = 60 };
		if (type == typeof(Material)) return new Material((Shader)null) { name = name };
		if (typeof(Component).IsAssignableFrom(type) && Ours(type) && !type.IsAbstract) return Obj(name, parent).AddComponent(type);
		if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
		return null;
	}
}

/// <summary>A button, as the UI package's button message has it: a press sends functionName (with arg, where set) to target.
/// The start's tap carries out a press only while such a button is shown and its collider, where it has one, enabled.</summary>
public class ButtonMessage : MonoBehaviour {
	public static readonly List<ButtonMessage> All = new List<ButtonMessage>();
	public GameObject target;
	public string functionName, arg;

	public bool Sends(GameObject to, string method, string with) { return target == to && functionName == method && (arg == null || arg == with); }
	public bool Pressable { get { Collider c = GetComponent<Collider>(); return gameObject.activeInHierarchy && (c == null || c.enabled); } }
}
