/*
 * Plays the story through HostRun scripts and checks dialog, choices, flags, fast-forward, the
 * survey and save loading in the printed dumps and log. Most tests start from Scripts.NewGame,
 * which leaves Matt's story on its first row with the player named Alex. Runs that pass "Android"
 * also produce the analytics trackEvent lines that the assertions look for. Fast-forward is driven
 * either by holding LeftControl or by holding the on-screen button, and it halts at a choice.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class StoryTests
    {
        [Fact]
        public void Story_types_rows_out_follows_choices_and_conditions_and_sends_the_ending()
        {
            // 0.1 s after the first tap the row is still being typed out, so screens[1] holds a
            // partial line ending in a newline; the next tap completes it in screens[2].
            string output = new HostRun().Run(Scripts.NewGame + @"
tap
wait 0.1
screen
tap
screen
tap
wait 3
tap
wait 3
tap
wait 3
screen
click Canvas/_Choices/_Choice3
wait 3
screen
tap
wait 3
tap
wait 6
tap
wait 3", "Android");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Text Canvas/_Dialog/_Content: 嘿，A\n", screens[1]);
            Assert.Contains("Audio AudioManager: SFX/Footsteps (one-shot)", screens[1]);
            Assert.Contains("Model Canvas/_Characters/Chr1/ChrDefiner(Clone)/_ScalingHandle/_Body: Meshes/Body_TShirt", screens[1]);
            Assert.Contains("Text Canvas/_Dialog/_Content: 嘿，Alex！好久不見！", screens[2]);
            Assert.Contains("Image Canvas/_Foreground: Foregrounds/BeachFlyer", screens[3]);
            Assert.Contains("Text Canvas/_Choices/_Choice4/_content: （不回答，轉身離開）", screens[3]);
            // The hint line differs between screens[3] and screens[4]; choosing option 3 adds the
            // RejectedInvite flag and sends the choice event tagged with the story log name.
            Assert.Contains("Text Canvas/_Hint/_Text: 好感度變化：上升", screens[3]);
            Assert.Contains("Text Canvas/_Dialog/_Content: 這樣啊……那下次吧。", screens[4]);
            Assert.Contains("Text Canvas/_Hint/_Text: 好感度變化：下降", screens[4]);
            Assert.Contains("Text Canvas/Debug/_Flags/_Flag(Clone)/_Text: RejectedInvite", screens[4]);
            Assert.Contains("[AnalySDK] trackEvent SecondTest_Choice {ChoiceDescription=拒絕邀約, StoryLogName=Matt_MainStory_ChineseTraditional}", output);
            Assert.Contains("[MainManager] Call Function: [QA]. Will enter QA state after game", output);
            Assert.Contains("[AnalySDK] trackEvent SecondTest_Ending {EndingName=Lonely, StoryLogName=Matt_MainStory_ChineseTraditional}", output);
        }

        [Fact]
        public void Fast_forward_advances_while_held_and_stops_at_a_choice()
        {
            // The volume pattern accepts anything from 0.30 to 0.79, so the fade-in need not reach
            // an exact value at 0.3 s; two seconds later the run has halted at the first choice
            // and the highlight is gone.
            string output = new HostRun().Run(Scripts.NewGame + @"
hold-key LeftControl
wait 0.3
screen
wait 2
screen
release-key LeftControl
wait 1
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Image Canvas/FastForward/_Button: UI/FastForwardHighlight", screens[1]);
            Assert.Matches(@"Audio Canvas/FastForward: UI/FastForward \(loop\) volume 0\.[3-7]", screens[1]);
            Assert.Contains("Text Canvas/_Choices/_Choice1/_content: 好啊，一起去！", screens[2]);
            Assert.DoesNotContain("Image Canvas/FastForward/_Button", screens[2]);
            // After release the loop entry stays but has faded to 0.00, and progress rests at row
            // 4, the choice row.
            Assert.Contains("Audio Canvas/FastForward: UI/FastForward (loop) volume 0.00", screens[3]);
            Assert.Contains("Text Canvas/Debug/_Progress/_Text: 4", screens[3]);
        }

        /// <summary>
        /// Holds the fast-forward button up to the first choice, takes option 3, then holds it
        /// again to reach the ending; the final wait 4 lets the ending play out.
        /// </summary>
        const string LonelyEnding = @"
hold Canvas/FastForward/_Button
wait 2
release
click Canvas/_Choices/_Choice3
wait 1
hold Canvas/FastForward/_Button
wait 4
release
wait 4
";

        [Fact]
        public void Survey_sends_the_answers_once_per_device()
        {
            // One HostRun is reused so the second run reads the PlayerPrefs file that the first
            // run wrote.
            var host = new HostRun();
            string output = host.Run(Scripts.NewGame + LonelyEnding + @"
screen
tap
wait 2
click Canvas/_Choices/_Choice2
wait 2
click Canvas/_Choices/_Choice5
wait 2
click Canvas/_Choices/_Choice1
wait 2
click Canvas/_Choices/_Choice3
wait 2
click Canvas/_Choices/_Choice4
wait 2
click Canvas/_Choices/_Choice2
wait 2
screen
tap
wait 3", "Android");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("Image Canvas/_Background: Backgrounds/Black", screens[1]);
            Assert.Contains("Text Canvas/_Dialog/_Content: 感謝體驗《", screens[1]);
            // Each click answers one question in turn, so the clicks 2, 5, 1, 3, 4 and 2 are sent
            // as {1=2, 2=5, 3=1, 4=3, 5=4, 6=2}.
            Assert.Contains("[AnalySDK] trackEvent SecondTest_QA {1=2, 2=5, 3=1, 4=3, 5=4, 6=2}", output);
            Assert.Contains("Text Canvas/_Dialog/_Content: 你的選擇已成功提交，謝謝！", screens[2]);
            Assert.Contains("\"bool_IsQAFinished\": 1", host.File("PlayerPrefs.json"));

            // The QA call still happens on the second run, but with bool_IsQAFinished saved the
            // survey is skipped and the gallery shows instead.
            string again = host.Run(Scripts.NewGame + LonelyEnding + "screen", "Android");
            Assert.Contains("[MainManager] Call Function: [QA]", again);
            Assert.Contains("Text Canvas/_Gallery/_Name: Matt", HostRun.LastScreen(again));
            Assert.DoesNotContain("感謝體驗", again);
        }

        [Fact]
        public void Jumps_take_the_chosen_row_the_failure_row_and_end_outside_the_table()
        {
            string output = new HostRun().Run(Scripts.NewGame + @"
hold-key LeftControl
wait 2
release-key LeftControl
click Canvas/_Choices/_Choice2
wait 1
hold-key LeftControl
wait 5
release-key LeftControl
wait 3
screen");
            // Choice 2 jumps to row 6; row 9 fails its flag condition into row 10 rather than 17,
            // liking 1 fails <L2> at row 12, and row 15 ends with a jump outside the table.
            Assert.Contains("Call Function: [Choice], Choice = 考慮一下", output);
            Assert.Contains("Call Function: [Ending], Ending Name = Normal", output);
            Assert.Contains("[MainManager] End", output);
            Assert.DoesNotContain("Lonely", output);
            Assert.Contains("Text Canvas/_Dialog/_Content: 感謝體驗", HostRun.LastScreen(output));
        }

        [Fact]
        public void A_save_with_no_story_table_or_past_its_end_returns_to_the_title()
        {
            var host = new HostRun();
            // Writes two saves, one per line, into the host's data folder under the language name:
            // one names a story with no table, the other sits at progress 99 in Matt's story.
            File.WriteAllText(Path.Combine(host.data, "ChineseTraditional"),
                Scripts.Save("Nobody_MainStory", 0) + "\n" + Scripts.Save("Matt_MainStory", 99) + "\n");
            string output = host.Run(@"
wait 1
click Canvas/_Menu/_Load
click " + Scripts.Slots + @"_Slot1
wait 2
screen
click Canvas/_Menu/_Load
click " + Scripts.Slots + @"_Slot2
wait 2
screen");
            string[] screens = output.Split("--- screen ---");
            // Each load logs its own error and leaves the title menu showing instead of starting
            // play.
            Assert.Contains("[Error] [MainManager] Cant start game. No story log found: Nobody_MainStory_ChineseTraditional", output);
            Assert.Contains("[Error] [MainManager] Cant start game. Progress is out of range", output);
            Assert.Contains("Text Canvas/_Menu/_NewGame/_Label: 新遊戲", screens[1]);
            Assert.Contains("Text Canvas/_Menu/_NewGame/_Label: 新遊戲", screens[2]);
        }
    }
}
