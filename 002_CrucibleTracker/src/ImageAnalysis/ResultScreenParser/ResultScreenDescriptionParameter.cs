/*
 * Holds the pixel geometry of one result-screen layout. The constructor fills the values shared by
 * every layout at a resolution, such as row height, text offset, name and number widths and the
 * border column. Table tops, member count, number columns and score positions are left to object
 * initializers, so each layout states only what differs. Score rectangles are rebuilt on every
 * access from the current settable values.
 */
using System;

namespace CrucibleTracker.ImageAnalysis.ResultScreenParser
{
    public class ResultScreenDescriptionParameter
    {
        public ResultScreenDescriptionParameter(Resolution resolution)
        {
            // A resolution other than the three listed throws NotImplementedException, so no
            // layout can be created for it.
            switch (resolution)
            {
                case Resolution.FullHd:
                    LineHeight = 44;
                    OffsetYText = 9;
                    TextLineHeight = 24;
                    HeroColumnLeftX = 592;
                    NameColumnLeftX = 634;
                    NameWidth = 380;
                    NumbersWidth = 72;
                    OwnPlayerBorderColumnX = 503;
                    // Hero icons line up with the row start here; only WQHD shifts them, by 2
                    // pixels.
                    HeroOffsetY = 0;
                    ScoreWidth = 103;
                    ScoreHeight = 58;
                    break;
                case Resolution.Uwhd:
                    LineHeight = 52;
                    OffsetYText = 11;
                    TextLineHeight = 28;
                    HeroColumnLeftX = 716;
                    NameColumnLeftX = 764;
                    NameWidth = 380;
                    NumbersWidth = 72;
                    OwnPlayerBorderColumnX = 609;
                    HeroOffsetY = 0;
                    ScoreWidth = 113;
                    ScoreHeight = 68;
                    break;
                case Resolution.Wqhd:
                    LineHeight = 59;
                    OffsetYText = 12;
                    TextLineHeight = 36;
                    HeroColumnLeftX = 791;
                    NameColumnLeftX = 847;
                    NameWidth = 390;
                    NumbersWidth = 90;
                    OwnPlayerBorderColumnX = 671;
                    HeroOffsetY = 2;
                    ScoreWidth = 136;
                    ScoreHeight = 74;
                    break;
                default:
                    throw new NotImplementedException("unknown resolution");
            }
        }

        public int ScoreHeight { get; }
        public int ScoreWidth { get; }
        /// <summary>
        /// Settable values that an initializer leaves out stay 0.
        /// </summary>
        public int BlueTableTop { get; set; }
        public int MembersPerTeamCount { get; set; }
        public int RedTableTop { get; set; }
        public int HeroOffsetY { get; }
        public int NumbersWidth { get; }
        public int NameWidth { get; }
        public int NameColumnLeftX { get; }
        public int HeroColumnLeftX { get; }
        public int EssenceColumnLeftX { get; set; }
        public int KillsColumnLeftX { get; set; }
        public int DamageColumnLeftX { get; set; }
        public int TextLineHeight { get; }
        public int OwnPlayerBorderColumnX { get; }
        public int LineHeight { get; }
        public int OffsetYText { get; }
        public int ScoresXStart { get; set; }
        public int ScoresBlueY { get; set; }
        public int ScoresRedY { get; set; }
        /// <summary>
        /// For example, the full-HD harvester blue score is built from 131, 346, 103 and 58.
        /// </summary>
        public ImageSection ScoresBlueSection => new ImageSection(ScoresXStart, ScoresBlueY, ScoreWidth, ScoreHeight);

        public ImageSection ScoresRedSection => new ImageSection(ScoresXStart, ScoresRedY, ScoreWidth, ScoreHeight);
    }
}
