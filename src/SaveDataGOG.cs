/*
 * Holds one playthrough's save state for a character story. Identity fields are fixed by the
 * constructor and exposed read-only, stats have setters that log real changes, and flags form a
 * list of distinct names. CheckCondition tests a comma-separated condition string against those
 * stats and flags. Fields carry SerializeField so Unity serialization can write them, and Log
 * stays silent while logEnabled is false.
 */
using System.Collections.Generic;
using UnityEngine;

using static GameConfig;

// 存檔資料類別 (Second Test Only)
public class SaveDataGOG : SaveDataBase
{
    #region Members
    /* ======================
     *     Section: Member
     * ====================== */
    [SerializeField]
    public bool isSharingRequested;
    [SerializeField]
    public bool isGoingToEnterQA;
    [SerializeField]
    public string endingName;
    // 可序列化的內容
    [SerializeField]
    string _characterIdentity;
    public string characterIdentity => _characterIdentity;
    [SerializeField]
    string _storyIdentity;
    public string storyIdentity => _storyIdentity;
    [SerializeField]
    string _language;
    public string language => _language;
    /// <summary>
    /// For example, "Matt_MainStory" with "ChineseTraditional" gives
    /// "Matt_MainStory_ChineseTraditional".
    /// </summary>
    public string storyLogName => storyIdentity + '_' + language;
    [SerializeField]
    string _chapterName;
    public string chapterName
    {
        get => _chapterName;
        set
        {
            // This setter and the stat setters below return early on an equal value, so only
            // actual changes are logged.
            if (_chapterName == value) return;
            Log(string.Format("ChapterName：{0} -> {1}", _chapterName, value));
            _chapterName = value;
        }
    }
    [SerializeField]
    string _playerName;
    public string playerName => _playerName;
    [SerializeField]
    int _progress;
    public int progress
    {
        get => _progress;
        set
        {
            if (_progress == value) return;
            Log(string.Format("Progress: {0} -> {1}", _progress, value));
            _progress = value;
        }
    }
    [SerializeField]
    int _liking;
    public int liking
    {
        get => _liking;
        set
        {
            if (_liking == value) return;
            Log(string.Format("Liking: {0} -> {1}", _liking, value));
            _liking = value;
        }
    }
    [SerializeField]
    int _aggressivity;
    public int aggressivity
    {
        get => _aggressivity;
        set
        {
            if (_aggressivity == value) return;
            Log(string.Format("Aggressivity: {0} -> {1}", _aggressivity, value));
            _aggressivity = value;
        }
    }
    [SerializeField]
    List<string> _flags;
    /// <summary>
    /// ToArray returns a new array, so callers can't change the list through it; AddFlag and
    /// RemoveFlag are the only ways to change it.
    /// </summary>
    public string[] flags => _flags.ToArray();
    #endregion
    #region Context
    /* =====================
     *     Section: CGUI
     * ===================== */
    [SerializeField]
    public bool noCGUnlocked = true;
    /* ======================
     *     Section: Status
     * ====================== */
    public void AddFlag(string flag)
    {
        // Null, empty and duplicate flags are ignored, so _flags stays a list of distinct
        // non-empty names.
        if (string.IsNullOrEmpty(flag)) return;
        if (!_flags.Contains(flag))
        {
            Log("Add Flag: " + flag);
            _flags.Add(flag);
        }
    }
    public void RemoveFlag(string flag)
    {
        // Removing a flag that isn't present does nothing.
        if (_flags.Contains(flag)) _flags.Remove(flag);
    }
    public bool CheckCondition(string condition)
    {
        // Every entry is checked and logged, even after one fails, and the results are combined
        // with AND. An empty string, or one holding only commas, returns true; a null condition
        // throws in Split.
        bool result = true;

        // 判定是否需以逗號為切點，切割要比較的條件。若判定為條件達成，則“result”值維持為“true”。
        string[] conditions = condition.Split(',');
        for (int i = 0; i < conditions.Length; i++)
        {
            if (string.IsNullOrEmpty(conditions[i])) continue; // 該條件內容為空時

            // 用以判定的比較項與結果。
            string judgingContent = string.Empty;
            bool judgingResult = true;

            // 判定屬性比較。若條件格式確認為摘要語(<>)，且摘要之後的憑證雖然透過強制轉型所需要的數據格式為(int)，則開始判定。
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^<[LA]{1}[0-9\-]+>$");
            // Substring(2, Length - 3) drops the leading "<L" or "<A" and the trailing ">". So
            // "<L10>" passes when liking is at least 10, and "<A-3>" when aggressivity is -3 or
            // more. "<L1-2>" fits the pattern but fails TryParse, so it is checked as a flag name.
            if (regex.IsMatch(conditions[i]) && int.TryParse(conditions[i].Substring(2, conditions[i].Length - 3), out int _))
            {
                judgingContent = "Int Compare";
                switch (conditions[i][1])
                // 該判定比較之項目為LIKING亦或AGGRESSIVITY。若都不是，則“judgingResult”值維持為“true”。
                {
                    case 'L':
                        judgingResult = liking >= System.Convert.ToInt32(conditions[i].Substring(2, conditions[i].Length - 3));
                        break;
                    case 'A':
                        judgingResult = aggressivity >= System.Convert.ToInt32(conditions[i].Substring(2, conditions[i].Length - 3));
                        break;
                }
            }
            else // 判定FLAG狀態。若該FLAG名稱列入旗標清單(_flags)中，則判定為條件達成。
            {
                judgingContent = "Flag Check";
                // Any other entry, including a malformed bracket entry, must appear exactly in
                // _flags. For example, "<L10>,metFriend" needs liking of at least 10 and the flag
                // "metFriend".
                judgingResult = _flags.Contains(conditions[i]);
            }
            // 最終比較結果若為“false”，則"result"值會套用為"false"。
            if (!judgingResult) result = false;
            Log(string.Format("Condition Checking {0} ({1}): {2}",
                judgingResult ? "Succeeded" : "Failed", judgingContent, conditions[i]));
        }
        return result; // 只要其中一個判定比較結果不成功，總比較就會不成功。(AND)
    }
    #endregion

    // Constructor
    public SaveDataGOG(string characterIdentity, string storyIdentity, string language, string playerName)
    {
        _characterIdentity = characterIdentity;
        _storyIdentity = storyIdentity;
        _language = language;
        _playerName = playerName;
        // A new record starts with progress at -1, no flags, a null endingName and noCGUnlocked
        // true.
        _progress = -1;
        _liking = 0;
        _aggressivity = 0;
        _flags = new List<string>();
    }

    // Logging
    static readonly bool logEnabled = false;
    static void Log(string log)
    {
        if (logEnabled) UnityEngine.Debug.Log("[SaveDataGOG] " + log);
    }
}
