/*
 * Checks the title screen, the host's scene check, name entry, character selection and the music
 * setting through HostRun scripts. Tests reach selection either through Scripts.ToSelection or by
 * typing into the name field and pressing confirm. The path constants name the widgets that the
 * scripts click and the dumps print. The music test reuses one HostRun so that a setting saved to
 * PlayerPrefs.json in one run is read by the next.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class TitleAndNewGameTests
    {
        const string NameField = "Canvas/NewGame/_NameInput/_Window/_NameInputField";
        const string NameConfirm = "Canvas/NewGame/_NameInput/_Window/_NameConfirmButton";
        const string Slots = "Canvas/NewGame/_CharacterSelection/_CharacterSelectionButtons/";
        const string BottomUI = "Canvas/NewGame/_CharacterSelection/_BottomUI/";

        /// <summary>
        /// Counts non-overlapping matches of part taken as literal text; Regex.Escape stops
        /// characters such as dots or parentheses from acting as pattern syntax.
        /// </summary>
        static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void Title_fades_in_with_its_music_and_exit_quits()
        {
            // The script has three screen commands, but Exit ends the run before the third, so
            // only two dumps appear, as the final Count asserts.
            string output = new HostRun().Run(@"
wait 0.2
screen
wait 1
screen
click Canvas/_Menu/_Exit
wait 2
screen");
            // The first dump ends at the first "--- end ---"; at 0.2 s the fade cover is still
            // drawn, and by the second dump it is gone and the title music plays.
            string first = output.Substring(0, output.IndexOf("--- end ---"));
            Assert.Contains("Image ScreenFade/Cover: (none) RGBA(0, 0, 0,", first);
            string second = HostRun.LastScreen(output);
            Assert.Contains("Audio AudioManager: Framework/BGM (loop)", second);
            Assert.Contains("Text Canvas/_Menu/_NewGame/_Label: 新遊戲", second);
            Assert.DoesNotContain("ScreenFade/Cover", second);
            Assert.Equal(2, Count(output, "--- screen ---"));
        }

        [Fact]
        public void Host_refuses_a_scene_that_is_not_in_the_build_list()
        {
            // An unknown scene is rejected before any command runs: the host prints the error and
            // its usage text and produces no dump.
            string output = new HostRun().Run("screen", scene: "Nope");
            Assert.Contains("No scene named Nope in the build list", output);
            Assert.Contains("usage:", output);
            Assert.DoesNotContain("--- screen ---", output);
        }

        [Fact]
        public void New_game_builds_the_save_and_starts_the_story_with_the_name()
        {
            string output = new HostRun().Run(Scripts.ToSelection + $@"
click {Slots}_1
click Canvas/NewGame/_NewGameConfirm/_Yes
wait 6
tap
wait 3
screen");
            string screen = HostRun.LastScreen(output);
            // With no platform argument the run counts as non-mobile, so the analytics controller
            // only warns; one tap moves progress to 1 and shows a line containing the name.
            Assert.Contains("[Warning] [AnalySDKController] Analy is only available on mobile devices", output);
            Assert.Contains("Text Canvas/Debug/_Story: Matt_MainStory", screen);
            Assert.Contains("Text Canvas/Debug/_Language: ChineseTraditional", screen);
            Assert.Contains("Text Canvas/Debug/_Player: Alex", screen);
            Assert.Contains("Text Canvas/Debug/_Progress/_Text: 1", screen);
            Assert.Matches("Text Canvas/_Dialog/_Content: .*Alex", screen);
            Assert.Contains("Text Canvas/_Dialog/_SpeakerText: Matt", screen);
        }

        [Fact]
        public void Name_checks_strip_symbols_and_refuse_npc_names_and_listed_words()
        {
            string output = new HostRun().Run($@"
wait 1
click Canvas/_Menu/_NewGame
screen
type {NameField} A!b@c
screen
type {NameField} abcdefghijklmnopqrstuvwxyz
screen
type {NameField} Matt
click {NameConfirm}
screen
type {NameField} Bigadmin
click {NameConfirm}
screen
type {NameField} Alex
click {NameConfirm}
screen");
            string[] screens = output.Split("--- screen ---");
            // With the field still empty, the confirm label is dimmed to alpha 0.10 and the button
            // is disabled.
            Assert.Contains("_NameConfirmButton/_Label: 確定 alpha 0.10 [disabled]", screens[1]);
            // "A!b@c" keeps only its letters, giving "Abc" and enabling confirm; the 26-letter
            // name is cut to its first 18 letters, a through r.
            Assert.Contains(NameField + "/_Text: Abc\n", screens[2]);
            Assert.DoesNotContain("_NameConfirmButton/_Label: 確定 alpha", screens[2]);
            Assert.Contains(NameField + "/_Text: abcdefghijklmnopqr\n", screens[3]);
            // Matt and Bigadmin both get the same warning, while Alex clears it and opens
            // selection with Matt's poster in slot 1.
            Assert.Contains("_InvalidNameWarning: 這個名字不能使用", screens[4]);
            Assert.Contains("_InvalidNameWarning: 這個名字不能使用", screens[5]);
            Assert.DoesNotContain("_InvalidNameWarning", screens[6]);
            Assert.Contains(Slots + "_1: (none) _Texture=Posters/Matt", screens[6]);
        }

        [Fact]
        public void Selection_pages_four_at_a_time_and_locked_slots_offer_a_purchase()
        {
            string output = new HostRun().Run(Scripts.ToSelection + $@"
screen
click {Slots}_2
wait 1
click {BottomUI}_ButtonNextPage
screen
click {BottomUI}_ButtonPreviousPage
screen");
            string[] screens = output.Split("--- screen ---");
            // Page one has slot 4 locked and previous disabled, and clicking locked slot 2 logs a
            // failed purchase on a non-mobile platform. Page two holds only two unavailable slots
            // with next disabled, and going back shows slot 2 still locked.
            Assert.Contains(Slots + "_4: (none) _Locked=1 _Texture=Posters/Sam", screens[1]);
            Assert.Contains(BottomUI + "_ButtonPreviousPage: (none) RGBA(128, 128, 128, 255) [disabled]", screens[1]);
            Assert.DoesNotContain(BottomUI + "_ButtonNextPage: (none) RGBA", screens[1]);
            Assert.Contains("[SolvoRioManager] Fail to start a new task. This is not mobile platform", output);
            Assert.Contains(Slots + "_1: (none) _Texture=Posters/Unavailable_1 [disabled]", screens[2]);
            Assert.Matches(@"_2: .*_Texture=Posters/Unavailable_2 \[disabled\]", screens[2]);
            Assert.DoesNotContain(Slots + "_3", screens[2]);
            Assert.Contains(BottomUI + "_ButtonNextPage: (none) RGBA(128, 128, 128, 255) [disabled]", screens[2]);
            Assert.Matches("_2: .*_Locked=1", screens[3]);
        }

        [Fact]
        public void Refusing_returns_to_selection_with_the_name_kept()
        {
            string output = new HostRun().Run(Scripts.ToSelection + $@"
click {Slots}_1
click Canvas/NewGame/_NewGameConfirm/_No
screen
click {Slots}_1
click Canvas/NewGame/_NewGameConfirm/_Yes
wait 3
screen");
            string[] screens = output.Split("--- screen ---");
            // No closes the confirm dialog and returns to selection; the name typed earlier is
            // still the player's after Yes.
            Assert.Matches("_1: .*_Texture=Posters/Matt", screens[1]);
            Assert.DoesNotContain("_NewGameConfirm", screens[1]);
            Assert.Contains("Text Canvas/Debug/_Player: Alex", screens[2]);
        }

        [Fact]
        public void Music_setting_flips_stops_the_music_and_lasts_across_runs()
        {
            var host = new HostRun();
            string first = host.Run(@"
wait 1
click Canvas/_Menu/_Music
wait 1
screen");
            // Turning music off silences every audio line on the title and saves bool_IsBGMEnabled
            // as 0.
            string off = HostRun.LastScreen(first);
            Assert.Contains("Text Canvas/_Menu/_Music/_Off: 關", off);
            Assert.DoesNotContain("Audio", off);
            Assert.Contains("\"bool_IsBGMEnabled\": 0", host.File("PlayerPrefs.json"));

            // With that saved setting, neither the title nor the story starts music, though the
            // story background loads; switching music back on from the title restarts the title
            // track.
            string second = host.Run(Scripts.ToSelection + $@"
screen
click {Slots}_1
click Canvas/NewGame/_NewGameConfirm/_Yes
wait 6
screen
click Canvas/MainUI/_Buttons/_Title
wait 2
click Canvas/_Menu/_Music
wait 1
screen");
            string[] screens = second.Split("--- screen ---");
            Assert.DoesNotContain("Audio AudioManager: Framework/BGM", screens[1]);
            Assert.Contains("Image Canvas/_Background: Backgrounds/Street_Day", screens[2]);
            Assert.DoesNotContain("BGM/Daily", screens[2]);
            Assert.Contains("Text Canvas/_Menu/_Music/_On: 開", screens[3]);
            Assert.Contains("Audio AudioManager: Framework/BGM (loop)", screens[3]);
        }
    }
}
