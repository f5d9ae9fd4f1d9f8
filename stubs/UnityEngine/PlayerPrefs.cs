// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store s_Store;
        private static string s_File;

        /// <summary>The keys of the current persistentDataPath, read from its file when that changed.</summary>
        private static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Store == null || s_File != file)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return s_Store;
            }
        }

        internal static void ClearCache()
        {
            s_Store = null;
            s_File = null;
        }

        private static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.strings[key] = value ?? "";
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            var data = Data;
            data.ints.Clear();
            data.floats.Clear();
            data.strings.Clear();
            Save();
        }

        public static void Save()
        {
            var data = Data;
            File.WriteAllText(s_File, JsonConvert.SerializeObject(data, Formatting.Indented));
        }
    }
}
