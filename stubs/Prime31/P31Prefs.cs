// Stand-in for Prime31's P31Prefs (namespace Prime31): a key-value store, here kept in UnityEngine.PlayerPrefs.
// The bool third argument of get/setString is not explained by any caller, so it changes nothing.
// Bools are stored as the int 1 or 0; synchronize saves PlayerPrefs.
using UnityEngine;

namespace Prime31
{
    public static class P31Prefs
    {
        public static int getInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void setInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

        public static float getFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void setFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

        public static string getString(string key, string defaultValue, bool flag) { return PlayerPrefs.GetString(key, defaultValue); }
        public static void setString(string key, string value, bool flag) { PlayerPrefs.SetString(key, value); }

        public static bool getBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void setBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

        public static void synchronize() { PlayerPrefs.Save(); }
    }
}
