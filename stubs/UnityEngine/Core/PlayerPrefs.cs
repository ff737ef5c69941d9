// Stand-in for UnityEngine's PlayerPrefs: the engine can't run here; a JSON file in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Small saved settings, written to PlayerPrefs.json in persistentDataPath on every change.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                if (store != null) return store;
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null;
                return store ??= new Store();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        /// <summary>
        /// Each setter rewrites the whole JSON file at once, unlike Unity, which keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key) { if (Remove(key)) Save(); }

        static bool Remove(string key) => Data.ints.Remove(key) | Data.floats.Remove(key) | Data.strings.Remove(key);

        public static void DeleteAll() { store = new Store(); Save(); }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        /// <summary>Forgets the values in memory, so the next access reads the file of the current persistentDataPath.</summary>
        internal static void Unload() { store = null; }
    }
}
