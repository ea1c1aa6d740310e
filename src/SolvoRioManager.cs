/*
 * Starts the platform SDK automatically at app load and offers purchase, restore and sharing
 * helpers to the game. InitSolvoRio subscribes to init completion before calling InitGASDK; on
 * success it sends a startup event, chosen by whether a PlayerPrefs flag exists, then starts
 * SolvoRioLoginTrigger, whose callback extracts the openid, sends two login events, derives userId
 * and calls RestorePurchase. InitPurchaseListener turns each successful CallFunction reply into
 * one OnPurchase event per product. The helpers run only on mobile platforms and delegate to task
 * classes; a false Begin is logged as another task in progress.
 */
using System;
using SolvoRio.Parent;
using UnityEngine;
using SolvoRioManagerTask;

public static class SolvoRioManager
{
    private const string gameId = "5211";
    private const string gameName = "Tender Land";
    private const string startedKey = "SolvoRioManager_StartedKey";
    /// <summary>
    /// Null until the login callback runs and passed to the IAP task as-is, so an IAP started
    /// before login carries a null userId.
    /// </summary>
    static string userId = null;

    #region Log
    public static event Action<string> OnLog;

    static void Log(string log)
    {
        log = "[SolvoRioManager] " + log;
        Debug.Log(log);

        if (OnLog != null)
            OnLog(log);
    }
    #endregion

    #region Init
    /// <summary>
    /// Unity calls this automatically after the first scene loads, the default
    /// RuntimeInitializeLoadType, so game code never calls it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void InitSolvoRio()
    {
        SolvoRioEngine.OnInitComplete +=
        (retCode) =>
        {
            Log("Init Complete: " + retCode);

            if (retCode != 0)
                return;

            // The flag is written only after the first-run event is sent, so 1002 goes out once
            // until PlayerPrefs are cleared; every later successful init sends 1001.
            if (!PlayerPrefs.HasKey(startedKey))
            {
                Log("Event: 1002");
                SolvoRioEngine.Instance.OnGAEvent(gameId, "1002", null, 0, true);
                PlayerPrefs.SetInt(startedKey, 1);
            }
            else
            {
                Log("Event: 1001");
                SolvoRioEngine.Instance.OnGAEvent(gameId, "1001", null, 0, true);
            }

            SolvoRioLoginTrigger.Login((json) =>
            {
                // retCode here is the captured init code, which is always 0 at this point because
                // non-zero codes returned earlier.
                Log("Login Complete: " + retCode);

                string openId = GetOpenIdFromJson(json);
                Log("OpenId = " + openId);

                Log("Event: 1010");
                SolvoRioEngine.Instance.OnGAEvent(gameId, "1010", openId, 0, false);

                Log("Event: 1020");
                SolvoRioEngine.Instance.OnGAEvent(gameId, "1020", openId, 0, false);

                // Example: openId {"openid":"abc-123"} leaves 123"} after the last '-', and
                // dropping the last two characters gives userId 123.
                userId = openId.Substring(openId.LastIndexOf('-') + 1);
                userId = userId.Substring(0,userId.Length-2);

                RestorePurchase();
            });
        };

        Log("Init SolvoRio");

        SolvoRioEngine.Instance.InitGASDK(gameId, gameName, true);
    }

    static string GetOpenIdFromJson(string json)
    {
        // Lazy match from "openid":" to the next quote; wrapping it in braces gives a one-field
        // JSON object, or "{}" when nothing matches.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("\"openid\":\"(.)+?\"");
        return '{' + regex.Match(json).Value + '}';
    }
    #endregion

    #region IAP
    public static event Action<string> OnPurchase;

    [RuntimeInitializeOnLoadMethod]
    static void InitPurchaseListener()
    {
        SolvoRioEngine.OnCallFunctionComplete +=
        (retCode, json) =>
        {
            if (retCode == 0)
            {
                // Example: {"list":["a","b"]} keeps "a","b", the quotes are stripped to a,b, and
                // OnPurchase fires for a and then b; empty items are skipped.
                json = json.Substring(json.IndexOf('[') + 1);
                json = json.Substring(0, json.LastIndexOf(']'));
                json = json.Replace("\"", string.Empty);

                foreach (string product in json.Split(','))
                {
                    if (!string.IsNullOrEmpty(product))
                    {
                        if (OnPurchase != null)
                            OnPurchase(product);
                    }
                }
            }
        };
    }
    #endregion

    public static bool Share_Facebook(string url, Action<bool> callback = null)
    {
        if (!Application.isMobilePlatform)
        {
            Log("Fail to start a new task. This is not mobile platform");
            return false;
        }

        // Share_Facebook, IAP and RestorePurchase share this shape: refuse off mobile, then report
        // whether the task's Begin accepted the request.
        if (SolvoRioManagerTask_ShareFacebook.Begin(url, callback))
        {
            Log("Facebook Sharing");
            return true;
        }
        else
        {
            Log("Fail to start a new task. There is another task in progress");
            return false;
        }
    }

    public static bool IAP(string productId, int productPrice, Action<bool> callback = null)
    {
        if (!Application.isMobilePlatform)
        {
            Log("Fail to start a new task. This is not mobile platform");
            return false;
        }

        Action<bool> onResult = (result) =>
        {
            // OnPurchase event should be emited earlier than callback
            if (result && OnPurchase != null)
                OnPurchase(productId);

            if (callback != null)
                callback(result);
        };

        if (SolvoRioManagerTask_IAP.Begin(gameId, gameName, userId, productId, productPrice, onResult))
        {
            Log("IAP : " + productId);
            return true;
        }
        else
        {
            Log("Fail to start a new task. There is another task in progress");
            return false;
        }
    }

    public static bool RestorePurchase(Action<bool> callback = null)
    {
        if (!Application.isMobilePlatform)
        {
            Log("Fail to start a new task. This is not mobile platform");
            return false;
        }

        if (SolvoRioManagerTask_RestorePurchase.Begin(callback))
        {
            Log("Restore Purchase");
            return true;
        }
        else
        {
            Log("Fail to start a new task. There is another task in progress");
            return false;
        }
    }
}
