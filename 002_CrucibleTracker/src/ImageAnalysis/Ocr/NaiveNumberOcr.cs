/*
 * Reads an integer from an image by preprocessing it, finding dark character runs and matching
 * each run against ten digit bitmaps loaded once from the resource folder. ReadInteger walks the
 * runs left to right and shifts the running number by ten before each one. ReadPosition fills in
 * the digit in one of three ways: by width alone for 1 and 4, by GetNumber's pixel mismatch count
 * for widths 12 and 14, or through TrySplit for runs 22 pixels or wider. Any run that cannot be
 * read aborts the whole read with -1 and saves the preprocessed image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;
using JetBrains.Annotations;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public class NaiveNumberOcr : INumberOcr
    {
        private readonly IImagePreprocessor _preprocessorNumber;

        /// <summary>
        /// Digit templates indexed by digit value, filled by the static constructor and shared by
        /// every instance.
        /// </summary>
        private static RgbImage[] images;

        /// <summary>
        /// Packed 0x00FFFFFF value compared with RgbImage.GetPixel results in the five-versus-six
        /// check.
        /// </summary>
        private static int white;

        public IList<int> SaveDebugImagesNumbers { get; set; }

        static NaiveNumberOcr()
        {
            images = new RgbImage[10];
            white = 0x00FFFFFF;

            using (var zero = new Bitmap("Resources/zero.bmp"))
            {
                images[0] = zero.ToRgbImage();
            }

            using (var one = new Bitmap("Resources/one.bmp"))
            {
                images[1] = one.ToRgbImage();
            }

            using (var two = new Bitmap("Resources/two.bmp"))
            {
                images[2] = two.ToRgbImage();
            }

            using (var three = new Bitmap("Resources/three.bmp"))
            {
                images[3] = three.ToRgbImage();
            }

            using (var four = new Bitmap("Resources/four.bmp"))
            {
                images[4] = four.ToRgbImage();
            }

            using (var five = new Bitmap("Resources/five.bmp"))
            {
                images[5] = five.ToRgbImage();
            }

            using (var six = new Bitmap("Resources/six.bmp"))
            {
                images[6] = six.ToRgbImage();
            }

            using (var seven = new Bitmap("Resources/seven_big.bmp"))
            {
                images[7] = seven.ToRgbImage();
            }

            using (var eight = new Bitmap("Resources/eight.bmp"))
            {
                images[8] = eight.ToRgbImage();
            }

            using (var nine = new Bitmap("Resources/nine.bmp"))
            {
                images[9] = nine.ToRgbImage();
            }
        }

        private readonly CharPosSeparationDetector _charPosSeparationDetector = new CharPosSeparationDetector();

        public NaiveNumberOcr(IImagePreprocessor preprocessorNumber)
        {
            this._preprocessorNumber = preprocessorNumber;
        }

        /// <summary>
        /// Returns -1 if any run fails and 0 when no run is found. The using block disposes
        /// whatever the preprocessor returns; several preprocessors here edit and return their
        /// input, in which case inputImage is disposed too.
        /// </summary>
        public int ReadInteger([NotNull] Bitmap inputImage)
        {
            using (var enhancedImage = this._preprocessorNumber.Processed(inputImage))
            {
                int number = 0;
                // Runs are columns holding a pixel below 100 in all channels; y is the topmost
                // such row and serves as the top row for every template comparison. Example: runs
                // of width 8 then 12 give 1, then 10 plus GetNumber's digit.
                var positions = _charPosSeparationDetector.GetCharPositions(enhancedImage, false, out int y);
                var rgbImage = enhancedImage.ToRgbImage();
                foreach (var curPosition in positions)
                {
                    number *= 10;
                    if (!this.ReadPosition(curPosition, rgbImage, y, ref number))
                    {
                        // The file name carries UTC ticks so repeated failures get differing names
                        // in the current directory.
                        enhancedImage.Save($"fail_{DateTime.UtcNow.Ticks}.bmp");
                        return -1;
                    }
                }

                return number;
            }
        }

        /// <summary>
        /// Adds one run's digit value to number, which the caller has already multiplied by ten.
        /// Widths 6 and 8 mean 1, 16 means 4, 12 and 14 go to GetNumber, 22 and wider are split,
        /// and any other width returns false.
        /// </summary>
        private bool ReadPosition(Charpos curPosition, RgbImage rgbImage, int lineStart, ref int number)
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
        /// Reads the first 16 columns of a wide run as 4 or 7, comparing 24 rows against the four
        /// template over 16 columns and the seven template over 14. If both mismatch counts exceed
        /// 8 it fails; otherwise the smaller count wins, with ties choosing 7.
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

            if (fourDiffCounter > 8 && sevenDiffCounter > 8)
            {
                return false;
            }

            bool isFour = fourDiffCounter < sevenDiffCounter;
            number += isFour ? 4 : 7;
            // Shifting here makes room for the digit the recursive call adds for the rest of the
            // run; e.g. starting from 0, a 7 followed by a remainder matching 3 leaves 73.
            number *= 10;

            var newPosition = new Charpos
            {
                xStart = curPosition.xStart + 16,
                xEnd = curPosition.xEnd
            };

            return this.ReadPosition(newPosition, image, yStart, ref number);
        }

        /// <summary>
        /// Returns the candidate among 0 and 2 to 9 with the fewest differing pixels over 24 rows
        /// and up to 14 columns; ties keep the earlier candidate in that order. Counts stay below
        /// int.MaxValue, so a digit is always chosen.
        /// </summary>
        private int GetNumber(Charpos curPosition, RgbImage image, int yStart)
        {
            var diffCounter = new int[10];

            var numbers = new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 };

            int xAdvance = Math.Min(14, curPosition.Width);
            for (int y = 0; y < 24; y++)
            {
                for (int x = 0; x < xAdvance; x++)
                {
                    int curPixelColor = image.GetPixel(x + curPosition.xStart, y + yStart);
                    foreach (int i in numbers)
                    {
                        int curTestPixel = images[i].GetPixel(x, y);
                        if (curPixelColor != curTestPixel)
                        {
                            diffCounter[i]++;
                        }
                    }
                }
            }

            int number = -1;
            int minDiff = int.MaxValue;
            foreach (int i in numbers)
            {
                if (diffCounter[i] < minDiff)
                {
                    number = i;
                    minDiff = diffCounter[i];
                }
            }

            if (number == 5 || number == 6)
            {
                //find if top left corner is black or not
                //if incomplete 6 --> top-left pixel will be black
                //if 5 (which resembles 6) --> top-left pixel will be white
                for (int y = yStart + 4; y < yStart + 19; y++)
                {
                    // Only the run's first column is scanned, from 4 to 18 rows below yStart; a
                    // single white pixel there is enough to answer 5.
                    int curColor = image.GetPixel(curPosition.xStart, y);
                    if (curColor == white)
                    {
                        return 5;
                    }
                }

                return 6;
            }

            return number;
        }
    }
}
