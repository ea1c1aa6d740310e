/*
 * Shows and clears the background on the Image that sits on the same object. Set reaches it
 * through a static instance stored in Awake, so Set works only once an instance has woken.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BGSpriteManager : MonoBehaviour
{
    public static BGSpriteManager instance;
    private Image img;

    private void Awake()
    {
        instance = this;
        img = GetComponent<Image>();
    }

    /// <summary>
    /// Shows "Backgrounds/" + spriteName; an empty name clears the background.
    /// </summary>
    public static void Set(string spriteName)
    {
        if (string.IsNullOrEmpty(spriteName))
        {
            instance.img.enabled = false;
            instance.img.sprite = null;
        }
        else if (instance.img.sprite == null || instance.img.sprite.name != spriteName.Substring(spriteName.LastIndexOf('/') + 1))
        {
            // The sprite is reloaded only when its name differs from the last path segment: for
            // "Town/Street" the loaded name is compared with "Street", so repeated calls keep the
            // current sprite.
            instance.img.enabled = true;
            instance.img.sprite = Resources.Load<Sprite>("Backgrounds/" + spriteName);
        }
    }
}
