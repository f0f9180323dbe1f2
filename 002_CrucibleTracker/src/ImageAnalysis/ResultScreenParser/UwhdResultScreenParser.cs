/*
 * Parses result screens at the Uwhd resolution by reusing the base class's Init steps with Uwhd
 * layouts. Only HeartOfTheHives is supported. AlphaHunter returns false as in the base class, and
 * any other mode throws NotImplementedException before a result is created. A sample pixel chooses
 * between the two Uwhd heart layouts, which differ only in the blue table top and the blue score
 * row.
 */
using System;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.Ocr;
using CrucibleTracker.Model;

namespace CrucibleTracker.ImageAnalysis.ResultScreenParser
{
    public class UwhdResultScreenParser : FhdResultScreenParser
    {
        public UwhdResultScreenParser(ITextOcr textOcr, INumberOcr numberOcr, INumberOcr scoreNumberOcr) : base(textOcr, numberOcr, scoreNumberOcr) {
            // Replaces the full-HD comparator set by the base constructor; the base constructor
            // runs first, so this assignment is the one kept.
            HeroComparator = new HeroComparator(Resolution.Uwhd);
        }
        internal static readonly ResultScreenDescription HeartScreenDescriptionUwhd =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.Uwhd)
                {
                    BlueTableTop = 346,
                    RedTableTop = 576,
                    MembersPerTeamCount = 4,
                    EssenceColumnLeftX = 1531,
                    KillsColumnLeftX = 1645,
                    DamageColumnLeftX = 1759,
                    ScoresXStart = 166,
                    ScoresBlueY = 414,
                    ScoresRedY = 644,
                }
            );
        internal static readonly ResultScreenDescription HeartScreenDescriptionUwhdGerman =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.Uwhd)
                {
                    BlueTableTop = 340,
                    RedTableTop = 576,
                    MembersPerTeamCount = 4,
                    EssenceColumnLeftX = 1531,
                    KillsColumnLeftX = 1645,
                    DamageColumnLeftX = 1759,
                    ScoresXStart = 166,
                    ScoresBlueY = 410,
                    ScoresRedY = 644,
                }
            );

        public override bool TryParse(Bitmap resultImage, GameMode gameMode, out Result result)
        {
            if (gameMode == GameMode.AlphaHunter)
            {
                result = null;
                return false;
            }

            var rgbImage = resultImage.ToRgbImage();

            ResultScreenDescription resultScreenDescription;
            if (gameMode == GameMode.HeartOfTheHives)
            {
                // When pixel (610, 340) is similar to BlueColor, the layout with the blue table
                // six pixels higher is chosen.
                var pixel = resultImage.GetPixel(610, 340);
                resultScreenDescription = ColorDiffer.AreSimilar(BlueColor, pixel) ? HeartScreenDescriptionUwhdGerman : HeartScreenDescriptionUwhd;
            }
            else
            {
                throw new NotImplementedException("Game mode not supported on uwhd");
            }
            // Created only after a layout is chosen, so unsupported modes throw before any players
            // exist.
            result = CreateResult(gameMode);

            InitNames(result, rgbImage, resultScreenDescription);
            InitNumbers(result, rgbImage, resultScreenDescription);
            InitScores(result, rgbImage, resultScreenDescription);
            InitHero(result, rgbImage, HeartScreenDescriptionUwhd);
            InitReporter(result, rgbImage, resultScreenDescription);

            return true;
        }
    }
}
