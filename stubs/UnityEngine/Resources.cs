// Stand-in of the Unity engine API: Resources.Load over <app>/Resources (tables, prefab views, blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>path.csv/.txt: a TextAsset; path.prefab: a template GameObject; else a blank AudioClip or GameObject.</summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			// Text files are matched before the cache and before the type is checked, so each call
			// makes a new TextAsset, even when another type was asked for; Unity returns the same
			// asset each time and honours the type.
			foreach (string ext in new[] { ".csv", ".txt" })
				if (File.Exists(file + ext))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
			Object o;
			if (cache.TryGetValue(path, out o)) return o;
			// A path with no file still yields a blank AudioClip or an empty GameObject, cached
			// like a real one; Unity returns null when nothing is found.
			if (File.Exists(file + ".prefab")) o = Prefab(path, file + ".prefab");
			else if (type == typeof(AudioClip) || path.StartsWith("Sounds/")) o = new AudioClip { name = Path.GetFileName(path) };
			else if (type == typeof(GameObject) || type == typeof(Object)) o = Prefab(path, null);
			else return null;
			cache[path] = o;
			return o;
		}

		/// <summary>
		/// Nothing is unloaded and the cache keeps every loaded object; the operation is already
		/// done when it is returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }

		internal static void ClearCache() { cache.Clear(); }

		/// <summary>First line: the root's scripts; "child/path: Script, Script" lines for children; "path.field = value"
		/// lines for what the inspector would set ("." or nothing before the dot is the root; a value is a list of paths,
		/// "@Folder/Name" for a prefab, or a number or "(x,y,z)"); # comments.</summary>
		static GameObject Prefab(string path, string file)
		{
			EngineHost.makingTemplate = true;
			try {
				GameObject root = new GameObject(Path.GetFileName(path));
				if (file == null) return root;
				bool first = true;
				List<string> fields = new List<string>();
				foreach (string raw in File.ReadAllLines(file)) {
					string line = raw.Trim();
					if (line.StartsWith("#")) continue;
					int colon = line.IndexOf(':');
					if (colon < 0 && line.Contains("=")) { fields.Add(line); continue; }
					if (colon < 0 && !first) continue;
					first = false;
					GameObject target = colon < 0 ? root : root.transform.Find(line.Substring(0, colon).Trim()).gameObject;
					foreach (string s in line.Substring(colon + 1).Split(',')) {
						string name = s.Trim();
						if (name.Length == 0) continue;
						Type t = ScriptType(name);
						if (t == null) Debug.LogError("prefab " + path + ": no script type " + name);
						else target.AddComponent(t);
					}
				}
				foreach (string line in fields) SetField(root, line);
				return root;
			} finally {
				EngineHost.makingTemplate = false;
			}
		}

		static Transform At(GameObject root, string p)
		{
			p = p.Trim();
			return p == "" || p == "." ? root.transform : root.transform.Find(p);
		}

		static void SetField(GameObject root, string line)
		{
			int eq = line.IndexOf('=');
			string left = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
			int dot = left.LastIndexOf('.');
			Transform owner = At(root, left.Substring(0, dot));
			string member = left.Substring(dot + 1);
			foreach (Component c in owner.gameObject.GetComponents<Component>()) {
				System.Reflection.FieldInfo f = c.GetType().GetField(member);
				System.Reflection.PropertyInfo p = f == null ? c.GetType().GetProperty(member) : null;
				if (f == null && p == null) continue;
				Type type = f != null ? f.FieldType : p.PropertyType;
				object v = Value(root, type, value);
				if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
				return;
			}
			Debug.LogError("prefab " + root.name + ": no member " + left);
		}

		static object Value(GameObject root, Type type, string value)
		{
			if (type == typeof(Vector3)) {
				string[] n = value.Trim('(', ')').Split(',');
				return new Vector3(Num(n[0]), Num(n[1]), Num(n[2]));
			}
			if (type == typeof(float)) return Num(value);
			if (type == typeof(int)) return int.Parse(value);
			if (type.IsGenericType) {
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (string s in value.Split(',')) list.Add(Value(root, type.GetGenericArguments()[0], s));
				return list;
			}
			if (value.StartsWith("@")) return Load(value.Substring(1), typeof(GameObject));
			Transform t = At(root, value);
			if (type == typeof(GameObject)) return t.gameObject;
			if (type == typeof(Transform)) return t;
			return t.GetComponent(type);
		}

		static float Num(string s) { return float.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture); }

		static Type ScriptType(string name)
		{
			Type t;
			if (scripts.TryGetValue(name, out t)) return t;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type c = a.GetType(name);
				if (c != null && typeof(Component).IsAssignableFrom(c)) { t = c; break; }
			}
			if (t != null) scripts[name] = t;
			return t;
		}
	}
}
