/*
 * Captures and parses the end-of-match result screen, steered by game-log events. When the log
 * tracker reports a match end, the log's match data is kept and a periodic timer starts grabbing
 * desktop frames and classifying them. A result screen stops the timer and is saved as a PNG,
 * uploaded and parsed. Accepted results get the log's win flag, length, deaths and player names
 * and heroes merged in, and are handed to storage. The timer, swapped under lock(this), the
 * pending match data and the last frame checksum are shared across the timer thread and event
 * handlers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CrucibleTracker.ImageAnalysis;
using CrucibleTracker.ImageAnalysis.ResultScreenParser;
using CrucibleTracker.Model;
using CrucibleTracker.Utilities;
using Serilog;

namespace CrucibleTracker
{
    public class BackgroundWorker : IDisposable
    {
        private readonly CrucibleLogFileTracker _crucibleLogFileTracker = new CrucibleLogFileTracker();
        private readonly TimeSpan _cycleTime;
        private readonly IDesktopCapturer _desktopCapturer;
        private readonly AzureStorageRepository _imageRepository = new AzureStorageRepository();
        private readonly ResultStorage _resultStorage;
        /// <summary>
        /// Read when a result screen is parsed, and set back to null after every parse attempt, so
        /// one match's log data is merged at most once.
        /// </summary>
        private volatile MatchData _matchData;
        private int _skippedResultFrames;
        /// <summary>
        /// Non-null only while capture runs; replaced or cleared only inside lock(this).
        /// </summary>
        private volatile Timer _timer;
        /// <summary>
        /// Checksum of the last frame whose parse succeeded; null until the first one.
        /// </summary>
        private int? _lastChecksum;
        private readonly ImageRecognitionFactory _imageRecognitionFactory;

        public BackgroundWorker(IDesktopCapturer desktopCapturer, ImageRecognitionFactory imageRecognitionFactory, ResultStorage resultStorage, TimeSpan cycleTime)
        {
            _desktopCapturer = desktopCapturer;
            _imageRecognitionFactory = imageRecognitionFactory;
            _resultStorage = resultStorage;
            _cycleTime = cycleTime;
            _crucibleLogFileTracker.GameStateChanged += CrucibleLogFileTrackerOnGameStateChanged;
            _crucibleLogFileTracker.GameEnded += CrucibleLogFileTrackerOnGameEnded;
        }

        public bool IsCapturingDebugImages { get; set; }

        public void Dispose()
        {
            // The log events are detached first, so no match end can start a capture timer after
            // Stop.
            _crucibleLogFileTracker.GameStateChanged -= CrucibleLogFileTrackerOnGameStateChanged;
            _crucibleLogFileTracker.GameEnded -= CrucibleLogFileTrackerOnGameEnded;
            Stop();
            _crucibleLogFileTracker?.Dispose();
        }

        private void CrucibleLogFileTrackerOnGameStateChanged(GameState newGameState, DateTime logTime)
        {
            Log.Logger.Debug($"Gamestate from log {newGameState} - {logTime:O}");
            // Capture only runs from a match end until the log reports any other state.
            if (newGameState != GameState.Finished)
                Stop();
        }

        private void CrucibleLogFileTrackerOnGameEnded(MatchData match)
        {
            _matchData = match;
            Log.Logger.Debug("Starting screen capture, found match ending in logs " + System.Text.Json.JsonSerializer.Serialize(match));
            lock (this)
            {
                // The previous timer is disposed before it is replaced, so at most one capture
                // timer is referenced at a time.
                _timer?.Dispose();
                // Due time and period are both the cycle time, so the first frame is grabbed one
                // cycle after the match end.
                _timer = new Timer(t => RunCapture(), null, _cycleTime, _cycleTime);
            }
        }

        public void Start()
        {
        }
        /// <summary>
        /// Seeds with the length, then multiplies by 17 and adds each element, wrapping on overflow
        /// in the default unchecked context; for example [1, 2] gives 2*17+1 = 35, then 35*17+2 =
        /// 597.
        /// </summary>
        private static int Checksum(int[] array)
        {
            var checksum = array.Length;
            for (var i = 0; i < array.Length; i++)
            {
                checksum = checksum * 17 + array[i];
            }
            return checksum;
        }
        private void RunCapture()
        {
            try
            {
                using var frame = _desktopCapturer.GetLatestFrame(false);

                // A frame whose resolution has no detector and parser is skipped; the timer keeps
                // running.
                if (!_imageRecognitionFactory.TryGetResolutionDependentObjects(frame, out var screenDetector, out var resultScreenParser))
                    return;
                var screenType = screenDetector.DetectScreenType(frame);
                switch (screenType)
                {
                    // These screens return without stopping, so polling continues until a result
                    // screen appears.
                    case ScreenType.Unknown:
                    case ScreenType.HarvesterCommandStart:
                    case ScreenType.HeartOfHivesStart:
                        return;

                    case ScreenType.HarvesterCommandResult:
                    case ScreenType.HeartOfTheHivesResult:
                        Log.Logger.Information($"Parsing result frame of type {screenType}");
                        _skippedResultFrames = 0;
                        // The timer is stopped before parsing, so later ticks stop grabbing frames
                        // once a result screen is found.
                        Stop();
                        ParseResultScreenshot(frame, screenType, resultScreenParser);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception e)
            {
                // Errors are logged rather than rethrown, so a failing frame leaves the timer
                // running for the next tick.
                Log.Logger.Error(e, "Error in capturing/processing frame");
            }
        }
        /// <summary>
        ///     Tries to parse the result data from a screenshot and commit the data if successfull
        /// </summary>
        /// <param name="frame">Screenshot of the result</param>
        /// <returns>Wether the data could be parsed & commited</returns>
        public bool ParseResultScreenshot(Bitmap frame, ScreenType screenType, IResultScreenParser resultScreenParser)
        {
            Task<string> urlTask = null;

            try
            {
                // Named by UTC ticks under the screenshots folder.
                var imgPath = Path.GetFullPath($"result_{DateTime.UtcNow.Ticks}.png", PathUtilities.ScreenshotsPath);
                using (var fs = new FileStream(imgPath, FileMode.Create))
                {
                    frame.Save(fs, ImageFormat.Png);
                    Log.Information("saved screenshot $" + imgPath);
                }
                urlTask = _imageRepository.UploadAndGetUrl(imgPath);
            }
            catch (Exception e)
            {
                // A failed save or upload start leaves urlTask null; parsing still goes ahead and
                // the screenshot URL stays null.
                Log.Logger.Error(e, "couldn't save screenshot");
            }
            // The parsers pick their table by game mode: eight a team for Harvester Command, four
            // for every other result screen.
            var gameMode = (screenType == ScreenType.HarvesterCommandResult) ? GameMode.HarvesterCommand : GameMode.HeartOfTheHives;
            if (resultScreenParser.TryParse(frame, gameMode, out var result))
            {
                int checksum = Checksum(frame.ToRgbArray());
                // A parsed frame whose pixel checksum equals the last accepted one is rejected,
                // the match data is logged and dropped, and the user is told; the stored checksum
                // keeps its old value.
                if (_lastChecksum.HasValue && checksum == _lastChecksum.Value)
                {
                    Log.Logger.Error($"Same checksum for different frames {checksum}");
                    Log.Logger.Warning("Lost match data: " + System.Text.Json.JsonSerializer.Serialize(_matchData));

                    WpfFix.ShowMessageBox("It looks like taking a DirectX screenshot failed, please restart CrucibleTracker and inform bralevio on the CrucibleTracker Discord. Sorry for the inconvenience :/.");

                    _matchData = null;

                    return false;
                }
                Log.Logger.Debug($"image checksum: {checksum}");
                _lastChecksum = checksum;
                // Result blocks until the upload finishes; a faulted upload throws here, which
                // RunCapture catches.
                result.ResultScreenshotUrl = urlTask?.Result;
                MergeResult(result);
                Log.Logger.Information("Got result: {@Result}", result);
                // The storage task is not awaited, so this returns without waiting for the store
                // to complete.
                _resultStorage.StoreResult(result).ConfigureAwait(false);

                _matchData = null;
                return true;
            }

            _matchData = null;
            Log.Warning($"Could not parse result screenshot {urlTask}");
            return false;
        }

        private void MergeResult(Result result)
        {
            // Without log data the parsed result is kept as it is.
            if (_matchData == null) return;

            result.IsWin = _matchData.IsWin;
            // -1 marks an unknown match length.
            result.MatchTimeInSeconds = _matchData.MatchLength.HasValue ? (int) _matchData.MatchLength.Value.TotalSeconds : -1;


            if (_matchData.DeathCount.HasValue)
            {
                // The log's death count goes only to the blue-team player flagged as the reporter.
                var player = result.TeamBlue.Players.FirstOrDefault(x => x.IsReporter);
                if (player != null)
                {
                    player.DeathCount = _matchData.DeathCount.Value;
                }
            }

            // match with log data

            if (_matchData.PlayersTeam1?.Count == result.TeamBlue.Players.Count)
            {
                // Log team 1 is only matched when its size equals the on-screen blue team. For
                // each log player, every blue and every red on-screen player is ranked by
                // Levenshtein distance to its name.
                var playerDistances = _matchData.PlayersTeam1.Select(p =>
                    new
                    {
                        PlayersBlue = result.TeamBlue.Players.Select(x => new { Player = x, Distance = LevenshteinDistance.Calc(p.Name, x.Name) }).OrderBy(x => x.Distance).ToList(),
                        PlayersRed = result.TeamRed.Players.Select(x => new { Player = x, Distance = LevenshteinDistance.Calc(p.Name, x.Name) }).OrderBy(x => x.Distance).ToList()
                    }).ToList();

                // Each side's score is the sum of every log player's best distance on that side;
                // for example best blue distances 0 and 1 sum to 1, best red 4 and 5 to 9.
                var distanceBlue = playerDistances.Sum(x => x.PlayersBlue.Select(y => y.Distance).Min());
                var distanceRed = playerDistances.Sum(x => x.PlayersRed.Select(y => y.Distance).Min());

                // The lower sum marks the side that log team 1 is on; a tie goes to red.
                if (distanceBlue < distanceRed)
                {
                    for (int i = 0; i < _matchData.PlayersTeam1.Count; i++)
                    {
                        var player = playerDistances[i].PlayersBlue.First().Player;
                        var realPlayer = _matchData.PlayersTeam1[i];
                        player.Name = realPlayer.Name;
                        // Each log player overwrites the name of its closest on-screen player; the
                        // hero is replaced only when the log knows it.
                        player.Hero = realPlayer.Hero == Hero.Unknown ? player.Hero : realPlayer.Hero;
                    }

                    // Log team 2 is then mapped the same way onto the other on-screen side.
                    foreach (var realPlayer in _matchData.PlayersTeam2)
                    {
                        var player = result.TeamRed.Players.Select(x => new { Player = x, Distance = LevenshteinDistance.Calc(realPlayer.Name, x.Name) }).OrderBy(x => x.Distance).First().Player;
                        player.Name = realPlayer.Name;
                        player.Hero = realPlayer.Hero == Hero.Unknown ? player.Hero : realPlayer.Hero;
                    }
                }
                else
                {
                    for (int i = 0; i < _matchData.PlayersTeam1.Count; i++)
                    {
                        var player = playerDistances[i].PlayersRed.First().Player;
                        var realPlayer = _matchData.PlayersTeam1[i];
                        player.Name = realPlayer.Name;
                        player.Hero = realPlayer.Hero == Hero.Unknown ? player.Hero : realPlayer.Hero;
                    }

                    foreach (var realPlayer in _matchData.PlayersTeam2)
                    {
                        var player = result.TeamBlue.Players.Select(x => new { Player = x, Distance = LevenshteinDistance.Calc(realPlayer.Name, x.Name) }).OrderBy(x => x.Distance).First().Player;
                        player.Name = realPlayer.Name;
                        player.Hero = realPlayer.Hero == Hero.Unknown ? player.Hero : realPlayer.Hero;
                    }
                }
            }
        }

        public void Stop()
        {
            lock (this)
            {
                // Calling Stop with no timer running is harmless, because the null-conditional
                // skips the dispose.
                _timer?.Dispose();
                _timer = null;
            }
            Log.Logger.Debug("Stopped screen capture");
        }
    }
}
