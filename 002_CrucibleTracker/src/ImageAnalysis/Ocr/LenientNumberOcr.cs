/*
 * Reads multi-digit integers by matching each character run against ten digit bitmaps loaded once
 * in the static constructor from the lenient resource folder. ReadPosition turns one Charpos into
 * digits. Widths 6 and 8 map straight to 1, and 16 maps to 4. Widths 12 and 14 go to GetNumber.
 * Runs of 22 or more are split by TrySplit, which peels off a leading 4 or 7 and recurses back
 * into ReadPosition. GetNumber scores each candidate by the share of counted template pixels that
 * differ, a ratio rather than the raw count NaiveNumberOcr uses.
 */
using System;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public class LenientNumberOcr : AbstractNumberOcr
    {
        /// <summary>
        /// Digit templates indexed by the digit they show, so images[7] is the seven template;
        /// shared by all instances.
        /// </summary>
        private static readonly RgbImage[] images;

        /// <summary>
        /// Row count of the zero template, derived from its pixel array length divided by its
        /// width; e.g. 240 pixels at width 10 give 24. GetNumber compares this many rows.
        /// </summary>
        private static readonly int LineHeight;

        public LenientNumberOcr(IImagePreprocessor preprocessorNumber) : base(preprocessorNumber)
        {
        }

        /// <summary>
        /// Runs once before first use; a missing or unreadable bitmap file surfaces as a
        /// TypeInitializationException and leaves the type unusable.
        /// </summary>
        static LenientNumberOcr()
        {
            images = new RgbImage[10];

            using (var zero = new Bitmap("Resources/numbers/lenient/zero.bmp"))
            {
                images[0] = zero.ToRgbImage();
            }

            using (var one = new Bitmap("Resources/numbers/lenient/one.bmp"))
            {
                images[1] = one.ToRgbImage();
            }

            using (var two = new Bitmap("Resources/numbers/lenient/two.bmp"))
            {
                images[2] = two.ToRgbImage();
            }

            using (var three = new Bitmap("Resources/numbers/lenient/three.bmp"))
            {
                images[3] = three.ToRgbImage();
            }

            using (var four = new Bitmap("Resources/numbers/lenient/four.bmp"))
            {
                images[4] = four.ToRgbImage();
            }

            using (var five = new Bitmap("Resources/numbers/lenient/five.bmp"))
            {
                images[5] = five.ToRgbImage();
            }

            using (var six = new Bitmap("Resources/numbers/lenient/six.bmp"))
            {
                images[6] = six.ToRgbImage();
            }

            using (var seven = new Bitmap("Resources/numbers/lenient/seven_big.bmp"))
            {
                images[7] = seven.ToRgbImage();
            }

            using (var eight = new Bitmap("Resources/numbers/lenient/eight.bmp"))
            {
                images[8] = eight.ToRgbImage();
            }

            using (var nine = new Bitmap("Resources/numbers/lenient/nine.bmp"))
            {
                images[9] = nine.ToRgbImage();
            }

            LineHeight = images[0].RgbArray.Length / images[0].Width;
        }

        /// <summary>
        /// Adds one run's value to number, so the caller must already have shifted number by ten.
        /// Widths 6, 8 and 16 are decided without looking at pixels, 12 and 14 are template
        /// matched, and 22 and up are split. Any other width, such as 10 or 18, returns false.
        /// </summary>
        protected override bool ReadPosition(Charpos curPosition, RgbImage rgbImage, in int lineStart, ref int number)
        {
            switch (curPosition.Width)
            {
                case 6:
                case 8:
                    number += 1;
                    break;

                case 12:
                    number += GetNumber(curPosition, rgbImage, lineStart);
                    break;

                case 16:
                    number += 4;
                    break;

                case 14:
                    number += GetNumber(curPosition, rgbImage, lineStart);
                    break;

                default:
                    if (curPosition.Width < 22)
                    {
                        return false;
                    }

                    if (!this.TrySplit(curPosition, rgbImage, lineStart, ref number))
                    {
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Treats the first 16 columns of a wide run as a 4 or 7, appends that digit, shifts number
        /// by ten and recurses on the rest with xStart moved 16 pixels right. Both templates are
        /// compared over 24 rows, the seven over only its first 14 columns.
        /// </summary>
        private bool TrySplit(Charpos curPosition, RgbImage image, int yStart, ref int number)
        {
            int sevenDiffCounter = 0;
            int fourDiffCounter = 0;

            for (int y = 0; y < 24; y++)
            {
                for (int x = 0; x < 16; x++)
                {
                    var curPixelColor = image.GetPixel(x + curPosition.xStart, y + yStart);
                    if (x < 14)
                    {
                        var seven = images[7].GetPixel(x, y);
                        if (curPixelColor != seven)
                        {
                            sevenDiffCounter++;
                        }
                    }

                    var four = images[4].GetPixel(x, y);
                    if (curPixelColor != four)
                    {
                        fourDiffCounter++;
                    }
                }
            }

            // A run that resembles neither template by more than 8 pixels each is rejected.
            if (fourDiffCounter > 8 && sevenDiffCounter > 8)
            {
                return false;
            }

            // Ties go to 7. Example: four mismatches 3 and seven mismatches 12 give 4, so a number
            // of 0 becomes 40 before the remainder is read.
            bool isFour = fourDiffCounter < sevenDiffCounter;
            number += isFour ? 4 : 7;
            number *= 10;

            var newPosition = new Charpos
            {
                xStart = curPosition.xStart + 16, xEnd = curPosition.xEnd
            };

            return this.ReadPosition(newPosition, image, yStart, ref number);
        }

        /// <summary>
        /// Returns the best-matching digit among 0 and 2 to 9; 1 is never a candidate, since
        /// ReadPosition resolves it by width. Compares LineHeight rows and at most 14 columns.
        /// </summary>
        private int GetNumber(Charpos curPosition, RgbImage image, int yStart)
        {
            var diffCounter = new int[10];
            var numberCounter = new int[10];

            var numbers = new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };

            int xAdvance = Math.Min(14, curPosition.Width);
            for (int y = 0; y < LineHeight; y++)
            {
                for (int x = 0; x < xAdvance; x++)
                {
                    var curPixelColor = image.GetPixel(x + curPosition.xStart, y + yStart);
                    foreach (int i in numbers)
                    {
                        var curTestPixel = images[i].GetPixel(x, y);
                        // A template pixel of 0 counts toward the total only when the character
                        // pixel is also 0, and it is never counted as a mismatch.
                        if (curTestPixel == 0)
                        {
                            if (curPixelColor == 0)
                            {
                                numberCounter[i]++;
                            }

                            continue;
                        }

                        // Every non-zero template pixel counts toward the total and is a mismatch
                        // when the colors differ.
                        numberCounter[i]++;
                        if (curTestPixel == curPixelColor)
                        {
                            continue;
                        }

                        diffCounter[i]++;
                    }
                }
            }

            int number = -1;
            double minQuota = double.MaxValue;
            foreach (int i in numbers)
            {
                // Quota is mismatches over counted pixels; e.g. 6 of 120 gives 0.05. A 0/0
                // candidate yields NaN, which never compares smaller, so -1 comes back only if no
                // candidate wins.
                var quota = diffCounter[i] / (double) numberCounter[i];
                if (quota < minQuota)
                {
                    number = i;
                    minQuota = quota;
                }
            }

            return number;
        }
    }
}
