/*
 * Keeps retrying login in the background until it succeeds, then hands the reply JSON to a
 * one-shot callback and removes itself. Login creates one persistent trigger object; Update checks
 * IsLogined every five seconds of real time and, while logged out and online, calls LoginExtend(0,
 * null). The success reply arrives through SolvoRioEngine.OnLoginComplete, which the component
 * listens to only while enabled.
 */
using System;
using SolvoRio.Parent;
using UnityEngine;

public class SolvoRioLoginTrigger : MonoBehaviour
{
    const int tryingInterval = 5;

    static SolvoRioLoginTrigger instance;

    float timeNextTrying;

    Action<string> onLoginComplete;

    public static void Login(Action<string> onLoginComplete)
    {
        // A second call while a trigger is alive is ignored, and its callback is never stored.
        if (instance != null)
            return;

        GameObject obj = new GameObject("SolvoRioLoginTrigger");
        instance = obj.AddComponent<SolvoRioLoginTrigger>();
        instance.onLoginComplete = onLoginComplete;
        GameObject.DontDestroyOnLoad(obj);
    }

    static void Stop()
    {
        if (instance)
        {
            GameObject obj = instance.gameObject;
            // instance is cleared before Destroy, which Unity defers to the end of the frame, so a
            // new Login can start immediately.
            instance = null;
            Destroy(obj);
        }
    }

    void Update()
    {
        // timeNextTrying starts at 0, so the first check runs on the first Update.
        if (timeNextTrying < Time.realtimeSinceStartup)
        {
            timeNextTrying = Time.realtimeSinceStartup + tryingInterval;

            if (SolvoRioEngine.Instance.IsLogined())
            {
                // Already logged in: the trigger stops without calling onLoginComplete.
                Stop();
            }
            else
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    SolvoRioEngine.Instance.LoginExtend(0, null);
                }
            }
        }
    }

    void OnEnable()
    {
        SolvoRioEngine.OnLoginComplete += OnLoginComplete;
    }

    void OnDisable()
    {
        SolvoRioEngine.OnLoginComplete -= OnLoginComplete;
    }

    void OnLoginComplete(int retCode, string json)
    {
        if (retCode != 0)
            return;

        if (onLoginComplete != null)
        {
            onLoginComplete(json);
            // Cleared after the call so the callback can run at most once even if another success
            // reply arrives before destruction.
            onLoginComplete = null;
        }

        Stop();
    }
}
