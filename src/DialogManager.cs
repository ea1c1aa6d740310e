/*
 * Drives the dialog box through one static instance. SetDialog colours the speaker tag and the
 * off-screen background from the speaker's character data, shows the name and starts a typewriter
 * coroutine over the content. LateUpdate then eases the content edges inward while an avatar is
 * visible and slides the speaker tag by the measured name length. isLerping reports whether typing
 * is in progress, and StopLerping ends it early with the full text shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    public static DialogManager instance;

    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private RectTransform speaker;
    [SerializeField]
    private GameObject speaker_Outline;
    [SerializeField]
    private Text speaker_Text;
    [SerializeField]
    private Text content_Text;
    [SerializeField]
    private GameObject next;
    [SerializeField]
    private GameObject player_Avatar;
    [SerializeField]
    private GameObject chrOffScreen_Avatar;
    [SerializeField]
    private Image chrOffScreen_BG;

    private void Awake()
    {
        instance = this;
        // The default edges are captured before anything moves them; the empty SetDialog then
        // hides the speaker and clears the text.
        contentDefaultLeft = rect.offsetMin.x;
        contentDefaultRight = rect.offsetMax.x;
        SetDialog(string.Empty, string.Empty, string.Empty);
    }

    private void LateUpdate()
    {
        LateUpdate_DialogShorten();
        LateUpdate_SpeakerRect();
    }

    public void SetDialog(string arg_Speaker, string arg_Content, string arg_PlayerName)
    {
        bool setValue = !string.IsNullOrEmpty(arg_Speaker);
        speaker.gameObject.SetActive(setValue);
        speaker_Outline.SetActive(setValue);
        speaker_Text.gameObject.SetActive(setValue);

        ChrData chrData;
        // An unknown or empty speaker falls back to the "Player" colour. The name shown for
        // "Player" is the given player name, and "<Player>" in the content is replaced with it
        // too.
        if (!ChrData.GetChrData(arg_Speaker, out chrData))
            ChrData.GetChrData("Player", out chrData);
        speaker.GetComponent<Image>().color = chrData.color;
        chrOffScreen_BG.color = chrData.color;

        speaker_Text.text = arg_Speaker == "Player" ? arg_PlayerName : arg_Speaker;
        targetContent = arg_Content.Replace("<Player>", arg_PlayerName);
    }

    private void LateUpdate_DialogShorten()
    {
        LerpContentLeft(player_Avatar.activeInHierarchy ? contentShortenedLeft : contentDefaultLeft);
        // offsetMax.x counts outward from the right anchor, so the shortened right value is
        // negated to pull the edge inward. Lerp with deltaTime × speed approaches the target
        // exponentially.
        LerpContentRight(chrOffScreen_Avatar.activeInHierarchy ? -contentShortenedRight : contentDefaultRight);
    }

    private void LerpContentLeft(float value)
    {
        Vector2 offsetMin = rect.offsetMin;
        offsetMin.x = Mathf.Lerp(offsetMin.x, value, Time.deltaTime * contentLerpSpeed);
        rect.offsetMin = offsetMin;
    }

    private void LerpContentRight(float value)
    {
        Vector2 offsetMax = rect.offsetMax;
        offsetMax.x = Mathf.Lerp(offsetMax.x, value, Time.deltaTime * contentLerpSpeed);
        rect.offsetMax = offsetMax;
    }

    [SerializeField]
    private float contentShortenedLeft;
    [SerializeField]
    private float contentShortenedRight;
    private float contentDefaultLeft, contentDefaultRight;
    [SerializeField, Range(0.1f, 20f)]
    private float contentLerpSpeed;

    private string _targetContent;
    private string targetContent
    {
        get
        {
            return _targetContent;
        }
        set
        {
            _targetContent = value;

            // Each new content stops the previous typing coroutine before starting another one, so
            // only one coroutine writes the text.
            if (CoroutineHandle_ContentLerp != null)
                StopCoroutine(CoroutineHandle_ContentLerp);
            CoroutineHandle_ContentLerp = ContentLerp();
            StartCoroutine(CoroutineHandle_ContentLerp);
        }
    }
    private System.Collections.IEnumerator CoroutineHandle_ContentLerp;

    private System.Collections.IEnumerator ContentLerp()
    {
        isLerping = true;

        content_Text.text = string.Empty;
        next.SetActive(false);

        // Split points fall after a run of sentence-ending marks that is followed by a word
        // character, and each piece's start index except 0 becomes a pause. In "Hi.Ok" the piece
        // "Ok" starts at 3, so once "Hi." is shown the next character waits 0.15 s instead of 0.02
        // s.
        var regexEndWithPunctuation = new System.Text.RegularExpressions.Regex(@"(?<=[\.。!！\?？……]+)(?=\w)");
        var spacingPos = new System.Collections.Generic.List<int>();
        foreach (string s in regexEndWithPunctuation.Split(targetContent))
        {
            int pos = targetContent.IndexOf(s);
            if (pos != 0)
                spacingPos.Add(pos);
        }

        while (isLerping && (content_Text.text.Length < targetContent.Length))
        {
            float timeToWait = spacingPos.Contains(content_Text.text.Length) ? 0.15f : 0.02f;
            while (isLerping && timeToWait > 0)
            {
                timeToWait -= Time.deltaTime;
                yield return 0;
            }

            if (isLerping)
            {
                content_Text.text = targetContent.Substring(0, content_Text.text.Length + 1);
                AudioManager.instance.PlayUISFX("UI/DialogTyping", cover: false, volume: 0.5f);
            }
        }

        // Reached when typing finishes or when StopLerping clears the flag; either way the whole
        // content is shown and the next marker appears.
        isLerping = false;
        content_Text.text = targetContent;
        next.SetActive(true);
    }

    public bool isLerping
    {
        get;
        private set;
    }
    public void StopLerping()
    {
        isLerping = false;
    }
    #region SpeakerRect
    [SerializeField]
    private Vector3 targetSpeakerRectPos;
    [SerializeField, Range(0.1f, 50f)]
    private float SpeakerRectLerpSpeed = 20f;
    private void LateUpdate_SpeakerRect()
    {
        // The target is rebuilt every frame from the name's text length, so the tag, outline and
        // text slide together as the name changes.
        targetSpeakerRectPos = Vector3.right * UGUIUtility.CalculateTextLength(speaker_Text);
        float deltaTime = Time.deltaTime * SpeakerRectLerpSpeed;
        speaker.transform.localPosition = Vector3.Lerp(speaker.transform.localPosition, targetSpeakerRectPos, deltaTime);
        speaker_Outline.transform.localPosition = Vector3.Lerp(speaker_Outline.transform.localPosition, targetSpeakerRectPos, deltaTime);
        speaker_Text.transform.localPosition = Vector3.Lerp(speaker_Text.transform.localPosition, targetSpeakerRectPos, deltaTime);
    }
    #endregion
}
