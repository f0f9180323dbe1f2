/*
 * Turns a full-HD screenshot of the match result screen into a Result. TryParse picks a fixed
 * layout description for the game mode and screen variant, creates empty players, then fills in
 * names, per-player numbers, team scores, heroes and the reporting player from image sections the
 * description computes. The Init steps are protected so the resolution-specific subclasses can run
 * the same sequence with other layouts or images. Each step writes only its own player fields, so
 * CreateResult must come first, and its team size must match the description's row count. With the
 * number readers in this document, a failed number read is stored as -1.
 */
using System;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.Ocr;
using CrucibleTracker.Model;

namespace CrucibleTracker.ImageAnalysis.ResultScreenParser
{
    public class FhdResultScreenParser : IResultScreenParser
    {
        /// <summary>
        /// Settable so subclass constructors can replace the full-HD comparator with one for their
        /// own resolution.
        /// </summary>
        protected HeroComparator HeroComparator { get; set; }

        /// <summary>
        /// Largest color difference a border pixel may have from OwnPlayerBorderColor for the row
        /// to still count as the reporter's.
        /// </summary>
        private const int MaxColorDiffPlayerBorder = 30;

        private readonly INumberOcr _numberOcr;
        /// <summary>
        /// A separate reader for the team score digits, used only by InitScores.
        /// </summary>
        private readonly INumberOcr _scoreNumberOcr;
        private readonly ITextOcr _textOcr;
        public static readonly ColorDiffer ColorDiffer = new ColorDiffer();

        /// <summary>
        /// Sampled at a fixed point to tell apart the two layout variants of the same screen.
        /// </summary>
        public static readonly Color BlueColor = Color.FromArgb(25,179,255);

        internal static readonly Color OwnPlayerBorderColor = Color.FromArgb(246, 171, 30);
        private readonly ColorDiffer _colorDiffer = new ColorDiffer();

        public FhdResultScreenParser(ITextOcr textOcr, INumberOcr numberOcr, INumberOcr scoreNumberOcr)
        {
            _textOcr = textOcr;
            _numberOcr = numberOcr;
            _scoreNumberOcr = scoreNumberOcr;

            HeroComparator = new HeroComparator(Resolution.FullHd);
        }

