/*
 * Dresses an instance of the ChrDefiner prefab, loaded from Resources, with the assets of a
 * ChrData. Create instantiates the prefab under a parent and puts every child on one layer. Define
 * then works in a fixed order: scale by height, set the head's skin material, set the head blend
 * shape, swap the body mesh and materials, and fill the headwear templates. It reports through an
 * optional callback which parts were found. Missing data falls back to the default mesh and skin
 * material. Headwear templates are created on demand, pooled, and reused or hidden on later calls.
 */
#region << USING >>

using System.Collections.Generic;
using UnityEngine;

#endregion

public class ChrDefiner : MonoBehaviour
{
    #region << DATA STRUCTURE >>

    public delegate void Callback_Define(DefineResult result);

    /// <summary>
    /// All flags start false; each is set from the result of its step, so false means that step
    /// used defaults or left the part empty.
    /// </summary>
    public struct DefineResult
    {
        public bool isHeadMorphFound;
        public bool isBodyFound;
        public bool isHeadwearFound;
    }

    #endregion

    #region << PRIVATE FIELD >>

    [Header("Default Assets")] [SerializeField]
    private Mesh defaultBodyMesh;

    [SerializeField] private Material defaultSkinMat;

    [Header("Private Field")] [SerializeField]
    private Transform _scalingHandle;

    [SerializeField] private Transform _socket_Head;
    [SerializeField] private Transform _socket_Headwear;
    [SerializeField] private SkinnedMeshRenderer _renderer_Body;
    [SerializeField] private SkinnedMeshRenderer _renderer_Head;
    [SerializeField] private Animator _animator_Body;
    [SerializeField] private Animator _animator_Head;

    /// <summary>
    /// Index n holds the n-th headwear pack of the last Define; entries beyond the current pack
    /// count are deactivated, never destroyed.
    /// </summary>
    private List<HeadwearTemplate> theHeadwearTemplates = new List<HeadwearTemplate>();

    #endregion

    #region << STATIC METHODS >>

    public static ChrDefiner Create(Transform parent, string layerName = "Default")
    {
        var go = Instantiate(
            Resources.Load<GameObject>("ChrDefiner"),
            parent.position,
            parent.rotation,
            parent);

        var theChrDefiner = go.GetComponent<ChrDefiner>();

        // NameToLayer returns -1 for an unknown name, and clamping turns that into layer 0.
        var layer = Mathf.Clamp(LayerMask.NameToLayer(layerName), 0, 32);
        // Passing true includes inactive children, so hidden parts also get the layer.
        var array = theChrDefiner.GetComponentsInChildren<Transform>(true);
        foreach (var v in array)
        {
            v.gameObject.layer = layer;
        }

        return theChrDefiner;
    }

    #endregion

    #region << UNITY RUNTIME >>

    /// <summary>
    /// Clears every head blend shape, so a disabled definer keeps no morph until SetHead runs
    /// again.
    /// </summary>
    private void OnDisable()
    {
        for (var i = 0; i < _renderer_Head.sharedMesh.blendShapeCount; i++)
        {
            _renderer_Head.SetBlendShapeWeight(i, 0);
        }
    }

    #endregion

    #region << GETTER & SETTER >>

    public Animator animator_Body
    {
        get { return _animator_Body; }
    }

    public Animator animator_Head
    {
        get { return _animator_Head; }
    }

    public Transform socket_Head
    {
        get { return _socket_Head; }
    }

    #endregion

    #region << PRIVATE METHODS >>

    /// <summary>
    /// Each step runs even when an earlier one fell back, so the callback always gets all three
    /// flags; theChrData is dereferenced at once and must not be null.
    /// </summary>
    public void Define(ChrData theChrData, string theBodyName, string theHeadwearName, Vector3 scalingPivit = default(Vector3),
        Callback_Define callback = null)
    {
        DefineResult result = new DefineResult();

        // 設定高度
        SetHeight(theChrData.height, scalingPivit);

        // 設定材質
        SetSkinMat(theChrData.skinMaterial);

        // 設定 Head
        result.isHeadMorphFound = SetHead(theChrData.name);

        // 設定 Body
        ChrData.MeshMatsPack thePack;
        result.isBodyFound = theChrData.GetBody(theBodyName, out thePack);
        SetBody(thePack);

        // 設定 Headwear
        ChrData.MeshMatsPack[] thePacks;
        result.isHeadwearFound = theChrData.GetHeadwear(theHeadwearName, out thePacks);
        SetHeadwear(thePacks);

        // 回傳結果
        if (callback != null)
        {
            callback(result);
        }
    }

