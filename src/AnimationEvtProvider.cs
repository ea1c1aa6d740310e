/*
 * Caches the sibling Animation component in Awake so Play can start its default clip.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationEvtProvider : MonoBehaviour
{
    Animation theAnimation;

    void Awake()
    {
        theAnimation = GetComponent<Animation>();
    }

    public void Play()
    {
        theAnimation.Play();
    }
}
