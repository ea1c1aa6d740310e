/*
 * Wraps PlayerPrefs so that keys come from enums instead of free strings. Fixed keys use the
 * DefinedKeys member name as stored. Families of keys join a DefinedPrefixes member name, an
 * underscore and a suffix given by the caller. Bools are stored as ints, 1 for true and 0 for
 * false.
 */
using UnityEngine;

/// <summary>
/// 为PlayPrefs添加封装，校验键，类型安全
/// </summary>
public class PlayerPrefsManager : MonoBehaviour
{
    /// <summary>
    /// Stored keys are the member names, so renaming a member leaves earlier saved values under the
    /// old name.
    /// </summary>
    public enum DefinedKeys
    {
        //添加非相似类型的定义键，例如：int_Volume
        bool_IsBGMEnabled,
        bool_IsQAFinished,
    }

    public enum DefinedPrefixes
    {
        //添加相似类型的定义键的前缀，例如：bool_
        bool_CGUnlocked,
        bool_StoryUnlocked,
    }

    /*---------- 非相似类型的定义键 ----------*/

    public static void SetInt(DefinedKeys key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    public static void SetFloat(DefinedKeys key, float value)
    {
        PlayerPrefs.SetFloat(key.ToString(), value);
    }

    public static void SetString(DefinedKeys key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public static void SetBool(DefinedKeys key, bool value)
    {
        PlayerPrefs.SetInt(key.ToString(), value ? 1 : 0);
    }

    public static int GetInt(DefinedKeys key)
    {
        return PlayerPrefs.GetInt(key.ToString());
    }

    public static float GetFloat(DefinedKeys key)
    {
        return PlayerPrefs.GetFloat(key.ToString());
    }

    public static string GetString(DefinedKeys key)
    {
        // A key that was never set returns an empty string, which is the PlayerPrefs default.
        return PlayerPrefs.GetString(key.ToString());
    }

    public static bool GetBool(DefinedKeys key)
    {
        // Any nonzero int reads as true, and a key that was never set returns the PlayerPrefs
        // default of 0, so it reads as false.
        return PlayerPrefs.GetInt(key.ToString()) != 0;
    }

    public static bool HasKey(DefinedKeys key)
    {
        return PlayerPrefs.HasKey(key.ToString());
    }

    /* ---------- 相似类型的定义键 ---------- */

    public static void SetInt(DefinedPrefixes prefix, string suffix, int value)
    {
        // For example, bool_CGUnlocked with suffix 3 gives the key bool_CGUnlocked_3; the bool_
        // part of a name is not checked, so any setter accepts any member.
        PlayerPrefs.SetInt(prefix + "_" + suffix, value);
    }

    public static void SetFloat(DefinedPrefixes prefix, string suffix, float value)
    {
        PlayerPrefs.SetFloat(prefix + "_" + suffix, value);
    }

    public static void SetString(DefinedPrefixes prefix, string suffix, string value)
    {
        PlayerPrefs.SetString(prefix + "_" + suffix, value);
    }

    public static void SetBool(DefinedPrefixes prefix, string suffix, bool value)
    {
        PlayerPrefs.SetInt(prefix + "_" + suffix, value ? 1 : 0);
    }

    public static int GetInt(DefinedPrefixes prefix, string suffix)
    {
        return PlayerPrefs.GetInt(prefix + "_" + suffix);
    }

    public static float GetFloat(DefinedPrefixes prefix, string suffix)
    {
        return PlayerPrefs.GetFloat(prefix + "_" + suffix);
    }

    public static string GetString(DefinedPrefixes prefix, string suffix)
    {
        return PlayerPrefs.GetString(prefix + "_" + suffix);
    }

    public static bool GetBool(DefinedPrefixes prefix, string suffix)
    {
        return PlayerPrefs.GetInt(prefix + "_" + suffix) != 0;
    }

    public static bool HasKey(DefinedPrefixes prefix, string suffix)
    {
        return PlayerPrefs.HasKey(prefix + "_" + suffix);
    }
}
