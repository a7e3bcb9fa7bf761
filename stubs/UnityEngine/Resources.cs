// Stand-in for the Unity engine: Resources, TextAsset and PlayerPrefs
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>Text from files under Engine.ResourcesRoot, prefabs from the host's builders, blank placeholders for art.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>
		/// Unity returns null when nothing is stored at the path, but here a request for a concrete
		/// art type, such as Texture2D, gets a new blank instance whatever the path.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && systemTypeInstance.IsInstanceOfType(o)) return o;
			o = null;
			string name = Path.GetFileName(path);
			string dir = Path.Combine(Engine.ResourcesRoot, Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => !f.EndsWith(".txt")).FirstOrDefault() : null;
			Func<GameObject> build;
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset { file = file };
			else if (Engine.prefabs.TryGetValue(path, out build) && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) o = Engine.Build(build, true, true);
			else if (systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(systemTypeInstance))
				o = (Object)Activator.CreateInstance(systemTypeInstance, true);
			if (o == null) return null;
			o.name = name;
			return cache[path] = o;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string k in cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) cache.Remove(k);
		}
	}

	public class TextAsset : Object
	{
		internal string file;
		public string text { get { return File.ReadAllText(file); } }
	}

	/// <summary>Kept in memory; read on first use from, and saved to, the file at env GAME_PREFS_PATH (default PlayerPrefs.txt).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;

		static string FilePath
		{
			get { string p = Environment.GetEnvironmentVariable("GAME_PREFS_PATH"); return string.IsNullOrEmpty(p) ? "PlayerPrefs.txt" : p; }
		}

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						string k = Unescape(f[1]), v = Unescape(f[2]);
						data[k] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return data;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Data.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetFloat(string key, float value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static void DeleteKey(string key) { Data.Remove(key); }

		public static void Save()
		{
			File.WriteAllLines(FilePath, Data.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
				+ Escape(p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Clear() { data = null; }
	}
}
