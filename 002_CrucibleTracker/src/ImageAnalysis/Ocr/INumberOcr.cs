/*
 * Contract for reading an integer from an image, plus a settable list of ints named
 * SaveDebugImagesNumbers.
 */
using System.Collections.Generic;
using System.Drawing;
using JetBrains.Annotations;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public interface INumberOcr
    {
        int ReadInteger([NotNull] Bitmap image);
        IList<int> SaveDebugImagesNumbers { get; set; }
    }
}
