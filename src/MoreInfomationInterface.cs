/*
 * Reapplies a VerticalFadeMask every frame while the serialized flag is on; with the flag off, the
 * mask stays as last applied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MoreInfomationInterface : MonoBehaviour
{
    [SerializeField]
    private VerticalFadeMask verticalFadeMask;
    [SerializeField]
    private bool isVerticalFadeMaskRefreshEnabled;
    
    private void Update()
    {
        if (isVerticalFadeMaskRefreshEnabled)
        {
            verticalFadeMask.Apply();
        }
    }
}
