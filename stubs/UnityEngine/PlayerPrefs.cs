// Stand-in for UnityEngine (not Unity): PlayerPrefs, kept in a JSON file so progress survives a restart.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Host side: where the values live (relative paths are from the current directory).
        public static string FilePath { get; set; } = "Library/PlayerPrefs.json";

        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedPath;

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        /// <summary>
        /// Unlike Unity, this stub has no GetInt or GetFloat overload without a default value, and
        /// no DeleteKey.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            string path = Path.GetFullPath(FilePath);
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(path, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        private static void Set(string key, object value)
        {
            // Each Set and DeleteAll rewrites the whole file at once, whereas Unity keeps changes
            // in memory until Save is called or the application quits.
            Values[key] = value;
            Save();
        }

        // Loaded on first use and again whenever FilePath changes.
        private static Dictionary<string, object> Values
        {
            get
            {
                if (loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    values = Load(FilePath);
                }
                return values;
            }
        }

        private static Dictionary<string, object> Load(string path)
        {
            var result = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return result;
            }
            var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            JObject root = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), settings);
            if (root == null)
            {
                return result;
            }
            foreach (var pair in root)
            {
                switch (pair.Value.Type)
                {
                    case JTokenType.Integer:
                        result[pair.Key] = pair.Value.Value<int>();
                        break;
                    case JTokenType.Float:
                        result[pair.Key] = pair.Value.Value<float>();
                        break;
                    case JTokenType.String:
                        result[pair.Key] = pair.Value.Value<string>();
                        break;
                }
            }
            return result;
        }
    }
}
