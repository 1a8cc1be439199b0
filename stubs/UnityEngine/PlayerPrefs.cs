// Stands in for Unity's PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath, saved on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs =>
            prefs ??= System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

        static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs));

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Every SetString rewrites the whole file at once, where Unity writes preferences to disk
        /// only on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }
}
