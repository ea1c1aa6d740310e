/*
 * Manages one on-screen character slot: it registers itself in a static slot chosen by its target,
 * builds a ChrDefiner for its model, and applies character, body, headwear, body animation, face
 * animation and eye direction through Set. When the character name changes and a runner behaviour
 * is given, Set first plays the socket "changed" clip backwards in a coroutine and only then
 * applies the new data. It sets lastChr to a sentinel while that happens. Cached names of the last
 * character and animations make repeated requests skip redundant animator triggers. Hiding the
 * object clears those caches, so the next visible Set resends every trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class ChrController : MonoBehaviour
{
    private enum Target
    {
        Player,
        Chr1,
        Chr2,
        ChrOffScreen
    }
    /// <summary>
    /// Awake stores each controller in the slot that matches its target, so a controller with the
    /// same target that awakens later replaces the earlier one in that slot.
    /// </summary>
    public static ChrController Player, Chr1, Chr2, ChrOffScreen;

    [SerializeField]
    private Target target;

    /// <summary>
    /// The pending deferred Set and the behaviour that runs it; the handle has to be stopped on the
    /// same runner that started it.
    /// </summary>
    private IEnumerator CoroutineHandle_Set;
    private MonoBehaviour CoroutineRunner_Set;

    #region Character Define

    [Header("Character Define")]
    [SerializeField]
    private Transform faceVFX;

    [SerializeField]
    private Vector3 scalingPivit;
    private ChrDefiner theChrDefiner;
    /// <summary>
    /// Holds the last applied character name, or the sentinel "_ChrChanging" while a deferred Set
    /// waits for the change animation; it is cleared to empty whenever the object is hidden.
    /// </summary>
    private string lastChr;
    /// <summary>
    /// A request that matches these names sends no trigger, so they are reset whenever the
    /// character changes or the object hides.
    /// </summary>
    private string lastBodyAnimation;
    private string lastFaceAnimation;

    #endregion

    #region Eye Direction

    private enum EyeDir
    {
        Center = 0,
        Left = -1,
        Right = 1
    }

    [Header("Eye Direction")]
    [SerializeField]
    private EyeDir defaultEyeDir;

    [SerializeField, HideInInspector]
    private bool _isEyeDirReversed;

    #endregion

    #region Connect Activity (Optional)

    [Space(10), Header("Connect Activity (Optional)"), SerializeField]
    private GameObject[] connectActivityWith;
    #endregion

    #region Socket Animation (Optional)
    private Animation theSocketAnimation;

    [Space(10), Header("Socket Animation (Optional)"), SerializeField]
    private AnimationClip clipOnChrChanged;
    [SerializeField]
    private AnimationClip clipOnChrSpeak;
    #endregion

    #region Event (Optional)
    [Space(10), Header("Event (Optional)"), SerializeField]
    private Button.ButtonClickedEvent evtOnChrChanged;
    #endregion

    private void Awake()
    {
        if (target == Target.Player)
            Player = this;
        else if (target == Target.Chr1)
            Chr1 = this;
        else if (target == Target.Chr2)
            Chr2 = this;
        else if (target == Target.ChrOffScreen)
            ChrOffScreen = this;

        // Awake_ChrDefine must run before Awake_EyeDir, because the eye direction setter drives
        // the head animator that the definer creates.
        Awake_ChrDefine();
        Awake_EyeDir();
        Awake_SocketAnimation();
    }

    private void OnDisable()
    {
        OnDisable_ChrDefine();
    }

    public void Set(MonoBehaviour monoBehaviour, string arg_ChrName, string arg_BodyName, string arg_HeadwearName, string arg_BodyAnimation, string arg_FaceAnimation, bool arg_IsEyeDirReversed)
    {
        // A newer request cancels the pending one, so only the latest arguments are applied.
        if (CoroutineHandle_Set != null && CoroutineRunner_Set != null)
            CoroutineRunner_Set.StopCoroutine(CoroutineHandle_Set);
        CoroutineHandle_Set = null;

        // A null runner or an unchanged character is applied at once; otherwise the change
        // animation plays first. The coroutine runs on the caller's behaviour, so it can keep
        // running even after DoSet has hidden this object.
        if ((monoBehaviour == null) || (arg_ChrName == lastChr))
            DoSet(arg_ChrName, arg_BodyName, arg_HeadwearName, arg_BodyAnimation, arg_FaceAnimation, arg_IsEyeDirReversed);
        else
        {
            // IsChrChanging reads this sentinel. It also makes Equal false and sends a repeated
            // Set with the same name back through this branch until DoSet runs.
            lastChr = "_ChrChanging";
            CoroutineRunner_Set = monoBehaviour;
            CoroutineHandle_Set = PlaySocketAnimation_OnChrChanged(() => { DoSet(arg_ChrName, arg_BodyName, arg_HeadwearName, arg_BodyAnimation, arg_FaceAnimation, arg_IsEyeDirReversed); });
            monoBehaviour.StartCoroutine(CoroutineHandle_Set);
        }
    }

    private void DoSet(string arg_ChrName, string arg_BodyName, string arg_HeadwearName, string arg_BodyAnimation, string arg_FaceAnimation, bool arg_IsEyeDirReversed)
    {
        // The character is visible only when all five names are non-empty; Reset passes nulls, so
        // it hides the character and every connected object.
        SetActive((!string.IsNullOrEmpty(arg_ChrName)) &&
                (!string.IsNullOrEmpty(arg_BodyName)) &&
                (!string.IsNullOrEmpty(arg_HeadwearName)) &&
                (!string.IsNullOrEmpty(arg_BodyAnimation)) &&
                (!string.IsNullOrEmpty(arg_FaceAnimation)));

        // While hidden, the caches are forgotten so that the next visible Set fires every trigger
        // again.
        if (!gameObject.activeInHierarchy)
        {
            lastChr = string.Empty;
            lastBodyAnimation = string.Empty;
            lastFaceAnimation = string.Empty;
        }

        if (gameObject.activeInHierarchy)
        {
            // SetChr runs first because a new character clears the cached animation names, which
            // makes the next two calls resend their triggers to the new model.
            SetChr(arg_ChrName, arg_BodyName, arg_HeadwearName);
            SetBodyAnimation(arg_BodyAnimation);
            SetFaceAnimation(arg_FaceAnimation);
            isEyeDirReversed = arg_IsEyeDirReversed;
        }
    }

    public void Reset()
    {
        Set(null, null, null, null, null, null, false);
    }

    public bool Equal(string value)
    {
        return gameObject.activeInHierarchy && (lastChr == value);
    }

    public bool IsChrChanging()
    {
        return lastChr == "_ChrChanging";
    }

    private void Awake_ChrDefine()
    {
        // The definer is built under this transform using the object's layer name; the face
        // effects root is moved onto its head socket with a zero local pose so that it follows the
        // head.
        theChrDefiner = ChrDefiner.Create(transform, LayerMask.LayerToName(gameObject.layer));
        faceVFX.SetParent(theChrDefiner.socket_Head);
        faceVFX.localPosition = Vector3.zero;
        faceVFX.localRotation = Quaternion.identity;
    }

    private void OnDisable_ChrDefine()
    {
        lastChr = string.Empty;
        lastBodyAnimation = string.Empty;
        lastFaceAnimation = string.Empty;
    }

    private void SetChr(string arg_ChrName, string arg_BodyName, string arg_HeadwearName)
    {
        if (!gameObject.activeInHierarchy)
            return;

        ChrData chrData;
        if (!ChrData.GetChrData(arg_ChrName, out chrData))
        {
            Debug.LogError("[ChrConntroller] Cant find character data: " + arg_ChrName);
            return;
        }

        // Define runs on every call, so body or headwear changes apply even when the character is
        // the same; only a new name clears the caches and raises the changed event.
        theChrDefiner.Define(chrData, arg_BodyName, arg_HeadwearName, scalingPivit);
        if (arg_ChrName != lastChr)
        {
            lastChr = arg_ChrName;
            lastBodyAnimation = string.Empty;
            lastFaceAnimation = string.Empty;
            SendEvent_OnChrChanged();
        }
    }

    private void SetBodyAnimation(string arg_BodyAnimation)
    {
        if (gameObject.activeInHierarchy)
            if (lastBodyAnimation != arg_BodyAnimation)
            {
                // Both animators get the same trigger, e.g. the name "Idle" fires "Body_Idle" on
                // the body and on the head.
                theChrDefiner.animator_Body.SetTrigger("Body_" + arg_BodyAnimation);
                theChrDefiner.animator_Head.SetTrigger("Body_" + arg_BodyAnimation);
                lastBodyAnimation = arg_BodyAnimation;
            }
    }

    private void SetFaceAnimation(string arg_FaceAnimation)
    {
        if (gameObject.activeInHierarchy)
            if (lastFaceAnimation != arg_FaceAnimation)
            {
                theChrDefiner.animator_Head.SetTrigger("Face_" + arg_FaceAnimation);
                lastFaceAnimation = arg_FaceAnimation;

                // Only the face effect child named with an underscore plus the face name stays
                // active, e.g. face "Smile" keeps child "_Smile" and disables all the others.
                for (int i = 0; i < faceVFX.childCount; i++)
                {
                    GameObject child = faceVFX.GetChild(i).gameObject;
                    child.SetActive(("_" + arg_FaceAnimation) == child.name);
                }
            }
    }

    /// <summary>
    /// Stays empty after hiding or after a character change until a face animation is applied.
    /// </summary>
    public string expression
    {
        get
        {
            return lastFaceAnimation;
        }
    }

    #region EyeDir
    private void Awake_EyeDir()
    {
        isEyeDirReversed = false;
    }

    private bool isEyeDirReversed
    {
        get
        {
            return _isEyeDirReversed;
        }
        // Ignored while inactive, and the value is not stored then. The head animator gets the
        // default direction, negated when reversed: default Left (-1) reversed gives 1, and Center
        // stays 0 either way.
        set
        {
            if (gameObject.activeInHierarchy)
            {
                _isEyeDirReversed = value;
                theChrDefiner.animator_Head.SetInteger("EyeDir", (int)defaultEyeDir * (value ? -1 : 1));
            }
        }
    }
    #endregion

    private void SetActive(bool value)
    {
        gameObject.SetActive(value);

        foreach (GameObject obj in connectActivityWith)
            obj.SetActive(value);
    }

    /// <summary>
    /// An Animation component is added only when at least one clip is assigned. The change clip
    /// clamps forever on layer 0, so it holds its last frame while its normalized time keeps
    /// growing past 1. The speak clip plays once on layer 1.
    /// </summary>
    private void Awake_SocketAnimation()
    {
        bool isChrChangedAnimNull = (clipOnChrChanged == null);
        bool isChrSpeakAnimNull = (clipOnChrSpeak == null);
        if (!isChrChangedAnimNull || !isChrSpeakAnimNull)
        {
            theSocketAnimation = gameObject.AddComponent<Animation>();
            theSocketAnimation.playAutomatically = false;

            if (!isChrChangedAnimNull)
            {
                theSocketAnimation.AddClip(clipOnChrChanged, "ClipOnChrChanged");
                theSocketAnimation["ClipOnChrChanged"].wrapMode = WrapMode.ClampForever;
                theSocketAnimation["ClipOnChrChanged"].layer = 0;
            }

            if (!isChrSpeakAnimNull)
            {
                theSocketAnimation.AddClip(clipOnChrSpeak, "ClipOnChrSpeak");
                theSocketAnimation["ClipOnChrSpeak"].wrapMode = WrapMode.Default;
                theSocketAnimation["ClipOnChrSpeak"].layer = 1;
            }
        }
    }

    private IEnumerator PlaySocketAnimation_OnChrChanged(Action act)
    {
        if (theSocketAnimation != null)
        {
            if (theSocketAnimation.GetClip("ClipOnChrChanged") != null)
            {
                // A running speak clip is rewound, sampled and stopped, so the socket is back at
                // its start pose before the change clip takes over.
                if (theSocketAnimation.IsPlaying("ClipOnChrSpeak"))
                {
                    theSocketAnimation.Rewind("ClipOnChrSpeak");
                    theSocketAnimation.Sample();
                    theSocketAnimation.Stop("ClipOnChrSpeak");
                }

                if (!theSocketAnimation.IsPlaying("ClipOnChrChanged"))
                    theSocketAnimation.Play("ClipOnChrChanged");

                AnimationState state_ClipOnChrChanged = theSocketAnimation["ClipOnChrChanged"];
                // ClampForever lets normalized time go past 1, so clamping first makes reverse
                // play start at the clip's end. At speed -2 the rewind takes half the clip length,
                // e.g. 0.5 s for a 1 s clip.
                state_ClipOnChrChanged.normalizedTime = Mathf.Clamp01(state_ClipOnChrChanged.normalizedTime);
                state_ClipOnChrChanged.speed = -2f;

                yield return new WaitWhile(() => state_ClipOnChrChanged.normalizedTime > 0f);
                // With speed 1 the clip plays forward again from its start, around the newly set
                // character.
                state_ClipOnChrChanged.speed = 1f;
            }
        }

        // With no socket animation or change clip there is no yield, and the action runs inside
        // StartCoroutine itself.
        if (act != null)
            act();

        yield break;
    }

    public void PlaySocketAnimation_OnChrSpeak()
    {
        if (theSocketAnimation != null)
            if (theSocketAnimation.GetClip("ClipOnChrSpeak") != null)
                if ((!theSocketAnimation.IsPlaying("ClipOnChrChanged")) ||
                    (theSocketAnimation["ClipOnChrChanged"].normalizedTime > 1f))
                {
                    theSocketAnimation.Stop("ClipOnChrSpeak");
                    theSocketAnimation.Play("ClipOnChrSpeak");
                }
    }

    private void SendEvent_OnChrChanged()
    {
        if (evtOnChrChanged != null)
            evtOnChrChanged.Invoke();
    }
}
