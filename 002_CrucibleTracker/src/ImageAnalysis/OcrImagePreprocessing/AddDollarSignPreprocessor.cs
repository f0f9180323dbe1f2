/*
 * Stamps a dollar sign bitmap, loaded once, onto the top-right of the input in place, and returns
 * that same bitmap.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class AddDollarSignPreprocessor : IImagePreprocessor
    {
        public Bitmap Processed(Bitmap input)
        {
            for (int x = 0; x < DollarBitmap.Width; x++)
            {
                for (int y = 0; y < DollarBitmap.Height; y++)
                {
                    // Dollar column 0 lands at Width-DollarWidth-1 and its last column at Width-2,
                    // so the rightmost input column stays untouched.
                    input.SetPixel(input.Width - (DollarBitmap.Width + 1 - x), y, DollarBitmap.GetPixel(x, y));
                }
            }

            return input;
        }

        private static readonly Bitmap DollarBitmap = new Bitmap("Resources/numbers/dollar.png");
    }
}
