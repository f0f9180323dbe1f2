/*
 * Thresholds the input in place to pure black and white and returns the same bitmap.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class BlackAndWhitePreprocessor : IImagePreprocessor
    {
        private readonly int _blackThreshold;

        public BlackAndWhitePreprocessor(int blackThreshold = 120)
        {
            this._blackThreshold = blackThreshold;
        }

        public Bitmap Processed(Bitmap enhancedImage)
        {
            for (int y = 0; y < enhancedImage.Height; y++)
            {
                for (int x = 0; x < enhancedImage.Width; x++)
                {
                    var curColor = enhancedImage.GetPixel(x, y);
                    // A pixel becomes black only when every channel is below the threshold; with
                    // the default 120, (119,119,119) turns black but (119,200,0) turns white.
                    if (curColor.R < this._blackThreshold && curColor.G < this._blackThreshold && curColor.B < this._blackThreshold)
                    {
                        enhancedImage.SetPixel(x, y, Color.Black);
                    }
                    else
                    {
                        enhancedImage.SetPixel(x, y, Color.White);
                    }
                }
            }

            return enhancedImage;
        }
    }
}
