/*
 * Migrates stored save data between builds. Before the first scene loads, it reads the version
 * recorded in PlayerPrefs, which is -1 when none is stored. It then runs the Remedy steps and
 * records currentVersion.
 */
using UnityEngine;

// 版本升級補償機制，在 Player Prefs 沒有清除時，每個 Build 版本都需要進行補償
public class UpgradeRemedy
{
    const int currentVersion = 0;
    static void Remedy(int version)
    {
        switch (version)
        {
            // Remedy from ver. -1
            case -1:
                {
                    // Step -1 moves slots 0–3 from the "Matt" file into the "ChineseTraditional"
                    // file. Each record is rebuilt with the new identity fields and its state
                    // copied through the setters and AddFlag, then null is saved into the old
                    // slot.
                    for (byte i = 0; i < 4; i++)
                    {
                        if (SLManager<SaveDataGOG>.Load("Matt", i, out SaveDataGOG data))
                        {
                            SaveDataGOG newData = new SaveDataGOG(
                                "Matt", "Matt_MainStory", "ChineseTraditional", data.playerName);
                            newData.noCGUnlocked = data.noCGUnlocked;
                            newData.isSharingRequested = data.isSharingRequested;
                            newData.isGoingToEnterQA = data.isGoingToEnterQA;
                            newData.endingName = data.endingName;
                            newData.chapterName = data.chapterName;
                            newData.progress = data.progress;
                            newData.liking = data.liking;
                            newData.aggressivity = data.aggressivity;
                            foreach (string flag in data.flags) newData.AddFlag(flag);

                            SLManager<SaveDataGOG>.Save(newData, "ChineseTraditional", i);
                            SLManager<SaveDataGOG>.Save(null, "Matt", i);
                        }
                    }

                    break;
                }
        }
    }
    /// <summary>
    /// BeforeSceneLoad makes this run ahead of the AfterSceneLoad startup hooks.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Awake()
    {
        string recordKey = "UpgradeRemedy_RecordedVersion";

        // 原存放版本
        int recordedVersion = PlayerPrefs.GetInt(recordKey, -1);

        // 按版本順序進行補償
        for (int i = recordedVersion; i < currentVersion; ++i)
        {
            // For example, recorded version -1 with currentVersion 0 runs Remedy(-1) once in this
            // loop. When the recorded version already equals 0, the loop is skipped, and the later
            // Remedy(0) matches no case.
            Debug.Log("[UpgradeRemedy] " + i + "->" + (i + 1));
            Remedy(i);
        }
        // 進行版本正常補償
        Remedy(recordedVersion);

        // 標記升級版本
        PlayerPrefs.SetInt(recordKey, currentVersion);
    }
}
