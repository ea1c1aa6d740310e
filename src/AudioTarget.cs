/*
 * Plays sound through up to three AudioSources that it adds to its GameObject on first use: one
 * for UI sounds, one for overlapping one-shots, and a main source for a single, optionally looping
 * clip. It joins AudioManager.instance.audioTargets in Awake and leaves in OnDestroy, so the
 * manager must already be awake. The manager calls _Update every frame, which rescales the main
 * source by globalVolume while evaluating any AudioTargetController callbacks, and keeps the
 * one-shot source at globalVolume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioTarget : MonoBehaviour
{
    [Tooltip("是否向AudioManager注册此播放器，若不注册，则此播放器无法播放网络音效")] public bool registerToManager = false;
    /// <summary>
    /// InitDic files this target under this name only when registerToManager is set.
    /// </summary>
    [Tooltip("挂载节点名，仅当未勾选 registerToManager 时有意义")] public AudioTargetName target;
    /// <summary>
    /// Applied to the one-shot and main sources when they are created; the UI source always ignores
    /// the listener pause.
    /// </summary>
    [SerializeField, Tooltip("是否忽视AudioListener暂停")] public bool ignoreListenerPause = false;

    /// <summary>
    /// 一次性播放使用的播放器
    /// </summary>
    AudioSource AS_OneShot;

    /// <summary>
    /// 播放ui音效所用的播放器
    /// </summary>
    AudioSource AS_UI;

    /// <summary>
    /// 主线程播放器
    /// </summary>
    AudioSource AS_MainThread;
    private float defaultVolumeOfMainThread;

    /// <summary>
    /// Read only when a source is created, so later edits don't reach existing sources; 0 gives
    /// fully 2D sources through spatialBlend 0.
    /// </summary>
    [SerializeField, Range(0, 1000), Tooltip("该播放器的最小衰减半径（0表示2D音源）")]
    public float minDistance = 1;

    private AudioTargetController[] _controllers;

    void Awake()
    {
        AudioManager.instance.audioTargets.Add(this);
    }

    void OnDestroy()
    {
        AudioManager.instance.audioTargets.Remove(this);
    }

    /// <summary>
    /// 在编辑器中绘制线框可视化的最小衰减半径
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color32(255, 210, 84, 160);
        Gizmos.DrawWireSphere(transform.position, minDistance);
    }

    /// <summary>
    /// 播放器方法通用的一个步骤：初始化播放器
    /// </summary>
    /// <param name="target">播放器</param>
    private void Init(ref AudioSource target)
    {
        if (target == null)
        {
            target = gameObject.AddComponent<AudioSource>();
            target.dopplerLevel = 0;
            target.minDistance = minDistance;
            // Because target aliases the field passed by ref, this is true only for Init(ref
            // AS_UI), where field and target now hold the same new source; for the other fields
            // AS_UI is null or a different source.
            if (target == AS_UI)
            {
                target.ignoreListenerPause = true;
                target.spatialBlend = 0;
            }
            else
            {
                target.ignoreListenerPause = ignoreListenerPause;
                target.spatialBlend = minDistance == 0 ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// 播放ui2D音效
    /// </summary>
    public void PlayUISFX(AudioClip clip, bool cover, float volume)
    {
        Init(ref AS_UI);
        // cover stops every UI sound still playing on this source before the new one starts.
        if (cover)
        {
            AS_UI.Stop();
        }
        AS_UI.PlayOneShot(clip, volume);
        AudioManager.instance.Log("AudioManager: Successfully play UISFX_____ " + clip.name);
    }

    #region OneShot
    /// <summary>
    /// 根据指定片段播放OneShot
    /// </summary>
    public void PlayOneShot(AudioClip clip, bool cover, float volume, float pitch)
    {
        Init(ref AS_OneShot);
        if (cover)
        {
            AS_OneShot.Stop();
        }
        AS_OneShot.pitch = pitch;
        AS_OneShot.PlayOneShot(clip, volume);
        AudioManager.instance.Log("AudioManager: Successfully play _____ " + clip.name);
    }

    /// <summary>
    /// 停止播放OneShot
    /// </summary>
    public void StopOneShot()
    {
        if (AS_OneShot)
        {
            AS_OneShot.Stop();
            AudioManager.instance.Log("AudioManager: StopOneShot _____ " + target);
        }
        else
        {
            AudioManager.instance.Log("AudioManager: Cant stop because there is no one shot clip playing on the target _____ " + target);
        }
    }
    #endregion

    #region Play
    /// <summary>
    /// 根据指定片段播放
    /// </summary>
    public bool Play(AudioClip clip, bool loop, bool cover, float volume, float pitch)
    {
        Init(ref AS_MainThread);
        // With cover false a playing main clip wins and false is returned, so the manager leaves
        // the current controllers in place.
        if (!cover && AS_MainThread.isPlaying)
        {
            AudioManager.instance.Log("AudioManager: Cant play the clip, because there is a playing main thread clip  _____ " + clip.name);
            return false;
        }
        AS_MainThread.Stop();
        AS_MainThread.loop = loop;
        AS_MainThread.volume = volume;
        // Kept for _Update: without controllers the next frame sets volume to this times
        // globalVolume, e.g. 0.8 × 0.5 gives 0.4.
        defaultVolumeOfMainThread = volume;
        AS_MainThread.pitch = pitch;
        AS_MainThread.clip = clip;
        AS_MainThread.Play();
        AudioManager.instance.Log("AudioManager: Successfully play _____ " + clip.name);
        return true;
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        if (AS_MainThread)
        {
            AS_MainThread.Stop();
            AudioManager.instance.Log("AudioManager: Stop _____ " + target);
        }
        else
        {
            AudioManager.instance.Log("AudioManager: Cant stop because there is no main thread clip playing on the target _____ " + target);
        }
    }
    #endregion

    /// <summary>
    /// Holds the array itself; its callbacks run each frame while the main clip plays.
    /// </summary>
    public void SetControllers(AudioTargetController[] controllers)
    {
        _controllers = controllers;
    }

    public void _Update()
    {
        if (AS_MainThread != null && AS_MainThread.isPlaying)
        {
            if (_controllers != null && _controllers.Length > 0)
            {
                foreach (var item in _controllers)
                {
                    // Controllers apply in array order, so with two for the same handle the later
                    // one sets the value that frame.
                    if (item.handle == AudioTargetHandle.Pitch)
                    {
                        if (item.lerp)
                        {
                            // Mathf.Lerp clamps t, so each frame closes deltaTime × 10 of the gap:
                            // about 0.17 at 60 fps, while a frame of 0.1 s or longer jumps
                            // straight to the target.
                            AS_MainThread.pitch = Mathf.Lerp(AS_MainThread.pitch, item.handler(), Time.deltaTime * 10);
                        }
                        else
                        {
                            // Pitch comes straight from the callback; only volume is scaled by
                            // globalVolume.
                            AS_MainThread.pitch = item.handler();
                        }
                    }
                    else if (item.handle == AudioTargetHandle.Volume)
                    {
                        if (item.lerp)
                        {
                            AS_MainThread.volume = Mathf.Lerp(AS_MainThread.volume, item.handler() * AudioManager.instance.globalVolume, Time.deltaTime * 10);
                        }
                        else
                        {
                            AS_MainThread.volume = item.handler() * AudioManager.instance.globalVolume;
                        }
                    }
                }
            }
            else
            {
                // Null or empty controllers fall back to the volume from the last Play.
                AS_MainThread.volume = defaultVolumeOfMainThread * AudioManager.instance.globalVolume;
            }
        }
        if (AS_OneShot != null)
        {
            // PlayOneShot volumes scale this source volume, so one-shots follow globalVolume while
            // UI sounds on AS_UI do not.
            AS_OneShot.volume = AudioManager.instance.globalVolume;
        }
    }
}

/// <summary>
/// Pairs a handle with a callback that AudioTarget._Update calls each frame while the main clip
/// plays; lerp makes the change gradual.
/// </summary>
public class AudioTargetController
{
    public AudioTargetHandle handle;
    public AudioTargetHandler handler;

    public bool lerp;

    public AudioTargetController(AudioTargetHandle P_handle, AudioTargetHandler P_handler, bool P_lerp = false)
    {
        handle = P_handle;
        handler = P_handler;
        lerp = P_lerp;
    }
}
