// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> s_Ints;
        private static string s_File;

        /// <summary>The keys of the current persistentDataPath, read from its file when that changed.</summary>
        private static Dictionary<string, int> Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Ints == null || s_File != file)
                {
                    s_File = file;
                    s_Ints = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file)) ?? new Dictionary<string, int>() : new Dictionary<string, int>();
                }
                return s_Ints;
            }
        }

        internal static void ClearCache()
        {
            s_Ints = null;
            s_File = null;
        }

        /// <summary>
        /// Rewrites the whole file on every call, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or application quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Data[key] = value;
            File.WriteAllText(s_File, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
    }
}
