/*
 * Wraps a layout's parameters and derives the pixel rectangles the parser reads. The start row of
 * every player line is computed once in the constructor. Each section method places a rectangle of
 * fixed width and text height at a column's left edge, OffsetYText below the given row start. One
 * object serves both teams, which differ only in their top row.
 */
using System.Collections.Generic;
using CrucibleTracker.Model;

namespace CrucibleTracker.ImageAnalysis.ResultScreenParser
{
    public class ResultScreenDescription
    {
        private readonly ResultScreenDescriptionParameter _parameters;

        /// <summary>
        /// Row i starts at the table top plus i line heights; for example, red at 570 in full HD
        /// gives 570, 614, 658 and 702 for four members. The lists are filled here, so later
        /// changes to the parameter's table tops or member count are not reflected in them.
        /// </summary>
        public ResultScreenDescription(ResultScreenDescriptionParameter parameters) {
            _parameters = parameters;
            LineStartsTeamBlue = new int[_parameters.MembersPerTeamCount];
            LineStartsTeamRed = new int[_parameters.MembersPerTeamCount];
            for (var i = 0; i < _parameters.MembersPerTeamCount; i++)
            {
                LineStartsTeamBlue[i] = _parameters.BlueTableTop + i * parameters.LineHeight;
                LineStartsTeamRed[i] = _parameters.RedTableTop + i * parameters.LineHeight;
            }
        }
        public int HeroColumnLeftX => _parameters.HeroColumnLeftX;
        public int NameColumnLeftX => _parameters.NameColumnLeftX;
        public int EssenceColumnLeftX => _parameters.EssenceColumnLeftX;
        public int KillsColumnLeftX => _parameters.KillsColumnLeftX;
        public int DamageColumnLeftX => _parameters.DamageColumnLeftX;
        public IList<int> LineStartsTeamBlue { get; }
        public IList<int> LineStartsTeamRed { get; }
        public int HeroOffsetY => _parameters.HeroOffsetY;
        public int OwnPlayerBorderColumnX => _parameters.OwnPlayerBorderColumnX;
        public int TableLineHeight => _parameters.LineHeight;

        /// <summary>
        /// For example, full-HD row 201 gives a name section built from 634, 210, 380 and 24.
        /// </summary>
        public ImageSection NameSection(int lineStart) => new ImageSection(NameColumnLeftX, lineStart + _parameters.OffsetYText, _parameters.NameWidth, _parameters.TextLineHeight);

        public ImageSection DamageSection(int lineStart) => new ImageSection(DamageColumnLeftX, lineStart + _parameters.OffsetYText, _parameters.NumbersWidth, _parameters.TextLineHeight);

        public ImageSection EssenceSection(int lineStart) => new ImageSection(EssenceColumnLeftX, lineStart + _parameters.OffsetYText, _parameters.NumbersWidth, _parameters.TextLineHeight);

        public ImageSection KillsSection(int lineStart) => new ImageSection(KillsColumnLeftX, lineStart + _parameters.OffsetYText, _parameters.NumbersWidth, _parameters.TextLineHeight);

        public ImageSection ScoresRedSection => _parameters.ScoresRedSection;

        public ImageSection ScoresBlueSection => _parameters.ScoresBlueSection;
    }
}
