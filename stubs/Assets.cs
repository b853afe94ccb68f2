// Stand-in for Unity's asset loading (Resources, JsonUtility, TextAsset) and PlayerPrefs. An asset
// is a JSON file under Resources/ beside the program; a ScriptableObject asset names its class in
// "m_Script", as Unity's asset files do. PlayerPrefs live in a JSON file whose path is
// PlayerPrefs.path (from the environment variable SUBWAY_PLAYERPREFS when it is set).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out var asset)) return asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			string text = File.ReadAllText(file);
			using (var doc = JsonDocument.Parse(text))
			{
				if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("m_Script", out var script))
				{
					Type type = null;
					foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
						type = type ?? a.GetType(script.GetString());
					asset = ScriptableObject.CreateInstance(type);
					JsonUtility.FromJsonOverwrite(text, asset);
				}
				else asset = new TextAsset { text = text };
			}
			asset.name = Path.GetFileName(path);
			return loaded[path] = asset;
		}
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return (T)Read(JsonDocument.Parse(json).RootElement, typeof(T), null); }

		public static void FromJsonOverwrite(string json, object target) { Read(JsonDocument.Parse(json).RootElement, target.GetType(), target); }

		// Fills public and [SerializeField] fields, as Unity's serializer does; enums are numbers.
		static object Read(JsonElement e, Type type, object target)
		{
			if (type == typeof(string)) return e.GetString();
			if (type == typeof(int)) return e.GetInt32();
			if (type == typeof(float)) return e.GetSingle();
			if (type == typeof(bool)) return e.GetBoolean();
			if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
			if (type.IsArray)
			{
				var array = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (var item in e.EnumerateArray()) array.SetValue(Read(item, type.GetElementType(), null), i++);
				return array;
			}
			if (typeof(IList).IsAssignableFrom(type))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in e.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0], null));
				return list;
			}
			target = target ?? Activator.CreateInstance(type, true);
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (e.TryGetProperty(f.Name, out var value)) f.SetValue(target, Read(value, f.FieldType, null));
				}
			}
			return target;
		}
	}

	public static class PlayerPrefs
	{
		static string prefs_path = Environment.GetEnvironmentVariable("SUBWAY_PLAYERPREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".subway_playerprefs.json");
		static Dictionary<string, string> values;

		/// <summary>The file the prefs are kept in; setting it drops what was read from the old one.</summary>
		public static string path { get { return prefs_path; } set { prefs_path = value; values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(prefs_path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(prefs_path))
						: new Dictionary<string, string>();
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }

		public static void SetString(string key, string value) { Values[key] = value; }

		public static string GetString(string key) { return Values.TryGetValue(key, out var v) ? v : ""; }

		public static void DeleteAll() { Values.Clear(); }

		/// <summary>Writes the prefs to the file; Unity also does this when the program quits.</summary>
		public static void Save() { File.WriteAllText(prefs_path, JsonSerializer.Serialize(Values)); }
	}
}
