// Stand-in for Unity's PlayerPrefs: kept in memory; when the environment variable PLAYERPREFS_FILE
// names a file, it is read on first use and written on Save (JSON).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                {
                    try
                    {
                        foreach (var e in JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(file)))
                            values[e.Key] = e.Value.i ?? e.Value.f ?? (object)e.Value.s;
                    }
                    catch (Exception ex) { Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + ex.Message); }
                }
                return values;
            }
        }
        sealed class Entry { public int? i; public float? f; public string s; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>Writes the prefs to the PLAYERPREFS_FILE file, if that setting is given.</summary>
        public static void Save()
        {
            string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            // Without PLAYERPREFS_FILE, Save writes nothing and the values last only while the
            // process runs, unlike Unity, which keeps them on disk.
            if (string.IsNullOrEmpty(file)) return;
            var entries = new Dictionary<string, Entry>();
            foreach (var kv in Values)
                entries[kv.Key] = kv.Value is int i ? new Entry { i = i } : kv.Value is float f ? new Entry { f = f } : new Entry { s = (string)kv.Value };
            File.WriteAllText(file, JsonConvert.SerializeObject(entries, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
        }
        /// <summary>Forgets the prefs in memory (the file is not read again).</summary>
        internal static void Clear() { values = new Dictionary<string, object>(); }
    }
}
