// Stand-in for Unity's engine: PlayerPrefs, kept as JSON in PlayerPrefs.json under
// Application.persistentDataPath and written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        /// <summary>A key holds one value of one kind; setting another kind replaces it.</summary>
        private sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static Store store;
        private static string storePath;

        public static int GetInt(string key, int defaultValue = 0) =>
            Load().Ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Load().Floats.TryGetValue(key, out float value) ? value : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Load().Strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Remove(key);
            store.Ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            store.Floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            store.Strings[key] = value;
            Write();
        }

        private static void Remove(string key)
        {
            Load();
            store.Ints.Remove(key);
            store.Floats.Remove(key);
            store.Strings.Remove(key);
        }

        /// <summary>Reads the file again when persistentDataPath names another folder.</summary>
        private static Store Load()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (store == null || path != storePath)
            {
                storePath = path;
                store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
            }
            return store;
        }

        /// <summary>
        /// The whole store is written to the file after each Set call. Unity instead writes
        /// preferences to disk on PlayerPrefs.Save or when the application quits.
        /// </summary>
        private static void Write() => File.WriteAllText(storePath, JsonConvert.SerializeObject(store, Formatting.Indented));
    }
}
