/*
 * Collects a player name. Edits are trimmed to a width limit and stripped of non-word characters,
 * and the confirm button is faded and disabled while the text is empty. Submitting rejects names
 * equal to an NPC name or containing a sensitive word by showing a warning; otherwise it sets
 * playerName, which NewGameManager waits for. OnEnable clears the name, the text and the warning.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;

public class PlayerNameInputManager : MonoBehaviour
{
    public string playerName { get; private set; }

    private InputField nameInputField;
    private SelectableEX nameConfirmButton;
    private CanvasGroup nameConfirmButtonCanvasGroup;
    private GameObject invalidNameWarning;

    private void Awake()
    {
        nameConfirmButton = transform.Find("_Window/_NameConfirmButton").GetComponent<SelectableEX>();
        nameConfirmButtonCanvasGroup = nameConfirmButton.GetComponent<CanvasGroup>();
        nameInputField = transform.Find("_Window/_NameInputField").GetComponent<InputField>();
        invalidNameWarning = transform.Find("_Window/_InvalidNameWarning").gameObject;

        nameInputField.onValueChanged.AddListener(OnValueChanged);
        nameConfirmButton.OnClickUpAndHover.AddListener(OnValueSubmit);
    }

    private void OnEnable()
    {
        playerName = string.Empty;
        nameInputField.text = string.Empty;
        invalidNameWarning.SetActive(false);
    }

    private int limit_MaxWidth = 270;
    /// <summary>
    /// \W matches anything that is not a letter, digit or underscore (.NET counts Unicode letters
    /// as word characters), so spaces and punctuation are removed.
    /// </summary>
    private Regex limit_InvalidSymbol = new Regex(@"(\W)+");

    private void OnValueChanged(string value)
    {//Limit

        // Only one trailing character is dropped; setting text raises onValueChanged again, so a
        // text that is still too wide keeps shrinking, and the button state is set only by that
        // repeated call.
        if(nameInputField.preferredWidth > limit_MaxWidth)
        {
            nameInputField.text = value.Substring(0, value.Length - 1);
        }
        else if(limit_InvalidSymbol.IsMatch(value))
        {//Regex
            // Strips every run of non-word characters, and the re-raised onValueChanged then
            // updates the button.
            nameInputField.text = limit_InvalidSymbol.Replace(value, string.Empty);
        }
        else if (!string.IsNullOrEmpty(value))
        {
            nameConfirmButtonCanvasGroup.alpha = 1f;
            nameConfirmButtonCanvasGroup.interactable = true;
        }
        else
        {
            nameConfirmButtonCanvasGroup.alpha = 0.1f;
            nameConfirmButtonCanvasGroup.interactable = false;
        }
    }

    [SerializeField]
    private SerializedStringList npcNames;

    [SerializeField]
    private SerializedStringList sensitiveWords;

    private void OnValueSubmit()
    {
        string value = nameInputField.text;

        // Hides the warning first so an earlier rejection doesn't stay visible after a valid
        // submit.
        invalidNameWarning.SetActive(false);

        if (IsNameUsedByNpc(value))
        {
            invalidNameWarning.SetActive(true);
            return;
        }

        if (ContainSensitiveWords(value))
        {
            invalidNameWarning.SetActive(true);
            return;
        }

        playerName = value;
    }

    /// <summary>
    /// An exact, case-sensitive match of the whole name.
    /// </summary>
    private bool IsNameUsedByNpc(string value)
    {
        return npcNames.list.Contains(value);
    }

    /// <summary>
    /// Matches anywhere in the name: a listed word "ab" rejects "xaby".
    /// </summary>
    private bool ContainSensitiveWords(string value)
    {
        foreach(string sensitiveWord in sensitiveWords.list)
        {
            if(value.Contains(sensitiveWord))
            {
                return true;
            }
        }
        return false;
    }
}
