using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. It loads sceneLoad, runs frames and reads commands from
/// standard input, one a line: wait SECONDS, click PATH, tap NAME, drag PATH DX DY, hold PATH [DX DY], release PATH, key escape, tree [PATH], prefs, quit.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		Player.Boot (Environment.GetEnvironmentVariable ("GAME_SAVE") ?? System.IO.Path.Combine (Directory.GetCurrentDirectory (), "save"));
		bool any = false;
		string line;
		while (!EngineHost.quit && (line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#")) {
				continue;
			}
			any = true;
			Console.WriteLine ("> " + line);
			if (line == "quit") {
				break;
			}
			try {
				Console.Write (Player.Command (line));
			} catch (Exception e) {
				Console.WriteLine ("ERROR: " + e);
			}
		}
		if (!any) {
			Player.Wait (8);
			Console.Write (Player.Tree (null));
		}
		Player.Focus (false);
		return 0;
	}
}

/// <summary>
/// The player's handle on the engine stand-in, shared by the start and the tests.
/// </summary>
public static class Player
{
	/// <summary>
	/// Starts as a new process would: game statics at their initial values, the save read from
	/// the folder, then sceneLoad.
	/// </summary>
	public static void Boot (string saveFolder)
	{
		ResetStatics ();
		EngineHost.Reset (saveFolder);
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.LoadScene ("sceneLoad");
		EngineHost.Frame ();
	}

