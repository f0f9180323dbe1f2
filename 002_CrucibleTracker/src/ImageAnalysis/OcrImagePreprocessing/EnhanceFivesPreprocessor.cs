/*
 * Scans each column for three bands: dark at rows 12 to 25, light at rows 26 and 27, and dark at
 * rows 28 to 34. Where all three hold, it whitens rows 25 to 28, widening the light band from two
 * rows to four. It edits the input in place and needs at least 35 rows, since Bitmap.GetPixel
 * throws outside the image.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class EnhanceFivesPreprocessor : IImagePreprocessor
    {
        public Bitmap Processed(Bitmap input)
        {
            for (int x = 0; x < input.Width; x++)
            {
                bool isFive = true;
                // check if the upper area is black
                for (int y = 12; y < 26; y++)
                {
                    var curPixel = input.GetPixel(x, y);
                    // The same cutoff of 185 decides dark and light for all three bands.
                    if (curPixel.IsLighterThan(185))
                    {
                        isFive = false;
                        break;
                    }
                }

                if (isFive)
                {
                    // check the white lines in the middle
                    for (int y = 26; y < 28; y++)
                    {
                        var curPixel = input.GetPixel(x, y);
                        if (curPixel.IsDarkerThan(185))
                        {
                            isFive = false;
                            break;
                        }
                    }

                    if (isFive)
                    {
                        for (int y = 28; y < 35; y++)
                        {
                            var curPixel = input.GetPixel(x, y);
                            if (curPixel.IsLighterThan(185))
                            {
                                isFive = false;
                                break;
                            }
                        }

                        if (isFive)
                        {
                            // Rows 25 and 28 passed as dark above, so painting them white widens
                            // the gap on both sides.
                            input.SetPixel(x, 25, Color.White);
                            input.SetPixel(x, 26, Color.White);
                            input.SetPixel(x, 27, Color.White);
                            input.SetPixel(x, 28, Color.White);
                        }
                    }
                }
            }

            return input;
        }
    }
}
