/*
 * Runs the game player inside the test process and captures its console output, checking that
 * products marked paid before start-up unlock their stories by restore, and that a story marked
 * paid afterwards unlocks only through a purchase made from the selection screen.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The paid restore and the paid purchase, in one player run inside the test process, with the
    /// products marked paid through the native stand-in's test export.
    /// </summary>
    [Collection("Player")]
    public class PaidTests
    {
        /// <summary>
        /// Export of the native library that the test uses to mark a product as paid.
        /// </summary>
        [DllImport("SolvoRioProtocol")]
        static extern void SolvoRio_testMarkPaid(string productId);

        const string Slots = "Canvas/NewGame/_CharacterSelection/_CharacterSelectionButtons/";

        [Fact]
        public void Paid_products_unlock_their_stories_by_restore_and_by_purchase()
        {
            // Console output is process-wide, so it is captured for the log asserts and put back
            // in finally even when an assert throws.
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                // Marked before Start, so the restore at start-up finds both products: the story
                // unlocks Jack, and the coins product gets the no-response error.
                SolvoRio_testMarkPaid("story.jack");
                SolvoRio_testMarkPaid("coins.100");
                Player.Configure("Android", Directory.CreateTempSubdirectory("game-test-").FullName, null);
                Player.Start(typeof(Scenes.BuildList).Assembly, Scenes.BuildList.scenes, Scenes.BuildList.prefabs, "Title");
                Player.Wait(1);
                Assert.Contains("[IAPBridge] Story Unlocked: Jack_MainStory", log.ToString());
                Assert.Contains("[AnalySDK] trackEvent SecondTest_StoryUnlock {StoryIdentity=Jack_MainStory}", log.ToString());
                Assert.Contains("[Error] [IAPBridge] No response to the purchase: coins.100", log.ToString());

                // Marked only after start-up, so Roy can be unlocked only by the purchase below.
                SolvoRio_testMarkPaid("story.roy");
                Player.Click("Canvas/_Menu/_NewGame");
                Player.Type("Canvas/NewGame/_NameInput/_Window/_NameInputField", "Alex");
                Player.Click("Canvas/NewGame/_NameInput/_Window/_NameConfirmButton");
                // Restoring Jack's story already removed the lock from slot _2.
                Assert.DoesNotContain(Player.Screen(), line => line.StartsWith("Image " + Slots + "_2") && line.Contains("_Locked=1"));
                Player.Click(Slots + "_3");
                Player.Wait(3);
                string text = log.ToString();
                int purchase = text.IndexOf("[IAPBridge] Story Unlocked: Roy_MainStory", StringComparison.Ordinal);
                int answer = text.IndexOf("OnPayComplete, retCode = 0.", StringComparison.Ordinal);
                // The unlock has to come after the pay callback, and the callback must be in the
                // log at all.
                Assert.True(answer > 0 && purchase > answer);
                Assert.Contains("\"bool_StoryUnlocked_Roy_MainStory\": 1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
                Assert.Contains(Player.Screen(), line => line.StartsWith("Image " + Slots + "_3") && line.Contains("_Texture=Posters/Roy") && !line.Contains("_Locked"));
                // Roy's slot is open now, so clicking it goes on to the new-game confirmation.
                Player.Click(Slots + "_3");
                Assert.Contains(Player.Screen(), line => line.StartsWith("Text Canvas/NewGame/_NewGameConfirm/_Text"));
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
