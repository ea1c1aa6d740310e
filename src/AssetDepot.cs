/*
 * Stores assets in a tree of ScriptableObject depots, each holding named entries and child depots,
 * rooted at the depot Resources loads as "AssetDepot". Load splits a path like "UI/Icons/Coin"
 * into the nodes "UI" and "Icons" and the name "Coin". It walks FindSubDepot from the root one
 * node at a time, then asks the last depot's FindAsset for an entry with that name and type.
 * Failures log an error and return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源集中管理器
/// 资源应尽量通过 AssetDepot.Load() 方式向外收集使用的，方便将来优化掉 Resource Load
/// </summary>
[CreateAssetMenu]
public partial class AssetDepot : ScriptableObject
{
    [SerializeField] List<Asset> assets = new List<Asset>();
    [SerializeField] List<AssetDepot> subDepots = new List<AssetDepot>();

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        if (path == null)
        {
            Debug.LogError("[AssetDepot] Invalid path: (null)");
            return null;
        }

        var endIndex = path.LastIndexOf('/');
        // Rejects paths without a slash, starting with one or ending with one: "Coin" gives -1,
        // "/Coin" gives 0, and "UI/" gives 2, its last index.
        if (endIndex <= 0 || endIndex == path.Length - 1)
        {
            Debug.LogError(string.Format("[AssetDepot] Invalid path: {0}, Valid format is \"[DepotPath]/[AssetName]\"", path));
            return null;
        }

        var assetName = path.Substring(endIndex + 1);
        var depotPath = path.Substring(0, endIndex);
        var nodes = depotPath.Split('/');

        var currDepot = Resources.Load<AssetDepot>("AssetDepot");
        foreach (var node in nodes)
        {
            // Nodes match sub-depots by object name; only direct children are searched and the
            // first match is taken.
            currDepot = currDepot.FindSubDepot(node);
            if (currDepot == null)
            {
                Debug.LogError(string.Format("[AssetDepot] Depot not found: {0}", depotPath));
                return null;
            }
        }

        var asset = currDepot.FindAsset<T>(assetName);
        if (asset == null)
        {
            Debug.LogError(string.Format("[AssetDepot] Cant find {0}<{1}> in depot: {2}", assetName, typeof(T), depotPath));
            return null;
        }

        return asset;
    }

    public AssetDepot FindSubDepot(string subDepotName)
    {
        for (int i = 0; i < subDepots.Count; i++)
        {
            if (subDepots[i].name == subDepotName)
            {
                return subDepots[i];
            }
        }
        return null;
    }

    public T FindAsset<T>(string assetName) where T : UnityEngine.Object
    {
        for (int i = 0; i < assets.Count; i++)
        {
            // The first asset with the name that is also a T wins.
            if (assets[i].GetName() == assetName && assets[i].GetAsset() is T)
            {
                return (T)assets[i].GetAsset();
            }
        }
        return null;
    }

    [Serializable]
    public class Asset
    {
        [SerializeField] string name;
        [SerializeField] UnityEngine.Object asset;

        public UnityEngine.Object GetAsset()
        {
            return asset;
        }

        public string GetName()
        {
            if (asset == null)
            {
                return null;
            }

            // An empty name falls back to the asset's object name; a missing asset yields null,
            // which never equals a name produced by Load.
            return string.IsNullOrEmpty(name) ? asset.name : name;
        }

        public Type GetAssetType()
        {
            if (asset == null)
            {
                return typeof(UnityEngine.Object);
            }

            return asset.GetType();
        }
    }
}
