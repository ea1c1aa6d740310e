/*
 * Save and load through the game's slot window, checked both on screen and in the per-language
 * save file, where each slot has its own line; also checks the one-time move of slots from an
 * older per-story file into that language file.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class SaveLoadTests
    {
        /// <summary>
        /// Path prefix of the overwrite and load confirmation dialog.
        /// </summary>
        const string Confirm = "Canvas/SaveLoad/_Window/_Confirm/_Window/";

        [Fact]
        public void Save_fills_an_empty_slot_at_once_and_keeps_it_in_the_language_file()
        {
            var host = new HostRun();
            string output = host.Run(Scripts.NewGame + @"
tap
wait 3
tap
wait 3
click Canvas/MainUI/_Buttons/_Save
tap
wait 1
screen
click " + Scripts.Slots + @"_Slot2
screen
click Canvas/SaveLoad/_Window/_SaveComplete/_OK
click Canvas/MainUI/_Buttons/_Save
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("_Window/_Header/_Title: 保存進度", screens[1]);
            Assert.Contains(Scripts.Slots + "_Slot2/_EmptyDataText: ( 空記錄 )", screens[1]);
            Assert.Contains("Text Canvas/_Dialog/_Content: Matt？真的是你！你一點都沒變。", screens[1]);
            // Slot 2 was empty, so the save finishes at once with no overwrite question.
            Assert.Contains("Text Canvas/SaveLoad/_Window/_SaveComplete/_Text: 保存完成", screens[2]);
            Assert.Contains(Scripts.Slots + "_Slot2/_DescriptionText: [ Matt - 第一章　重逢 ]", screens[3]);
            // The date line must end right after the minutes, e.g. "2024.3.7, 9:05".
            Assert.Matches(@"_Slot2/_DateText: \d{4}\.\d{1,2}\.\d{1,2}, \d{1,2}:\d\d\n", screens[3]);
            string[] lines = File.ReadAllLines(Path.Combine(host.data, "ChineseTraditional"));
            // One line per slot: slot 1 is unused and stays an empty line, and slot 2's save is
            // the second line.
            Assert.Equal(string.Empty, lines[0]);
            Assert.Contains("\"_playerName\":\"Alex\"", lines[1]);
            Assert.Contains("\"_progress\":2,\"_liking\":1", lines[1]);
        }

        [Fact]
        public void Overwriting_a_used_slot_asks_first()
        {
            var host = new HostRun();
            // Slot 1 already holds a save whose player is Sky.
            File.WriteAllText(Path.Combine(host.data, "ChineseTraditional"), Scripts.Save("Matt_MainStory", 7) + "\n");
            string refused = host.Run(Scripts.NewGame + @"
click Canvas/MainUI/_Buttons/_Save
click " + Scripts.Slots + @"_Slot1
screen
click " + Confirm + @"_Cancel");
            Assert.Contains(Confirm + "_Title: 覆蓋進度", refused);
            Assert.Contains(Confirm + "_Content: 確認要覆蓋之前的進度嗎？", refused);
            // Cancel leaves the file as it was.
            Assert.Contains("\"_playerName\":\"Sky\"", host.File("ChineseTraditional"));

            string output = host.Run(Scripts.NewGame + @"
click Canvas/MainUI/_Buttons/_Save
click " + Scripts.Slots + @"_Slot1
click " + Confirm + @"_ConfirmButton
screen");
            Assert.Contains("_SaveComplete/_Text: 保存完成", HostRun.LastScreen(output));
            // After confirming, slot 1 holds the new run's player and progress.
            Assert.Contains("\"_playerName\":\"Alex\",\"_progress\":0", host.File("ChineseTraditional"));
        }

        [Fact]
        public void Load_from_a_new_run_gives_back_the_row_stats_and_flags()
        {
            var host = new HostRun();
            // The first run saves to slot 1 and quits; the second run loads that save from the
            // title screen.
            host.Run(Scripts.NewGame + @"
hold-key LeftControl
wait 2
release-key LeftControl
click Canvas/_Choices/_Choice1
wait 3
click Canvas/MainUI/_Buttons/_Save
click " + Scripts.Slots + @"_Slot1
quit");
            string output = host.Run(@"
wait 1
click Canvas/_Menu/_Load
screen
click " + Scripts.Slots + @"_Slot1
wait 4
screen
click Canvas/MainUI/_Buttons/_Load
click " + Scripts.Slots + @"_Slot1
screen");
            string[] screens = output.Split("--- screen ---");
            Assert.Contains("_Window/_Header/_Title: 讀取進度", screens[1]);
            // In the load window an empty slot is grey and disabled, while a used slot is light
            // and enabled.
            Assert.Contains(Scripts.Slots + "_Slot2/_Inner: (none) RGBA(120, 120, 120, 255) [disabled]", screens[1]);
            Assert.Contains(Scripts.Slots + "_Slot1/_Inner: (none) RGBA(230, 230, 230, 255)\n", screens[1]);
            Assert.Contains("Text Canvas/_Dialog/_Content: 太好了！那晚上七點，海邊見！", screens[2]);
            Assert.Contains("Text Canvas/Debug/_Progress/_Text: 5", screens[2]);
            Assert.Contains("Text Canvas/Debug/_Liking: 3", screens[2]);
            Assert.Contains("Text Canvas/Debug/_Aggressivity: 1", screens[2]);
            Assert.Contains("Text Canvas/Debug/_Flags/_Flag(Clone)/_Text: AcceptedInvite", screens[2]);
            // Loading during play asks first, because unsaved progress would be lost.
            Assert.Contains(Confirm + "_Content: 未保存的進度將會丟失，確定讀取嗎？", screens[3]);
        }

        [Fact]
        public void Old_save_slots_move_to_the_language_file_once()
        {
            var host = new HostRun();
            string old = Scripts.Save("Matt_MainStory", 3, 2, "\"metLeo\"");
            // Two old slots with an empty line between them, in a file named after the character.
            File.WriteAllText(Path.Combine(host.data, "Matt"), old + "\n\n" + old.Replace("\"Sky\"", "\"Kai\"") + "\n");
            host.Run("wait 1");
            string[] moved = File.ReadAllLines(Path.Combine(host.data, "ChineseTraditional"));
            Assert.Contains("\"_storyIdentity\":\"Matt_MainStory\",\"_language\":\"ChineseTraditional\",\"_chapterName\":\"Ch\",\"_playerName\":\"Sky\",\"_progress\":3,\"_liking\":2,\"_aggressivity\":-1,\"_flags\":[\"metLeo\"]", moved[0]);
            // Slot positions are kept in the move: the empty middle line stays empty.
            Assert.Equal(string.Empty, moved[1]);
            Assert.Contains("\"_playerName\":\"Kai\"", moved[2]);
            // After the move the old file holds only empty lines.
            Assert.True(File.ReadAllLines(Path.Combine(host.data, "Matt")).All(string.IsNullOrEmpty));

            // A run where the old file holds a slot again leaves that file as it is and does not
            // move anything a second time.
            File.WriteAllText(Path.Combine(host.data, "Matt"), old + "\n");
            host.Run("wait 1");
            Assert.Equal(old, File.ReadAllLines(Path.Combine(host.data, "Matt"))[0]);
            Assert.Contains("\"_playerName\":\"Sky\"", File.ReadAllLines(Path.Combine(host.data, "ChineseTraditional"))[0]);
        }
    }
}
