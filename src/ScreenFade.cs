using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen cover of one colour on an object of its own that is kept across scenes. A new fade
/// replaces a running one, and the callback runs when a fade ends.
/// </summary>
public class ScreenFade : MonoBehaviour
{
    private static ScreenFade _instance;
    private static ScreenFade instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject root = new GameObject("ScreenFade", typeof(Canvas));
                root.GetComponent<Canvas>().sortingOrder = short.MaxValue;
                DontDestroyOnLoad(root);

                GameObject cover = new GameObject("Cover", typeof(RectTransform), typeof(Image));
                cover.transform.SetParent(root.transform, false);
                RectTransform rect = (RectTransform)cover.transform;
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.one;

                _instance = root.AddComponent<ScreenFade>();
                _instance.cover = cover.GetComponent<Image>();
                _instance.cover.enabled = false;
            }
            return _instance;
        }
    }

    private Image cover;
    private IEnumerator CoroutineHandle_Fade;

    public static bool isFading { get; private set; }

    /// <summary>
    /// From clear to covered; blockInput decides whether the cover catches the pointer meanwhile.
    /// </summary>
    public static void FadeOut(float duration = 1f, bool blockInput = true, Action callback = null, Color? color = null)
    {
        instance.Fade(0f, 1f, duration, blockInput, callback, color ?? Color.black);
    }

    /// <summary>
    /// From covered to clear; the cover is hidden once clear.
    /// </summary>
    public static void FadeIn(float duration = 1f, bool blockInput = true, Action callback = null, Color? color = null)
    {
        instance.Fade(1f, 0f, duration, blockInput, callback, color ?? Color.black);
    }

    private void Fade(float from, float to, float duration, bool blockInput, Action callback, Color color)
    {
        if (CoroutineHandle_Fade != null)
            StopCoroutine(CoroutineHandle_Fade);
        CoroutineHandle_Fade = Coroutine_Fade(from, to, duration, blockInput, callback, color);
        StartCoroutine(CoroutineHandle_Fade);
    }

    private IEnumerator Coroutine_Fade(float from, float to, float duration, bool blockInput, Action callback, Color color)
    {
        isFading = true;
        cover.enabled = true;
        cover.raycastTarget = blockInput;

        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            color.a = Mathf.Lerp(from, to, time / duration);
            cover.color = color;
            yield return null;
        }

        color.a = to;
        cover.color = color;
        cover.enabled = to > 0f;
        isFading = false;
        CoroutineHandle_Fade = null;

        if (callback != null)
            callback();
    }
}
