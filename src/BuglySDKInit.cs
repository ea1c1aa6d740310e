/*
 * Before the first scene loads, puts the crash-reporting agent in debug mode, initializes it with
 * the Android app ID on every platform, enables its exception handler and logs the ID.
 */
using UnityEngine;

public static class BuglySDKInit
{
    private const string BuglyAppIDForiOS = "YOUR_BUGLY_IOS_APP_ID";
    private const string BuglyAppIDForAndroid = "YOUR_BUGLY_ANDROID_APP_ID";

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Awake()
    {
        BuglyAgent.ConfigDebugMode(true);

        string ID = BuglyAppIDForAndroid;

        BuglyAgent.InitWithAppId(ID);
        BuglyAgent.EnableExceptionHandler();

        Debug.Log("[BuglyInit] " + ID);
    }
}
