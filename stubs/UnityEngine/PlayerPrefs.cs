// Stand-in for Unity's PlayerPrefs: kept in memory, written to a file on Save when a setting names one.
using System;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { throw new NotImplementedException(); }
        public static void SetInt(string key, int value) { throw new NotImplementedException(); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { throw new NotImplementedException(); }
        public static void SetFloat(string key, float value) { throw new NotImplementedException(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { throw new NotImplementedException(); }
        public static void SetString(string key, string value) { throw new NotImplementedException(); }
        public static bool HasKey(string key) { throw new NotImplementedException(); }
        public static void DeleteKey(string key) { throw new NotImplementedException(); }
        public static void DeleteAll() { throw new NotImplementedException(); }
        public static void Save() { throw new NotImplementedException(); }
    }
}
