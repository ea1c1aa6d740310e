/*
 * Stores one character's appearance assets per ScriptableObject and keeps a static registry of
 * them keyed by asset name. Unity runs Init at startup through RuntimeInitializeOnLoadMethod, and
 * GetChrData also runs it lazily if the registry is still empty. Init loads every ChrData under a
 * Resources folder named ChrDatas into the dictionary. Each instance maps body names to one
 * mesh-and-materials pack and headwear names to an array of packs, found by linear search.
 */
#region << USING >>

using System.Collections.Generic;
using UnityEngine;

#endregion

[CreateAssetMenu]
public class ChrData : ScriptableObject
{
    #region << PRIVATE >>

    private static Dictionary<string, ChrData> chrDatas;

    [SerializeField] private Material _skinMaterial;
    [SerializeField] private BodyComponent[] _bodies;
    [SerializeField] private HeadwearComponent[] _headwears;
    /// <summary>
    /// The inspector slider is limited to 160–200; ChrDefiner divides this value by 180 to get the
    /// model scale.
    /// </summary>
    [SerializeField] [Range(160, 200)] private float _height = 180;
    [SerializeField] private Color _color = Color.white;

    #endregion

    #region << STATIC METHODS >>

    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    {
        // Repeat calls return at once, so the startup call and the lazy call in GetChrData load
        // only once.
        if (chrDatas != null)
        {
            return;
        }

        chrDatas = new Dictionary<string, ChrData>();

        var array = Resources.LoadAll<ChrData>("ChrDatas");
        foreach (var v in array)
        {
            // Two assets with the same name make Add throw, so asset names under ChrDatas must be
            // unique.
            chrDatas.Add(v.name, v);
        }
    }

    public static bool GetChrData(string chrName, out ChrData chrData)
    {
        if (chrDatas == null)
        {
            Init();
        }

        // Null or empty names return false with a null result before the dictionary is touched,
        // because TryGetValue throws on a null key.
        if (string.IsNullOrEmpty(chrName))
        {
            chrData = null;
            return false;
        }

        return chrDatas.TryGetValue(chrName, out chrData);
    }

    #endregion

    #region << GETTER & SETTER >>

    public float height
    {
        get { return _height; }
    }

    public Color color
    {
        get { return _color; }
    }

    public Material skinMaterial
    {
        get { return _skinMaterial; }
    }

    #endregion

    #region << PUBLIC METHODS >>

    public bool GetBody(string bodyName, out MeshMatsPack thePack)
    {
        if (_bodies != null)
        {
            foreach (var v in _bodies)
            {
                if (v.name == bodyName)
                {
                    thePack = v.pack;
                    return true;
                }
            }
        }

        // A null pack here makes ChrDefiner.SetBody fall back to its default body mesh.
        thePack = null;
        return false;
    }

    public bool GetHeadwear(string headwearName, out MeshMatsPack[] thePacks)
    {
        if (_headwears != null)
        {
            foreach (var v in _headwears)
            {
                if (v.name == headwearName)
                {
                    thePacks = v.packs;
                    return true;
                }
            }
        }

        // A miss gives an empty array rather than null, so ChrDefiner.SetHeadwear can still loop
        // over it and hide every pooled headwear.
        thePacks = new MeshMatsPack[0];
        return false;
    }

    #endregion

    #region << DATA TYPE >>

    [System.Serializable]
    public class MeshMatsPack
    {
        [SerializeField] public Mesh mesh;
        [SerializeField] public Material[] mats;
    }

    [System.Serializable]
    private class BodyComponent
    {
        [SerializeField] public string name;
        [SerializeField] public MeshMatsPack pack;
    }

    [System.Serializable]
    private class HeadwearComponent
    {
        [SerializeField] public string name;
        [SerializeField] public MeshMatsPack[] packs;
    }

    #endregion
}
