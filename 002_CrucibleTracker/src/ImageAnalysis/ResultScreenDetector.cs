using System.Drawing;
using System.Linq;
using CrucibleTracker.ImageAnalysis.ResultScreenParser;

namespace CrucibleTracker.ImageAnalysis
{
    /// <summary>
    /// Tells the result screens of one resolution from every other frame. A result table is there
    /// when the blue team's colour stands beside the table's first row and one blue row carries the
    /// reporter's border, both probed with the parsers' layout descriptions.
    /// </summary>
    public class ResultScreenDetector : IScreenDetector
    {
        private static readonly ColorDiffer ColorDiffer = new ColorDiffer();

        private readonly ResultScreenDescription _harvesterScreenDescription;
        private readonly ResultScreenDescription _heartScreenDescription;
        private readonly int _teamColorColumnX;

        /// <param name="harvesterScreenDescription">null where the resolution has no Harvester Command layout</param>
        /// <param name="teamColorColumnX">the column of the blue team's colour, where the parsers probe for the German layout</param>
        public ResultScreenDetector(ResultScreenDescription harvesterScreenDescription, ResultScreenDescription heartScreenDescription, int teamColorColumnX)
        {
            _harvesterScreenDescription = harvesterScreenDescription;
            _heartScreenDescription = heartScreenDescription;
            _teamColorColumnX = teamColorColumnX;
        }

        public ScreenType DetectScreenType(Bitmap image)
        {
            if (_harvesterScreenDescription != null && HasResultTable(image, _harvesterScreenDescription))
            {
                return ScreenType.HarvesterCommandResult;
            }

            return HasResultTable(image, _heartScreenDescription) ? ScreenType.HeartOfTheHivesResult : ScreenType.Unknown;
        }

        /// <summary>
        /// Probes the middle of the rows, which the German layouts, a few pixels higher, share.
        /// </summary>
        private bool HasResultTable(Bitmap image, ResultScreenDescription resultScreenDescription)
        {
            var rowMiddle = resultScreenDescription.TableLineHeight / 2;
            if (!ColorDiffer.AreSimilar(FhdResultScreenParser.BlueColor, image.GetPixel(_teamColorColumnX, resultScreenDescription.LineStartsTeamBlue[0] + rowMiddle)))
            {
                return false;
            }

            return resultScreenDescription.LineStartsTeamBlue.Any(line =>
                ColorDiffer.AreSimilar(FhdResultScreenParser.OwnPlayerBorderColor, image.GetPixel(resultScreenDescription.OwnPlayerBorderColumnX, line + rowMiddle)));
        }
    }
}
