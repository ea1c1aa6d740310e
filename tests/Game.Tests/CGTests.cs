/*
 * End-to-end checks of the CG flow, each driven through HostRun: a CG reached in the story, the
 * gallery that lists and replays CGs, the CG test scene with its refused calls, and the sharing
 * prompt that follows a CG. Every test feeds the host a command script and splits its printed
 * output on the screen marker. Runs that share one HostRun also share its data folder, so unlocks
 * and prefs saved by one run are seen by the next.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class CGTests
    {
        /// <summary>
        /// Path prefix of the title gallery's objects; the selectors and screen lines below are
        /// built from it.
        /// </summary>
        const string Gallery = "Canvas/_Gallery/";

        /// <summary>
        /// From a new game to Matt's CG row, by the choices that lead there.
        /// </summary>
        const string ToCG = Scripts.NewGame + @"
hold Canvas/FastForward/_Button
wait 2
release
click Canvas/_Choices/_Choice1
hold Canvas/FastForward/_Button
wait 10
release
wait 2
click Canvas/_Choices/_Choice1
wait 1
tap
wait 6
";

        /// <summary>
        /// Replaces the whole PlayerPrefs.json in the host's data folder, so the next run starts
        /// with exactly these prefs.
        /// </summary>
        static void Prefs(HostRun host, string json)
        {
            File.WriteAllText(Path.Combine(host.data, "PlayerPrefs.json"), json);
        }

        [Fact]
        public void A_story_CG_plays_its_scene_is_left_and_is_unlocked_once()
        {
            var host = new HostRun();
            // Android platform, so the analytics event for the unlock is logged and not dropped.
            string output = host.Run(ToCG + @"
screen
click CGManager/_CGUI/_Controls/_Leave
wait 4
screen
quit", "Android");
            // Part 0 is the output before the first screen print, so screens[1] is the first
            // screen; each part also holds any log lines up to the next marker.
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Image CG Canvas/_Shot: CGs/Matt_Perfect", screens[1]);
            Assert.Contains("Text CGManager/_CGUI/_Controls/_Leave/_Label: 返回", screens[1]);
            // While the CG is up, the story's music and its character models are gone from the
            // screen.
            Assert.DoesNotContain("BGM/Romantic", screens[1]);
            Assert.DoesNotContain("Model Canvas/_Characters", screens[1]);
            Assert.DoesNotContain("CG Canvas", screens[2]);
            Assert.Contains("Text Canvas/_Dialog/_Content: ……我也一直喜歡你，Matt。", screens[2]);
            Assert.Contains("Audio AudioManager: BGM/Romantic (loop) volume 1.00", screens[2]);
            Assert.Contains("[AnalySDK] trackEvent SecondTest_CGUnlock {CGIdentity=Matt_Perfect}", output);
            Assert.Contains("\"bool_CGUnlocked_Matt_Perfect\": 1", host.File("PlayerPrefs.json"));

            // Second run on the same data folder: the unlock written by the first run must now
            // show in the gallery.
            string again = host.Run(@"
wait 1
click Canvas/_Menu/_Gallery
screen
click " + Gallery + @"_ScrollView/_Content/_Bg/_CG3/_Button
wait 4
screen", "Android");
            // The trailing newline proves the slot line ends there without the " _locked=1" marker
            // that locked slots carry.
            Assert.Contains(Gallery + "_ScrollView/_Content/_Bg/_CG3: CGs/Matt_Perfect\n", again);
            Assert.Contains("Image CG Canvas/_Shot: CGs/Matt_Perfect", HostRun.LastScreen(again));
            // The CG has already been unlocked, so replaying it from the gallery sends no unlock
            // event a second time.
            Assert.DoesNotContain("SecondTest_CGUnlock", again);
        }

        [Fact]
        public void Gallery_shows_each_character_with_its_CG_slots()
        {
            var host = new HostRun();
            // Only the beach CG is unlocked, so CG3 stays locked and CG2 can be played.
            Prefs(host, "{\"bool_CGUnlocked_Matt_Beach\": 1}");
            string output = host.Run(@"
wait 1
click Canvas/_Menu/_Gallery
screen
click " + Gallery + @"_ScrollView/_Content/_Bg/_CG3/_Button
click " + Gallery + @"_ScrollView/_Content/_Bg/_CG2/_Button
wait 4
screen
click CGManager/_CGUI/_Controls/_Leave
wait 4
click " + Gallery + @"_Next
screen
click " + Gallery + @"_Close
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Text " + Gallery + "_Name: Matt", screens[1]);
            Assert.Contains("Image " + Gallery + "_Portrait: Gallery/Matt", screens[1]);
            // Clicking the locked CG3 slot first plays nothing; screens[2] shows the beach CG and
            // not this one.
            Assert.Contains("_Bg/_CG3: CGs/Matt_Perfect _locked=1", screens[1]);
            Assert.Contains("_Bg/_CG2: CGs/Matt_Beach\n", screens[1]);
            Assert.Contains("Image CG Canvas/_Shot: CGs/Matt_Beach", screens[2]);
            Assert.DoesNotContain("_Shot: CGs/Matt_Perfect", screens[2]);
            // One Next click moves the gallery from Matt to Jack.
            Assert.Contains("Text " + Gallery + "_Name: Jack", screens[3]);
            Assert.Contains("_Bg/_CG3: CGs/Jack_Perfect _locked=1", screens[3]);
            // Closing the gallery brings back the title menu with no gallery object left on
            // screen.
            Assert.Contains("Text Canvas/_Menu/_Gallery/_Label: 展廳", screens[4]);
            Assert.DoesNotContain(Gallery, screens[4]);
        }

        [Fact]
        public void After_a_story_the_title_opens_its_gallery_scrolling_with_input_blocked()
        {
            var host = new HostRun();
            // One save line for Matt_MainStory at progress 17 in the language file; loading it and
            // tapping on leads into the gallery once the story is over.
            File.WriteAllText(Path.Combine(host.data, "ChineseTraditional"), Scripts.Save("Matt_MainStory", 17) + "\n");
            string output = host.Run(@"
wait 1
click Canvas/_Menu/_Load
click " + Scripts.Slots + @"_Slot1
wait 4
tap
wait 1
tap
wait 2
screen
click Canvas/_Gallery/_Close
wait 1.5
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Text " + Gallery + "_Name: Matt", screens[1]);
            // A fully transparent mask covers the gallery while it scrolls in, so the Close click
            // sent during that time is refused by the host.
            Assert.Contains("Image " + Gallery + "_RaycastMask: (none) RGBA(0, 0, 0, 0)", screens[1]);
            Assert.Contains("Audio AudioManager: UI/DialogTyping (one-shot)", screens[1]);
            Assert.Contains("[Host] Canvas/_Gallery/_Close cannot be reached by the pointer", output);
            // The gallery is still open after the refused Close, and by now the mask is gone.
            Assert.Contains("Text " + Gallery + "_Name: Matt", screens[2]);
            Assert.DoesNotContain("_RaycastMask", screens[2]);
            Assert.Contains("Audio AudioManager: UI/Hint (one-shot)", screens[2]);
        }

        [Fact]
        public void Gallery_arrows_are_disabled_at_both_ends()
        {
            // Default Windows platform and a fresh data folder; the gallery opens on Matt.
            string output = new HostRun().Run(@"
wait 1
click Canvas/_Menu/_Gallery
screen
click Canvas/_Gallery/_Next
click Canvas/_Gallery/_Next
click Canvas/_Gallery/_Next
screen
click Canvas/_Gallery/_Next
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains(Gallery + "_Previous/_Label: 上一位 [disabled]", screens[1]);
            Assert.DoesNotContain(Gallery + "_Next/_Label: 下一位 [disabled]", screens[1]);
            // Three Next clicks from Matt reach Sam, where Next is disabled; a fourth click leaves
            // Sam showing.
            Assert.Contains("Text " + Gallery + "_Name: Sam", screens[2]);
            Assert.Contains(Gallery + "_Next/_Label: 下一位 [disabled]", screens[2]);
            Assert.DoesNotContain(Gallery + "_Previous/_Label: 上一位 [disabled]", screens[2]);
            Assert.Contains("Text " + Gallery + "_Name: Sam", screens[3]);
        }

        [Fact]
        public void CG_test_screen_plays_a_CG_with_its_volume_callbacks_and_CG_calls_are_refused_while_one_runs_for_an_empty_identity_and_without_a_scene()
        {
            var host = new HostRun();
            // Unlocks the empty identity; the later gallery run expects the CG1 slot's click to be
            // refused with an empty-identity error.
            Prefs(host, "{\"bool_CGUnlocked_\": 1}");
            string test = host.Run(@"
wait 1
key Alpha1
key Alpha2
wait 4
screen
click CGManager/_CGUI/_Controls/_Leave
wait 4
screen
key Alpha3
wait 1", scene: "Test_CGManager");
            string[] screens = test.Split("--- screen ---");
            Assert.Contains("[Log] Enter", test);
            // Alpha2 is pressed while the first CG still runs, so it is refused and its CG never
            // shows.
            Assert.Contains("[Error] [CGManager] Cant call CG while some CG is ongoing", test);
            Assert.Contains("Image CG Canvas/_Shot: CGs/Matt_Perfect", screens[1]);
            // The music volume is down to 0 while the CG runs and back to 1 after Leave.
            Assert.Contains("Audio AudioManager: BGM_1 (loop) volume 0.00", screens[1]);
            Assert.Contains("GUI Box \"FPS: 60\"", screens[1]);
            Assert.DoesNotContain("Jack_Perfect", test);
            Assert.Contains("[Log] Return", test);
            Assert.Contains("Audio AudioManager: BGM_1 (loop) volume 1.00", screens[2]);
            // Alpha3 asks for a CG whose scene does not exist.
            Assert.Contains("[Error] [CGManager] No scene found: Template", test);

            string gallery = host.Run(@"
wait 1
click Canvas/_Menu/_Gallery
click Canvas/_Gallery/_ScrollView/_Content/_Bg/_CG1/_Button
wait 1");
            Assert.Contains("[Error] [CGManager] Empty CG identity", gallery);
        }

        [Fact]
        public void Sharing_request_shows_once_the_share_site_answered()
        {
            // A port nothing listens on, so the connection test fails and no sharing prompt
            // appears.
            string without = new HostRun().Run(ToCG + @"
click CGManager/_CGUI/_Controls/_Leave
wait 4
screen", network: LocalSite.FreeAddress());
            Assert.Contains("[NetworkTester] Connection failure", without);
            Assert.DoesNotContain("_SharingRequest/_Text", without);

            using (var site = new LocalSite())
            {
                string output = new HostRun().Run(ToCG + @"
click CGManager/_CGUI/_Controls/_Leave
wait 4
screen
click Canvas/MainUI/_SharingRequest/_Share
click Canvas/MainUI/_SharingRequest/_Close
wait 1
screen", network: site.address);
                string[] screens = output.Split("--- screen ---");
                Assert.Contains("[NetworkTester] Connection success", output);
                Assert.Contains("Text Canvas/MainUI/_SharingRequest/_Text: 解鎖了新的CG！分享給朋友吧？", screens[1]);
                // Share on the default Windows platform only logs that the SDK task needs a mobile
                // platform.
                Assert.Contains("[SolvoRioManager] Fail to start a new task. This is not mobile platform", output);
                Assert.DoesNotContain("_SharingRequest", screens[2]);
                Assert.Contains("Text Canvas/MainUI/_Buttons/_Save/_Label: 保存", screens[2]);
                // The prompt text appears in exactly one place in the output, so it was shown only
                // once.
                Assert.Single(Regex.Matches(output, "_SharingRequest/_Text"));
            }
        }
    }
}
