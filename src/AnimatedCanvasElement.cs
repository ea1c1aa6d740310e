/*
 * Plays an enter or exit clip on an Animation component it builds itself and tracks progress in
 * state. Enter activates the object and starts a coroutine that plays or crossfades to the enter
 * clip and waits for it to stop. Exit does likewise and then deactivates the object. Each call
 * stops the previous coroutine, so the latest call wins, and isFinished is true only once a
 * transition has settled.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 长动画播放器，仅有 进场 和 出场 两个动画序列
/// </summary>
public class AnimatedCanvasElement : MonoBehaviour
{
    [SerializeField] State state = State.Unknown;
    [SerializeField, Tooltip("入场动画")] AnimationClip clipEnter = null;
    [SerializeField, Tooltip("出场动画")] AnimationClip clipExit = null;

    void OnDisable()
    {
        // When the object is deactivated its coroutines stop. Marking Exit here lets a later Enter
        // play the clip again, rather than only wait on a stale Entering state.
        state = State.Exit;
    }

    Animation _anim = null;
    Animation anim
    {
        get
        {
            // On first use any Animation already present is destroyed and replaced, leaving only
            // the serialized clips, named "Enter" and "Exit".
            if (_anim == null)
            {
                _anim = GetComponent<Animation>();
                if (_anim != null)
                {
                    DestroyImmediate(_anim);
                }

                _anim = gameObject.AddComponent<Animation>();
                _anim.animatePhysics = false;
                _anim.playAutomatically = false;
                _anim.cullingType = AnimationCullingType.AlwaysAnimate;

                if (clipEnter != null)
                {
                    _anim.AddClip(clipEnter, "Enter");
                    _anim["Enter"].wrapMode = WrapMode.Default;
                }

                if (clipExit != null)
                {
                    _anim.AddClip(clipExit, "Exit");
                    _anim["Exit"].wrapMode = WrapMode.Default;
                }
            }
            return _anim;
        }
    }

    public void Enter()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Coroutine_Enter());
    }

    IEnumerator Coroutine_Enter()
    {
        // Without an enter clip anim["Enter"] is null, so the element is marked Enter at once.
        if (state != State.Enter && anim["Enter"] != null)
        {
            if (state != State.Entering)
            {
                state = State.Entering;
                if (!anim.isPlaying)
                {
                    anim.Play("Enter", PlayMode.StopAll);
                }
                else
                {
                    anim.CrossFade("Enter", 0.05f, PlayMode.StopAll);
                }
            }
            yield return new WaitWhile(() => anim.IsPlaying("Enter"));
        }
        state = State.Enter;
        yield break;
    }

    public void Exit()
    {
        // Coroutines can't start on an inactive object, so only the state changes.
        if (gameObject.activeSelf)
        {
            StopAllCoroutines();
            StartCoroutine(Coroutine_Exit());
        }
        else
        {
            state = State.Exit;
        }
    }

    IEnumerator Coroutine_Exit()
    {
        if (state != State.Exit && anim["Exit"] != null)
        {
            if (state != State.Exiting)
            {
                state = State.Exiting;
                if (!anim.isPlaying)
                {
                    anim.Play("Exit", PlayMode.StopAll);
                }
                else
                {
                    anim.CrossFade("Exit", 0.05f, PlayMode.StopAll);
                }
            }

            yield return new WaitWhile(() => anim.IsPlaying("Exit"));
        }
        state = State.Exit;
        gameObject.SetActive(false);
        yield break;
    }

    public bool isFinished
    {
        get
        {
            return state == State.Enter || state == State.Exit;
        }
    }

    enum State
    {
        Unknown,
        Enter,
        Exit,
        Entering,
        Exiting,
    }
}
