using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UGUIUtility
{
    private static EventSystem disabledEventSystem;

    /// <summary>
    /// True when the pointer is over no UI object.
    /// </summary>
    public static bool isHitNothing
    {
        get { return EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject(); }
    }

    /// <summary>
    /// A disabled event system is no longer current, so it is kept to be turned back on.
    /// </summary>
    public static bool isEventSystemEnabled
    {
        get { return EventSystem.current != null && EventSystem.current.enabled; }
        set
        {
            if (!value && EventSystem.current != null)
            {
                disabledEventSystem = EventSystem.current;
                disabledEventSystem.enabled = false;
            }
            else if (value && disabledEventSystem != null)
            {
                disabledEventSystem.enabled = true;
                disabledEventSystem = null;
            }
        }
    }

    public static float CalculateTextLength(Text text)
    {
        return text.preferredWidth;
    }
}
