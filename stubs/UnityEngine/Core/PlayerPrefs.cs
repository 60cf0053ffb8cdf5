// Stand-in for UnityEngine.PlayerPrefs: int/float/string settings kept in Application.persistentDataPath/PlayerPrefs.json
// (loaded on first use, written on each change and on Save).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				string path = FilePath;
				if (!File.Exists(path)) return s_Values;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonProperty group in doc.RootElement.EnumerateObject())
						foreach (JsonProperty p in group.Value.EnumerateObject())
						{
							if (group.Name == "int") s_Values[p.Name] = p.Value.GetInt32();
							else if (group.Name == "float") s_Values[p.Name] = p.Value.GetSingle();
							else s_Values[p.Name] = p.Value.GetString();
						}
				}
				return s_Values;
			}
		}

		internal static void ClearCache() { s_Values = null; }

		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			if (s_Values == null) return;
			var groups = new Dictionary<string, Dictionary<string, object>>
			{
				{ "int", new Dictionary<string, object>() }, { "float", new Dictionary<string, object>() }, { "string", new Dictionary<string, object>() }
			};
			foreach (KeyValuePair<string, object> p in s_Values)
				groups[p.Value is int ? "int" : p.Value is float ? "float" : "string"][p.Key] = p.Value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(groups, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
