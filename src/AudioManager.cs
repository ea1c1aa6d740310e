/*
 * Keeps a single instance that loads clips from Resources by name, caches them, and hands them to
 * AudioTarget components looked up by AudioTargetName. AudioTargets add themselves to audioTargets
 * from their own Awake through instance. InitDic, run on Start or on demand, turns that list into
 * a dictionary that always holds a None entry. Each frame Update drives every target's _Update,
 * sets listener volume from window focus and pauses the listener while Time.timeScale is zero. The
 * play and stop overloads accept a name or a target and return silently when the target or clip
 * can't be found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Log checks this flag on the singleton, so a duplicate manager's own setting is ignored.
    /// </summary>
    [SerializeField, Tooltip("本管理器是否打印LOG")] public bool isLogAllowed = false;
    public static AudioManager instance;
    public List<AudioTarget> audioTargets;

    private Dictionary<string, AudioClip> usedClipsDic;

    [SerializeField, Range(0, 1), Tooltip("受本管理器控制的播放器的音量")]
    float _globalVolume = 1;
    public float globalVolume
    {
        get { return _globalVolume; }
        // Out-of-range values are clamped, e.g. 1.5 becomes 1 and -0.2 becomes 0.
        set { _globalVolume = Mathf.Clamp(value, 0, 1); }
    }

    /// <summary>
    /// AudioManager 的 Log 函数
    /// </summary>
    public void Log(string str)
    {
        if (instance == null || !instance.isLogAllowed)
        {
            return;
        }
        Debug.Log(str);
    }

    /// <summary>
    /// 音频播放器池
    /// </summary>
    public Dictionary<AudioTargetName, AudioTarget> audioTargetsDic
    {
        get;
        private set;
    }

    void Awake()
    {
        // A second manager makes the existing singleton rebuild its dictionary and removes only
        // its own component, leaving its GameObject in place.
        if (instance)
        {
            instance.InitDic();
            Destroy(this);
        }
        else
            instance = this;
    }

    void Start()
    {
        InitDic();
    }

    /// <summary>
    /// 初始化播放器池
    /// </summary>
    public void InitDic()
    {
        audioTargetsDic = new Dictionary<AudioTargetName, AudioTarget>();
        AudioTarget noneTypeAudioTarget = null;
        bool hasFindNoneTarget = false;
        // The None target is looked for only among AudioTargets on the manager's own GameObject;
        // the first registered one with target None is used.
        foreach (var item in gameObject.GetComponents<AudioTarget>())
        {
            if (item.registerToManager && item.target == AudioTargetName.None)
            {
                noneTypeAudioTarget = item;
                hasFindNoneTarget = true;
                break;
            }
        }

        if (hasFindNoneTarget == false)
        {
            // AddComponent runs the new target's Awake at once, which appends it to audioTargets;
            // the loop below skips it because it is already filed under None.
            noneTypeAudioTarget = gameObject.AddComponent<AudioTarget>();
            noneTypeAudioTarget.registerToManager = true;
        }

        audioTargetsDic.Add(AudioTargetName.None, noneTypeAudioTarget);

        //清理掉空项
        audioTargets.RemoveAll(delegate (AudioTarget obj)
        {
            return obj == null;
        });

        foreach (var item in audioTargets)
        {
            if (item == noneTypeAudioTarget || item.registerToManager == false)
            {
                continue;
            }

            // A later registered target with the same name replaces the earlier entry, which
            // includes the None entry if another registered None target is in the list.
            if (audioTargetsDic.ContainsKey(item.target))
            {
                Log("AudioManager: Find some AudioTarget with same AudioTargetName,there should be only one instance for every AudioTargetName,the new one will be registered");
                audioTargetsDic[item.target] = item;
                continue;
            }

            audioTargetsDic.Add(item.target, item);
        }

        Log(string.Format("AudioManager InitDic, {0} targets Find.", audioTargetsDic.Count));
    }

    void Update()
    {
        if (audioTargets != null && audioTargets.Count > 0)
        {
            foreach (var item in audioTargets)
            {
                item._Update();
            }
        }
        // Listener volume is 1 while focused and 0 otherwise; it is set before TryPause so the
        // value Pause sets holds for that frame.
        AudioListener.volume = Application.isFocused ? 1 : 0;
        TryPause();
    }

    void TryPause()
    {
        // Only state changes start Pause: frozen time with an unpaused listener pauses it, and
        // running time with a paused listener resumes it.
        if (Time.timeScale == 0 && !AudioListener.pause)
        {
            StartCoroutine(Pause(true));
        }
        else if (Time.timeScale != 0 && AudioListener.pause)
        {
            StartCoroutine(Pause(false));
        }
    }

    IEnumerator Pause(bool pause)
    {
        // yield return 0 waits one frame, so the pause flag flips while the listener is muted; the
        // volume of 1 set afterwards ignores focus until Update sets it again.
        AudioListener.volume = 0;
        yield return 0;
        AudioListener.pause = pause;
        AudioListener.volume = 1;
    }

    /// <summary>
    /// 根据音频名返回音频Clip
    /// </summary>
    AudioClip GetClip(string clipName)
    {
        if (usedClipsDic == null)
        {
            // The cache is created lazily and stores only successful loads, so a name missing from
            // Resources is looked up again on every call.
            usedClipsDic = new Dictionary<string, AudioClip>();
        }

        AudioClip clip;
        if (usedClipsDic.ContainsKey(clipName))
        {
            clip = usedClipsDic[clipName];
        }
        else
        {
            clip = Resources.Load<AudioClip>(clipName);
            if (clip == null)
            {
                Log("AudioManager: Cant find clip in Resources fold _____ " + clipName);
                return null;
            }

            usedClipsDic.Add(clipName, clip);
        }
        return clip;
    }

    /// <summary>
    /// 根据播放器节点名返回播放器
    /// </summary>
    AudioTarget GetAudioTarget(AudioTargetName audioTargetName)
    {
        // Null covers three cases: the dictionary isn't built yet because Start hasn't run, the
        // name was never registered, or its target was destroyed.
        if (audioTargetsDic == null || !audioTargetsDic.ContainsKey(audioTargetName) || audioTargetsDic[audioTargetName] == null)
        {
            Log("AudioManager: Cant find target _____ " + audioTargetName.ToString());
            return null;
        }
        return audioTargetsDic[audioTargetName];
    }
    #region OneShot

    /// <summary>
    /// 播放ui音效，永远不被打断
    /// </summary>
    public void PlayUISFX(string clipName, bool cover, float volume)
    {
        var clip = GetClip(clipName);
        if (clip == null)
        {
            return;
        }
        // UI sounds always play on the None target, which InitDic guarantees exists, also when
        // asked for before Start.
        if (audioTargetsDic == null)
        {
            InitDic();
        }
        audioTargetsDic[AudioTargetName.None].PlayUISFX(clip, cover, volume);
    }

    /// <summary>
    /// 播放ui音效，永远不被打断
    /// </summary>
    public void PlayUISFX(string clipName)
    {
        // Plays at full volume without stopping UI sounds already playing.
        PlayUISFX(clipName, false, 1);
    }

    /// <summary>
    /// 根据音频名播放一次性音频
    /// </summary>
    public void PlayOneShot(string clipName, AudioTargetName audioTargetName = AudioTargetName.None, bool cover = false, float volume = 1, float pitch = 1)
    {
        // A missing target arrives as null and makes the overload below return before any clip is
        // loaded.
        PlayOneShot(clipName, GetAudioTarget(audioTargetName), cover, volume, pitch);
    }

    /// <summary>
    /// 根据音频名播放一次性音频
    /// </summary>
    public void PlayOneShot(string clipName, AudioTarget theAudioTarget, bool cover = false, float volume = 1, float pitch = 1)
    {
        if (theAudioTarget == null)
        {
            return;
        }

        var clip = GetClip(clipName);
        if (clip == null)
        {
            return;
        }
        theAudioTarget.PlayOneShot(clip, cover, volume, pitch);
    }

    /// <summary>
    /// 停止播放OneShot
    /// </summary>
    public void StopOneShot(AudioTargetName audioTargetName)
    {
        // Only the target's one-shot source is stopped; UI sounds on the None target are
        // untouched.
        StopOneShot(GetAudioTarget(audioTargetName));
    }

    /// <summary>
    /// 停止播放OneShot
    /// </summary>
    public void StopOneShot(AudioTarget theAudioTarget)
    {
        if (theAudioTarget == null)
        {
            return;
        }
        theAudioTarget.StopOneShot();
    }
    #endregion

    #region Play
    /// <summary>
    /// 根据音频名播放音频
    /// </summary>
    public void Play(string clipName, AudioTargetName audioTargetName = AudioTargetName.None, bool loop = false, bool cover = true, float volume = 1, float pitch = 1, params AudioTargetController[] controllers)
    {
        Play(clipName, GetAudioTarget(audioTargetName), loop, cover, volume, pitch, controllers);
    }

    /// <summary>
    /// 根据音频名播放音频
    /// </summary>
    public void Play(string clipName, AudioTarget theAudioTarget, bool loop = false, bool cover = true, float volume = 1, float pitch = 1, params AudioTargetController[] controllers)
    {
        if (theAudioTarget == null)
        {
            return;
        }

        var clip = GetClip(clipName);
        if (clip == null)
        {
            return;
        }
        // Controllers replace the previous set only when the clip is played; the params array is
        // empty rather than null for a plain call.
        if (theAudioTarget.Play(clip, loop, cover, volume, pitch) && controllers != null)
        {
            theAudioTarget.SetControllers(controllers);
        }
    }

    /// <summary>
    /// 停止播放音频
    /// </summary>
    public void Stop(AudioTargetName audioTargetName)
    {
        // Stops just the target's main source; its one-shot and UI sounds continue.
        Stop(GetAudioTarget(audioTargetName));
    }

    /// <summary>
    /// 停止播放音频
    /// </summary>
    public void Stop(AudioTarget theAudioTarget)
    {
        if (theAudioTarget == null)
        {
            return;
        }
        theAudioTarget.Stop();
    }
    #endregion
}
