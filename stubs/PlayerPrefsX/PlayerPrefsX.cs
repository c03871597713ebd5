// Stand-in for the PlayerPrefsX helper (global namespace): int, float and string arrays and bools kept in
// UnityEngine.PlayerPrefs. An array is stored as JSON text under its key, a bool as the int 1 or 0.
// When the key is missing (or holds no array) the getters build the default the callers describe:
// defaultSize entries of defaultValue, or defaultSize entries copied from a default array (0 past its end).
using System;
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static bool SetIntArray(string key, int[] intArray) { return SetArray(key, intArray); }
    public static bool SetFloatArray(string key, float[] floatArray) { return SetArray(key, floatArray); }
    public static bool SetStringArray(string key, string[] stringArray) { return SetArray(key, stringArray); }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize) { return Read<int>(key) ?? Filled(defaultValue, defaultSize); }
    public static int[] GetIntArray(string key, int[] defaultValue, int defaultSize) { return Read<int>(key) ?? Copied(defaultValue, defaultSize); }

    public static float[] GetFloatArray(string key, float[] defaultValue, int defaultSize) { return Read<float>(key) ?? Copied(defaultValue, defaultSize); }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize) { return Read<string>(key) ?? Filled(defaultValue, defaultSize); }

    static bool SetArray<T>(string key, T[] values)
    {
        if (values == null) return false;
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(values));
        return true;
    }

    static T[] Read<T>(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        try { return string.IsNullOrEmpty(text) ? null : JsonConvert.DeserializeObject<T[]>(text); }
        catch (JsonException) { return null; }
    }

    static T[] Filled<T>(T value, int size)
    {
        var a = new T[Math.Max(size, 0)];
        for (int i = 0; i < a.Length; i++) a[i] = value;
        return a;
    }

    static T[] Copied<T>(T[] source, int size)
    {
        var a = new T[Math.Max(size, 0)];
        if (source != null) Array.Copy(source, a, Math.Min(source.Length, a.Length));
        return a;
    }
}
