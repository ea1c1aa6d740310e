/*
 * Title screen entry. Start plays or stops the BGM according to the setting, then either fades in
 * normally or, when indexForGalleryAutoTrigger was set before the scene loaded, opens the gallery
 * at that character with the pass-through animation, clears the index and fades in after a delay.
 * Exit fades out over one second and then quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TitleManager : MonoBehaviour
{
    [Header("Title Enter")]
    [SerializeField]
    private GalleryManager galleryManager;

    /// <summary>
    /// -1 means no automatic gallery; Start resets it after use, so reloading the title doesn't
    /// reopen the gallery.
    /// </summary>
    public static int indexForGalleryAutoTrigger = -1;

    private IEnumerator Start()
    {
        TryPlayBGM();

        if (indexForGalleryAutoTrigger == -1)
        {
            ScreenFade.FadeIn(0.5f, true);
        }
        else
        {
            galleryManager.OpenGalleryWithPassThroughAnimation(indexForGalleryAutoTrigger);
            indexForGalleryAutoTrigger = -1;

            ScreenFade.FadeIn(0f, true);
            // Waits half a second of scaled time after the gallery animation starts before the
            // 0.5-second fade-in.
            yield return new WaitForSeconds(0.5f);
            ScreenFade.FadeIn(0.5f, false);
        }
    }

    public void TryPlayBGM()
    {
        if (GameSettings.isBGMEnabled)
        {
            AudioManager.instance.Play("Framework/BGM", loop: true);
        }
        else
        {
            AudioManager.instance.Stop(AudioTargetName.None);
        }
    }

    public void Exit()
    {
        ScreenFade.FadeOut(1f, false, () =>
        {
            Application.Quit();
        });
    }
}
