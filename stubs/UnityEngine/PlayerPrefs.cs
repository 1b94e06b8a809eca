// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in $FOCUS2_DATA/PlayerPrefs.json (default ".focus2").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;

        static string FilePath
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("FOCUS2_DATA") ?? ".focus2", "PlayerPrefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Forget() { store = null; }

        static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            Remove(key);
            values[key] = value;
            // Each set writes the whole file at once in this stub, while Unity keeps changes in
            // memory until Save or the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }

        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }

        public static float GetFloat(string key, float defaultValue) { return Get(Data.floats, key, defaultValue); }

        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            // DeleteKey also writes the file at once here, unlike Unity.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
