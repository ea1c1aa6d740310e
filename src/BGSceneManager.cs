/*
 * Keeps one additive background scene, named "BG_" plus a key, loaded at a time. Call checks the
 * build list, unloads the previous background, starts an additive load and remembers the pending
 * name. The sceneLoaded handler then confirms the load by storing the scene as current and
 * clearing the pending name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

// BG Scene 管理器
public static class BGSceneManager
{
    #region Members
    static string lastCall;
    static Scene current;
    #endregion
    #region Methods
    /// <summary>
    /// Runs once after the first scene loads; without this hook lastCall is never cleared and every
    /// later Call is refused.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Single-mode loads and other scenes are ignored, so only the requested background is
        // recorded.
        if (scene.name == lastCall && mode == LoadSceneMode.Additive)
        {
            current = scene;
            lastCall = null;
        }
    }
    public static void Call(string BGName)
    {
        // 別人正在呼叫時
        if (!string.IsNullOrEmpty(lastCall))
        {
            Debug.LogWarning("[BGSceneManager] Last call is unfinished");
            return;
        }
        // 看看是不是本來就沒有
        string sceneName = "BG_" + BGName;
        // For example, Call("Forest") while BG_Forest is current does nothing.
        if (sceneName == current.name) return;
        // 找到這個場景
        bool sceneNotFound = true;
        for (int i = 0; i < SceneManager.sceneCountInBuildSettings; ++i)
        {
            string scenePath = SceneUtility.GetScenePathByBuildIndex(i);
            // Matching "/BG_x.unity" at the end of the path avoids hitting a scene whose name
            // merely ends with the same text.
            if (scenePath.EndsWith("/" + sceneName + ".unity"))
            {
                sceneNotFound = false;
                break;
            }
        }
        if (sceneNotFound)
        {
            Debug.LogError("[BGSceneManager] No scene found: " + sceneName);
            return;
        }
        // 進行卸除
        if (current.name != null) SceneManager.UnloadSceneAsync(current);
        // 開始呼叫
        lastCall = sceneName;
        // The unload above is started but not awaited; lastCall stays set until OnSceneLoaded sees
        // this additive load.
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }
    #endregion
}
