/*
 * Drives single game scenes through HostRun scripts and checks the text dump it prints. Each test
 * sends commands such as wait, click, type, hold, key or gui, optionally with a platform, a scene
 * and a network address. Splitting the output on "--- screen ---" leaves the log that precedes the
 * first marker at index 0, so screens[1] holds the first screen command's dump. Some messages are
 * searched in the whole output rather than in a single dump.
 */
using Xunit;

namespace Game.Tests
{
    public class ScreensTests
    {
        [Fact]
        public void Debug_panel_shows_the_save_edits_flags_and_stats_and_restarts_on_a_row()
        {
            string output = new HostRun().Run(Scripts.NewGame + @"
type Canvas/Debug/_FlagInput metBoss
click Canvas/Debug/_AddFlag
type Canvas/Debug/_FlagInput sawLeo
click Canvas/Debug/_AddFlag
wait 0.1
screen
click Canvas/Debug/_Flags/_Flag(Clone)/_DeleteButton
hold Canvas/Debug/_Liking
hold Canvas/Debug/_Aggressivity
release
wait 0.1
screen
type Canvas/Debug/_Progress 4
wait 4
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Text Canvas/Debug/_Story: Matt_MainStory", screens[1]);
            Assert.Contains("Text Canvas/Debug/_Player: Alex", screens[1]);
            Assert.Contains("Text Canvas/Debug/_Flags/_Flag(Clone)/_Text: metBoss", screens[1]);
            Assert.Contains("Text Canvas/Debug/_Flags/_Flag(Clone)/_Text: sawLeo", screens[1]);
            // Deleting the first _Flag(Clone) row removed metBoss, the first flag added, while
            // sawLeo stays listed.
            Assert.DoesNotContain("metBoss", screens[2]);
            Assert.Contains("Text Canvas/Debug/_Flags/_Flag(Clone)/_Text: sawLeo", screens[2]);
            // A drag across a tenth of the screen width, less its first step, adds 90.
            Assert.Contains("Text Canvas/Debug/_Liking: 90", screens[2]);
            // Typing 4 into the progress field moves the story to row 4, and four seconds later
            // the dialog and expression show that row.
            Assert.Contains("Text Canvas/Debug/_Progress/_Text: 4", screens[3]);
            Assert.Contains("Text Canvas/_Dialog/_Content: 那是我室友Leo……對了，今晚海邊有煙火，要一起去嗎？", screens[3]);
            Assert.Contains("Text Canvas/_Expression/_Text: Neutral_Shy", screens[3]);

            // A fresh host started straight in the Main scene has no save loaded, so the panel
            // prints no story line but still shows its add-flag label.
            string empty = new HostRun().Run("wait 0.5\nscreen", scene: "Main");
            Assert.DoesNotContain("Text Canvas/Debug/_Story", empty);
            Assert.Contains("Text Canvas/Debug/_AddFlag/_Label: +", empty);
        }

        [Fact]
        public void SDK_and_analytics_demos_count_their_buttons_and_reload()
        {
            // The platform and demo scene are passed by position; each gui command names a button
            // by its current caption, so "Event (0)" is the button before its counter changes.
            string output = new HostRun().Run(@"
wait 0.5
gui Event (0)
gui IAP (0)
wait 3
screen
gui Reload
wait 0.5
screen", "Android", "GiantXAnalyXBugly_Demo");
            Assert.Contains("[AnalySDK] trackEvent TestEvent {}", output);
            // One press moved Event to 1 and IAP to -1, and Reload brings both captions back to 0
            // in the last dump.
            Assert.Contains("GUI Button \"Event (1)\"", output);
            Assert.Contains("GUI Button \"IAP (-1)\"", output);
            string reloaded = HostRun.LastScreen(output);
            Assert.Contains("GUI Button \"Event (0)\"", reloaded);
            Assert.Contains("GUI Button \"IAP (0)\"", reloaded);

            string analytics = new HostRun().Run("wait 0.5\ngui Event (0)\nwait 0.1\nscreen", "Android", "AnalySDKControllerDemo");
            Assert.Contains("[AnalySDK] trackEvent TestEvent {}", analytics);
            Assert.Contains("GUI Button \"<size=50>Event (1)</size>\"", HostRun.LastScreen(analytics));
        }

        [Fact]
        public void Network_test_screen_reaches_this_machine_only()
        {
            using (var site = new LocalSite())
            {
                // The dump 0.05 s after the press still shows the in-progress caption, and the one
                // 0.5 s later shows success for the named URL.
                string output = new HostRun().Run(@"
wait 0.5
gui Connect to https://www.facebook.com
wait 0.05
screen
wait 0.5
screen", scene: "NetworkTesterDemo", network: site.address);
                string[] screens = output.Split("--- screen ---");
                Assert.Contains("GUI Button \"Connecting......\"", screens[1]);
                Assert.Contains("GUI Button \"<color=#11AA11FF>Connection Success：https://www.facebook.com</color>\"", screens[2]);
            }
            // The two remaining cases share this failure caption and a six-second wait: one uses
            // an address from LocalSite.FreeAddress, the other a site built on another site's
            // address plus "/elsewhere".
            string failure = "GUI Button \"<color=#AA1111FF>Connection Failure：https://www.baidu.com</color>\"";
            string script = "wait 0.5\ngui Connect to https://www.baidu.com\nwait 6\nscreen";
            Assert.Contains(failure, new HostRun().Run(script, scene: "NetworkTesterDemo", network: LocalSite.FreeAddress()));

            using (var elsewhere = new LocalSite())
            using (var redirecting = new LocalSite(elsewhere.address + "/elsewhere"))
                Assert.Contains(failure, new HostRun().Run(script, scene: "NetworkTesterDemo", network: redirecting.address));
        }

        [Fact]
        public void Post_effect_eases_up_while_space_is_held_and_switches_off_after()
        {
            // At rest no camera line is printed; holding Space for a second raises _Strength to
            // 0.99, and two seconds after release the line is gone again.
            string output = new HostRun().Run(@"
wait 0.5
screen
hold-key Space
wait 1
screen
release-key Space
wait 2
screen", scene: "ControllablePostEffectDemo");
            string[] screens = output.Split("--- screen ---");
            Assert.DoesNotContain("Camera", screens[1]);
            Assert.Contains("Camera Main Camera: effect _Strength=0.99", screens[2]);
            Assert.DoesNotContain("Camera", screens[3]);
        }

        [Fact]
        public void BG_test_screen_swaps_background_scenes_and_refuses_overlaps_and_missing_ones()
        {
            // Alpha3 and Alpha4 are pressed together, and Alpha5 on its own, after Alpha1 has
            // loaded the street background.
            string output = new HostRun().Run(@"
wait 0.5
key Alpha1
screen
hold-key Alpha3
hold-key Alpha4
wait 0.1
release-key Alpha3
release-key Alpha4
key Alpha5
wait 0.1
screen", scene: "Test_BGSceneManager");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Image BG Canvas/_Background: Backgrounds/Street_Day", screens[1]);
            Assert.Contains("[Warning] [BGSceneManager] Last call is unfinished", output);
            Assert.Contains("[Error] [BGSceneManager] No scene found: BG_Forest", output);
            // Only Office is left drawn, with neither the street nor Gym, so the overlapping and
            // missing requests added no second background.
            Assert.Contains("Image BG Canvas/_Background: Backgrounds/Office", screens[2]);
            Assert.DoesNotContain("Street_Day", screens[2]);
            Assert.DoesNotContain("Gym", screens[2]);
        }

        [Fact]
        public void Character_test_screen_sets_characters_outfits_and_faces()
        {
            // After F4, A and Mouse1 the second dump shows the Happy_Excited face and its trigger,
            // with EyeDir flipped from 1 to -1.
            string output = new HostRun().Run(@"
wait 0.5
key F1
wait 0.5
screen
key F4
key A
key Mouse1
wait 0.1
screen", scene: "Test_ChrController");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Model Player/ChrDefiner(Clone)/_ScalingHandle/_Body: Meshes/Body_BeachShirt", screens[1]);
            Assert.Contains("Animator Player/ChrDefiner(Clone)/_ScalingHandle/_Head: EyeDir=1", screens[1]);
            Assert.Contains("[Error] [ChrConntroller] Cant find character data: Kyle", output);
            Assert.Contains("Text FaceAnimation: Happy_Excited", screens[2]);
            Assert.Contains("Animator Player/ChrDefiner(Clone)/_ScalingHandle/_Head: EyeDir=-1 trigger Face_Happy_Excited", screens[2]);
        }

        [Fact]
        public void More_information_window_applies_its_fade_mask()
        {
            // A tenth of a second after opening, the mask text already reports fade bounds of -300
            // and 300.
            string output = new HostRun().Run("wait 1\nclick Canvas/_Menu/_MoreInformation\nwait 0.1\nscreen");
            Assert.Contains("Text Canvas/_MoreInformation/_Mask/_Text: 試玩版 | 感謝你的遊玩 _FadeBottom=-300 _FadeTop=300", output);
        }
    }
}
