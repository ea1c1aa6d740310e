/*
 * Keeps a gallery thumbnail matched to a reference RectTransform's layout and drives two shader
 * values on its own material copy: a lock flag and an eased hover highlight. Init must run before
 * Refresh or SetCG, because it creates the material copy and finds the SelectableEX that both
 * depend on. SetCG locks the button when CGManager reports the CG as not unlocked, and a click
 * passes the current CG identity to GalleryManager.CallCG.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryButton : MonoBehaviour
{

	[SerializeField]
	RectTransform rectReference;

    string cgIdentity;
    RectTransform rectTransform;
    Image img;
    Material mat;

    SelectableEX selectable;
    bool isLocked
    {
        get { return _isLocked; }
        set
        {
            _isLocked = value;
            mat.SetFloat("_locked", value ? 1 : 0);
            selectable.interactable = !value;
        }
    }
    bool _isLocked;

    public void Init(GalleryManager galleryManager)
	{
		rectTransform = GetComponent<RectTransform>();

		img = GetComponent<Image>();
        // Copying the material means the shader values set here change only this button.
        mat = new Material(img.material);
        img.material = mat;

		selectable = GetComponentInChildren<SelectableEX>();
        selectable.OnClickUpAndHover.AddListener(() => galleryManager.CallCG(cgIdentity));
    }

    public void Refresh()
    {
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectReference.rect.width);
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectReference.rect.height);
        rectTransform.rotation = rectReference.rotation;
        rectTransform.localScale = rectReference.localScale;
        rectTransform.position = rectReference.position;

		// Each frame closes a fraction of the gap: at 60 fps, deltaTime*8 is about 0.13, so the
		// highlight moves about 13% of the remaining way.
		if (selectable.isHover && selectable.interactableInHierarchy)
		{
            highLight = Mathf.Lerp(highLight, 1f, Time.deltaTime * 8);
		}
		else
		{
            highLight = Mathf.Lerp(highLight, 0f, Time.deltaTime * 8);
		}
    }

    float highLight
    {
        get
        {
            return _highLight;
        }
        set
        {
            _highLight = value;
            mat.SetFloat("_highLight", value);
        }
    }
    float _highLight;

    public void SetCG(string cgIdentity = null, Sprite cgShot = null)
    {
        this.cgIdentity = cgIdentity;
        img.sprite = cgShot;

        highLight = 0;
        isLocked = !CGManager.CheckCGUnlock(cgIdentity);
    }

}
