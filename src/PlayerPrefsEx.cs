/*
 * Thin static facade over Unity PlayerPrefs that adds storing whole objects. SetObject turns a
 * value into a string with SerializeHelper and stores it under the key. GetObject reads that
 * string back and converts it, falling back to a default when nothing is stored.
 */
using UnityEngine;

public class PlayerPrefsEx 
{
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    /// <summary>
    /// Without a default, PlayerPrefs returns 0, 0 or an empty string for a missing key.
    /// </summary>
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void SetObject<T>(string key, T obj)
    {
        string strValue = SerializeHelper.BinarySerilizeToString(obj);
        // An empty serialized form is not written, so any earlier value under the key stays.
        if (strValue == "")
            return;
        PlayerPrefs.SetString(key, strValue);
    }

    public static T GetObject<T>(string key)
    {
        string strValue = PlayerPrefs.GetString(key);
        // A missing key reads as an empty string, so T's default, null for classes, comes back.
        if (string.IsNullOrEmpty(strValue))
        {
            return default(T);
        }

        return SerializeHelper.BinaryDeSerilalizeByString<T>(strValue);
    }

    public static T GetObject<T>(string key, T defaultValue)
    {
        string strValue = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(strValue))
            return defaultValue;

        T t = SerializeHelper.BinaryDeSerilalizeByString<T>(strValue);
        // Also falls back when the helper returns null.
        if (t == null)
            return defaultValue;

        return t;
    }

    /// <summary>
    /// Writes pending values to disk; otherwise Unity saves them on quit.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

}
