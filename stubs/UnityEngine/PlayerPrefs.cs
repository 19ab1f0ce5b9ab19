// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine can't run here): kept in
// Application.persistentDataPath/playerprefs.json, loaded on first use (again if that folder changes), written by Save().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
            { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static Store store;
        static string storePath;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store S
        {
            get
            {
                string path = FilePath;
                if (store != null && path == storePath) return store;
                storePath = path;
                store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) ?? new Store() : new Store();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value; }
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

        /// <summary>
        /// Only Save writes the file; Unity also writes the prefs when the application quits, so
        /// values set without a Save are lost here when the process ends.
        /// </summary>
        public static void Save()
        {
            if (store == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(storePath));
            File.WriteAllText(storePath, JsonSerializer.Serialize(store, options));
        }

        internal static void Forget() { store = null; storePath = null; }
    }
}
