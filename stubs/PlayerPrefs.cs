// Stand-in for the PlayerPrefs plug-in that PersistentData uses: typed values by key, kept in memory
// and written to a file in a folder the host sets when Flush is called; the next start reads it back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PlayerPrefs
{
	public static class PlayerPrefs
	{
		public static string folder = "save";
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(folder, "prefs.txt"); } }

		// What was flushed, as a new process finds it.
		public static void Reload()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}

		public static void Flush()
		{
			Directory.CreateDirectory(folder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		static string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }

		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static bool GetBool(string key, bool defaultValue) { string v = Get(key); return v == null ? defaultValue : v == "True"; }

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetBool(string key, bool value) { values[key] = value.ToString(); }
	}
}
