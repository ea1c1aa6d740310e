namespace Game.Tests
{
    /// <summary>
    /// Command lines that several tests share.
    /// </summary>
    public static class Scripts
    {
        public const string Slots = "Canvas/SaveLoad/_Window/_Main/_Window/_Buttons/";

        /// <summary>
        /// From the title to character selection as "Alex".
        /// </summary>
        public const string ToSelection = @"
wait 1
click Canvas/_Menu/_NewGame
type Canvas/NewGame/_NameInput/_Window/_NameInputField Alex
click Canvas/NewGame/_NameInput/_Window/_NameConfirmButton
";

        /// <summary>
        /// From the title to the first row of Matt's story as "Alex".
        /// </summary>
        public const string NewGame = ToSelection + @"
click Canvas/NewGame/_CharacterSelection/_CharacterSelectionButtons/_1
click Canvas/NewGame/_NewGameConfirm/_Yes
wait 6
";

        /// <summary>
        /// A save line as the game writes it.
        /// </summary>
        public static string Save(string story, int progress, int liking = 0, string flags = "")
        {
            return "{\"saveDate\":{\"year\":2020,\"month\":1,\"day\":2,\"hour\":9,\"minute\":5,\"second\":0},\"isSharingRequested\":false,"
                + "\"isGoingToEnterQA\":false,\"endingName\":null,\"_characterIdentity\":\"Matt\",\"_storyIdentity\":\"" + story + "\","
                + "\"_language\":\"ChineseTraditional\",\"_chapterName\":\"Ch\",\"_playerName\":\"Sky\",\"_progress\":" + progress + ","
                + "\"_liking\":" + liking + ",\"_aggressivity\":-1,\"_flags\":[" + flags + "],\"noCGUnlocked\":true}";
        }
    }
}
