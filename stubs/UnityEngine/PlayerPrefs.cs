// Stand-in for UnityEngine.PlayerPrefs: ints, floats and strings kept in memory and saved as JSON
// to the file the host names (PlayerPrefs.Load(path) / PlayerPrefs.Save()).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        class Saved
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> floats = new Dictionary<string, string>(); // "R" text: exact round trip
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>Host side: remembers the save file and reads it if it exists, else starts empty.</summary>
        public static void Load(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            var saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(path), Json);
            foreach (var kv in saved.ints) values[kv.Key] = kv.Value;
            foreach (var kv in saved.floats) values[kv.Key] = float.Parse(kv.Value, CultureInfo.InvariantCulture);
            foreach (var kv in saved.strings) values[kv.Key] = kv.Value;
        }

        /// <summary>Writes every key to the file named by Load.</summary>
        public static void Save()
        {
            // Values stay in memory and are written only by Save after Load has named a file.
            // Unity keeps prefs in its own platform store and also writes them when the
            // application quits.
            if (file == null) return;
            var saved = new Saved();
            foreach (var kv in values)
            {
                if (kv.Value is int i) saved.ints[kv.Key] = i;
                else if (kv.Value is float f) saved.floats[kv.Key] = f.ToString("R", CultureInfo.InvariantCulture);
                else saved.strings[kv.Key] = (string)kv.Value;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, JsonSerializer.Serialize(saved, Json));
        }
    }
}
