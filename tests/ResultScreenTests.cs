/*
 * Draws result screens with ResultFrame for each supported resolution and game mode. It checks
 * that the factory picks a detector and parser by frame size, and that the detector names the
 * screen type. The parser must read back both scores and every player's name, hero, numbers and
 * reporter flag. Frames of another size and blank frames are checked too.
 */
using System;
using System.Drawing;
using System.Linq;
using CrucibleTracker.ImageAnalysis;
using CrucibleTracker.ImageAnalysis.ResultScreenParser;
using CrucibleTracker.Model;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class ResultScreenTests
    {
        private static readonly ImageRecognitionFactory Factory = new ImageRecognitionFactory();
        private static readonly string[] Names = { "Falcon", "Marble", "Copper", "Raven", "Willow", "Jasper", "Orchid", "Tundra", "Harbor", "Meadow", "Cinder", "Pebble", "Summit", "Thistle", "Lantern", "Forest" };
        /// <summary>
        /// Unknown is left out so that each drawn icon names a real hero. Player i gets Heroes[i %
        /// Length], which repeats when there are fewer heroes than players.
        /// </summary>
        private static readonly Hero[] Heroes = Enum.GetValues<Hero>().Where(h => h != Hero.Unknown).ToArray();

        /// <summary>
        /// Players are numbered across both teams, with red continuing at playersPerTeam, and their
        /// values follow the index. For example, player 3 has essence 1411, 3 kills and damage
        /// 3433. Only player 1, the second blue player, is the reporter.
        /// </summary>
        private static Result Expected(GameMode gameMode, int playersPerTeam)
        {
            Player NewPlayer(int i) => new Player
            {
                Name = Names[i],
                Hero = Heroes[i % Heroes.Length],
                Essence = 1000 + i * 137,
                KillCount = i,
                Damage = 2500 + i * 311,
                IsReporter = i == 1
            };
            return new Result
            {
                GameMode = gameMode,
                TeamBlue = new TeamResult { Score = 3, Players = Enumerable.Range(0, playersPerTeam).Select(NewPlayer).ToArray() },
                TeamRed = new TeamResult { Score = 2, Players = Enumerable.Range(playersPerTeam, playersPerTeam).Select(NewPlayer).ToArray() }
            };
        }

        private static void AssertReads(Bitmap frame, ScreenType screenType, Result expected)
        {
            // Both out values are chosen from the frame's size, so the test fails here, before any
            // detection, when the size is not supported.
            Assert.True(Factory.TryGetResolutionDependentObjects(frame, out var detector, out var parser));
            Assert.Equal(screenType, detector.DetectScreenType(frame));

            Assert.True(parser.TryParse(frame, expected.GameMode, out var result));

            Assert.Equal((expected.TeamBlue.Score, expected.TeamRed.Score), (result.TeamBlue.Score, result.TeamRed.Score));
            // Players are compared in order, blue then red, as tuples of every field that is read.
            var players = result.TeamBlue.Players.Concat(result.TeamRed.Players).Select(p => (p.Name, p.Hero, p.Essence, p.KillCount, p.Damage, p.IsReporter));
            var expectedPlayers = expected.TeamBlue.Players.Concat(expected.TeamRed.Players).Select(p => (p.Name, p.Hero, p.Essence, p.KillCount, p.Damage, p.IsReporter));
            Assert.Equal(expectedPlayers, players);
        }

        [Fact]
        public void ReadsHarvesterCommandAtFullHd()
        {
            var expected = Expected(GameMode.HarvesterCommand, 8);
            // The blue team colour bar is drawn at x 238 for this layout.
            AssertReads(ResultFrame.Draw(new Size(1920, 1080), Resolution.FullHd, FhdResultScreenParser.HarvesterScreenDescription, 238, expected), ScreenType.HarvesterCommandResult, expected);
        }

        [Fact]
        public void ReadsHeartOfTheHivesAtFullHdInBothLayouts()
        {
            var expected = Expected(GameMode.HeartOfTheHives, 4);
            AssertReads(ResultFrame.Draw(new Size(1920, 1080), Resolution.FullHd, FhdResultScreenParser.HeartScreenDescription, 238, expected), ScreenType.HeartOfTheHivesResult, expected);
            // the German layout sits higher: the blue probe picks it
            AssertReads(ResultFrame.Draw(new Size(1920, 1080), Resolution.FullHd, FhdResultScreenParser.HeartScreenDescriptionFhdGerman, 238, expected), ScreenType.HeartOfTheHivesResult, expected);
        }

        [Fact]
        public void ReadsHeartOfTheHivesAtWqhd()
        {
            var expected = Expected(GameMode.HeartOfTheHives, 4);
            // The WQHD layout places everything except the numbers. The numbers use the Full HD
            // Heart layout and are drawn at 1920x1080, then scaled to 2560x1440.
            AssertReads(ResultFrame.Draw(new Size(2560, 1440), Resolution.Wqhd, WqhdResultScreenParser.HeartScreenDescriptionWqhd, 317, expected, FhdResultScreenParser.HeartScreenDescription), ScreenType.HeartOfTheHivesResult, expected);
        }

        [Fact]
        public void ReadsHeartOfTheHivesAtUwhd()
        {
            var expected = Expected(GameMode.HeartOfTheHives, 4);
            AssertReads(ResultFrame.Draw(new Size(2560, 1080), Resolution.Uwhd, UwhdResultScreenParser.HeartScreenDescriptionUwhd, 610, expected), ScreenType.HeartOfTheHivesResult, expected);
        }

        [Fact]
        public void OtherFramesSizesAndModes()
        {
            // 1280x720 is not a supported size, so no detector or parser is given.
            Assert.False(Factory.TryGetResolutionDependentObjects(new Bitmap(1280, 720), out _, out _));

            using var unrelated = ResultFrame.Blank(new Size(1920, 1080));
            // A blank Full HD frame still gets a detector and parser, since they are chosen by
            // size. It matches no screen type and does not parse.
            Factory.TryGetResolutionDependentObjects(unrelated, out var detector, out var parser);
            Assert.Equal(ScreenType.Unknown, detector.DetectScreenType(unrelated));
            Assert.False(parser.TryParse(unrelated, GameMode.AlphaHunter, out _));

            using var ultrawide = ResultFrame.Blank(new Size(2560, 1080));
            Factory.TryGetResolutionDependentObjects(ultrawide, out _, out var ultrawideParser);
            Assert.Throws<NotImplementedException>(() => ultrawideParser.TryParse(ultrawide, GameMode.HarvesterCommand, out _));
        }
    }
}
