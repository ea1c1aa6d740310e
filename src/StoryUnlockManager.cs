/*
 * Tracks unlocked stories as boolean player prefs keyed by story identity, and at startup unlocks
 * the first story of character config 0.
 */
using UnityEngine;
using static PlayerPrefsManager;

public static class StoryUnlockManager
{
    #region Members
    #endregion
    #region Methods
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void Awake()
    {
        UnlockStory(GameConfig.GetCharacterConfig(0).storyConfigs[0].storyIdentity); // 開給'Matt'的第一個故事
    }

    public static bool CheckStoryUnlock(string storyIdentity)
    {
        return GetBool(DefinedPrefixes.bool_StoryUnlocked, storyIdentity);
    }
    public static void UnlockStory(string storyIdentity)
    {
        // The log line and the analytics event fire only the first time a given story is unlocked.
        if (!CheckStoryUnlock(storyIdentity))
        {
            Debug.Log("[StoryUnlockManager] Story Unlocked: " + storyIdentity);
            SetBool(DefinedPrefixes.bool_StoryUnlocked, storyIdentity, true);
            AnalySDKController.trackEvent("SecondTest_StoryUnlock", new System.Collections.Hashtable {
                { "StoryIdentity", storyIdentity }
            });
        }
    }
    #endregion
}
