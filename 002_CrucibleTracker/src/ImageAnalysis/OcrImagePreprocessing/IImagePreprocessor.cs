/*
 * Single-step image transform; implementations may return the input itself or a new bitmap.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public interface IImagePreprocessor
    {
        Bitmap Processed(Bitmap input);
    }
}
