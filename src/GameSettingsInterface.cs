/*
 * Flips the stored background music setting and shows exactly one of two display objects to match
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameSettingsInterface : MonoBehaviour
{
    [Header("BGM Enabled")]
    [SerializeField]
    private GameObject displayBGMEnabled;

    [SerializeField]
    private GameObject displayBGMDisabled;

    [SerializeField]
    private UnityEvent onBGMEnabledValueChanged;

    private void Awake()
    {
        RefreshDisplayOfBGMEnabled();
    }

    private void RefreshDisplayOfBGMEnabled()
    {
        displayBGMEnabled.SetActive(GameSettings.isBGMEnabled);
        displayBGMDisabled.SetActive(!GameSettings.isBGMEnabled);
    }

    public void ReverseBGMEnabled()
    {
        // The setting is written before the event fires, so listeners already read the new value.
        GameSettings.isBGMEnabled = !GameSettings.isBGMEnabled;
        onBGMEnabledValueChanged.Invoke();

        RefreshDisplayOfBGMEnabled();
    }
}
