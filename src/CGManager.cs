/*
 * Plays a CG by loading its scene additively over the current one behind screen fades, then later
 * unloads it and restores the original scene. The static Call checks the request, starts
 * Coroutine_Call on the instance registered in Awake, and records the unlock. Leave starts
 * Coroutine_Leave. Both coroutines share the static currentCGTask, which marks a CG as ongoing
 * from the start of the call coroutine until the very end of the leave sequence. A new Call is
 * therefore refused until the volume has been raised again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// 本类不负责为进入的CG播放特殊BGM（因为CG也有BGM），所以建议CG中只存在表现型的对话之类的TimelineAsset
public class CGManager : MonoBehaviour
{
    private class CGTask
    {
        public string cgSceneName;
        public Scene origialScene;
        public Action onEnter;
        public Action onReturn;

        public CGTask(string cgSceneName, Scene origialScene, Action onEnter, Action onReturn)
        {
            this.cgSceneName = cgSceneName;
            this.origialScene = origialScene;
            this.onEnter = onEnter;
            this.onReturn = onReturn;
        }
    }

    /// <summary>
    /// Set by whichever instance ran Awake last; the static Call and the Leave path start their
    /// coroutines through it.
    /// </summary>
    private static CGManager instance = null;

    private static CGTask currentCGTask = null;

    public static bool isOngoing
    {
        get
        {
            return currentCGTask != null;
        }
    }

    /// <summary>
    /// Found among child objects on first use and cached after that.
    /// </summary>
    private AnimatedCanvas _CGUI;
    private AnimatedCanvas CGUI
    {
        get
        {
            if (_CGUI == null)
            {
                _CGUI = GetComponentInChildren<AnimatedCanvas>();
            }

            return _CGUI;
        }
    }

    /// <summary>
    /// Keeps repeated Leave calls from starting more than one leave coroutine; it is reset only at
    /// the end of Coroutine_Leave.
    /// </summary>
    private bool isLeaving = false;

    private void Awake()
    {
        instance = this;
    }

    // cgIdentity 应该是CG Scene的文件名（注意，不是带后缀名的文件名）
    // 当调用此方法返回true后，Call方法会等待ScreenFade退出（渐隐渐亮）后，才会执行 onEnter
    // 当用户退出CG后，Call方法会等待ScreenFade退出（渐隐渐亮）后，才会执行 onReturn
    // 调用该方法之后，会自动存储CG的解锁信息
    public static bool Call(string cgIdentity, Action onEnter, Action onReturn)
    {
        if (instance == null)
        {
            Debug.LogError("[CGManager] No instance found");
            return false;
        }

        if (isOngoing)
        {
            Debug.LogError("[CGManager] Cant call CG while some CG is ongoing");
            return false;
        }

        if (string.IsNullOrEmpty(cgIdentity))
        {
            Debug.LogError("[CGManager] Empty CG identity");
            return false;
        }

        var cgSceneName = cgIdentity;
        bool sceneExists = false;
        // Matches on the path suffix including the slash, so "Matt_Perfect" matches
        // ".../Matt_Perfect.unity" but not ".../XMatt_Perfect.unity"; only scenes listed in the
        // build settings count.
        for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            var path = SceneUtility.GetScenePathByBuildIndex(i);
            if (path.EndsWith("/" + cgSceneName + ".unity"))
            {
                sceneExists = true;
                break;
            }
        }

        if (!sceneExists)
        {
            Debug.LogError("[CGManager] No scene found: " + cgSceneName);
            return false;
        }

        // Unity runs a coroutine up to its first yield before StartCoroutine returns, so
        // currentCGTask is already set and isOngoing is true by the time Call returns.
        instance.StartCoroutine(instance.Coroutine_Call(cgSceneName, onEnter, onReturn));

        // The unlock is stored as soon as the CG starts, whether or not it is later left normally.
        UnlockCG(cgIdentity);

        return true;
    }

    // 该方法调用后就会执行渐隐渐亮，渐隐结束时卸载 cgSceneName 指定的场景，随后执行 onReturn 委托并渐亮
    public void Leave()
    {
        if (instance == null)
        {
            Debug.LogError("[CGManager] No instance found");
            return;
        }

        if (!isOngoing)
        {
            Debug.LogError("[CGManager] Cant leave CG while no CG is ongoing");
            return;
        }

        // A second Leave while the first one fades is ignored.
        if (instance.isLeaving)
        {
            return;
        }
        instance.isLeaving = true;

        instance.StartCoroutine(instance.Coroutine_Leave());
    }

    private IEnumerator Coroutine_Call(string cgSceneName, Action onEnter, Action onReturn)
    {
        currentCGTask = new CGTask(cgSceneName, SceneManager.GetActiveScene(), onEnter, onReturn);

        bool isFading = true;
        AsyncOperation asyncLoadScene = null;

        // The fade's completion callback starts the additive load with activation held back, so
        // the scene loads while the screen is covered.
        ScreenFade.FadeOut(1f, false, () => {
            asyncLoadScene = SceneManager.LoadSceneAsync(currentCGTask.cgSceneName, LoadSceneMode.Additive);
            asyncLoadScene.allowSceneActivation = false;

            isFading = false;
        });

        // Lowers global volume by the frame time each frame until it reaches zero; starting from
        // 1.0 this takes about one second, after which the coroutine also waits for the fade
        // callback.
        yield return new WaitWhile(() => { AudioManager.instance.globalVolume -= Time.deltaTime; return AudioManager.instance.globalVolume > 0.0f; });
        yield return new WaitWhile(() => { return isFading; });

        // onEnter runs once the screen is covered but before the CG scene is activated.
        if (currentCGTask.onEnter != null)
        {
            currentCGTask.onEnter();
        }

        asyncLoadScene.allowSceneActivation = true;

        // While activation is held back, isDone stays false, so this wait can only end after
        // allowSceneActivation was set to true above.
        yield return new WaitUntil(() => asyncLoadScene.isDone);

        // Making the CG scene active means new GameObjects are created in it; the scene must be
        // fully loaded first, hence the isDone wait.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(currentCGTask.cgSceneName));

        ScreenFade.FadeIn(1.5f, true, null, Color.white);

        // The canvas page is switched one second into the 1.5 second fade-in.
        yield return new WaitForSeconds(1f);

        CGUI.Page("On");
    }

    private IEnumerator Coroutine_Leave()
    {
        CGUI.Page("Off");

        AudioManager.instance.PlayUISFX("UI/ButtonCancel");

        bool isFading = true;

        // Unloading happens inside the fade callback while the screen is black, followed by
        // freeing assets that are no longer referenced.
        ScreenFade.FadeOut(1f, true, () => {
            SceneManager.UnloadSceneAsync(currentCGTask.cgSceneName);

            Resources.UnloadUnusedAssets();

            isFading = false;
        }, Color.black);

        yield return new WaitWhile(() => { return isFading; });

        // onReturn runs while the screen is still covered, before the original scene is made
        // active again.
        if (currentCGTask.onReturn != null)
        {
            currentCGTask.onReturn();
        }

        SceneManager.SetActiveScene(currentCGTask.origialScene);

        // 如果 isFading 为true，说明还有其他CG通过 Call 方法触发了 ScreenFade.FadeOut，此时就不必再执行一遍 ScreenFade.FadeIn 了
        if (!ScreenFade.isFading)
            ScreenFade.FadeIn();

        // Raises the volume by the frame time until it reaches 1.0, the reverse of the ramp-down
        // in Coroutine_Call.
        yield return new WaitWhile(() => { AudioManager.instance.globalVolume += Time.deltaTime; return AudioManager.instance.globalVolume < 1.0f; });

        // ！！！不能删掉此句哦，不然这次操作就是个死结了
        currentCGTask = null;
        // Cleared together with currentCGTask so the next CG can be left again.
        isLeaving = false;
    }

    ///-------------------- CG解锁相关 --------------------
    public static bool CheckCGUnlock(string cgIdentity)
    {
        return PlayerPrefsManager.GetBool(PlayerPrefsManager.DefinedPrefixes.bool_CGUnlocked, cgIdentity);
    }

    /// <summary>
    /// Returns early for an identity that is already unlocked, so the log line and the analytics
    /// event fire only on the first unlock.
    /// </summary>
    private static void UnlockCG(string cgIdentity)
    {
        if (CheckCGUnlock(cgIdentity))
            return;

        Debug.Log("[CGManager] CG Unlocked: " + cgIdentity);

        PlayerPrefsManager.SetBool(PlayerPrefsManager.DefinedPrefixes.bool_CGUnlocked, cgIdentity, true);

        var hash = new System.Collections.Hashtable();
        hash.Add("CGIdentity", cgIdentity);
        AnalySDKController.trackEvent("SecondTest_CGUnlock", hash);
    }
}
