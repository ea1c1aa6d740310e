/*
 * Renders the camera image through a material as a post effect, with its "_Strength" float driven
 * by an optional controller. A controller holds either a fixed strength or a value that eases
 * toward what a handler delegate returns. Each frame the Start coroutine reads the controller,
 * writes the result to the material and turns the component off while the eased value sits within
 * 0.005 of the disable value. OnRenderImage blits through the per-instance material copy made in
 * Awake and freed in OnDestroy.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
public class ControllablePostEffect : MonoBehaviour {
    #region Class_PostEffectController
    public class PostEffectController {
        public delegate float PostEffectPropertyHandler();

        #region Private Properties
        private PostEffectPropertyHandler _handler;
        private float _lerpSpeed;
        private float _disableValue;
        private float _value;
#endregion

        #region Constructors
        /// <summary>
        /// With no handler, value returns this strength and isNearToDisableValue is always false,
        /// so the effect stays enabled.
        /// </summary>
        public PostEffectController(float strength) {
            _handler = null;
            _lerpSpeed = 0;
            _disableValue = float.NaN;

            _value = strength;
        }
        public PostEffectController(PostEffectPropertyHandler arg_handler, float arg_lerpSpeed, float arg_disableValue) {
            _handler = arg_handler;
            _lerpSpeed = arg_lerpSpeed;
            _disableValue = arg_disableValue;
            _value = 0;
        }
        #endregion
        #region Public Properites
        public float value {
            get {
                if (_handler == null)
                    return _value;

                // Each read moves _value a step toward the handler's result, so it should be read
                // once per frame; for example, lerp speed 5 at 0.02 s per frame gives t = 0.1,
                // taking 0 to 0.1 toward 1, while a speed of zero or less jumps straight to the
                // target.
                _value = Mathf.Lerp(_value, _handler(), (_lerpSpeed <= 0) ? 1 : (Time.deltaTime * _lerpSpeed));
                return _value;
            }
        }
        public bool isNearToDisableValue {
            get {
                if (_handler == null)
                    return false;
                else
                    return Mathf.Abs(_value - _disableValue) <= 0.005f;
            }
        }
        #endregion
    }
    #endregion

    [SerializeField]
    private Material theMaterial;

    private PostEffectController theController;

    #region Controllable_Methods
    /// <summary>
    /// Without a material the component removes itself; otherwise it works on its own copy.
    /// </summary>
    void Awake() {
        // Create copy of our material to avoid affecting other rendering processes (Blit upscaling)
        if (theMaterial == null)    // the material is not assigned
            Destroy(this);
        else
            theMaterial = new Material(theMaterial);
    }

    void OnDestroy() {
        if (theMaterial != null)
            Destroy(theMaterial);
    }

    IEnumerator Start() {
        while (true) {
            if (theController != null)
                theMaterial.SetFloat("_Strength", theController.value);

            // Disabling stops OnRenderImage, but Unity keeps running this coroutine on a disabled
            // behaviour, so the effect turns back on once the value leaves the disable range.
            enabled = (theController == null || !theController.isNearToDisableValue);
            yield return 0;
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest) {
        // apply effect
        Graphics.Blit(src, dest, theMaterial);
    }
    #endregion

    #region Public methods
    public void SetController(PostEffectController controller) {
        theController = controller;
    }
    #endregion
}
