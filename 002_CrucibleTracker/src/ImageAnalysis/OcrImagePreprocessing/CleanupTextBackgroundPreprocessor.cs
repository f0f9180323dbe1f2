/*
 * Whitens near-white background pixels in place and returns the same bitmap.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class CleanupTextBackgroundPreprocessor : IImagePreprocessor
    {
        private readonly int _threshold;

        public CleanupTextBackgroundPreprocessor(int threshold = 235)
        {
            this._threshold = threshold;
        }

        public Bitmap Processed(Bitmap input)
        {
            for (int x = 0; x < input.Width; x++)
            {
                for (int y = 0; y < input.Height; y++)
                {
                    var curColor = input.GetPixel(x, y);
                    // One channel above the threshold is enough, unlike BlackAndWhitePreprocessor;
                    // with the default 235, (240,10,10) becomes white.
                    if (curColor.R > this._threshold || curColor.G > this._threshold || curColor.B > this._threshold)
                    {
                        input.SetPixel(x, y, Color.White);
                    }
                }
            }

            return input;
        }
    }
}
