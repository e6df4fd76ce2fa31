// Stand-in of the Unity engine API: PlayerPrefs kept in <persistentDataPath>/prefs.txt (key TAB type TAB value a line).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> data;

		static string FilePath { get { return Path.Combine(EngineHost.dataFolder, "prefs.txt"); } }

		static Dictionary<string, KeyValuePair<char, string>> Data {
			get {
				if (data == null) Load();
				return data;
			}
		}

		internal static void Load()
		{
			data = new Dictionary<string, KeyValuePair<char, string>>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				string[] p = line.Split('\t');
				if (p.Length == 3 && p[1].Length == 1) data[Unescape(p[0])] = new KeyValuePair<char, string>(p[1][0], Unescape(p[2]));
			}
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in data)
				sb.Append(Escape(e.Key)).Append('\t').Append(e.Value.Key).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			Directory.CreateDirectory(EngineHost.dataFolder);
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(string key, char type, string value)
		{
			Data[key] = new KeyValuePair<char, string>(type, value);
			// Each set rewrites the whole file at once, so values last without Save; Unity keeps
			// them in memory until Save or quit.
			Write();
		}

		static string Get(string key, char type)
		{
			KeyValuePair<char, string> v;
			return Data.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key, 's');
			return v ?? defaultValue;
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Data.Remove(key)) Write();
		}

		public static void DeleteAll()
		{
			Data.Clear();
			Write();
		}

		public static void Save() { }
	}
}
