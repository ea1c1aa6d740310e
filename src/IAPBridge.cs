/*
 * Links purchasable products to story identities, using a settings asset loaded from Resources.
 * IAP_Story maps a story to its product and price and hands the purchase to SolvoRioManager.
 * OnPurchase is subscribed before the first scene loads; it maps a completed product back to its
 * story and unlocks it through StoryUnlockManager. Both directions search the same storyProducts
 * array in order, so the first matching entry wins when an identity or product appears twice.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using System.Collections;

[CreateAssetMenu]
public class IAPBridge : ScriptableObject // 位于 Resources 目录下
{
    private static IAPBridge _instance;
    private static IAPBridge instance
    {
        get
        {
            if (_instance == null)
            {
                // Loaded by the asset name "IAPBridge" and cached once found.
                _instance = Resources.Load<IAPBridge>(nameof(IAPBridge));
            }
            return _instance;
        }
    }

    [Serializable]
    private class StoryProduct
    {
        [SerializeField, Tooltip("故事Id，参考格式：Matt_MainStory")]
        public string storyIdentity;

        [SerializeField, Tooltip("商品Id")]
        public string productId;

        /// <summary>
        /// The price is in whole cents, so 600 stands for 6.00 yuan.
        /// </summary>
        [SerializeField, Tooltip("用于向 SolvoRio 后台上报的均价，单位为人民币分")]
        public int averagePriceRMBCent;
    }

    [SerializeField, Header("故事类商品配置，决定了内购商品与游戏内故事ID的对应关系，务必仔细检查")]
    private StoryProduct[] storyProducts;

    private static bool GetStoryIdentity(string productId, out string storyIdentity)
    {
        foreach (var p in instance.storyProducts)
        {
            if (p.productId == productId)
            {
                storyIdentity = p.storyIdentity;
                return true;
            }
        }

        storyIdentity = null;
        return false;
    }

    private static bool GetProductInfo(string storyIdentity, out string productId, out int averagePriceRMBCent)
    {
        foreach (var p in instance.storyProducts)
        {
            if (p.storyIdentity == storyIdentity)
            {
                productId = p.productId;
                averagePriceRMBCent = p.averagePriceRMBCent;
                return true;
            }
        }

        // On a miss both outputs are set to null and 0, as out parameters require, and false tells
        // the caller to ignore them.
        productId = null;
        averagePriceRMBCent = 0;
        return false;
    }

    //提供给app调用的请求
    public static bool IAP_Story(string storyIdentity, Action<bool> callback)
    {
        string productId;
        int averagePriceRMBCent;

        // Returns false with an error log when the story has no product; when the platform call
        // refuses, it returns false without logging here.
        if (GetProductInfo(storyIdentity, out productId, out averagePriceRMBCent))
        {
            if (SolvoRioManager.IAP(productId, averagePriceRMBCent, callback))
            {
                // The purchase-request event is tracked only when SolvoRioManager.IAP accepted the
                // request, not when the purchase completes.
                var hash = new Hashtable();
                hash.Add("StoryIdentity", storyIdentity);
                AnalySDKController.trackEvent("SecondTest_AskForPurchase", hash);

                Debug.Log("[IAPBridge] Story IAP: " + storyIdentity);

                return true;
            }
            else
            {
                return false;
            }
        }

        Debug.LogError("[IAPBridge] Cant find the product associated with the story: " + storyIdentity);

        return false;
    }

    /// <summary>
    /// Runs once at startup before the first scene loads, so the purchase handler is in place
    /// before any scene code runs.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void InitIAPListener()
    {
        SolvoRioManager.OnPurchase += OnPurchase;
    }

    private static void OnPurchase(string productId)
    {
        if (string.IsNullOrEmpty(productId))
        {
            return;
        }

        // Only product ids starting with "story." are handled; any other id is logged as having no
        // response.
        if (productId.StartsWith("story."))
        {
            string storyIdentity;
            if (GetStoryIdentity(productId, out storyIdentity))
            {
                Debug.Log("[IAPBridge] Story Unlocked: " + storyIdentity);
                StoryUnlockManager.UnlockStory(storyIdentity);
            }
            else
            {
                Debug.LogError("[IAPBridge] Cant find the story associated with the product: " + productId);
            }
        }
        else
        {
            Debug.LogError("[IAPBridge] No response to the purchase: " + productId);
        }
    }
}
