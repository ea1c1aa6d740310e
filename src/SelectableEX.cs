/*
 * Keeps isHover and isClickHold current on every pointer event, even when the control cannot be
 * interacted with. The three events fire only when IsInteractable allows, which also takes
 * enclosing CanvasGroups into account.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Selectable that reports hover, press and release-while-hovered, each only while it can be
/// interacted with.
/// </summary>
public class SelectableEX : Selectable
{
    public UnityEvent OnHoverBegin = new UnityEvent();
    public UnityEvent OnClickDown = new UnityEvent();
    public UnityEvent OnClickUpAndHover = new UnityEvent();

    public bool isHover { get; private set; }
    public bool isClickHold { get; private set; }

    public bool interactableInHierarchy
    {
        get { return IsInteractable(); }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Clears both flags so a button disabled mid-press does not come back still hovered or
        // held.
        isHover = false;
        isClickHold = false;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        isHover = true;
        if (interactableInHierarchy)
            OnHoverBegin.Invoke();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        isHover = false;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isClickHold = true;
        if (interactableInHierarchy)
            OnClickDown.Invoke();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        isClickHold = false;
        // isHover is cleared on exit, so a release after dragging off the button raises nothing.
        if (isHover && interactableInHierarchy)
            OnClickUpAndHover.Invoke();
    }
}
