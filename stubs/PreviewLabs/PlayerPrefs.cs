// Stand-in for PreviewLabs.PlayerPrefs: a key-value store of bool, int, long and string values,
// kept in one file (PlayerPrefs.txt) under UnityEngine.Application.persistentDataPath. The file is
// read on first use (and again if the save folder changes) and written by Flush.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		const string fileName = "PlayerPrefs.txt";

		static Dictionary<string, object> values;
		static string loadedFolder;

		static Dictionary<string, object> Values
		{
			get
			{
				string folder = UnityEngine.Application.persistentDataPath;
				if (values == null || loadedFolder != folder)
				{
					values = Load(Path.Combine(folder, fileName));
					loadedFolder = folder;
				}
				return values;
			}
		}

		/// <summary>Each value is written as a string whose first letter names its type: b, i, l or s.</summary>
		static Dictionary<string, object> Load(string path)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			if (!File.Exists(path)) return result;
			Dictionary<string, string> stored = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
			foreach (KeyValuePair<string, string> pair in stored)
			{
				string text = pair.Value.Substring(2);
				switch (pair.Value[0])
				{
					case 'b': result[pair.Key] = text == "1"; break;
					case 'i': result[pair.Key] = int.Parse(text, CultureInfo.InvariantCulture); break;
					case 'l': result[pair.Key] = long.Parse(text, CultureInfo.InvariantCulture); break;
					default: result[pair.Key] = text; break;
				}
			}
			return result;
		}

		public static void Flush()
		{
			Dictionary<string, string> stored = new Dictionary<string, string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				object v = pair.Value;
				if (v is bool) stored[pair.Key] = "b:" + ((bool)v ? "1" : "0");
				else if (v is int) stored[pair.Key] = "i:" + ((int)v).ToString(CultureInfo.InvariantCulture);
				else if (v is long) stored[pair.Key] = "l:" + ((long)v).ToString(CultureInfo.InvariantCulture);
				else stored[pair.Key] = "s:" + (string)v;
			}
			Directory.CreateDirectory(loadedFolder);
			File.WriteAllText(Path.Combine(loadedFolder, fileName), JsonSerializer.Serialize(stored));
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static bool GetBool(string key, bool defaultValue = false) { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static long GetLong(string key, long defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

		public static void SetBool(string key, bool value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetLong(string key, long value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
	}
}
