/*
 * Shows a CG gallery for each character. Awake collects the GalleryButtons under the scroll
 * content's "_Bg" child, binds them to this manager, and LateUpdate refreshes them every frame.
 * Opening validates the index, raises _OnGalleryOpen and sets characterIndex, whose setter fills
 * in the name, portrait, arrows and the CG of each button, then resets the scroll and replays the
 * translation animations. An optional coroutine scrolls the content from bottom to top along a
 * curve with typing sounds while raycastMask blocks input. CallCG plays a CG through CGManager
 * with the title camera off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GalleryManager : MonoBehaviour
{
    [Header("Init")]
    [SerializeField]
    private GameObject raycastMask;

    [SerializeField]
    private ScrollRect scrollView;

    private List<GalleryButton> buttons;

    private void Awake()
    {
        buttons = new List<GalleryButton>();
        GalleryButton[] btns = scrollView.content.Find("_Bg").GetComponentsInChildren<GalleryButton>();
        // Reverse iteration makes buttons[0] the last GalleryButton in hierarchy order, so CG
        // entries map onto the buttons from the bottom of the hierarchy up.
        for (int i = btns.Length - 1; i >= 0; i--)
        {
            btns[i].Init(this);
            buttons.Add(btns[i]);
        }
    }

    private void LateUpdate()
    {
        foreach (GalleryButton btn in buttons)
        {
            btn.Refresh();
        }
    }

    [Header("Switch")]
    [SerializeField]
    private UnityEvent _OnGalleryOpen;

    [SerializeField]
    private UnityEvent _OnGalleryClose;

    public void CloseGallery()
    {
        _OnGalleryClose.Invoke();
    }

    [SerializeField]
    private AnimationCurve curvePassThroughAnimation;

    public void OpenGallery()
    {
        TryOpenGallery();
    }

    private IEnumerator CoroutineHandle_PassThroughAnimation;

    /// <summary>
    /// A failed range check returns before the coroutine, and any earlier run is stopped first so
    /// two runs never move the content at once.
    /// </summary>
    public void OpenGalleryWithPassThroughAnimation(int characterIndex = 0)
    {
        if (!TryOpenGallery(characterIndex))
        {
            return;
        }

        if (CoroutineHandle_PassThroughAnimation != null)
        {
            StopCoroutine(CoroutineHandle_PassThroughAnimation);
        }
        CoroutineHandle_PassThroughAnimation = Coroutine_PassThroughAnimation();
        StartCoroutine(CoroutineHandle_PassThroughAnimation);
    }

    /// <summary>
    /// Valid range is [0, GetCharacterCount()); with 3 characters, index 3 logs an error and
    /// returns false without raising _OnGalleryOpen.
    /// </summary>
    private bool TryOpenGallery(int characterIndex = 0)
    {
        if (characterIndex < 0 || characterIndex >= GameConfig.GetCharacterCount())
        {
            Debug.LogError("[GalleryManager] Target characterIndex " + characterIndex.ToString() + " is out of range");
            return false;
        }

        _OnGalleryOpen.Invoke();
        this.characterIndex = characterIndex;

        return true;
    }

    private IEnumerator Coroutine_PassThroughAnimation()
    {
        raycastMask.SetActive(true);

        // Waits one frame after enabling the mask before reading the rect heights.
        yield return null;

        RectTransform trans = scrollView.content;
        Vector3 temp = trans.localPosition;
        // The start y is content height minus viewport height, e.g. 1500 - 600 = 900; the curve
        // value then moves y from 900 to 0.
        temp.y = trans.rect.height - scrollView.GetComponent<RectTransform>().rect.height;
        float startPos = temp.y;

        // A typing sound plays when the value passes the threshold, which then moves on by 0.06
        // (0.01, 0.07, 0.13, …), so there is at most one sound per frame even after a large jump.
        float nextSFXPoint = 0.01f;
        // The duration is the time of the curve's last key; a curve with no keys makes this index
        // throw.
        float endTime = curvePassThroughAnimation.keys[curvePassThroughAnimation.length - 1].time;
        float currentTime = 0f;

        while (currentTime <= endTime)
        {
            float value = curvePassThroughAnimation.Evaluate(currentTime);
            temp.y = Mathf.Lerp(startPos, 0f, value);
            trans.localPosition = temp;

            if (value > nextSFXPoint)
            {
                nextSFXPoint += 0.06f;
                AudioManager.instance.PlayUISFX("UI/DialogTyping");
            }
            currentTime += Time.deltaTime;

            yield return null;
        }

        AudioManager.instance.PlayUISFX("UI/Hint");

        raycastMask.SetActive(false);
    }

    [Header("Page Turning")]
    [SerializeField]
    private Text nameLabel;

    [SerializeField]
    private Image chrImage;

    [SerializeField]
    private SelectableEX nextButton;

    [SerializeField]
    private SelectableEX previousButton;

    private int _characterIndex = -1;

    [SerializeField]
    private Animation[] animTranslation;

    /// <summary>
    /// There is no bounds check; PageNext and PagePrevious rely on the arrows being disabled at 0
    /// and at count-1. Only storyConfigs[0] supplies CGs.
    /// </summary>
    private int characterIndex
    {
        get
        {
            return _characterIndex;
        }
        set
        {
            _characterIndex = value;
            GameConfig.CharacterConfig info = GameConfig.GetCharacterConfig(_characterIndex);

            nameLabel.text = info.characterIdentity;

            if (_characterIndex == GameConfig.GetCharacterCount() - 1)
            {
                nextButton.interactable = false;
                nextButton.image.color = Color.gray;
            }
            else
            {
                nextButton.interactable = true;
                nextButton.image.color = Color.white;
            }
            if (_characterIndex == 0)
            {
                previousButton.interactable = false;
                previousButton.image.color = Color.gray;
            }
            else
            {
                previousButton.interactable = true;
                previousButton.image.color = Color.white;
            }

            chrImage.sprite = info.galleryInterfaceImage;

            GameConfig.CharacterConfig.StoryConfig.CgConfig[] cgconfigs = info.storyConfigs[0].cgConfigs;

            // Buttons beyond the CG count are cleared with nulls.
            for (int i = 0; i < buttons.Count; i++)
            {
                if(i < cgconfigs.Length)
                {
                    buttons[i].SetCG(cgconfigs[i].cgIdentity, cgconfigs[i].cgShot);
                }
                else
                {
                    buttons[i].SetCG(null, null);
                }
            }

            // Adding (-20 - y) sets y to exactly -20 while keeping x and z.
            scrollView.content.localPosition += Vector3.up * (-20f - scrollView.content.localPosition.y);//Reset position

            foreach (Animation anim in animTranslation)
            {
                anim.Stop();
                anim.Play();
            }
        }
    }

    public void PageNext()
    {
        characterIndex++;
    }

    public void PagePrevious()
    {
        characterIndex--;
    }

    [Header("CG Calling")]
    [SerializeField]
    private Camera titleCam;

    [SerializeField]
    private AnimatedCanvas ui;

    /// <summary>
    /// Ignored while a CG is ongoing. The mask goes on at once, the first callback turns the title
    /// camera off, and the second clears the mask and turns the camera back on.
    /// </summary>
    public void CallCG(string cgIdentity)
    {
        if (!CGManager.isOngoing)
        {
            AudioManager.instance.PlayUISFX("UI/ButtonConfirm");
            raycastMask.SetActive(true);
            CGManager.Call(cgIdentity, () =>
            {
                titleCam.enabled = false;
            },
            () =>
            {
                raycastMask.SetActive(false);
                titleCam.enabled = true;
            });
        }
    }
}
