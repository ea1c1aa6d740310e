/*
 * Checks the mobile side of the game: SDK start-up and login, story purchases that fail, the SDK
 * demo scene, analytics on mobile versus desktop, and the crash reporter's set-up order. Platform
 * and language come from HostRun arguments, and state shared between runs comes from reusing one
 * HostRun.
 */
using System;
using Xunit;

namespace Game.Tests
{
    public class MobileTests
    {
        const string Slots = "Canvas/NewGame/_CharacterSelection/_CharacterSelectionButtons/";

        [Fact]
        public void Start_up_sends_the_first_and_later_start_events_logs_in_and_restores()
        {
            var host = new HostRun();
            // Two runs on one data folder: the first sees fresh data and the second sees the data
            // the first left behind.
            string first = host.Run("wait 1", "Android");
            string later = host.Run("wait 1", "Android");
            Assert.Contains("[SolvoRioManager] Event: 1002", first);
            Assert.DoesNotContain("Event: 1001", first);
            Assert.Contains("[SolvoRioManager] Event: 1001", later);
            foreach (string output in new[] { first, later })
            {
                Assert.Contains("[SolvoRioManager] Init Complete: 0", output);
                // Only the start of the openid is fixed; the rest may differ from run to run.
                Assert.Contains("[SolvoRioManager] OpenId = {\"openid\":\"5211-1-", output);
                Assert.Contains("[SolvoRioProtocol] Event 1010 {\"openid\":\"5211-1-", output);
                Assert.Contains("[SolvoRioProtocol] Event 1020 {\"openid\":\"5211-1-", output);
                Assert.Contains("[SolvoRioProtocol] CallFunction getPaidList", output);
                Assert.Contains("[SolvoRioManager] Restore Purchase", output);
            }
        }

        [Fact]
        public void An_unpaid_story_purchase_shows_the_overlay_fails_and_can_be_ended_with_escape()
        {
            var host = new HostRun();
            // Slot _2 is Jack's story, still locked, so clicking it asks for a purchase; the
            // second click is ended with Escape while its overlay is up.
            string output = host.Run(Scripts.ToSelection + $@"
click {Slots}_2
screen
tap
wait 1
screen
wait 2
click {Slots}_2
wait 0.5
key Escape
wait 0.6
screen", "Android");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("[AnalySDK] trackEvent SecondTest_AskForPurchase {StoryIdentity=Jack_MainStory}", output);
            Assert.Contains("GUI Box \"   Purchasing   \"", screens[1]);
            Assert.Contains("GUI Box \"Do not close the app\"", screens[1]);
            Assert.Contains("GUI Box \"Payment failed!\"", screens[2]);
            Assert.Contains(Slots + "_2: (none) _Locked=1", screens[2]);
            Assert.DoesNotContain("GUI", screens[3]);
            // One purchase request for each of the two clicks.
            Assert.Equal(2, output.Split("[IAPBridge] Story IAP: Jack_MainStory").Length - 1);
            // The failed payments leave no unlock in the prefs.
            Assert.DoesNotContain("StoryUnlocked_Jack", host.File("PlayerPrefs.json"));

            // A zh_TW LANG switches the overlay texts to Chinese.
            string chinese = new HostRun().Run(Scripts.ToSelection + $@"
click {Slots}_2
screen
tap
wait 1
screen", "Android", lang: "zh_TW.UTF-8");
            screens = chinese.Split("--- screen ---");
            Assert.Contains("GUI Box \"   支付中   \"", screens[1]);
            Assert.Contains("GUI Box \"請不要關閉遊戲\"", screens[1]);
            Assert.Contains("GUI Box \"支付失敗!\"", screens[2]);
        }

        [Fact]
        public void SDK_demo_shares_restores_and_refuses_a_second_task()
        {
            // The gui command clicks the demo's immediate-mode buttons by their labels; IAP is
            // clicked twice so that the second request arrives while the first is still running.
            string output = new HostRun().Run(@"
wait 1
gui Share (0)
pause
resume
wait 0.1
gui Restore Purchase (0)
wait 0.1
gui IAP (0)
gui IAP (0)
wait 3
screen", "Android", "SolvoRioManagerDemo");
            string screen = HostRun.LastScreen(output);
            Assert.Contains("[SolvoRioProtocol] Share 6 {\"text\":\"\",\"image\":\"\",\"title\":\"Share\",\"targetUrl\":\"https://www.facebook.com/ExampleGamePage/?modal=admin_todo_tour\"} 3", output);
            Assert.Contains("GUI Button \"Share (1)\"", screen);
            Assert.Contains("GUI Button \"Restore Purchase (1)\"", screen);
            Assert.Contains("GUI Button \"IAP (-1)\"", screen);
            Assert.Contains("GUI Label \"[SolvoRioManager] Fail to start a new task. There is another task in progress\"", screen);
        }

        [Fact]
        public void Analytics_reach_the_SDK_on_mobile_and_are_dropped_on_desktop()
        {
            string script = Scripts.ToSelection + $@"
click {Slots}_1
click Canvas/NewGame/_NewGameConfirm/_Yes
wait 3";
            // On iOS the three events reach the SDK; on the default Windows platform each is
            // dropped with a warning, three times for this script.
            string mobile = new HostRun().Run(script, "iOS");
            Assert.Contains("[AnalySDK] trackEvent SecondTest_StoryUnlock {StoryIdentity=Matt_MainStory}", mobile);
            Assert.Contains("[AnalySDK] trackEvent SecondTest_StartApp {}", mobile);
            Assert.Contains("[AnalySDK] trackEvent SecondTest_NewStory {StoryLogName=Matt_MainStory_ChineseTraditional}", mobile);
            Assert.DoesNotContain("Analy is only available", mobile);

            string desktop = new HostRun().Run(script);
            Assert.DoesNotContain("[AnalySDK]", desktop);
            Assert.Equal(3, desktop.Split("[Warning] [AnalySDKController] Analy is only available on mobile devices").Length - 1);
        }

        [Fact]
        public void Crash_reporter_is_set_up_first_and_reports_a_thrown_exception()
        {
            string output = new HostRun().Run(@"
wait 1
gui IOException
wait 0.1", "Android", "GiantXAnalyXBugly_Demo");
            // The crash handler must be enabled before the SDK is set up: its index has to lie
            // between 0 and the SDK init line, so a missing line (-1) fails too.
            int bugly = output.IndexOf("[Bugly] EnableExceptionHandler", StringComparison.Ordinal);
            Assert.InRange(bugly, 0, output.IndexOf("[SolvoRioManager] Init SolvoRio", StringComparison.Ordinal));
            Assert.Contains("[Exception] FileNotFoundException: Could not find file", output);
            Assert.Contains("[Bugly] Report exception: FileNotFoundException: Could not find file", output);
        }
    }
}
