/*
 * Brightens pixels that are already light, in place, and returns the same bitmap.
 */
using System;
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class LightenPreprocessor : IImagePreprocessor
    {
        public LightenPreprocessor(int threshold = 140, int lightenAmount = 50)
        {
            _threshold = threshold;
            _lightenAmount = lightenAmount;
        }

        public Bitmap Processed(Bitmap input)
        {
            for (int y = 0; y < input.Height; y++)
            {
                for (int x = 0; x < input.Width; x++)
                {
                    var curColor = input.GetPixel(x, y);
                    // All three channels must exceed the threshold; each then rises by
                    // lightenAmount, capped at 255, and FromArgb makes the pixel opaque. With the
                    // defaults, (150,200,230) becomes (200,250,255).
                    if (curColor.R > _threshold && curColor.G > _threshold && curColor.B > _threshold)
                    {
                        input.SetPixel(x, y, Color.FromArgb(Math.Min(255, curColor.R + _lightenAmount), Math.Min(255, curColor.G + _lightenAmount), Math.Min(255, curColor.B + _lightenAmount)));
                    }
                }
            }

            return input;
        }

        private readonly int _threshold;

        private readonly int _lightenAmount;
    }
}
