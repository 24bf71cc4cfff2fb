// Stand-in for UnityEngine.PlayerPrefs: typed key/values kept in PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new();
            public Dictionary<string, float> floats { get; set; } = new();
            public Dictionary<string, string> strings { get; set; } = new();
        }
        static readonly JsonSerializerOptions Opts = new() { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static Dictionary<string, object> _data;
        static string _dir;
        static DateTime _stamp;
        static DateTime Stamp => File.Exists(FilePath) ? File.GetLastWriteTimeUtc(FilePath) : DateTime.MinValue;
        public const string FileName = "PlayerPrefs.json";
        static string FilePath => Path.Combine(Application.persistentDataPath ?? "", FileName);

        static Dictionary<string, object> Data
        {
            get
            {
                // Read again when the folder changes or the file was changed or removed by someone else.
                if (_data != null && _dir == Application.persistentDataPath && _stamp == Stamp) return _data;
                _dir = Application.persistentDataPath;
                _stamp = Stamp;
                _data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), Opts) ?? new Store();
                    foreach (var kv in s.ints) _data[kv.Key] = kv.Value;
                    foreach (var kv in s.floats) _data[kv.Key] = kv.Value;
                    foreach (var kv in s.strings) _data[kv.Key] = kv.Value;
                }
                return _data;
            }
        }

        static T Get<T>(string key, T def) => Data.TryGetValue(key, out var v) && v is T t ? t : def;
        /// <summary>
        /// Each set rewrites the whole file at once. Unity instead keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Data[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void Save()
        {
            var s = new Store();
            foreach (var kv in Data)
                switch (kv.Value)
                {
                    case int i: s.ints[kv.Key] = i; break;
                    case float f: s.floats[kv.Key] = f; break;
                    case string str: s.strings[kv.Key] = str; break;
                }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s, Opts));
            _stamp = Stamp;
        }
    }
}
