/*
 * Holds character, story and CG settings in one asset loaded from Resources and exposes them
 * through static lookups. The asset is loaded on first access and then cached. Each character
 * entry nests its stories, and each story lists its CGs, whose identity is taken from the name of
 * the screenshot sprite.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu]
public class GameConfig : ScriptableObject // 位于 Resources 目录下
{
    private static GameConfig _instance;
    private static GameConfig instance
    {
        get
        {
            if (_instance == null)
            {
                // Loads the asset named "GameConfig" from a Resources folder; while nothing is
                // found, the load is retried on each access.
                _instance = Resources.Load<GameConfig>(nameof(GameConfig));
            }
            return _instance;
        }
    }

    [SerializeField, Tooltip("角色配置")]
    private CharacterConfig[] characterConfigs;

    [SerializeField, Tooltip("未开放的角色海报")]
    private Texture[] unavailableCharacterPosters;

    public static int GetCharacterCount()
    {
        return instance.characterConfigs.Length;
    }

    public static CharacterConfig GetCharacterConfig(int index)
    {
        // Out-of-range indices, including negative ones, give null instead of an exception.
        if (index >= 0 && index < GetCharacterCount())
        {
            return instance.characterConfigs[index];
        }

        return null;
    }

    // return -1 if the character is not found
    public static int GetCharacterIndex(string characterIdentity)
    {
        // Identities are compared exactly; when there are duplicates, the index of the first match
        // is returned.
        return Array.FindIndex(instance.characterConfigs, obj => obj.characterIdentity == characterIdentity);
    }

    public static int GetUnavailableCharacterCount()
    {
        return instance.unavailableCharacterPosters.Length;
    }

    public static Texture GetUnavailableCharacterPoster(int index)
    {
        // Unlike GetCharacterConfig this has no range check, so callers must keep index between 0
        // and GetUnavailableCharacterCount() - 1.
        return instance.unavailableCharacterPosters[index];
    }

    [Serializable]
    public class CharacterConfig
    {
        [SerializeField, Tooltip("角色ID")]
        public string characterIdentity;

        [SerializeField, Tooltip("角色选择界面海报")]
        public Texture characterSelectionPoster;

        [SerializeField, Tooltip("用于展厅界面的图片")]
        public Sprite galleryInterfaceImage;

        [SerializeField, Tooltip("该角色的故事配置")]
        public StoryConfig[] storyConfigs;

        [Serializable]
        public class StoryConfig
        {
            [SerializeField, Tooltip("故事ID\n格式参考：Matt_MainStory")]
            public string storyIdentity;

            [SerializeField, Tooltip("该故事的CG配置\n\n用于展厅的CG截图的文件名，同时也是该CG的CgIdentity\n格式参考：Matt_Perfect")]
            public CgConfig[] cgConfigs;

            [Serializable]
            public class CgConfig
            {
                [SerializeField, Tooltip("该CG对应的截图，其文件名同时也是此CG的CgIdentity")]
                public Sprite cgShot;

                /// <summary>
                /// A sprite named "Matt_Perfect" yields the identity "Matt_Perfect"; with no sprite
                /// assigned, the identity is null.
                /// </summary>
                public string cgIdentity { get { return cgShot == null ? null : cgShot.name; } }
            }
        }
    }
}
