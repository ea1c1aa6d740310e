/*
 * Lets ChrDefiner swap a pooled headwear's mesh and materials through inspector-wired components;
 * both setters assign shared assets, not per-instance copies.
 */
#region << USING >>

using UnityEngine;

#endregion

public class HeadwearTemplate : MonoBehaviour
{
    #region << PRIVATE FIELD >>

    [SerializeField] private MeshFilter theMeshFilter;
    [SerializeField] private MeshRenderer theMeshRenderer;

    #endregion

    #region << PUBLIC METHODS >>

    public void SetMesh(Mesh mesh)
    {
        theMeshFilter.sharedMesh = mesh;
    }

    public void SetMats(Material[] mats)
    {
        theMeshRenderer.sharedMaterials = mats;
    }

    #endregion
}