	public static string Command (string line)
	{
		string[] parts = line.Split (new char[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts [1].Trim () : null;
		switch (parts [0]) {
		case "wait":
			Wait (float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture));
			return "";
		case "click":
			Click (arg);
			return "";
		case "tap":
			Tap (arg);
			return "";
		case "drag":
		case "hold":
			// PATH [DX DY]: the path may hold spaces, the two numbers end it.
			string[] words = arg.Split (' ');
			float dx = 0, dy = 0;
			System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
			if (words.Length > 2 && float.TryParse (words [words.Length - 2], System.Globalization.NumberStyles.Float, inv, out dx)
				&& float.TryParse (words [words.Length - 1], System.Globalization.NumberStyles.Float, inv, out dy)) {
				arg = string.Join (" ", words, 0, words.Length - 2);
			}
			Hold (arg, dx, dy);
			if (parts [0] == "drag") {
				Release (arg);
			}
			return "";
		case "release":
			Release (arg);
			return "";
		case "key":
			EngineHost.PressKey (KeyCode.Escape);
			EngineHost.Frame ();
			return "";
		case "tree":
			return Tree (arg);
		case "prefs":
			return File.Exists (PrefsFile) ? File.ReadAllText (PrefsFile) : "";
		}
		throw new ArgumentException ("unknown command: " + line);
	}

	static string PrefsFile { get { return System.IO.Path.Combine (Application.persistentDataPath, "prefs.txt"); } }

	public static void Wait (float seconds)
	{
		EngineHost.Run (seconds);
	}

	public static void Focus (bool focus)
	{
		EngineHost.Focus (focus);
	}

	/// <summary>
	/// What an NGUI tap on the object fires: press, release and click, then a frame.
	/// </summary>
	public static void Click (string path)
	{
		GameObject go = Find (path);
		if (go == null) {
			throw new ArgumentException ("no object " + path);
		}
		// As NGUI's ray: an inactive object or a disabled collider takes no tap.
		if (!go.active || !go.collider.enabled) {
			Console.WriteLine ("(not clickable: " + path + ")");
			return;
		}
		go.SendMessage ("OnPress", true);
		go.SendMessage ("OnPress", false);
		go.SendMessage ("OnClick");
		EngineHost.Frame ();
	}

	/// <summary>
	/// An NGUI drag of the object: press, the pointer moved by (dx, dy) in one drag step, release;
	/// a frame after each.
	/// </summary>
	public static void Drag (string path, float dx, float dy)
	{
		Hold (path, dx, dy);
		Release (path);
	}

	/// <summary>
	/// A finger put down on the object and, if (dx, dy) is not zero, moved by it in one drag step; it
	/// stays down (a held throttle or steering button) until Release. A frame after each.
	/// </summary>
	public static void Hold (string path, float dx, float dy)
	{
		GameObject go = Find (path);
		if (go == null) {
			throw new ArgumentException ("no object " + path);
		}
		go.SendMessage ("OnPress", true);
		EngineHost.Frame ();
		if (dx != 0 || dy != 0) {
			EngineHost.mousePosition += new Vector3 (dx, dy, 0);
			go.SendMessage ("OnDrag", new Vector2 (dx, dy));
			EngineHost.Frame ();
		}
	}

	public static void Release (string path)
	{
		Find (path).SendMessage ("OnPress", false);
		EngineHost.Frame ();
	}

	/// <summary>
	/// A world tap: the next raycast hits the named object, then the full-screen touch area is
	/// clicked.
	/// </summary>
	public static void Tap (string name)
	{
		GameObject go = Find (name);
		if (go == null) {
			throw new ArgumentException ("no object " + name);
		}
		EngineHost.tapped = go;
		CenterTouch touch = CenterTouch.instance;
		if (touch != null) {
			Click (Path (touch.transform));
		} else {
			EngineHost.Frame ();
		}
		EngineHost.tapped = null;
	}

	/// <summary>
	/// Finds a live object by path from a root ("UI Root/Container/X") or, failing that, by name
	/// or path suffix anywhere; it never makes one.
	/// </summary>
	public static GameObject Find (string path)
	{
		foreach (GameObject root in EngineHost.Roots ()) {
			Transform t = Walk (root.transform, path);
			if (t != null) {
				return t.gameObject;
			}
		}
		return null;
	}

	static Transform Walk (Transform t, string path)
	{
		string p = Path (t);
		if (p == path || p.EndsWith ("/" + path)) {
			return t;
		}
		for (int i = 0; i < t.childCount; i++) {
			Transform found = Walk (t.GetChild (i), path);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public static string Path (Transform t)
	{
		return t.parent == null ? t.name : Path (t.parent) + "/" + t.name;
	}

	/// <summary>
	/// Objects with their active state, scripts, label texts and sprite names.
	/// </summary>
	public static string Tree (string path)
	{
		StringBuilder sb = new StringBuilder ();
		if (path != null) {
			GameObject go = Find (path);
			if (go != null) {
				Print (sb, go.transform, 0);
			}
		} else {
			foreach (GameObject root in EngineHost.Roots ()) {
				Print (sb, root.transform, 0);
			}
		}
		return sb.ToString ();
	}

	static void Print (StringBuilder sb, Transform t, int depth)
	{
		sb.Append (' ', depth * 2).Append (t.name);
		if (!t.gameObject.active) {
			sb.Append (" (off)");
		}
		foreach (Component c in t.gameObject.GetComponents<Component> ()) {
			if (c is UILabel) {
				sb.Append (" \"").Append (((UILabel)c).text).Append ('"');
			} else if (c is UISprite) {
				sb.Append (" [").Append (((UISprite)c).spriteName).Append (']');
			} else if (c is MonoBehaviour && c.GetType ().Assembly == typeof (Global).Assembly) {
				sb.Append (" <").Append (c.GetType ().Name).Append ('>');
			}
		}
		sb.Append ('\n');
		for (int i = 0; i < t.childCount; i++) {
			Print (sb, t.GetChild (i), depth + 1);
		}
	}

	static Dictionary<FieldInfo, object> initial;

	/// <summary>
	/// A new process starts with every static of the game (and of the NGUI stand-in) at its
	/// initial value: the first boot keeps them, later ones put them back.
	/// </summary>
	static void ResetStatics ()
	{
		bool first = initial == null;
		if (first) {
			initial = new Dictionary<FieldInfo, object> ();
			List<Type> types = new List<Type> (typeof (Global).Assembly.GetTypes ());
			types.AddRange (Array.FindAll (typeof (UIEventListener).Assembly.GetTypes (), t => t.Namespace == null));
			foreach (Type type in types) {
				if (type.IsGenericTypeDefinition) {
					continue;
				}
				foreach (FieldInfo f in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) {
						initial [f] = Copy (f.GetValue (null));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> kv in initial) {
			kv.Key.SetValue (null, Copy (kv.Value));
		}
	}

	static object Copy (object v)
	{
		if (v is Array) {
			return ((Array)v).Clone ();
		}
		if (v is System.Collections.ICollection && !(v is Delegate)) {
			return Activator.CreateInstance (v.GetType (), v);
		}
		return v;
	}
}
