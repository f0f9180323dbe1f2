/*
 * Follows the game's log directory and turns new log lines into match events. A FileSystemWatcher
 * reports created or changed files. The handler reads only the bytes past the stored offset for
 * that file name and passes the lines to ParseLogLines and then Parse. Parse keeps the game state,
 * start and end times, death count and parsed player list across calls, so one match may span
 * several reads. It raises GameStateChanged on phase lines. On the post-game line,
 * EmitGameEndedEvent builds a MatchData with duration, deaths and two teams, and then Reset clears
 * the per-match fields.
 */
using CrucibleTracker.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;


namespace CrucibleTracker.Utilities {
    /// <summary>
    /// Maps a log character class string to a Hero by exact, case-sensitive match; any other value,
    /// including null, logs a warning and yields Hero.Unknown.
    /// </summary>
    public static class HeroHelper {
        public static Hero CharacterClassToHero(string characterClass) {
            switch(characterClass) {
                case "Robotanist":
                    return Hero.Bugg;
                case "Marine":
                    return Hero.Mendoza;
                case "Pyro":
                    return Hero.Summer;
                case "Inventor":
                    return Hero.Tosca;
                case "Commando":
                    return Hero.Sazan;
                case "Duelist":
                    return Hero.Shakirri;
                case "Saboteur":
                    return Hero.Ajonah;
                case "Hero":
                    return Hero.Rahi;
                case "Fighter":
                    return Hero.Drakahl;
                case "Minigunner":
                    return Hero.Earl;
                default:
                    Serilog.Log.Logger.Warning("Unknown hero found in log: " + characterClass);
                    return Hero.Unknown;
            }
        }
    }

    public class PlayerUpdate {
        /// <summary>
        /// Filled by System.Text.Json, with case-insensitive property names, from the joined chunks
        /// of one player update.
        /// </summary>
        public IList<PlayerUpdatePlayer> Players {
            get; set;
        }
    }

    public class PlayerUpdatePlayer {
        public int PlayerId {
            get; set;
        }

        public string CharacterClass {
            get; set;
        }

        public string DisplayName {
            get; set;
        }

        /// <summary>
        /// Together with PlayerId these ids form the team key used in EmitGameEndedEvent, so the
        /// list must not be null there.
        /// </summary>
        public IList<int> PermanentAlliesIds {
            get; set;
        }

        public string Status {
            get; set;
        }

