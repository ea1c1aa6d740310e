// 存讀檔介面
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SLInterface : MonoBehaviour
{
    // Public Members
    [SerializeField]
    UnityEvent _OnInterfaceOpen;
    /// <summary>
    /// Raised by Close after the cancel sound; hiding the window is left to its listeners.
    /// </summary>
    [SerializeField]
    UnityEvent _OnInterfaceClose;

    // Private Members
    [SerializeField]
    AnimatedCanvas ui;
    Text title;
    /// <summary>
    /// buttons and the four arrays below are parallel: index i in each belongs to save slot i.
    /// </summary>
    SelectableEX[] buttons;
    Image[] buttonImgs;
    Text[] buttonEmptyDataTexts;
    Text[] buttonDescriptionTexts;
    Text[] buttonDateTexts;
    Text confirmInterface_Title;
    Text confirmInterface_Content;
    SelectableEX confirmInterface_ConfirmButton;

    // Monobehaviour Methods
    void Awake()
    {
        // Get references of interface components.
        ui = transform.GetComponentInChildren<AnimatedCanvas>();
        // Fixed child paths; if one is renamed, Find returns null and the chained GetComponent
        // throws. The serialized ui reference is replaced in Awake by the first AnimatedCanvas
        // found below this object.
        Transform saveLoadInterface = transform.Find("_Window/_Main/_Window");
        title = saveLoadInterface.Find("_Header/_Title").GetComponent<Text>();
        // The slot count is however many SelectableEX components sit under _Buttons, and slot
        // numbers follow their hierarchy order.
        buttons = saveLoadInterface.Find("_Buttons").GetComponentsInChildren<SelectableEX>();
        buttonImgs = new Image[buttons.Length];
        buttonEmptyDataTexts = new Text[buttons.Length];
        buttonDescriptionTexts = new Text[buttons.Length];
        buttonDateTexts = new Text[buttons.Length];
        for (int i = 0; i < buttons.Length; ++i)
        {
            buttonImgs[i] = buttons[i].transform.Find("_Inner").GetComponent<Image>();
            buttonEmptyDataTexts[i] = buttons[i].transform.Find("_EmptyDataText").GetComponent<Text>();
            buttonDescriptionTexts[i] = buttons[i].transform.Find("_DescriptionText").GetComponent<Text>();
            buttonDateTexts[i] = buttons[i].transform.Find("_DateText").GetComponent<Text>();
        }
        Transform confirmInterface = transform.Find("_Window/_Confirm/_Window");
        confirmInterface_Title = confirmInterface.Find("_Title").GetComponent<Text>();
        confirmInterface_Content = confirmInterface.Find("_Content").GetComponent<Text>();
        confirmInterface_ConfirmButton = confirmInterface.Find("_ConfirmButton").GetComponent<SelectableEX>();
    }

    // Private Methods
    void SetConfirmInterface(string title, string content, UnityAction confirmAction)
    {
        confirmInterface_Title.text = title;
        confirmInterface_Content.text = content;
        // Old listeners are dropped so only the latest confirm action runs when the Confirm page
        // is shown.
        confirmInterface_ConfirmButton.OnClickUpAndHover.RemoveAllListeners();
        confirmInterface_ConfirmButton.OnClickUpAndHover.AddListener(confirmAction);
        ui.Page("Confirm");
    }

    // Public Methods
    public void OpenSaveInterface()
    {
        // 開啟介面時預設顯示的畫面 (以免還停在確認畫面)
        _OnInterfaceOpen.Invoke();
        ui.Page("Default");
        // 初始化介面
        InitSaveInterface();
    }
    /// <summary>
    /// Every button is reset on each opening because interactable state, tint and listeners from a
    /// previous load view would otherwise carry over.
    /// </summary>
    void InitSaveInterface()
    {
        // 設定標題
        title.text = "保存進度";
        // 處理檔名
        string relatedSaveDataFileName = LocalizationMananger.GetCurrentLanguage();
        // 載入所有存檔
        SLManager<SaveDataGOG>.LoadAll(relatedSaveDataFileName);
        // 根據存檔狀態呈現按鈕
        for (byte i = 0; i < buttons.Length; ++i)
        {
            // 按鈕一律先可互動
            buttons[i].interactable = true;
            // 按鈕一律先把顏色與監聽重置
            buttonImgs[i].color = new Color32(245, 245, 245, 255);
            buttons[i].OnClickUpAndHover.RemoveAllListeners();
            // 顯示文字內容
            SaveDataGOG tempSaveData;
            // Save files are keyed by the current language, so each language keeps its own slots.
            // LoadAll runs before the per-slot Load, which returns false for an empty slot.
            if (SLManager<SaveDataGOG>.Load(relatedSaveDataFileName, i, out tempSaveData))
            {
                // 有東西的存檔：
                // 改變文字狀態
                buttonEmptyDataTexts[i].text = string.Empty;
                buttonDescriptionTexts[i].text = string.Format(
                    "[ {0} - {1} ]",
                    tempSaveData.characterIdentity, tempSaveData.chapterName
                );
                // Only the minute is padded to two digits, so hour 9, minute 5 shows as "9:05".
                buttonDateTexts[i].text = string.Format(
                    "{0}.{1}.{2}, {3}:{4:00}",
                    tempSaveData.saveDate.year, tempSaveData.saveDate.month, tempSaveData.saveDate.day,
                    tempSaveData.saveDate.hour, tempSaveData.saveDate.minute
                );
                // 設定新的監聽點
                byte targetLine = i;
                // In the save view every slot stays clickable. A filled slot asks before
                // overwriting, while an empty one saves at once (below). targetLine copies the
                // byte index for the lambda.
                buttons[i].OnClickUpAndHover.AddListener(() =>
                {
                    PlayUISFX_Confirm();
                    SetConfirmInterface("覆蓋進度", "確認要覆蓋之前的進度嗎？", () =>
                    {
                        PlayUISFX_Success();
                        // Writes the live game state MainManager.data into this slot of the
                        // language's file.
                        SLManager<SaveDataGOG>.Save(MainManager.data, relatedSaveDataFileName, targetLine);
                        ui.Page("SaveComplete");
                    });
                });
            }
            else
            {
                // 無東西的存檔：
                // 改變文字狀態
                buttonEmptyDataTexts[i].text = "( 空記錄 )";
                buttonDescriptionTexts[i].text = string.Empty;
                buttonDateTexts[i].text = string.Empty;
                // 設定新的監聽點
                byte targetLine = i;
                buttons[i].OnClickUpAndHover.AddListener(() =>
                {
                    PlayUISFX_Success();
                    SLManager<SaveDataGOG>.Save(MainManager.data, relatedSaveDataFileName, targetLine);
                    ui.Page("SaveComplete");
                });
            }
        }
    }

    public void OpenLoadInterface()
    {
        // 開啟介面時預設顯示的畫面 (以免還停在確認畫面)
        _OnInterfaceOpen.Invoke();
        ui.Page("Default");
        // 初始化介面
        InitLoadInterface();
    }
    /// <summary>
    /// Mirrors InitSaveInterface, except that empty slots are disabled and clicks load rather than
    /// save.
    /// </summary>
    void InitLoadInterface()
    {
        // 設定標題
        title.text = "讀取進度";
        // 處理檔名
        string relatedSaveDataFileName = LocalizationMananger.GetCurrentLanguage();
        // 載入所有存檔
        SLManager<SaveDataGOG>.LoadAll(relatedSaveDataFileName);
        // 根據存檔狀態呈現按鈕
        for (byte i = 0; i < buttons.Length; ++i)
        {
            // 按鈕一律先把監聽重置
            buttons[i].OnClickUpAndHover.RemoveAllListeners();
            // 顯示文字內容
            SaveDataGOG tempSaveData;
            // The load view greys out and disables empty slots (120) and gives filled slots a
            // lighter tint (230); the save view uses 245 for every slot.
            if (SLManager<SaveDataGOG>.Load(relatedSaveDataFileName, i, out tempSaveData))
            {
                // 有東西的存檔：
                // 按鈕可互動
                buttons[i].interactable = true;
                // 按鈕的顏色改變
                buttonImgs[i].color = new Color32(230, 230, 230, 255);
                // 改變文字狀態
                buttonEmptyDataTexts[i].text = string.Empty;
                buttonDescriptionTexts[i].text = string.Format(
                    "[ {0} - {1} ]",
                    tempSaveData.characterIdentity, tempSaveData.chapterName
                );
                buttonDateTexts[i].text = string.Format(
                    "{0}.{1}.{2}, {3}:{4:00}",
                    tempSaveData.saveDate.year, tempSaveData.saveDate.month, tempSaveData.saveDate.day,
                    tempSaveData.saveDate.hour, tempSaveData.saveDate.minute
                );
                // 設定新的監聽點
                buttons[i].OnClickUpAndHover.AddListener(() =>
                {
                    // tempSaveData is declared inside the loop body, so each handler keeps the
                    // record read for its own slot.
                    PlayUISFX_Confirm();
                    // A non-null MainManager.data asks for confirmation before loading. Otherwise
                    // the window stops taking input and the screen fades out over one second
                    // before StartGame runs.
                    if (MainManager.data != null)
                    {
                        SetConfirmInterface("讀取進度", "未保存的進度將會丟失，確定讀取嗎？", () =>
                        {
                            MainManager.StartGame(tempSaveData);
                        });
                    }
                    else
                    {
                        ui.isInteractable = false;
                        ScreenFade.FadeOut(1f, false, () =>
                        {
                            MainManager.StartGame(tempSaveData);
                        });
                    }
                });
            }
            else
            {
                // 無東西的存檔：
                // 按鈕不可互動
                buttons[i].interactable = false;
                // 按鈕的顏色改變
                buttonImgs[i].color = new Color32(120, 120, 120, 255);
                // 改變文字狀態
                buttonEmptyDataTexts[i].text = "( 空記錄 )";
                buttonDescriptionTexts[i].text = string.Empty;
                buttonDateTexts[i].text = string.Empty;
            }
        }
    }

    public void Close()
    {
        PlayUISFX_Cancel();
        _OnInterfaceClose.Invoke();
    }

    /// <summary>
    /// Public sound helpers; the slot handlers play Confirm on a click and Success when a save is
    /// written.
    /// </summary>
    public void PlayUISFX_Highlight()
    {
        AudioManager.instance.PlayUISFX("UI/ButtonHighlight");
    }
    public void PlayUISFX_Confirm()
    {
        AudioManager.instance.PlayUISFX("UI/ButtonConfirm");
    }
    public void PlayUISFX_Cancel()
    {
        AudioManager.instance.PlayUISFX("UI/ButtonCancel");
    }
    public void PlayUISFX_Success()
    {
        AudioManager.instance.PlayUISFX("UI/Hint");
    }
}
