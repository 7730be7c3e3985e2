// Stand-in for Unity's UnityEngine.PlayerPrefs: ints, floats and strings kept in a JSON file (named by EngineHost.Reset), written on every change.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Bind(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
            foreach (var p in s.ints) values[p.Key] = p.Value;
            foreach (var p in s.floats) values[p.Key] = p.Value;
            foreach (var p in s.strings) values[p.Key] = p.Value;
        }

        public static void Save()
        {
            // With no file bound, values stay in memory only and are gone when the process ends,
            // unlike Unity, which keeps them in the platform's storage.
            if (file == null) return;
            var s = new Store
            {
                ints = values.Where(p => p.Value is int).ToDictionary(p => p.Key, p => (int)p.Value),
                floats = values.Where(p => p.Value is float).ToDictionary(p => p.Key, p => (float)p.Value),
                strings = values.Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string)p.Value),
            };
            File.WriteAllText(file, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Set(string key, object value) { values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }

        // For the host's `prefs` command.
        internal static IEnumerable<KeyValuePair<string, object>> All => values.OrderBy(p => p.Key);
    }
}
