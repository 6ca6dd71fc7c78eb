// Stand-in for Unity's PlayerPrefs: real, kept in PlayerPrefs.json under Application.persistentDataPath, written
// on every set or delete and on Save. A key holds one type: asking it for another gives the default.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storeFile;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Read again whenever the folder changes (a test that points the setting elsewhere).
        static Store Current
        {
            get
            {
                var file = FilePath;
                if (store == null || storeFile != file)
                {
                    storeFile = file;
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return store;
            }
        }

        // The engine starts afresh: read the file again.
        internal static void Reload() { store = null; }

        static void Remove(Store s, string key)
        {
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
        }

        public static void SetInt(string key, int value) { var s = Current; Remove(s, key); s.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { var s = Current; Remove(s, key); s.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { var s = Current; Remove(s, key); s.Strings[key] = value ?? ""; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Current.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Current.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Current.Strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key)
        {
            var s = Current;
            return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key) { Remove(Current, key); Save(); }

        public static void DeleteAll()
        {
            store = new Store();
            storeFile = FilePath;
            Save();
        }

        public static void Save()
        {
            var s = Current;
            File.WriteAllText(storeFile, JsonSerializer.Serialize(s));
        }
    }
}
