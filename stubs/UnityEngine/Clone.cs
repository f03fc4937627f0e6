// Stand-in for the Unity engine's Instantiate: copies a GameObject tree with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class Clone {
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation) {
			Component comp = original as Component;
			// Any other Object, a Material for example, fails this cast, though Unity's
			// Instantiate copies it.
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Transform t = copy.transform;
			t.localPosition = position ?? source.transform.position;
			t.localRotation = rotation ?? source.transform.rotation;
			t.localScale = source.transform.lossyScale;
			foreach (GameObject g in t.Tree().ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Refresh(b);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			bool was = PlayerLoop.buildingAsset;
			PlayerLoop.buildingAsset = false;
			GameObject g = new GameObject(source.name);
			PlayerLoop.buildingAsset = was;
			g.tag = source.tag;
			g.layer = source.layer;
			g.activeSelfFlag = source.activeSelfFlag;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components.Skip(1)) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.AddInternal(n);
				map[c] = n;
			}
			Transform st = source.transform, t = g.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Transform) return;
			bool script = from.GetType().Assembly != typeof(Object).Assembly;
			if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					f.SetValue(to, Value(f.GetValue(from), map));
				}
			}
		}

		static object Value(object v, Dictionary<Object, Object> map) {
			if (v is Object) { Object o; return map.TryGetValue((Object)v, out o) ? o : v; }
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Value(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType) {
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(Value(x, map));
				return l;
			}
			// A plain serializable class instance is returned as it is, so the clone shares it
			// with the original, whereas Unity's Instantiate gives the clone its own copy.
			return v;
		}
	}
}
