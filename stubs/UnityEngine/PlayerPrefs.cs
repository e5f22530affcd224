// Stand-in for Unity's engine part PlayerPrefs (Unity itself can't be had here): string values kept
// in a JSON file (FilePath), read when first needed or after FilePath changes, written on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string path;
        private static Dictionary<string, string> values;

        // Default: $TOWER_PREFS, else <LocalApplicationData>/TowerGame/PlayerPrefs.json.
        public static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("TOWER_PREFS");
                return path ??= !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TowerGame", "PlayerPrefs.json");
            }
            set
            {
                path = value;
                values = null;
            }
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Written to the file at once, while Unity keeps changes in memory until Save or a
            // normal quit.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        private static void Save()
        {
            string file = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            File.WriteAllText(file, JsonSerializer.Serialize(values, options));
        }
    }
}
