/*
 * Drives the game from text commands. Boot resets PlayerLoop, clears the quit flag, registers the
 * scenes and loads the first one. Command then splits each line into words for Do. Run, tap and
 * key advance the loop themselves, while hold and tilt only set input that later frames read. An
 * exception from any command is caught and printed, so one bad line does not end the session.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Registers the scenes, loads one, and carries out the start's commands (run, tap, key, hold, tilt, show, prefs, quit).</summary>
public static class Start {
	/// <summary>
	/// True after the quit command, or once PlayerLoop itself asked to quit. Boot clears only the
	/// local flag.
	/// </summary>
	public static bool Quit { get { return quit || PlayerLoop.quitRequested; } }
	static bool quit;

	public static void Boot(string scene) {
		PlayerLoop.Reset();
		quit = false;
		Scenes.Register();
		PlayerLoop.LoadLevel(scene);
	}

	public static void Command(string line) {
		// Splits into at most four words, and the fourth keeps the rest of the line with its
		// spaces, so "tap Field text hello world" gives w[3] = "hello world".
		string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try {
			Do(w);
		} catch (Exception e) {
			Console.WriteLine("cannot do '" + line.Trim() + "': " + e.Message);
		}
	}

	static void Do(string[] w) {
		switch (w[0]) {
			// Parsed with the invariant culture, so "0.5" means half a second on any locale.
			case "run": PlayerLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "tap": Tap(w[1], w[2], w.Length > 3 ? w[3] : null); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); PlayerLoop.Frame(); break;
			case "hold": Hold(w[1]); break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, 0); break;
			case "show": Show(); break;
			case "prefs": foreach (KeyValuePair<string, object> kv in PlayerPrefs.All) Console.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)); break;
			case "quit": quit = true; break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>Does what a button, slider, checkbox, list or text field does: sets a control's value, or sends the method to the object.</summary>
	static void Tap(string name, string method, string arg) {
		GameObject g = GameObject.Find(name);
		if (g == null) { Console.WriteLine("no active object " + name); return; }
		// The first component with a public writable property or public field named like method
		// gets arg converted to that member's type, and then one frame runs. For example, "tap
		// Slider sliderValue 0.3" sets UISlider.sliderValue. Without an arg this loop sets nothing
		// and falls through to sending a message.
		foreach (Component c in g.GetComponents<Component>()) {
			PropertyInfo p = c.GetType().GetProperty(method);
			FieldInfo f = c.GetType().GetField(method);
			Type t = p != null && p.CanWrite ? p.PropertyType : f != null ? f.FieldType : null;
			if (t == null || arg == null) continue;
			object v = Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
			if (p != null) p.SetValue(c, v); else f.SetValue(c, v);
			PlayerLoop.Frame();
			return;
		}
		List<ButtonMessage> buttons = ButtonMessage.All.FindAll(b => b && b.Sends(g, method, arg));
		// When buttons are registered to send this message and none of them can be pressed, the
		// tap is refused. When no such button exists, the message goes straight to the object.
		if (buttons.Count > 0 && !buttons.Exists(b => b.Pressable)) { Console.WriteLine("button " + name + " " + method + " is hidden or locked"); return; }
		// RequireReceiver makes a method that no component has an error instead of being silently
		// ignored.
		g.SendMessage(method, Parse(arg), SendMessageOptions.RequireReceiver);
		PlayerLoop.Frame();
	}

	/// <summary>
	/// The order of checks decides the type: "3,4" gives Vector2(3, 4), "7" an int rather than a
	/// float, "2.5" a float, only lowercase "true" or "false" a bool, and anything else the string
	/// itself.
	/// </summary>
	static object Parse(string arg) {
		int i;
		float f;
		if (arg == null) return null;
		string[] xy = arg.Split(',');
		float y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out f) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return new Vector2(f, y);
		if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (arg == "true" || arg == "false") return arg == "true";
		return arg;
	}

	static void Hold(string side) {
		if (side == "none") { Input.touches = new Touch[0]; return; }
		// Any side other than "left", including "right", lands at three quarters of the width. On
		// an 800 by 600 screen, "left" gives one touch at (200, 300).
		float x = side == "left" ? Screen.width * 0.25f : Screen.width * 0.75f;
		Input.touches = new[] { new Touch { position = new Vector2(x, Screen.height * 0.5f), phase = TouchPhase.Stationary } };
	}

	/// <summary>Prints the scene, the active panels and every visible label's text.</summary>
	static void Show() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		Console.WriteLine("panels: " + string.Join(", ", Scenes.Panels.Where(p => p && p.activeInHierarchy).Select(p => p.name)));
		// A label is printed only when it is active, enabled, has alpha above 0 and has non-empty
		// text.
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (l.gameObject.activeInHierarchy && l.enabled && l.alpha > 0 && !string.IsNullOrEmpty(l.text)) Console.WriteLine("  " + l.name + ": " + l.text);
	}
}
