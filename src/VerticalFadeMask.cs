using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives the graphics under it this rect's top and bottom edges, where their material fades them
/// out.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class VerticalFadeMask : MonoBehaviour
{
    public void Apply()
    {
        RectTransform rect = (RectTransform)transform;
        float top = rect.position.y + rect.rect.yMax * rect.lossyScale.y;
        float bottom = rect.position.y + rect.rect.yMin * rect.lossyScale.y;

        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            // Each graphic gets its own material so the edges do not leak into the shared one.
            if (graphic.material == Graphic.defaultGraphicMaterial)
                graphic.material = new Material(graphic.material);
            graphic.material.SetFloat("_FadeTop", top);
            graphic.material.SetFloat("_FadeBottom", bottom);
        }
    }
}
