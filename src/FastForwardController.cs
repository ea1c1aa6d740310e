/*
 * Fast-forward control through a static instance. While the AnimatedCanvas on this object shows
 * its "On" page, holding the on-screen button or the fast-forward input makes isFastForward true.
 * The trigger property turns that state into timed pulses. The same state drives a looping sound's
 * volume, a chromatic aberration effect and the button's highlight sprite.
 */
using UnityEngine;

public class FastForwardController : MonoBehaviour
{
    public static FastForwardController instance;

    #region Self-hooking UI Component
    private AnimatedCanvas _ui;
    #endregion
    #region FastForward (Trigger)
    private const float CST_FastForwardInterval = 0.05f;
    private float nextFastForwardInvokeTime;
    #endregion
    #region Buttons
    [SerializeField]
    private SelectableEX fastForwardButton;
    #endregion
    [SerializeField]
    private ControllablePostEffect postEffect_FastForward;
    [SerializeField]
    private Sprite spriteHighlight;

    private void Awake()
    {
        instance = this;
    }

    #region Show/Hide UI
    public bool active
    {
        get
        {
            return ui.GetCurrentPage() == "On";
        }
        set
        {
            ui.Page(value ? "On" : "Off");
        }
    }
    /// <summary>
    /// Self-hooking UI component
    /// </summary>
    private AnimatedCanvas ui
    {
        get
        {
            if (_ui == null)
                _ui = GetComponent<AnimatedCanvas>();
            return _ui;
        }
    }
    #endregion
    #region Get-like methods (for this specified project)
    public bool trigger
    {
        get
        {
            // Pulses at most once per 0.05 s of unscaled time, about 20 per second while held,
            // whatever the timeScale; each true read schedules the next one, so a second read
            // within the interval returns false.
            if (Time.unscaledTime > instance.nextFastForwardInvokeTime && isFastForward)
            {
                instance.nextFastForwardInvokeTime = Time.unscaledTime + CST_FastForwardInterval;
                return true;
            }
            return false;
        }
    }
    public bool isFastForward
    {
        get
        {
            return active && (instance.FastForward_UI || instance.FastForward_Input);
        }
    }
    #endregion
    #region Condition
    private bool FastForward_UI
    {
        get
        {
            // The button counts only while it is held and the pointer is still over it.
            return fastForwardButton.isHover && fastForwardButton.isClickHold;
        }
    }
    private bool FastForward_Input
    {
        get
        {
            return InputManager.instance.FastForward.value;
        }
    }
    #endregion

    private void Start()
    {
        // The loop starts once and is silenced through its volume callback, which returns 0.75
        // while fast-forwarding and 0 otherwise; the post effect reads 1 or 0 in the same way.
        AudioManager.instance.Play("UI/FastForward", GetComponent<AudioTarget>(), loop:true, volume:0.45f, controllers: new AudioTargetController[] { new AudioTargetController(AudioTargetHandle.Volume, FastForward_Volume, true) });
        postEffect_FastForward.SetController(new ControllablePostEffect.PostEffectController(FastForward_ChromaticAberration, 5, 0));
    }

    private void LateUpdate()
    {
        if (isFastForward)
        {
            if (fastForwardButton.image.overrideSprite != spriteHighlight)
                fastForwardButton.image.overrideSprite = spriteHighlight;
        }
        else
        {
            // The override is cleared only if it is still the highlight, so a sprite set elsewhere
            // is left untouched.
            if (fastForwardButton.image.overrideSprite == spriteHighlight)
                fastForwardButton.image.overrideSprite = null;
        }
    }

    #region Controllers
    private float FastForward_Volume()
    {
        return isFastForward ? 0.75f : 0;
    }

    private float FastForward_ChromaticAberration()
    {
        return isFastForward ? 1 : 0;
    }
    #endregion
}