        /// <summary>
        /// Computed from CharacterClass on every read, so an unknown class logs a warning each
        /// time; JsonIgnore keeps it out of JSON serialization.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public Hero Hero {
            get {
                return HeroHelper.CharacterClassToHero(CharacterClass);
            }
        }
    }

    public class PlayerEntry {
        public string Name {
            get; set;
        }

        public Hero Hero {
            get; set;
        } = Hero.Unknown;
    }

    public class MatchData {
        /// <summary>
        /// Null when no match start was seen; see EmitGameEndedEvent.
        /// </summary>
        public TimeSpan? MatchLength {
            get; set;
        }

        public IList<PlayerEntry> PlayersTeam1 {
            get; set;
        }

        public IList<PlayerEntry> PlayersTeam2 {
            get; set;
        }

        public int? DeathCount {
            get; set;
        }

        public bool IsWin {
            get; set;
        }
    }

    public class CrucibleLogFileTracker : ICrucibleLogFileTracker, IDisposable {
        public event GameStateChangedEvent GameStateChanged;
        public event GameEnded GameEnded;

        /// <summary>
        /// The log directory must exist when the tracker is constructed, because the
        /// FileSystemWatcher constructor throws for a missing directory.
        /// </summary>
        private readonly FileSystemWatcher _fileSystemWatcher = new FileSystemWatcher(PathUtilities.CrucibleLogPath);
        /// <summary>
        /// Byte offset already consumed per file name; a file seen for the first time is read from
        /// offset 0.
        /// </summary>
        private readonly IDictionary<string, long> _lastReadPositionByFilename = new Dictionary<string, long>();
        private GameState _gameState = GameState.Unknown;
        private DateTime _startedTime;
        private PlayerUpdate _matchPlayers;
        /// <summary>
        /// Collects the payload chunks of one player update until all numbered chunks have arrived.
        /// </summary>
        private IList<string> _playerUpdateLines = new List<string>();
        private int _deathCount = 0;
        private DateTime _endTime;
        public CrucibleLogFileTracker() {
            _fileSystemWatcher.Created += FileSystemWatcherChangeDetect;
            _fileSystemWatcher.Changed += FileSystemWatcherChangeDetect;
            // Events are raised only after both handlers are attached.
            _fileSystemWatcher.EnableRaisingEvents = true;
        }


        private void FileSystemWatcherChangeDetect(object sender, FileSystemEventArgs fileSystemEventArgs) {
            if(fileSystemEventArgs.ChangeType != WatcherChangeTypes.Changed && fileSystemEventArgs.ChangeType != WatcherChangeTypes.Created) {
                return;
            }

            var filename = fileSystemEventArgs.Name;
            if(!_lastReadPositionByFilename.TryGetValue(filename, out var lastReadPosition)) {
                lastReadPosition = 0L;
                _lastReadPositionByFilename[filename] = 0L;
            }

            // FileShare.ReadWrite lets the file be opened while the game still holds it open for
            // writing.
            using var stream = new FileStream(fileSystemEventArgs.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            stream.Seek(lastReadPosition, SeekOrigin.Begin);

            using var sr = new StreamReader(stream);
            // ReadAllLines is lazy; ToList drains the reader before stream.Position is taken
            // below.
            var lines = sr.ReadAllLines().ToList();
            // The next event resumes where this read ended.
            _lastReadPositionByFilename[filename] = stream.Position;
            ParseLogLines(lines);
        }



        /// <summary>
        /// While the state is Unknown, only the lines from the last GamePlay phase line to the end
        /// are parsed, so a backlog of earlier matches is not replayed. For A, GamePlay1, B,
        /// GamePlay2, C the reversed list keeps C and GamePlay2 and stops at B, which gives
        /// GamePlay2, C. With no such line every line is kept.
        /// </summary>
        public void ParseLogLines(IEnumerable<string> lines) {
            var list = lines.ToList();
            if(_gameState == GameState.Unknown) {
                list.Reverse();
                var hasFoundStart = false;
                var currentMatchLines = list.TakeWhile(x => {
                    if(hasFoundStart)
                        return false;

                    hasFoundStart = x.Contains("Match phase changed to GamePlay");
                    return true;
                }).Reverse().ToList();

                Parse(currentMatchLines);
            } else {
                Parse(list);
            }
        }

        /// <summary>
        /// Each line is checked against the markers in order and only the first match acts.
        /// </summary>
        private void Parse(IReadOnlyList<string> lines) {
            foreach(var line in lines) {
                if(line.Contains("Match phase changed to GamePlay")) {
                    _gameState = GameState.Started;
                    _startedTime = GetDateTime(line);
                    // A new match resets the death counter even if the previous match never
                    // reached its post-game line.
                    _deathCount = 0;
                    GameStateChanged?.Invoke(_gameState, _startedTime);
                } else if(line.Contains("match.players.updates (")) {
                    AddMatchPlayerLine(line);
                    continue;
                }
                else if(line.Contains("Match Phase is unknown")) {
                    _gameState = GameState.Unknown;
                    var time = GetDateTime(line);
                    GameStateChanged?.Invoke(_gameState, time);
                    Reset();
                    continue;
                } else if(line.Contains("Match Phase is GamePlay and client state is Dead")) {
                    Serilog.Log.Logger.Debug("Player died");
                    _deathCount++;
                } else if(line.Contains("Match phase changed to GameOver")) {
                    _gameState = GameState.Finished;
                    _endTime = GetDateTime(line);
                } else if(line.Contains("[POSTGAME] waiting -> ")) {
                    var isWin = line.EndsWith("win");
                    GameStateChanged?.Invoke(_gameState, _endTime);
                    EmitGameEndedEvent(_endTime, isWin);
                    Reset();
                    continue;
                }
            }
        }

        /// <summary>
        /// Clears the per-match fields but leaves _gameState and the chunk buffer untouched. After
        /// a post-game line the state stays Finished, so later reads are parsed in full.
        /// </summary>
        private void Reset() {
            _deathCount = 0;
            _startedTime = default;
            _endTime = default;
            _matchPlayers = null;
        }

        private void EmitGameEndedEvent(in DateTime time, in bool isWin) {
            var data = new MatchData();
            data.IsWin = isWin;

            // Duration and deaths are set only when a start time was seen; a start of 20:00:00 and
            // an end of 20:12:30 give 12:30.
            if(_startedTime != default) {
                data.MatchLength = time - _startedTime;
                data.DeathCount = _deathCount;
            }

            if(_matchPlayers != null) {
                // Each player is keyed by its own id plus its permanent ally ids, sorted and
                // joined with spaces. Player 3 with allies 5 and 1 gets "1 3 5", the same key as
                // its teammates. Team order follows the first appearance of each key.
                var grouping = _matchPlayers.Players.GroupBy(p => string.Join(' ', p.PermanentAlliesIds.Concat(new[] { p.PlayerId }).OrderBy(x => x)))
                    .ToList();

                // Any split other than exactly two groups logs a warning and returns without
                // raising GameEnded.
                if(grouping.Count != 2) {
                    Serilog.Log.Logger.Warning("unexpected player update read from log file");
                    return;
                }

                data.PlayersTeam1 = grouping[0].Select(x => new PlayerEntry { Name = x.DisplayName, Hero = x.Hero }).ToList();
                data.PlayersTeam2 = grouping[1].Select(x => new PlayerEntry { Name = x.DisplayName, Hero = x.Hero }).ToList();
            }

            GameEnded?.Invoke(data);
        }


        /// <summary>
        /// The five characters after the marker hold the chunk number and chunk total, split on '/'
        /// and trimmed; the payload starts eight characters after the marker. Chunk 1 starts a new
        /// buffer. When chunk n of n arrives with n chunks buffered, the chunks are concatenated
        /// and parsed. If a middle chunk is missing the count stays short, so that update is never
        /// parsed.
        /// </summary>
        private void AddMatchPlayerLine(string curLine) {
            var len = "match.players.updates (".Length;
            var index = curLine.IndexOf("match.players.updates (");
            var chunkCounts = curLine.Substring(index + len, 5).Split('/').Select(x => int.Parse(x.Trim())).ToArray();

            var actual = chunkCounts[0];
            var expected = chunkCounts[1];

            if(actual == 1)
                _playerUpdateLines = new List<string>();

            _playerUpdateLines.Add(curLine.Substring(index + len + 8));

            if(actual == expected && _playerUpdateLines.Count == expected) {
                ParseMatchPlayers(string.Join("", _playerUpdateLines));
            }
        }

        /// <summary>
        /// On a JSON error the previous _matchPlayers is kept and the error is logged.
        /// </summary>
        private void ParseMatchPlayers(string json) {
            try {
                var parsed = JsonSerializer.Deserialize<PlayerUpdate>(json, new JsonSerializerOptions {
                    PropertyNameCaseInsensitive = true
                });

                _matchPlayers = parsed;
            } catch(Exception ex) {
                Serilog.Log.Logger.Error(ex, "Error parsing player update in logfile");
            }
        }



        /// <summary>
        /// Reads the 19 characters after the first one as month-day-year:hour:minute:second in the
        /// current culture; ParseExact throws if they don't match.
        /// </summary>
        private static DateTime GetDateTime(string curLine) {
            return DateTime.ParseExact(curLine.Substring(1, 19), "MM-dd-yyyy:HH:mm:ss", null, DateTimeStyles.None);
        }

        public void Dispose() {
            _fileSystemWatcher.Created -= FileSystemWatcherChangeDetect;
            _fileSystemWatcher.Changed -= FileSystemWatcherChangeDetect;
            _fileSystemWatcher.Dispose();
        }
    }
}
