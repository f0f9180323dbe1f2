/*
 * Contract that classifies a bitmap as one of the ScreenType values.
 */
using System.Drawing;
using JetBrains.Annotations;

namespace CrucibleTracker.ImageAnalysis
{
    public interface IScreenDetector
    {
        ScreenType DetectScreenType(Bitmap image);
    }
}
