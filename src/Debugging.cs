/*
 * Debug overlays for the running story. ExpressionPrinter shows the current face animation name of
 * one ChrController in a label that fades in whenever the name changes and fades out while it is
 * empty. Inspection copies MainManager.data into its fields every frame and lists its flags in
 * pooled rows with delete buttons. A pointer drag changes liking or aggressivity, and typing a new
 * progress value restarts the game. While no data exists, every field and flag row is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCanvas : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    private bool isActive;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        Destroy(gameObject);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
            isActive = !isActive;

        // Alpha moves at 5 per second, so a full fade takes about 0.2 s.
        canvasGroup.alpha += Time.deltaTime * (isActive ? 1 : -1) * 5;
        canvasGroup.blocksRaycasts = isActive;
        canvasGroup.interactable = isActive;
    }
}

public class ExpressionPrinter : MonoBehaviour
{
    [SerializeField]
    private ChrController target;

    private CanvasGroup ui;
    private Text text;

    private void Awake()
    {
        ui = GetComponent<CanvasGroup>();
        text = GetComponentInChildren<Text>();

        ui.alpha = 0;
    }

    private void Update()
    {
        if ((target != null) && (!string.IsNullOrEmpty(target.expression)))
        {
            if (text.text != target.expression)
            {
                text.text = target.expression;
                // A changed name starts again from transparent so the new text fades in. The lerp
                // factor 10 × deltaTime, about 0.17 per frame at 60 fps, closes most of the gap
                // within a few tenths of a second.
                ui.alpha = 0f;
            }
            ui.alpha = Mathf.Lerp(ui.alpha, 1f, Time.deltaTime * 10f);
        }
        else
        {
            ui.alpha = Mathf.Lerp(ui.alpha, 0f, Time.deltaTime * 10f);
        }
    }
}

public class Inspection : MonoBehaviour
{
    [SerializeField]
    private Text story;
    [SerializeField]
    private Text language;
    [SerializeField]
    private Text player;
    [SerializeField]
    private InputField progress;
    [SerializeField]
    private Text liking;
    [SerializeField]
    private Text aggresivity;

    [SerializeField]
    private InputField flagAdder_InputField;
    [SerializeField]
    private Button flagAdder_Button;
    [SerializeField]
    private GameObject flagDisplay_Template;
    private System.Collections.Generic.List<GameObject> flagDisplay_instances = new System.Collections.Generic.List<GameObject>();

    private bool isSettingValue;
    private float lastMouseX;

    private void Update()
    {
        if (MainManager.data == null)
        {
            story.text = string.Empty;
            language.text = string.Empty;
            player.text = string.Empty;
            progress.text = string.Empty;
            liking.text = string.Empty;
            aggresivity.text = string.Empty;

            flagAdder_Button.onClick.RemoveAllListeners();
            RefreshFlags(new string[0]);
        }
        else
        {
            story.text = MainManager.data.storyIdentity;
            language.text = MainManager.data.language;
            player.text = MainManager.data.playerName;
            // The field is not overwritten while it has focus, so typing is not replaced by the
            // stored value every frame.
            if (!progress.isFocused)
                progress.text = MainManager.data.progress.ToString();
            liking.text = MainManager.data.liking.ToString();
            aggresivity.text = MainManager.data.aggressivity.ToString();

            // The add listener is rebuilt every frame, so listeners never stack and it always
            // targets the current data; the input field is cleared after the flag is added.
            flagAdder_Button.onClick.RemoveAllListeners();
            flagAdder_Button.onClick.AddListener(() => { MainManager.data.AddFlag(flagAdder_InputField.text); flagAdder_InputField.text = string.Empty; });

            RefreshFlags(MainManager.data.flags);
        }
    }

    private void RefreshFlags(string[] refrence)
    {
        int refrence_i;
        for (refrence_i = 0; refrence_i < refrence.Length; refrence_i++)
        {
            // Rows are pooled: the list grows when there are more flags than rows and never
            // shrinks, and the second loop hides the rows beyond the flag count.
            if (refrence_i >= flagDisplay_instances.Count)
                flagDisplay_instances.Add(Instantiate(flagDisplay_Template, flagDisplay_Template.transform.parent));

            {
                // A fresh local in each iteration gives each delete button its own flag; capturing
                // the shared counter would make every button see its final value. Each row needs
                // children named "_Text" and "_DeleteButton".
                string tempFlag = refrence[refrence_i];
                flagDisplay_instances[refrence_i].transform.Find("_Text").GetComponent<Text>().text = tempFlag;
                Button delBtn = flagDisplay_instances[refrence_i].transform.Find("_DeleteButton").GetComponent<Button>();
                delBtn.onClick.RemoveAllListeners();
                delBtn.onClick.AddListener(() => MainManager.data.RemoveFlag(tempFlag));
            }
            flagDisplay_instances[refrence_i].gameObject.SetActive(true);
        }
        {
            int instances_i;
            for (instances_i = refrence_i; instances_i < flagDisplay_instances.Count; instances_i++)
                flagDisplay_instances[instances_i].gameObject.SetActive(false);
        }
    }
    
    public void SetValue(string valueName)
    {
        if (!isSettingValue)
        {
            // The first call of a drag records the pointer position, so the first delta is 0.
            lastMouseX = Input.mousePosition.x;
            isSettingValue = true;
        }
        // Horizontal movement is scaled so that one full screen width equals 1000: on a 1920-pixel
        // screen a 96-pixel drag adds 50. Names other than "liking" and "aggressivity" change
        // nothing.
        int value = Mathf.RoundToInt((Input.mousePosition.x - lastMouseX) / Screen.width * 1000);
        lastMouseX = Input.mousePosition.x;

        if (MainManager.data != null)
        {
            if (valueName == "liking")
                MainManager.data.liking += value;
            else if (valueName == "aggressivity")
                MainManager.data.aggressivity += value;
        }
    }

    public void EndSettingValue()
    {
        lastMouseX = 0f;
        isSettingValue = false;
    }

    public void SetProgress(string stringValue)
    {
        if (MainManager.data == null)
            return;

        // Ignored while CGManager reports something ongoing, and for text that is not an integer
        // or equals the current progress; a new value starts the game again with the edited data.
        if (CGManager.isOngoing)
            return;

        int value;
        if (int.TryParse(stringValue, out value))
            if (value != MainManager.data.progress)
            {
                MainManager.data.progress = value;
                MainManager.StartGame(MainManager.data);
            }
    }
}
