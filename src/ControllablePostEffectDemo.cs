/*
 * Drives the camera's post effect from the Space key, easing toward 1 while held and 0 otherwise.
 */
using UnityEngine;

public class ControllablePostEffectDemo : MonoBehaviour {
    private static ControllablePostEffect.PostEffectController.PostEffectPropertyHandler fadeOutController = null;
    void Start() {
        ControllablePostEffect cont_effect = GetComponent<ControllablePostEffect>();

        // Stored statically so every instance shares one delegate.
        if (fadeOutController == null)
            fadeOutController = delegate() { return Input.GetKey(KeyCode.Space) ? 1 : 0; };

        // The value starts at 0, the disable value, so the effect turns off until Space is
        // pressed.
        cont_effect.SetController(new ControllablePostEffect.PostEffectController(fadeOutController, 5, 0));
    }
}
