/*
 * Contract for reading a text string out of a bitmap.
 */
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public interface ITextOcr
    {
        string ReadText(Bitmap image);
    }
}
