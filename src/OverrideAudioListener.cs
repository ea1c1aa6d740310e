/*
 * Moves audio output to this object while it is enabled. On enable it disables the first active
 * AudioListener it finds and turns on a listener on this object, adding one if absent. On disable
 * it re-enables that original listener and turns its own off.
 */
using UnityEngine;

/// <summary>
/// 覆盖当前音源输出位置
/// </summary>
public class OverrideAudioListener : MonoBehaviour
{
    private AudioListener overrideListener;
    private AudioListener originalListener;

    private void OnEnable()
    {
        AudioListener[] listeners = FindObjectsOfType<AudioListener>();

        for (int i = 0; i < listeners.Length; i++)
        {
            if (listeners[i].isActiveAndEnabled)
            {
                originalListener = listeners[i];
                originalListener.enabled = false;
                // Only one listener is switched off, since Unity expects a single active
                // AudioListener.
                break;
            }
        }

        if (overrideListener == null)
        {
            overrideListener = GetComponent<AudioListener>();
            if (overrideListener == null)
            {
                overrideListener = gameObject.AddComponent<AudioListener>();
            }
        }

        overrideListener.enabled = true;
    }

    private void OnDisable()
    {
        if (originalListener != null)
        {
            originalListener.enabled = true;
        }

        if (overrideListener != null)
        {
            overrideListener.enabled = false;
        }
    }
}
