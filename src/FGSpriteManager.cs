/*
 * Shows one foreground sprite through a static instance. Set stops any running transition and
 * starts a coroutine that loads the sprite from the Foregrounds resources folder, plays an
 * entrance sound and grows the image's scale from 0 to 1; an empty name hides the image instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FGSpriteManager : MonoBehaviour
{
    private const float CST_FadeInSpeed = 10f;

    private static FGSpriteManager instance;
    private Image img;
    private float _scale;
    private IEnumerator CoroutineHandle_SetSprite;

    private void Awake()
    {
        instance = this;
        img = GetComponent<Image>();
        scale = 0f;
    }

    private float scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
            transform.localScale = Vector3.one * value;
        }
    }

    private IEnumerator Coroutine_SetSprite(string spriteName)
    {
        // The loaded sprite's name is the last path segment, so "Items/Key" matches a shown sprite
        // named "Key"; a match keeps the current scale instead of popping in again.
        bool needUpdate = (img.sprite == null) || (spriteName == null) || (img.sprite.name != spriteName.Substring(spriteName.LastIndexOf('/') + 1));

        if (needUpdate)
            scale = 0f;

        if (string.IsNullOrEmpty(spriteName))
        {
            img.enabled = false;
            img.sprite = null;
        }
        else
        {
            img.enabled = true;
            if (needUpdate)
            {
                img.sprite = Resources.Load<Sprite>("Foregrounds/" + spriteName);
                AudioManager.instance.PlayUISFX("UI/ForegroundSpriteEntrance");
            }

            while (scale < 1f)
            {
                // Easing toward 1.02 rather than 1 lets the scale cross 1 in finite time; it is
                // then snapped to exactly 1.
                scale = Mathf.Lerp(scale, 1.02f, Time.deltaTime * CST_FadeInSpeed);
                yield return 0;
            }
            scale = 1f;
        }
    }

    public static void Set(string spriteName)
    {
        // Set relies on an instance that has already awakened.
        if (instance.CoroutineHandle_SetSprite != null)
            instance.StopCoroutine(instance.CoroutineHandle_SetSprite);
        instance.CoroutineHandle_SetSprite = instance.Coroutine_SetSprite(spriteName);
        instance.StartCoroutine(instance.CoroutineHandle_SetSprite);
    }
}
