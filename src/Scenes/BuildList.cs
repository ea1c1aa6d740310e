/*
 * Lists each buildable scene by name with the action that builds it, in this order: Title, Main,
 * one scene per configured CG, one per background, then the demo and test screens. A second table
 * maps prefab names to builder functions. Program passes both to the player at start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The build's scenes in build order, and the prefabs that Resources hands out.
    /// </summary>
    public static class BuildList
    {
        /// <summary>
        /// Built once, when the class is first used, so the scene list reflects GameConfig's
        /// characters at that moment.
        /// </summary>
        public static readonly IList<KeyValuePair<string, Action>> scenes = Scenes();

        public static readonly IDictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>
        {
            { "ChrDefiner", Prefabs.ChrDefiner },
            { "HeadwearTemplate", Prefabs.HeadwearTemplate },
        };

        static IList<KeyValuePair<string, Action>> Scenes()
        {
            List<KeyValuePair<string, Action>> list = new List<KeyValuePair<string, Action>>
            {
                Scene("Title", Title.Build),
                Scene("Main", Main.Build),
            };
            // One scene per CG in the game's configuration, named as the CG.
            for (int i = 0; i < GameConfig.GetCharacterCount(); i++)
            {
                // Walks each character's stories and each story's CGs.
                foreach (GameConfig.CharacterConfig.StoryConfig story in GameConfig.GetCharacterConfig(i).storyConfigs)
                {
                    // A foreach variable is fresh on each pass, so each lambda keeps its own cg
                    // and builds that CG's scene.
                    foreach (GameConfig.CharacterConfig.StoryConfig.CgConfig cg in story.cgConfigs)
                        list.Add(Scene(cg.cgIdentity, () => Others.CGScene(cg.cgIdentity)));
                }
            }
            // Background scenes get a "BG_" prefix, so "Office" is listed as "BG_Office".
            foreach (string background in Others.backgrounds)
                list.Add(Scene("BG_" + background, () => Others.BGScene(background)));
            // The demo and test screens come last, after the generated scenes.
            list.Add(Scene("SolvoRioManagerDemo", Others.SolvoRioManagerDemo));
            list.Add(Scene("GiantXAnalyXBugly_Demo", Others.GiantXAnalyXBugly_Demo));
            list.Add(Scene("AnalySDKControllerDemo", Others.AnalySDKControllerDemo));
            list.Add(Scene("NetworkTesterDemo", Others.NetworkTesterDemo));
            list.Add(Scene("ControllablePostEffectDemo", Others.ControllablePostEffectDemo));
            list.Add(Scene("Test_BGSceneManager", Others.Test_BGSceneManager));
            list.Add(Scene("Test_CGManager", Others.Test_CGManager));
            list.Add(Scene("Test_ChrController", Others.Test_ChrController));
            return list;
        }

        static KeyValuePair<string, Action> Scene(string name, Action build)
        {
            return new KeyValuePair<string, Action>(name, build);
        }
    }
}
