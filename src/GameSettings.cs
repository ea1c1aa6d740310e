/*
 * Holds the background music switch in memory and mirrors it to PlayerPrefsManager; Init runs
 * before the first scene loads, stores true when no value exists yet, then caches the stored
 * value.
 */
using UnityEngine;

public static class GameSettings
{
    private static bool _isBGMEnabled;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Init()
    {
        if (!PlayerPrefsManager.HasKey(PlayerPrefsManager.DefinedKeys.bool_IsBGMEnabled))
        {//Default value
            PlayerPrefsManager.SetBool(PlayerPrefsManager.DefinedKeys.bool_IsBGMEnabled, true);
        }
        _isBGMEnabled = PlayerPrefsManager.GetBool(PlayerPrefsManager.DefinedKeys.bool_IsBGMEnabled);
    }

    public static bool isBGMEnabled
    {
        get
        {
            return _isBGMEnabled;
        }
        // Each assignment is saved immediately, even when the value is unchanged.
        set
        {
            _isBGMEnabled = value;
            PlayerPrefsManager.SetBool(PlayerPrefsManager.DefinedKeys.bool_IsBGMEnabled, _isBGMEnabled);
        }
    }
}
