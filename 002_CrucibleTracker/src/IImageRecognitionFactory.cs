/*
 * From one captured frame, tries to build a matching screen detector and result screen parser,
 * returning whether it succeeded.
 */
using System.Drawing;
using CrucibleTracker.ImageAnalysis;
using CrucibleTracker.ImageAnalysis.ResultScreenParser;

namespace CrucibleTracker
{
    public interface IImageRecognitionFactory
    {
        bool TryGetResolutionDependentObjects(Bitmap frame, out IScreenDetector screenDetector, out IResultScreenParser resultScreenParser);
    }
}
