/*
 * Builds the smaller scenes. Each CG or background scene gets a camera and a picture on a
 * stretched canvas. Each demo or test screen gets the component under test, with the fields it
 * reads filled in by name.
 */
using UnityEngine;
using static Scenes.Kit;

namespace Scenes
{
    /// <summary>
    /// The CG and background scenes, and one scene for each demo and test screen.
    /// </summary>
    internal static class Others
    {
        /// <summary>
        /// Also read by BuildList for the BG_ scene names and by Test_BGSceneManager.
        /// </summary>
        public static readonly string[] backgrounds = { "Street_Day", "Beach_Night", "Office", "Gym" };

        /// <summary>
        /// A CG scene: its camera and its shot.
        /// </summary>
        public static void CGScene(string cgIdentity)
        {
            Obj("CG Camera", null, typeof(Camera));
            // Loads "CGs/" + cgIdentity from Resources. The canvas is stretched, but the picture
            // keeps its default size.
            Picture("_Shot", Canvas("CG Canvas").transform, "CGs/" + cgIdentity);
        }

        public static void BGScene(string background)
        {
            Obj("BG Camera", null, typeof(Camera));
            // Loads "Backgrounds/" + background, the same folder BGSpriteManager reads.
            Picture("_Background", Canvas("BG Canvas").transform, "Backgrounds/" + background);
        }

        public static void SolvoRioManagerDemo()
        {
            Obj("Demo", null, typeof(SolvoRioManagerDemo));
        }

        public static void GiantXAnalyXBugly_Demo()
        {
            // The demo object also carries an AnalySDKController.
            Obj("Demo", null, typeof(GiantXAnalyXBugly_Demo), typeof(AnalySDKController));
        }

        public static void AnalySDKControllerDemo()
        {
            Obj("Demo", null, typeof(AnalySDKControllerDemo), typeof(AnalySDKController));
        }

        public static void NetworkTesterDemo()
        {
            Obj("Demo", null, typeof(NetworkTesterDemo));
        }

        public static void ControllablePostEffectDemo()
        {
            GameObject camera = Obj("Main Camera", null, typeof(Camera));
            // The same material as the fast-forward effect in Main.
            Set(camera.AddComponent<ControllablePostEffect>(), "theMaterial", Resources.Load<Material>("Materials/FastForward"));
            camera.AddComponent<ControllablePostEffectDemo>();
        }

        public static void Test_BGSceneManager()
        {
            Camera();
            Test_BGSceneManager test = Obj("Test", null, typeof(Test_BGSceneManager)).GetComponent<Test_BGSceneManager>();
            // Fills BGName_1 to BGName_4 from backgrounds in order. BGName_5 gets "Forest", which
            // is not in the list, so no BG_ scene exists for it.
            for (int i = 0; i < backgrounds.Length; i++)
                Set(test, "BGName_" + (i + 1), backgrounds[i]);
            Set(test, "BGName_5", "Forest");
        }

        public static void Test_CGManager()
        {
            Audio();
            Events();
            Camera();
            // The test gets the full CG manager with its controls, plus the audio and event system
            // that Main also creates.
            CG();
            Test_CGManager test = Obj("Test", null, typeof(Test_CGManager), typeof(FPSPrinter)).GetComponent<Test_CGManager>();
            Set(test, "cgIdentity1", "Matt_Perfect");
            Set(test, "cgIdentity2", "Jack_Perfect");
            Set(test, "cgIdentity3", "Template");
            // A bare, empty object serves as the view.
            Set(test, "view", Obj("View", null).transform);
        }

        public static void Test_ChrController()
        {
            Camera();
            GameObject player = Obj("Player", null);
            ChrController chr = player.AddComponent<ChrController>();
            Set(chr, "target", "Player");
            // A single character with eye direction 1 and an empty face-effects child.
            Set(chr, "defaultEyeDir", 1);
            Set(chr, "faceVFX", Obj("_FaceVFX", player.transform).transform);
            Set(chr, "clipOnChrSpeak", Resources.Load<AnimationClip>("Animations/ChrSpeak"));
            Test_ChrController test = Obj("Test", null, typeof(Test_ChrController)).GetComponent<Test_ChrController>();
            Set(test, "Text_FaceAnimation", Obj("FaceAnimation", null, typeof(TextMesh)).GetComponent<TextMesh>());
        }
    }
}