    private void SetHeight(
        float height,
        Vector3 scalingPivit = default(Vector3))
    {
        // For 160 cm the scale is 0.889; with pivot (0,1,0) the handle moves to (0,0.111,0), so
        // the pivot point stays put: pivot*scale + position = pivot.
        var scale = height / 180f; // Generic Height is 180cm

        _scalingHandle.localScale = Vector3.one * scale;
        _scalingHandle.localPosition = scalingPivit * (1 - scale);
    }

    private void SetSkinMat(Material skinMat)
    {
        if (skinMat == null)
        {
            skinMat = defaultSkinMat;
        }

        // Only the head renderer takes this material; SetBody sets the body's materials on its
        // own.
        _renderer_Head.sharedMaterial = skinMat;
    }

    private bool SetHead(string chrName)
    {
        // Reset
        for (var i = 0; i < _renderer_Head.sharedMesh.blendShapeCount; i++)
        {
            // Zeroing every weight first leaves at most one morph active after this call.
            _renderer_Head.SetBlendShapeWeight(i, 0);
        }

        // Animate On
        var blendShapeIndex = _renderer_Head.sharedMesh.GetBlendShapeIndex("Head_" + chrName);

        // The blend shape looked up is "Head_" plus the name, so a name X needs a shape called
        // Head_X. A missing shape is a failure except for one hard-coded name, which keeps all
        // weights at zero and still reports success.
        if (blendShapeIndex == -1 && chrName != "Leo")
        {
            return false;
        }

        if (blendShapeIndex != -1)
        {
            // 100 is the full weight on Unity's default 0–100 blend shape scale.
            _renderer_Head.SetBlendShapeWeight(blendShapeIndex, 100);
        }

        // Result
        return true;
    }

    private void SetBody(ChrData.MeshMatsPack thePack)
    {
        // A missing body name or a pack without a mesh gets the default mesh with a single default
        // skin material.
        if (thePack == null || thePack.mesh == null)
        {
            _renderer_Body.sharedMesh = defaultBodyMesh;
            _renderer_Body.sharedMaterials = new Material[]
            {
                defaultSkinMat
            };
        }
        else
        {
            _renderer_Body.sharedMesh = thePack.mesh;

            var newMats = new List<Material>();

            // An empty list yields five copies of the default skin material; null entries in a
            // non-empty list are each replaced by it.
            if (thePack.mats.Length == 0)
            {
                for (var i = 0; i < 5; i++)
                {
                    newMats.Add(defaultSkinMat);
                }
            }
            else
            {
                foreach (var mat in thePack.mats)
                {
                    newMats.Add(mat == null ? defaultSkinMat : mat);
                }
            }

            _renderer_Body.sharedMaterials = newMats.ToArray();
        }
    }

    private void SetHeadwear(ChrData.MeshMatsPack[] thePacks)
    {
        // n outlives the first loop, so the second starts at the first unused template: with 2
        // packs and 3 pooled templates, templates 0 and 1 are filled and template 2 is hidden.
        var n = 0;
        for (; n < thePacks.Length; n++)
        {
            HeadwearTemplate theTemplate;

            if (n < theHeadwearTemplates.Count)
            {
                theTemplate = theHeadwearTemplates[n];
            }
            else
            {
                theTemplate = Instantiate(
                    Resources.Load<GameObject>("HeadwearTemplate"),
                    _socket_Headwear.position,
                    _socket_Headwear.rotation,
                    _socket_Headwear).GetComponent<HeadwearTemplate>();

                theHeadwearTemplates.Add(theTemplate);

                var array = theTemplate.gameObject.GetComponentsInChildren<Transform>();
                foreach (var v in array)
                {
                    // Copies the definer's own layer, set by Create, so a new headwear shares the
                    // character's layer.
                    v.gameObject.layer = gameObject.layer;
                }
            }

            theTemplate.gameObject.SetActive(true);

            var thePack = thePacks[n];
            if (thePack == null || thePack.mesh == null)
            {
                // A missing pack still uses its slot, active with no mesh or materials, so later
                // packs keep their indexes.
                theTemplate.SetMesh(null);
                theTemplate.SetMats(new Material[0]);
            }
            else
            {
                theTemplate.SetMesh(thePack.mesh);
                if (thePack.mats.Length == 0)
                {
                    // An empty material list becomes an array with one null entry.
                    theTemplate.SetMats(new Material[1]);
                }
                else
                {
                    theTemplate.SetMats(thePack.mats);
                }
            }
        }

        for (; n < theHeadwearTemplates.Count; n++)
        {
            theHeadwearTemplates[n].gameObject.SetActive(false);
        }
    }

    #endregion
}
