/*
 * Looks for seven adjacent columns that each match a fixed light, dark, light, dark row profile.
 * Where it finds one, it redraws the area: from four columns left of the match to its end, rows 26
 * to 32 are whitened, and a few single pixels near the left edge are set black or white. After a
 * hit the scan skips ahead, so matches do not overlap. Needs at least 35 rows.
 */
using System;
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class EnhanceNinesPreprocessor : IImagePreprocessor
    {
        public Bitmap Processed(Bitmap input)
        {
            for (int x = 0; x < input.Width; x++)
            {
                // Set when one of the seven columns fails the test.
                var isNotNine = false;
                for (int xx = 0; xx < 7; xx++)
                {
                    // Columns past the right edge count as a failed match, so none of the last six
                    // columns can start one.
                    if (x + xx >= input.Width)
                    {
                        isNotNine = true;
                        break;
                    }

                    if (!IsNineInternalColumn(input, x + xx))
                    {
                        isNotNine = true;
                        break;
                    }
                }

                // A match starting in columns 0 to 3 is ignored because the edits reach four
                // columns left of x.
                if (!isNotNine && x - 4 >= 0)
                {
                    for (int xx = Math.Max(0, x - 4); xx < Math.Min(x + 7, input.Width); xx++)
                    {
                        for (int yy = 26; yy < 33; yy++)
                        {
                            input.SetPixel(xx, yy, Color.White);
                        }
                    }

                    input.SetPixel(x - 4, 25, Color.White);
                    input.SetPixel(x - 4, 24, Color.White);
                    input.SetPixel(x - 3, 25, Color.White);

                    // These black pixels are set after the whitening loop, so at (x-3,32) they
                    // override it.
                    input.SetPixel(x - 3, 32, Color.Black);
                    input.SetPixel(x - 3, 33, Color.Black);
                    input.SetPixel(x - 2, 33, Color.Black);
                    // With the loop's own increment the next candidate start is x+5; e.g. a match
                    // at 10 resumes at 15.
                    x += 4;
                }
            }

            return input;
        }

        /// <summary>
        /// Checks one column: rows 17-23 not darker than 120, rows 24-27 not lighter than 160, rows
        /// 28-32 not darker than 120, and row 34 not lighter than 160; row 33 is not examined.
        /// </summary>
        private static bool IsNineInternalColumn(Bitmap input, int x)
        {
            for (int y = 17; y < 24; y++)
            {
                var curColor = input.GetPixel(x, y);
                if (curColor.IsDarkerThan(120))
                {
                    return false;
                }
            }

            for (int y = 24; y < 28; y++)
            {
                var curColor = input.GetPixel(x, y);
                if (curColor.IsLighterThan(160))
                {
                    return false;
                }
            }

            for (int y = 28; y < 33; y++)
            {
                var curColor = input.GetPixel(x, y);
                if (curColor.IsDarkerThan(120))
                {
                    return false;
                }
            }

            for (int y = 34; y < 35; y++)
            {
                var curColor = input.GetPixel(x, y);
                if (curColor.IsLighterThan(160))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
