/*
 * Drives a five-slot choice panel. SetValue shows the buttons whose jump targets are set, or hides
 * the panel when none are. A clicked button stores its jump target in result and plays the exit
 * animation. result returns to its default on every SetValue, so a set result means a choice was
 * made since the last call.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CanvasGroup))]
public class ChoiceManager : MonoBehaviour
{
    // Public Members
    public static ChoiceManager instance; // Singleton

    // Private Members
    Animator theAnimator;
    CanvasGroup theCanvasGroup;
    SelectableEX[] buttons;
    Text[] texts;

    // Monobehaviour Methods
    void Awake()
    {
        instance = this;
        theAnimator = GetComponent<Animator>();
        theCanvasGroup = GetComponent<CanvasGroup>();
        // Assumes the first five children are the choice buttons, each with a "_content" child
        // holding its label; fewer children or a missing label makes these lookups fail.
        buttons = new SelectableEX[5];
        texts = new Text[5];
        for (int i = 0; i < 5; ++i)
        {
            buttons[i] = transform.GetChild(i).GetComponent<SelectableEX>();
            texts[i] = transform.GetChild(i).Find("_content").GetComponent<Text>();
        }
    }

    // Private Methods
    void Show() 
    {
        AudioManager.instance.PlayUISFX("UI/ChoicesEntrance");
        theAnimator.SetTrigger("MoveIn");
        theCanvasGroup.interactable = true;
        theCanvasGroup.blocksRaycasts = true;
    }
    void Hide() 
    {
        theAnimator.SetTrigger("MoveOut");
        theCanvasGroup.interactable = false;
        theCanvasGroup.blocksRaycasts = false;
    }

    // Public Methods
    public bool isActive { get; private set; }
    public NullableValueType.NullableInt result { get; private set; }
    public void SetValue
    (
        string choice_1 = null,     NullableValueType.NullableInt jumpTo_1 = default(NullableValueType.NullableInt),
        string choice_2 = null,     NullableValueType.NullableInt jumpTo_2 = default(NullableValueType.NullableInt),
        string choice_3 = null,     NullableValueType.NullableInt jumpTo_3 = default(NullableValueType.NullableInt),
        string choice_4 = null,     NullableValueType.NullableInt jumpTo_4 = default(NullableValueType.NullableInt),
        string choice_5 = null,     NullableValueType.NullableInt jumpTo_5 = default(NullableValueType.NullableInt)
    )
    {
        result = default(NullableValueType.NullableInt);

        // A choice counts as present only by its jump target. A label with a null target stays
        // hidden, and a set target shows with whatever label was passed.
        if (jumpTo_1.IsNull() && jumpTo_2.IsNull() && jumpTo_3.IsNull() && jumpTo_4.IsNull() && jumpTo_5.IsNull())
        {
            // 檢查到五個選項全為null時，則判定結束對話，收起選項介面。
            isActive = false;
            Hide();
        }
        else
        {
            //檢查到最少一個以上選項存在時，則判定進入對話，展示選項介面。
            isActive = true;
            Show();
            string[] choices = {
                choice_1, choice_2, choice_3, choice_4, choice_5
            };
            NullableValueType.NullableInt[] jumpTos = {
                jumpTo_1, jumpTo_2, jumpTo_3, jumpTo_4, jumpTo_5
            };
            for (int i = 0; i < 5; ++i)
            {
                // Every slot is hidden first so buttons from an earlier SetValue don't stay
                // visible; with only jumpTo_1 and jumpTo_3 set, buttons 0 and 2 show and 1, 3 and
                // 4 stay hidden.
                buttons[i].gameObject.SetActive(false);
                if (!jumpTos[i].IsNull())
                {
                    // 將該選項狀態設為可被點選，並存放點選後的跳轉位置。
                    buttons[i].gameObject.SetActive(true);
                    // Old listeners are dropped so a click runs only the handler set by this call.
                    buttons[i].OnClickUpAndHover.RemoveAllListeners();
                    // Copy of i so each lambda keeps its own slot; capturing the loop variable
                    // would give every handler the final value 5.
                    int iForDelegate = i;
                    buttons[i].OnClickUpAndHover.AddListener(() =>
                    {
                        // isActive is not cleared here; it stays true after a click until SetValue
                        // is called with no targets.
                        result = jumpTos[iForDelegate];
                        Hide();
                    });
                    texts[i].text = choices[i];
                }
            }
        }
    }
}
