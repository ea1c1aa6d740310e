/*
 * Forwards analytics calls to the static AnalySDK methods only on Android or iOS, and only after
 * an AnalySDKController has run Awake in a scene. Awake stores the component in a static field.
 * Check reads that field together with Application.platform. Every public static method calls
 * Check first and passes its argument unchanged to the AnalySDK method of the same name only when
 * Check returns true. Otherwise the call is dropped after a warning, so calls made in the editor,
 * on desktop or before any Awake do nothing and do not throw.
 */
using System.Collections;
using com.analysdk.unity3d;
using UnityEngine;

[RequireComponent(typeof(AnalySDK))]
public class AnalySDKController : MonoBehaviour
{
    /// <summary>
    /// Holds the last controller whose Awake ran; a second controller replaces the first, and
    /// nothing here clears it.
    /// </summary>
    private static AnalySDKController instance = null;

    private void Awake()
    {
        instance = this;
    }

    private static bool Check()
    {
        // The platform is tested before the instance, so in the editor the warning names the
        // platform even when no controller exists.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Debug.LogWarning("[" + typeof(AnalySDKController) + "] Analy is only available on mobile devices");
            return false;
        }
        else if (instance == null)
        {
            Debug.LogWarning("[" + typeof(AnalySDKController) + "] No AnalySDKController instance found");
            return false;
        }

        return true;
    }

    /////////////////////////////////////////////////////////////////////////////
    //////////////////////////////Event 事件////////////////////////////
    /////////////////////////////////////////////////////////////////////////////
    public static void trackEvent(string eventName, Hashtable customParams)
    {
        if (Check())
        {
            // customParams is passed as given; the demo sends null.
            AnalySDK.trackEvent(eventName, customParams);
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    //////////////////////////////Tracking 定位////////////////////////////
    /////////////////////////////////////////////////////////////////////////////
    public static void setLocation(LocationService location)
    {
        if (Check())
        {
            AnalySDK.setLocation(location);
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    //////////////////////////////User 用户系统////////////////////////////
    /////////////////////////////////////////////////////////////////////////////
    public static void trackPayEvent(ALSDKPayEvent payEvent)
    {
        if (Check())
        {
            AnalySDK.trackPayEvent(payEvent);
        }
    }

    public static void userRegist(ALSDKUser newUser)
    {
        if (Check())
        {
            AnalySDK.userRegist(newUser);
        }
    }

    public static void userLogin(ALSDKUser loginUser)
    {
        if (Check())
        {
            AnalySDK.userLogin(loginUser);
        }
    }

    public static void userUpdate(ALSDKUser updateUser)
    {
        if (Check())
        {
            AnalySDK.userUpdate(updateUser);
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    //////////////////////////////Role 角色系统////////////////////////////
    /////////////////////////////////////////////////////////////////////////////
    public static void roleCreate(ALSDKRole newRole)
    {
        if (Check())
        {
            AnalySDK.roleCreate(newRole);
        }
    }

    public static void roleLogin(ALSDKRole loginRole)
    {
        if (Check())
        {
            AnalySDK.roleLogin(loginRole);
        }
    }

    public static void roleUpdate(ALSDKRole updateRole)
    {
        if (Check())
        {
            AnalySDK.roleUpdate(updateRole);
        }
    }
}
