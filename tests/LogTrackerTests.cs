/*
 * Drives the log tracker through the game's log format. One test writes a log file into the
 * watched folder and waits for the end event; the others feed lines straight to ParseLogLines.
 * NewTracker records each state change as state plus time, and each ended match, in lists that the
 * tests then compare. A later ParseLogLines call carries on from the state that earlier calls
 * left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CrucibleTracker.Model;
using CrucibleTracker.Utilities;
using Xunit;

namespace CrucibleTracker.Tests
{
    /// <summary>
    /// Shares the xUnit collection with the storage tests, so these tests never run in parallel
    /// with others that use the same local application data and log folder.
    /// </summary>
    [Collection("LocalAppData")]
    public class LogTrackerTests
    {
        /// <summary>
        /// Lines are stamped in minutes after this start, so minute 5 shows as 10:05 in the
        /// recorded states.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 12, 14, 10, 0, 0);

        private static string Line(int minute, string text) => $"[{Start.AddMinutes(minute):MM-dd-yyyy:HH:mm:ss}] {text}";

        /// <summary>
        /// Player updates always carry minute 1, and chunk numbers are padded to two places, as in
        /// ( 1/ 2).
        /// </summary>
        private static string PlayerUpdate(string json, int chunk, int chunks) => Line(1, $"match.players.updates ({chunk,2}/{chunks,2}): {json}");

        /// <summary>
        /// Builds the players JSON by plain string formatting, so names and classes go in
        /// unescaped.
        /// </summary>
        private static string Players(params (int Id, string Class, string Name, int[] Allies)[] players) =>
            "{\"players\":[" + string.Join(",", players.Select(p => $"{{\"playerId\":{p.Id},\"characterClass\":\"{p.Class}\",\"displayName\":\"{p.Name}\",\"permanentAlliesIds\":[{string.Join(",", p.Allies)}]}}")) + "]}";

        /// <summary>
        /// Players 1 and 2 name each other as permanent allies, as do 3 and 4. The tests expect
        /// these pairs to become the first and second team.
        /// </summary>
        private static readonly string TwoTeams = Players((1, "Robotanist", "Ann", new[] { 2 }), (2, "Pyro", "Bob", new[] { 1 }), (3, "Marine", "Cid", new[] { 4 }), (4, "Minigunner", "Dan", new[] { 3 }));

        private static CrucibleLogFileTracker NewTracker(List<string> states, List<MatchData> matches)
        {
            // Reading Services.LocalAppData first runs the Services static constructor. That
            // constructor sets XDG_DATA_HOME before the log path is read on the next line.
            Directory.CreateDirectory(Services.LocalAppData);
            Directory.CreateDirectory(PathUtilities.CrucibleLogPath);
            var tracker = new CrucibleLogFileTracker();
            tracker.GameStateChanged += (state, time) => states.Add($"{state} {time:HH:mm}");
            tracker.GameEnded += match => matches.Add(match);
            return tracker;
        }

        [Fact]
        public void FollowsAMatchWrittenToTheLogFolder()
        {
            var states = new List<string>();
            var matches = new List<MatchData>();
            using var ended = new ManualResetEventSlim();
            using var tracker = NewTracker(states, matches);
            // This handler is added after NewTracker's, and handlers run in subscription order, so
            // the match is already in the list when the event is set.
            tracker.GameEnded += _ => ended.Set();

            File.WriteAllLines(Path.Combine(PathUtilities.CrucibleLogPath, $"log-{Guid.NewGuid()}.txt"), new[]
            {
                Line(0, "Match phase changed to GamePlay"),
                PlayerUpdate(TwoTeams, 1, 1),
                Line(2, "Match Phase is GamePlay and client state is Dead"),
                Line(3, "Match Phase is GamePlay and client state is Dead"),
                Line(5, "Match phase changed to GameOver"),
                Line(6, "[POSTGAME] waiting -> win")
            });

            Assert.True(ended.Wait(TimeSpan.FromSeconds(20)));
            // Start at minute 0 and GameOver at minute 5 give the 5-minute length. The two Dead
            // lines count as two deaths, and the POSTGAME line decides the win.
            Assert.Equal(new[] { "Started 10:00", "Finished 10:05" }, states);
            var match = Assert.Single(matches);
            Assert.True(match.IsWin);
            Assert.Equal(TimeSpan.FromMinutes(5), match.MatchLength);
            Assert.Equal(2, match.DeathCount);
            Assert.Equal(new[] { ("Ann", Hero.Bugg), ("Bob", Hero.Summer) }, match.PlayersTeam1.Select(p => (p.Name, p.Hero)));
            Assert.Equal(new[] { ("Cid", Hero.Mendoza), ("Dan", Hero.Earl) }, match.PlayersTeam2.Select(p => (p.Name, p.Hero)));
        }

        [Fact]
        public void WithNoKnownStateOnlyTheLastMatchCountsAndUnknownResets()
        {
            var states = new List<string>();
            var matches = new List<MatchData>();
            using var tracker = NewTracker(states, matches);

            // The first GamePlay at minute -30 and its death give way to the second GamePlay at
            // minute 0, so only one start is reported.
            tracker.ParseLogLines(new[]
            {
                Line(-30, "Match phase changed to GamePlay"),
                Line(-29, "Match Phase is GamePlay and client state is Dead"),
                Line(0, "Match phase changed to GamePlay"),
                Line(2, "Match Phase is GamePlay and client state is Dead"),
                Line(3, "Match Phase is unknown")
            });
            tracker.ParseLogLines(new[] { Line(5, "Match phase changed to GameOver"), Line(6, "[POSTGAME] waiting -> loss") });

            Assert.Equal(new[] { "Started 10:00", "Unknown 10:03", "Finished 10:05" }, states);
            var match = Assert.Single(matches);
            Assert.False(match.IsWin);
            // The Unknown line at minute 3 dropped the start and the death, so the match that ends
            // here has no length and no death count.
            Assert.Null(match.MatchLength);
            Assert.Null(match.DeathCount);
        }

        [Fact]
        public void PlayerUpdatesInChunksAreJoinedAndOnlyTwoTeamsEndAMatch()
        {
            var matches = new List<MatchData>();
            using var tracker = NewTracker(new List<string>(), matches);

            // Slicing at character 40 cuts the JSON in the middle of an object, so the two chunks
            // must be joined before the players can be read.
            tracker.ParseLogLines(new[]
            {
                Line(0, "Match phase changed to GamePlay"),
                PlayerUpdate(TwoTeams[..40], 1, 2),
                PlayerUpdate(TwoTeams[40..], 2, 2),
                Line(5, "Match phase changed to GameOver"),
                Line(6, "[POSTGAME] waiting -> loss")
            });
            Assert.Equal(new[] { "Ann", "Bob", "Cid", "Dan" }, matches.Single().PlayersTeam1.Concat(matches.Single().PlayersTeam2).Select(p => p.Name));

            // Three players with no allies do not form two teams, so this GameOver adds no second
            // match.
            tracker.ParseLogLines(new[]
            {
                Line(10, "Match phase changed to GamePlay"),
                PlayerUpdate(Players((1, "Hero", "Ann", new int[0]), (2, "Pyro", "Bob", new int[0]), (3, "Marine", "Cid", new int[0])), 1, 1),
                Line(15, "Match phase changed to GameOver"),
                Line(16, "[POSTGAME] waiting -> win")
            });
            Assert.Single(matches);
        }
    }
}
