// Stand-in for Unity's PlayerPrefs: the saved values, kept in a plain text file, one key=value a
// line, so that a save can be prepared by hand.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		// The setting: the file's path, from SAVE_FILE in the environment, else save.txt.
		public static string path = Environment.GetEnvironmentVariable("SAVE_FILE") ?? "save.txt";
		private static Dictionary<string, string> values;

		public static int GetInt(string _key, int _default = 0) {
			int result;
			return int.TryParse(get(_key), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : _default;
		}

		public static float GetFloat(string _key, float _default = 0f) {
			float result;
			return float.TryParse(get(_key), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : _default;
		}

		public static void SetInt(string _key, int _value) {
			load()[_key] = _value.ToString(CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string _key, float _value) {
			load()[_key] = _value.ToString("R", CultureInfo.InvariantCulture);
		}

		// Writes the values to the file.
		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in load()) {
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}

		internal static void reload() {
			values = null;
		}

		private static string get(string _key) {
			string value;
			return load().TryGetValue(_key, out value) ? value : null;
		}

		private static Dictionary<string, string> load() {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						int equals = line.IndexOf('=');
						if (equals > 0) {
							values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
						}
					}
				}
			}
			return values;
		}
	}
}
