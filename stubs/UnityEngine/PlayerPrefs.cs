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
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            {
                                values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static void Save()
        {
            string file = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, options))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, string> kv in values)
                    {
                        w.WriteString(kv.Key, kv.Value);
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(file + ".tmp", stream.ToArray());
            }
            File.Move(file + ".tmp", file, true);
        }
    }
}
