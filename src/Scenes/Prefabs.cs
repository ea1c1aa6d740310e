/*
 * Builds two prefabs from scratch on each call. One is a character rig with body and head
 * renderers under a scaling handle and nested head sockets; the other is a headwear object with a
 * mesh filter and renderer. Each builder returns a new, unparented root and fills the component's
 * fields by name with the parts it just made.
 */
using UnityEngine;
using static Scenes.Kit;

namespace Scenes
{
    internal static class Prefabs
    {
        public static GameObject ChrDefiner()
        {
            GameObject root = Obj("ChrDefiner", null);
            ChrDefiner definer = root.AddComponent<ChrDefiner>();
            Transform scaling = Obj("_ScalingHandle", root.transform).transform;
            // Body and head are siblings under the scaling handle, so scaling the handle scales
            // both.
            GameObject body = Obj("_Body", scaling, typeof(SkinnedMeshRenderer), typeof(Animator));
            GameObject head = Obj("_Head", scaling, typeof(SkinnedMeshRenderer), typeof(Animator));
            // Only the head mesh is set here. The body mesh is handed to the definer as its
            // default instead.
            head.GetComponent<SkinnedMeshRenderer>().sharedMesh = Resources.Load<Mesh>("Meshes/Head");
            Transform socketHead = Obj("_SocketHead", head.transform).transform;
            // The headwear socket sits inside the head socket under the head, so it moves with the
            // head.
            Transform socketHeadwear = Obj("_SocketHeadwear", socketHead).transform;

            Set(definer, "defaultBodyMesh", Resources.Load<Mesh>("Meshes/Body_Default"));
            Set(definer, "defaultSkinMat", Resources.Load<Material>("Materials/Skin"));
            Set(definer, "_scalingHandle", scaling);
            Set(definer, "_socket_Head", socketHead);
            Set(definer, "_socket_Headwear", socketHeadwear);
            Set(definer, "_renderer_Body", body.GetComponent<SkinnedMeshRenderer>());
            Set(definer, "_renderer_Head", head.GetComponent<SkinnedMeshRenderer>());
            Set(definer, "_animator_Body", body.GetComponent<Animator>());
            Set(definer, "_animator_Head", head.GetComponent<Animator>());
            return root;
        }

        public static GameObject HeadwearTemplate()
        {
            GameObject root = Obj("HeadwearTemplate", null, typeof(MeshFilter), typeof(MeshRenderer));
            HeadwearTemplate template = root.AddComponent<HeadwearTemplate>();
            Set(template, "theMeshFilter", root.GetComponent<MeshFilter>());
            Set(template, "theMeshRenderer", root.GetComponent<MeshRenderer>());
            return root;
        }
    }
}
