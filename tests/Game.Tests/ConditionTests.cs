/*
 * Checks how save data evaluates condition strings: stat thresholds, flag names and comma-joined
 * lists.
 */
using Xunit;

namespace Game.Tests
{
    public class ConditionTests
    {
        [Fact]
        public void Conditions_compare_stats_check_flags_and_need_every_part()
        {
            var data = new SaveDataGOG("Matt", "Matt_MainStory", "ChineseTraditional", "Alex");
            data.liking = 3;
            data.aggressivity = -2;
            data.AddFlag("metBoss");
            data.AddFlag("<L->");

            // An empty condition always holds.
            Assert.True(data.CheckCondition(string.Empty));
            // Liking is 3, so a threshold of 3 passes and one of 4 fails; the A threshold of -2
            // passes against aggressivity -2, while -1 fails.
            Assert.True(data.CheckCondition("<L3>"));
            Assert.False(data.CheckCondition("<L4>"));
            Assert.True(data.CheckCondition("<A-2>"));
            Assert.False(data.CheckCondition("<A-1>"));
            Assert.True(data.CheckCondition("metBoss"));
            Assert.False(data.CheckCondition("metLeo"));
            // Every comma-separated part must hold; the empty part between the two commas does not
            // fail the list.
            Assert.True(data.CheckCondition("<L3>,metBoss,,<A-2>"));
            Assert.False(data.CheckCondition("<L3>,metLeo"));
            // A body that is not a number is a flag name.
            Assert.True(data.CheckCondition("<L->"));
            // A flag named "<A->" was never added, so this is false.
            Assert.False(data.CheckCondition("<A->"));
        }
    }
}
