/*
 * Crossfades background music through one scene instance. FadeToBGM restarts a coroutine that
 * ramps BGMVolume down, swaps the track through the currentBGM setter, and ramps the volume back
 * up. The setter tells AudioManager to play or stop. Awake must have run before FadeToBGM is
 * called, or the request is dropped.
 */
using System.Collections;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    static BGMManager instance;
    #region Methods
    string _currentBGM;
    /// <summary>
    /// Assigning a new name changes playback; assigning the name already held does nothing, so a
    /// repeated request for the current track doesn't restart it.
    /// </summary>
    string currentBGM
    {
        get => _currentBGM;
        set
        {
            if (value == _currentBGM) return;
            _currentBGM = value;
            // An empty name stops the music.
            if (string.IsNullOrEmpty(value))
            {
                AudioManager.instance.Stop(AudioTargetName.None);
                return;
            }
            // The name gets the "BGM/" prefix, so "Town" plays "BGM/Town". AudioManager is handed
            // a getter over BGMVolume rather than a fixed number.
            AudioManager.instance.Play(
                "BGM/" + value,
                AudioTargetName.None,
                true, true, 1.0f, 1.0f,
                new AudioTargetController(AudioTargetHandle.Volume, () => BGMVolume, false)
            );
        }
    }
    /// <summary>
    /// Fade level starts at 0 and is clamped to 0 or 1 at the end of each ramp.
    /// </summary>
    float BGMVolume;
    IEnumerator CoroutineHandle_FadeToBGM;
    public static void FadeToBGM(string targetBGM)
    {

        if (instance != null && GameSettings.isBGMEnabled)
        {
            // The running fade is stopped first so two coroutines never move BGMVolume at once;
            // the new fade picks up from whatever level the old one reached.
            if (instance.CoroutineHandle_FadeToBGM != null) instance.StopCoroutine(instance.CoroutineHandle_FadeToBGM);
            instance.CoroutineHandle_FadeToBGM = instance.Coroutine_FadeToBGM(targetBGM);
            instance.StartCoroutine(instance.CoroutineHandle_FadeToBGM);
        }
    }
    IEnumerator Coroutine_FadeToBGM(string targetBGM)
    {
        // Fades out unless the request is the track already set. Asking again for the current
        // track skips to the fade-in, so a fade-out interrupted at 0.4 climbs back to 1.
        if (string.IsNullOrEmpty(targetBGM) || targetBGM != currentBGM)
        {
            // Volume changes by one unit per second of frame time, so a full ramp between 0 and 1
            // takes about a second; the assignment after each loop removes the overshoot.
            while (BGMVolume > 0.0f)
            {
                BGMVolume -= Time.deltaTime;
                yield return null;
            }
            BGMVolume = 0.0f;
        }

        currentBGM = targetBGM;

        // With an empty target the volume stays at 0, after the setter has stopped the music.
        if (!string.IsNullOrEmpty(targetBGM))
        {
            while (BGMVolume < 1.0f)
            {
                BGMVolume += Time.deltaTime;
                yield return null;
            }
            BGMVolume = 1.0f;
        }
    }
    #endregion
    #region Monobehaviour Methods
    void Awake()
    {
        instance = this;
    }
    #endregion
}
