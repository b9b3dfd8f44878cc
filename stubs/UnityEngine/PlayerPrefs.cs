// Stand-in for UnityEngine.PlayerPrefs: the settings are kept in a JSON file in the player's folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public partial class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath => Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "playerprefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                return s_Values;
            }
        }
        /// <summary>
        /// Every set here writes the whole file straight away, and so does every DeleteKey that
        /// removes a key. Unity keeps changes in memory until Save is called or the application
        /// quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key, string prefix) => Values.TryGetValue(key, out string v) && v.StartsWith(prefix) ? v.Substring(2) : null;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, "i:") is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, "f:") is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "s:") ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }
}
