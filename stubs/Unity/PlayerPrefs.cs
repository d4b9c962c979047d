// Stand-in for Unity's PlayerPrefs: ints and strings by key, kept in PlayerPrefs.json in
// Application.persistentDataPath and written at every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Holds no floats: Unity's GetFloat, SetFloat and DeleteAll have no counterpart here.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                        {
                            JsonElement e = kv.Value;
                            values[kv.Key] = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetInt32();
                        }
                    }
                }
                return values;
            }
        }

        public static IEnumerable<KeyValuePair<string, object>> All { get { return Values; } }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the file at every change; Unity keeps changes in memory until Save or quit.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var copy = new Dictionary<string, object>(Values);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(copy));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }
    }
}
