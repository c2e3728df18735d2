/*
 * Turns one typed line into engine calls and returns the printed lines joined by newlines. Run
 * splits the line into words, and Do picks a command by its first word and its word count. Run
 * turns a bad number into an "unknown:" line and a throwing getter into an "error:" line.
 * errorsShown and quitShown persist across calls until Restart, so each engine error and the quit
 * print once per run. A get command runs through Get, Member and Show in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// One typed command: drives the engine and returns what it shows, one fact a line.
public static class Commands {
	/// <summary>
	/// Index in Engine.Errors of the first error not yet printed; NewErrors moves it forward.
	/// </summary>
	static int errorsShown;
	static bool quitShown;

	// A new run: errors and quit are counted from here.
	public static void Restart() {
		errorsShown = 0;
		quitShown = false;
	}

	/// <summary>
	/// A blank line returns "" before NewErrors runs, so errors raised since the last command wait
	/// for the next non-blank line.
	/// </summary>
	public static string Run(string line) {
		List<string> output = new List<string>();
		string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		try {
			Do(w, line.Trim(), output);
		} catch (Exception e) when (e is FormatException || e is OverflowException) {
			// Only int.Parse or float.Parse of an argument throws these, so "frames x" and "frames
			// 99999999999" both print this; lines added before the throw stay in the output.
			output.Add("unknown: " + line.Trim());
		} catch (TargetInvocationException e) {
			// PropertyInfo.GetValue in Member wraps a getter's exception this way, and the
			// getter's own message is printed; other exceptions leave Run.
			output.Add("error: " + e.InnerException.Message);
		}
		NewErrors(output);
		return string.Join("\n", output);
	}

	static void Do(string[] w, string line, List<string> output) {
		string command = w[0];
		if (command == "frames" && w.Length == 2) {
			int n = int.Parse(w[1], CultureInfo.InvariantCulture);
			for (int i = 0; i < n; i++) {
				// Comparing load counts rather than scene names is what catches a scene reloaded
				// under its own name.
				int loads = Engine.loads;
				Engine.Frame();
				// a load ends the frame (a reload of the same scene shows too)
				if (Engine.loads != loads) output.Add("scene " + Application.loadedLevelName);
				// Printing inside the loop keeps each error beside the frame and scene line it
				// followed.
				NewErrors(output);
				if (Engine.quit && !quitShown) {
					output.Add("quit");
					quitShown = true;
				}
			}
		} else if (command == "axis" && w.Length == 3) {
			Engine.SetAxis(w[1], Number(w[2]));
		} else if (command == "press" && w.Length == 2) {
			Engine.Press(w[1]);
		} else if (command == "click" && w.Length == 3) {
			Engine.Click(Number(w[1]), Number(w[2]));
		} else if ((command == "touch" || command == "part") && w.Length >= 3) {
			// names may hold spaces (Spine 1): split where both sides name an object
			int k = 2;
			while (k < w.Length - 1 && (GameObject.Find(Words(w, 1, k)) == null || GameObject.Find(Words(w, k, w.Length)) == null)) k++;
			// Worked split for "touch Spine 1 Ground": k=2 tries "Spine" and "1 Ground", then k=3
			// finds "Spine 1" and "Ground". If no split names two objects, k stops at the last
			// word and ColliderOf reports the unknown half.
			Collider a = ColliderOf(Words(w, 1, k), output), b = ColliderOf(Words(w, k, w.Length), output);
			if (a == null || b == null) return;
			if (command == "touch") Engine.Touch(a, b);
			else Engine.Part(a, b);
		} else if (command == "move" && w.Length >= 4) {
			// The last two words are x and y and the rest is the name, so "move Main Camera 4 0.5"
			// works; z is kept.
			Vector3 to = new Vector3(Number(w[w.Length - 2]), Number(w[w.Length - 1]), 0);
			GameObject go = Find(Words(w, 1, w.Length - 2), output);
			if (go == null) return;
			go.transform.position = new Vector3(to.x, to.y, go.transform.position.z);
		} else if (command == "screen" && w.Length == 1) {
			output.AddRange(Engine.Drawn);
		} else if (command == "get" && w.Length >= 4) {
			Get(Words(w, 1, w.Length - 2), w[w.Length - 2], w[w.Length - 1], output);
		} else if (command == "prefs" && w.Length == 1) {
			output.AddRange(Engine.Prefs());
		} else if (command == "log" && w.Length == 1) {
			string log = Engine.TakeLog();
			if (log != "") output.Add(log);
		} else if (command == "load" && w.Length == 2) {
			Engine.Load(w[1]);
		} else {
			output.Add("unknown: " + line);
		}
	}

	/// <summary>
	/// from is inclusive and to exclusive: Words([touch, Spine, 1, Ground], 1, 3) is "Spine 1".
	/// </summary>
	static string Words(string[] w, int from, int to) { return string.Join(" ", w, from, to - from); }

	static float Number(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

	static void NewErrors(List<string> output) {
		// If the list now holds fewer errors than were shown, counting restarts at its first entry
		// so new errors still print.
		if (errorsShown > Engine.Errors.Count) errorsShown = 0;
		for (; errorsShown < Engine.Errors.Count; errorsShown++) {
			Exception e = Engine.Errors[errorsShown];
			// TargetSite can be null, and then no place is printed; otherwise the line reads
			// "error: message (Type.Method)".
			string at = e.TargetSite == null ? "" : " (" + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")";
			output.Add("error: " + e.Message + at);
		}
	}

	// An object by name, or by path where names repeat (Ground/TopRightCT/node1).
	static GameObject Find(string name, List<string> output) {
		GameObject go = GameObject.Find(name);
		if (go == null) output.Add("unknown: " + name);
		return go;
	}

	static Collider ColliderOf(string name, List<string> output) {
		GameObject go = Find(name, output);
		if (go == null) return null;
		Collider c = go.GetComponent<Collider>();
		if (c == null) output.Add("unknown: collider of " + name);
		return c;
	}

	// get A COMPONENT MEMBER: a field or property of a component of A, MEMBER a dotted path (doing.running).
	static void Get(string name, string componentName, string member, List<string> output) {
		GameObject go = Find(name, output);
		if (go == null) return;
		Component component = null;
		// Only components on the object itself count. An exact type name wins and ends the search.
		// Otherwise the first component with a base type of that name is kept, so "Collider" finds
		// a BoxCollider.
		foreach (Component c in go.GetComponentsInChildren<Component>()) {
			if (c.gameObject != go) continue;
			if (c.GetType().Name == componentName) { component = c; break; }
			for (Type t = c.GetType().BaseType; component == null && t != null; t = t.BaseType)
				if (t.Name == componentName) component = c;
		}
		if (component == null) {
			output.Add("unknown: " + componentName + " on " + name);
			return;
		}
		object value = component;
		// For "material.color" the component's material is read first, then that value's color.
		foreach (string part in member.Split('.')) {
			if (value == null) {
				output.Add("unknown: " + member + " (null before " + part + ")");
				return;
			}
			bool found;
			value = Member(value, part, out found);
			if (!found) {
				output.Add("unknown: " + member);
				return;
			}
		}
		output.Add(Show(value));
	}

	static object Member(object target, string name, out bool found) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// DeclaredOnly plus the walk up BaseType also finds private members of base classes; at
		// each level a field beats a property, and indexers are skipped.
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, flags);
			if (f != null) { found = true; return f.GetValue(target); }
			PropertyInfo p = t.GetProperty(name, flags);
			if (p != null && p.GetIndexParameters().Length == 0) { found = true; return p.GetValue(target); }
		}
		found = false;
		return null;
	}

	static string Show(object value) {
		if (value == null) return "null";
		UnityEngine.Object o = value as UnityEngine.Object;
		// The cast to object tells a real null from a UnityEngine.Object whose own == reports
		// null; both show as "null".
		if ((object)o != null) return o == null ? "null" : o.name;
		// Strings are tested before IEnumerable because a string enumerates its chars; an empty
		// one shows as "" so it is not a blank line.
		if (value is string) return (string)value == "" ? "\"\"" : (string)value;
		if (value is IEnumerable) {
			List<string> items = new List<string>();
			foreach (object item in (IEnumerable)value) items.Add(Show(item));
			return "[" + string.Join(", ", items) + "]";
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
