/*
 * Calls InvertColors on the input and returns that same bitmap instance rather than a new one.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class ColorInvertPreprocessor : IImagePreprocessor
    {
        public Bitmap Processed(Bitmap input)
        {
            input.InvertColors();
            return input;
        }
    }
}