        /// <summary>
        /// Layout of the eight-per-team screen; with a line height of 44 the blue rows start at
        /// 201, 245, 289 and so on.
        /// </summary>
        protected internal static readonly ResultScreenDescription HarvesterScreenDescription =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.FullHd)
                {
                    BlueTableTop = 201,
                    RedTableTop = 570,
                    MembersPerTeamCount = 8,
                    EssenceColumnLeftX = 1105,
                    KillsColumnLeftX = 1199,
                    DamageColumnLeftX = 1296,
                    ScoresXStart = 131,
                    ScoresBlueY = 346,
                    ScoresRedY = 715,
                }
            );
        protected internal static readonly ResultScreenDescription HeartScreenDescription =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.FullHd)
                {
                    BlueTableTop = 377,
                    RedTableTop = 570,
                    MembersPerTeamCount = 4,
                    EssenceColumnLeftX = 1060,
                    KillsColumnLeftX = 1158,
                    DamageColumnLeftX = 1252,
                    ScoresXStart = 131,
                    ScoresBlueY = 437,
                    ScoresRedY = 629
                }
            );
        public static readonly ResultScreenDescription HeartScreenDescriptionFhdGerman =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.FullHd)
                {
                    BlueTableTop = 372,
                    RedTableTop = 570,
                    MembersPerTeamCount = 4,
                    EssenceColumnLeftX = 1058,
                    KillsColumnLeftX = 1155,
                    DamageColumnLeftX = 1251,
                    ScoresXStart = 128,
                    ScoresBlueY = 427,
                    ScoresRedY = 628
                }
            );

        /// <summary>
        /// Returns false only for AlphaHunter, with result null. Every other mode is parsed, and
        /// any mode except HarvesterCommand gets a heart layout.
        /// </summary>
        public virtual bool TryParse(Bitmap resultImage, GameMode gameMode, out Result result)
        {
            var rgbImage = resultImage.ToRgbImage();
            if (gameMode == GameMode.AlphaHunter)
            {
                result = null;
                return false;
            }

            result = CreateResult(gameMode);
            ResultScreenDescription resultScreenDescription;

            // Resolution {16:9}: 1920x1080
            if (gameMode == GameMode.HarvesterCommand)
            {
                resultScreenDescription = HarvesterScreenDescription;
            }
            else
            {
                // The color at pixel (238, 374) decides which of the two full-HD heart layouts
                // applies.
                var pixel = resultImage.GetPixel(238, 374);
                resultScreenDescription =  ColorDiffer.AreSimilar(BlueColor, pixel) ? HeartScreenDescriptionFhdGerman : HeartScreenDescription;
            }

            // These steps write different fields, so their order among themselves is free, but all
            // of them must follow CreateResult.
            InitNames(result, rgbImage, resultScreenDescription);
            InitNumbers(result, rgbImage, resultScreenDescription);
            InitScores(result, rgbImage, resultScreenDescription);
            InitHero(result, rgbImage, resultScreenDescription);
            InitReporter(result, rgbImage, resultScreenDescription);

            return true;
        }

        protected void InitReporter(Result result, RgbImage rgbImage, ResultScreenDescription resultScreenDescription)
        {
            var playersTeamBlue = result.TeamBlue.Players;
            // Only the blue team is searched, and only the first matching row is marked.
            for(var i = 0; i < playersTeamBlue.Count; i++)
            {
                if (IsReporter(resultScreenDescription, rgbImage, resultScreenDescription.LineStartsTeamBlue[i]))
                {
                    playersTeamBlue[i].IsReporter = true;
                    break;
                }
            }
        }

        protected void InitHero(Result result, RgbImage rgbImage, ResultScreenDescription resultScreenDescription)
        {
            ForEveryPlayer(result, resultScreenDescription, (player, line) =>
            {
                player.Hero = HeroComparator.GetHero(rgbImage, resultScreenDescription.HeroColumnLeftX, line + resultScreenDescription.HeroOffsetY);
            });
        }

        /// <summary>
        /// Calls action for each row index with the blue player and the red player and their row
        /// start Y. The loop counts the blue players and uses the same index for the red players
        /// and both line-start lists, so all of them need at least that many entries.
        /// </summary>
        protected static void ForEveryPlayer(Result result, ResultScreenDescription resultScreenDescription, Action<Player, int> action)
        {
            var playersTeamBlue = result.TeamBlue.Players;
            var playersTeamRed = result.TeamRed.Players;

            for (var i = 0; i < playersTeamBlue.Count; i++)
            {
                action(playersTeamBlue[i], resultScreenDescription.LineStartsTeamBlue[i]);
                action(playersTeamRed[i], resultScreenDescription.LineStartsTeamRed[i]);
            }
        }

        protected void InitScores(Result result, RgbImage rgbImage, ResultScreenDescription resultScreenDescription)
        {
            // Score regions are fixed rectangles, independent of the player rows.
            result.TeamBlue.Score = _scoreNumberOcr.ReadInteger(rgbImage.SubImage(resultScreenDescription.ScoresBlueSection)) ;
            result.TeamRed.Score = _scoreNumberOcr.ReadInteger(rgbImage.SubImage(resultScreenDescription.ScoresRedSection));
        }

        protected void InitNumbers(Result result, RgbImage rgbImage, ResultScreenDescription resultScreenDescription)
        {
            // Three reads per player with the same reader; each region is NumbersWidth wide and
            // starts OffsetYText below the row start.
            ForEveryPlayer(result, resultScreenDescription, (player, line) =>
            {
                player.Essence = _numberOcr.ReadInteger(rgbImage.SubImage(resultScreenDescription.EssenceSection(line)));
                player.KillCount = _numberOcr.ReadInteger(rgbImage.SubImage(resultScreenDescription.KillsSection(line)));
                player.Damage = _numberOcr.ReadInteger(rgbImage.SubImage(resultScreenDescription.DamageSection(line)));
            });
        }

        protected void InitNames(Result result, RgbImage rgbImage, ResultScreenDescription resultScreenDescription)
        {
            ForEveryPlayer(result, resultScreenDescription, (player, line) =>
            {
                    player.Name = _textOcr.ReadText(rgbImage.SubImage(resultScreenDescription.NameSection(line)));
            });
        }

        protected static Result CreateResult(GameMode gameMode)
        {
            // 8 players for HarvesterCommand and 4 otherwise, matching the MembersPerTeamCount of
            // the descriptions used for those modes.
            var playerPerTeamCount = gameMode == GameMode.HarvesterCommand ? 8 : 4;
            var playersTeamBlue = new Player[playerPerTeamCount];
            var playersTeamRed = new Player[playerPerTeamCount];
            for (var i = 0; i < playerPerTeamCount; i++)
            {
                playersTeamBlue[i] = new Player();
                playersTeamRed[i] = new Player();
            }
            // CreatedAt holds milliseconds since the Unix epoch, in UTC.
            return new Result
            {
                GameMode = gameMode,
                CreatedAt = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                TeamBlue = new TeamResult
                {
                    Players = playersTeamBlue
                },
                TeamRed = new TeamResult
                {
                    Players = playersTeamRed
                }

            };
        }

        /// <summary>
        /// A row belongs to the reporter when every pixel of the border column, from two pixels
        /// below the row start to five above the next row, is within MaxColorDiffPlayerBorder of
        /// the border color. One distant pixel rejects the row; in full HD the rows checked are +2
        /// through +39.
        /// </summary>
        private bool IsReporter(ResultScreenDescription resultScreenDescription, RgbImage rgbImage, int lineStart)
        {
            var lineEndY = lineStart + resultScreenDescription.TableLineHeight - 4;
            for (var y = lineStart + 2; y < lineEndY; y++)
            {
                if (_colorDiffer.GetDiff(OwnPlayerBorderColor, rgbImage.GetPixel(resultScreenDescription.OwnPlayerBorderColumnX, y)) > MaxColorDiffPlayerBorder)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
