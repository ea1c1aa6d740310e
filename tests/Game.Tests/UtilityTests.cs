/*
 * Calls the game's utility classes directly in the test process: asset loading by depot path,
 * natural sorting, type lookup by name and nullable value holders. AssetDepot errors are checked
 * by capturing what it writes to the console through Logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NullableValueType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Utility calls that nothing in the game makes, run inside the test process.
    /// </summary>
    [Collection("Player")]
    public class UtilityTests
    {
        /// <summary>
        /// Runs action with Console.Out pointed at a buffer and returns what was written; because
        /// the redirect is process-wide, the finally restores the previous writer even if action
        /// throws.
        /// </summary>
        static string Logged(Action action)
        {
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        [Fact]
        public void Asset_depot_finds_assets_through_its_sub_depots()
        {
            Assert.Equal("Coin", AssetDepot.Load<Sprite>("UI/Icons/Coin").name);
            Assert.Equal("Heart", AssetDepot.Load<Sprite>("UI/Icons/Heart").name);
            Assert.Equal("UIPanel", AssetDepot.Load<Material>("UI/PanelMaterial").name);
        }

        [Fact]
        public void Asset_depot_path_errors_are_logged_and_give_null()
        {
            Sprite found = null;
            string log = Logged(() =>
            {
                // Every Load here returns null, so the ?? chain runs all six calls and each path
                // error is logged; any non-null result would skip the calls after it.
                found = AssetDepot.Load<Sprite>(null)
                    ?? AssetDepot.Load<Sprite>("Coin")
                    ?? AssetDepot.Load<Sprite>("UI/")
                    ?? AssetDepot.Load<Sprite>("Nope/Coin")
                    ?? AssetDepot.Load<Sprite>("UI/Icons/Nothing")
                    ?? AssetDepot.Load<Sprite>("UI/PanelMaterial");
            });
            Assert.Null(found);
            Assert.Contains("[AssetDepot] Invalid path: (null)", log);
            Assert.Contains("[AssetDepot] Invalid path: Coin, Valid format is \"[DepotPath]/[AssetName]\"", log);
            Assert.Contains("[AssetDepot] Invalid path: UI/, Valid format", log);
            Assert.Contains("[AssetDepot] Depot not found: Nope", log);
            Assert.Contains("[AssetDepot] Cant find Nothing<UnityEngine.Sprite> in depot: UI/Icons", log);
            // A depot holding an asset of another type still reports it as not found when a Sprite
            // is asked for.
            Assert.Contains("[AssetDepot] Cant find PanelMaterial<UnityEngine.Sprite> in depot: UI", log);
        }

        [Fact]
        public void Natural_sort_orders_numbers_by_value_and_ignores_spaces()
        {
            // Digits compare by value, so a2 precedes a10 and a2b; "a 1" comes first because its
            // space is ignored and it compares as a1.
            var names = new List<string> { "a10", "a2", "b1", "a 1", "a2b" };
            names.Sort(new NaturalSortComparer());
            Assert.Equal(new[] { "a 1", "a2", "a2b", "a10", "b1" }, names);
            Assert.Equal(0, new NaturalSortComparer().Compare("a 1", "a1"));
        }

        [Fact]
        public void Type_getter_finds_framework_game_and_engine_types()
        {
            Assert.Equal(typeof(string), TypeGetter.GetType("System.String"));
            Assert.Equal(typeof(GameConfig), TypeGetter.GetType("GameConfig"));
            Assert.Equal(typeof(GameObject), TypeGetter.GetType("UnityEngine.GameObject"));
            Assert.Equal(typeof(com.analysdk.unity3d.AnalySDK), TypeGetter.GetType("com.analysdk.unity3d.AnalySDK"));
        }

        [Fact]
        public void Nullable_holders_equal_the_same_value_and_null_equals_only_null()
        {
            Assert.True(new NullableInt(3).Equals(new NullableInt(3)));
            Assert.True(new NullableInt().Equals(new NullableInt()));
            // An empty holder equals another empty one but neither -1 nor a holder of -1.
            Assert.False(new NullableInt().Equals(-1));
            Assert.False(new NullableInt().Equals(new NullableInt(-1)));
            Assert.True(new NullableFloat(0.5f).Equals(new NullableFloat(0.5f)));
            Assert.False(new NullableFloat().Equals(-1f));
        }
    }
}
