/*
 * Marks as reporter the single player, from either team, whose name is closest to the expected
 * player name by edit distance.
 */
using CrucibleTracker.Model;
using System.Linq;


namespace CrucibleTracker.Utilities {
    public class ResultPostprocessor : IResultPostprocessor {
        public string ExpectedPlayername {
            get; set;
        }

        public ResultPostprocessor(string expectedPlayername) {
            ExpectedPlayername = expectedPlayername;
        }

        #region Implementation of IResultPostprocessor

        /// <summary>
        /// Aggregate replaces the current best only on a strictly smaller distance, so a tie goes
        /// to the earlier player, blue before red. With no players at all, Aggregate throws.
        /// </summary>
        public void Process(Result result) {
            var reporterPlayer = result.TeamBlue.Players.Concat(result.TeamRed.Players).Select(
                x => new {
                    Player = x,
                    Distance = LevenshteinDistance.Calc(ExpectedPlayername, x.Name)
                }
            ).ToList().Aggregate((c, x) => (c == null || x.Distance < c.Distance) ? x : c).Player;

            reporterPlayer.IsReporter = true;
        }
        #endregion
    }

}
