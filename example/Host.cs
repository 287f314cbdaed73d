using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Does the engine's part for a player at a console: a typed line presses a button, runs frames or
// shows what an object holds.
public static class Host
{
	public static void Run (string line)
	{
		var words = line.Trim ().Split (' ', 2);
		var arg = words.Length > 1 ? words [1] : null;
		if (words [0] == "wait") Engine.Run (float.Parse (arg, CultureInfo.InvariantCulture));
		else if (words [0] == "show") Show (arg);
		else if (words [0] == "slide") Slide (arg.Split (' '));
		else if (words [0].Contains ('.')) Press (words [0].Split ('.'), arg);
	}

	// Calls the method on the active component of that type, as a button's OnClick does, then runs a
	// frame.
	static void Press (string[] name, string arg)
	{
		var c = Engine.Objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Component> ()).FirstOrDefault (k => k.GetType ().Name == name [0]);
		var m = c?.GetType ().GetMethod (name [1]);
		if (m == null)
		{
			Console.WriteLine ("No button " + string.Join (".", name));
			return;
		}
		try { m.Invoke (c, m.GetParameters ().Select (p => Convert.ChangeType (arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray ()); }
		catch (TargetInvocationException e) { Console.WriteLine ("Exception: " + e.InnerException); }
		Engine.Frame ();
	}

	// Active objects of that name, or else the inactive ones.
	static GameObject[] Named (string name)
	{
		var found = Engine.Objects.Where (g => g.name == name).ToArray ();
		return found.Any (g => g.activeInHierarchy) ? found.Where (g => g.activeInHierarchy).ToArray () : found;
	}

	// Moves the slider to a value as a drag does; no frame runs, so its OnValueChanged button is
	// pressed next.
	static void Slide (string[] args)
	{
		var slider = Named (args [0]).Select (g => g.GetComponent<UnityEngine.UI.Slider> ()).FirstOrDefault (s => s);
		if (slider) slider.value = float.Parse (args [1], CultureInfo.InvariantCulture);
		else Console.WriteLine ("No slider " + args [0]);
	}

	static void Show (string name)
	{
		foreach (var g in Named (name))
		{
			Console.WriteLine (name + (g.activeInHierarchy ? " (active)" : " (inactive)") + " at " + g.transform.position + ", tag " + g.tag);
			foreach (var c in g.GetComponents<Component> ().Where (c => c is not Transform))
			{
				var t = c.GetType ();
				var values = t.GetFields (BindingFlags.Public | BindingFlags.Instance).Select (f => f.Name + " = " + Text_Of (f.GetValue (c)))
					.Concat (t.GetProperties (BindingFlags.Public | BindingFlags.Instance)
						.Where (p => p.DeclaringType != typeof (Component) && p.DeclaringType != typeof (UnityEngine.Object))
						.Select (p => p.Name + " = " + Text_Of (p.GetValue (c))));
				Console.WriteLine ("  " + t.Name + ": " + string.Join (", ", values));
			}
		}
	}

	static string Text_Of (object value) => value switch
	{
		null => "null",
		UnityEngine.Object o => o ? o.name : "null",
		string s => "\"" + s + "\"",
		Array a => "[" + a.Length + "]",
		_ => value.ToString ()
	};
}
