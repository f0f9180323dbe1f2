/*
 * Parses WQHD result screens with two layouts at once. Names, scores, heroes and the reporter
 * border are read from the original screenshot using native WQHD layouts. Per-player numbers are
 * read from a copy scaled to 1920x1080 using the base class's full-HD layouts. Both layouts are
 * chosen together from one sample pixel, so they always describe the same screen variant.
 * AlphaHunter returns false, and any mode other than HeartOfTheHives is treated as a harvester
 * screen.
 */
using System.Drawing;
using CrucibleTracker.ImageAnalysis.Ocr;
using CrucibleTracker.Model;

namespace CrucibleTracker.ImageAnalysis.ResultScreenParser
{
    public class WqhdResultScreenParser : FhdResultScreenParser
    {
        public WqhdResultScreenParser(ITextOcr textOcr, INumberOcr numberOcr, INumberOcr scoreNumberOcr)
            : base(textOcr, numberOcr, scoreNumberOcr)
        {
            HeroComparator = new HeroComparator(Resolution.Wqhd);
        }

        /// <summary>
        /// The native layout paired with the base HarvesterScreenDescription; with a line height of
        /// 59 its blue rows start at 267, 326, 385 and so on.
        /// </summary>
        internal static readonly ResultScreenDescription HarvesterScreenDescriptionWqhd =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.Wqhd)
                {
                    BlueTableTop = 267,
                    RedTableTop = 763,
                    MembersPerTeamCount = 8,
                    EssenceColumnLeftX = 1470,
                    KillsColumnLeftX = 1596,
                    DamageColumnLeftX = 1726,
                    ScoresXStart = 166,
                    ScoresBlueY = 462,
                    ScoresRedY = 957,
                }
            );
        internal static readonly ResultScreenDescription HeartScreenDescriptionWqhdGerman =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.Wqhd)
                {
                    BlueTableTop = 492,
                    RedTableTop = 765,
                    MembersPerTeamCount = 4,
                    EssenceColumnLeftX = 1410,
                    KillsColumnLeftX = 1540,
                    DamageColumnLeftX = 1668,
                    ScoresXStart = 166,
                    ScoresBlueY = 571,
                    ScoresRedY = 839
                }
            );
        internal static readonly ResultScreenDescription HeartScreenDescriptionWqhd =
            new ResultScreenDescription(
                new ResultScreenDescriptionParameter(Resolution.Wqhd)
                {
                    BlueTableTop = 496,
                    RedTableTop = 761,
                    MembersPerTeamCount = 4,
                    EssenceColumnLeftX = 1410,
                    KillsColumnLeftX = 1540,
                    DamageColumnLeftX = 1668,
                    ScoresXStart = 166,
                    ScoresBlueY = 571,
                    ScoresRedY = 839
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
            // The scaled copy is disposed when this block ends, so every read that uses it happens
            // inside.
            using (var resizedImage = resultImage.ResizedHighQuality(1920, 1080))
            {
                var resizedRgbImage = resizedImage.ToRgbImage();

                ResultScreenDescription resultScreenDescription, resultScreenDescriptionTextIdentification;
                if (gameMode == GameMode.HeartOfTheHives)
                {
                    // The sample point (317, 493) is read on the unscaled image.
                    var pixel = resultImage.GetPixel(317, 493);
                    var similar = ColorDiffer.AreSimilar(BlueColor, pixel);
                    resultScreenDescription = similar ? HeartScreenDescriptionFhdGerman : HeartScreenDescription;
                    resultScreenDescriptionTextIdentification = similar ? HeartScreenDescriptionWqhdGerman : HeartScreenDescriptionWqhd;
                }
                else
                {
                    resultScreenDescription = HarvesterScreenDescription;
                    resultScreenDescriptionTextIdentification = HarvesterScreenDescriptionWqhd;
                }

                result = CreateResult(gameMode);

                InitNames(result, rgbImage, resultScreenDescriptionTextIdentification);
                // Only the number columns use the scaled image, and they are read with the full-HD
                // layout whose sections are in 1920x1080 coordinates.
                InitNumbers(result, resizedRgbImage, resultScreenDescription);
                // Scores are read at native resolution with the WQHD rectangles; for the heart
                // screens the blue score is built from 166, 571, 136 and 74.
                InitScores(result, rgbImage, resultScreenDescriptionTextIdentification);
                InitHero(result, rgbImage, resultScreenDescriptionTextIdentification);
                InitReporter(result, rgbImage, resultScreenDescriptionTextIdentification);

                return true;
            }
        }
    }
}
