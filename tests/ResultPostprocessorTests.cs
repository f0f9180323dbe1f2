/*
 * Checks that ResultPostprocessor marks as reporter only the player whose name is nearest the
 * given name.
 */
using CrucibleTracker.Model;
using CrucibleTracker.Utilities;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class ResultPostprocessorTests
    {
        [Fact]
        public void MarksTheClosestNameAndTheEarlierOnATie()
        {
            var result = new Result
            {
                TeamBlue = new TeamResult { Players = new[] { new Player { Name = "Anna" }, new Player { Name = "Bobby" } } },
                TeamRed = new TeamResult { Players = new[] { new Player { Name = "Bob" }, new Player { Name = "Bobo" } } }
            };

            // The exact match on the red team wins over the longer names on both teams.
            new ResultPostprocessor("Bob").Process(result);

            Assert.Equal(new[] { false, false, true, false }, new[] { result.TeamBlue.Players[0].IsReporter, result.TeamBlue.Players[1].IsReporter, result.TeamRed.Players[0].IsReporter, result.TeamRed.Players[1].IsReporter });

            var tie = new Result
            {
                TeamBlue = new TeamResult { Players = new[] { new Player { Name = "Bobx" } } },
                TeamRed = new TeamResult { Players = new[] { new Player { Name = "Boby" } } }
            };
            // Each name differs from the given one only by an added last letter, so the two tie
            // and the blue player, seen first, is marked.
            new ResultPostprocessor("Bob").Process(tie);
            Assert.True(tie.TeamBlue.Players[0].IsReporter);
            Assert.False(tie.TeamRed.Players[0].IsReporter);
        }
    }
}
