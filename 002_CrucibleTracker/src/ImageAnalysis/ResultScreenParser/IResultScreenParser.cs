using System.Drawing;
using CrucibleTracker.Model;

namespace CrucibleTracker.ImageAnalysis.ResultScreenParser
{
    /// <summary>
    /// Reads a result screenshot; false when the game mode has no layout.
    /// </summary>
    public interface IResultScreenParser
    {
        bool TryParse(Bitmap resultImage, GameMode gameMode, out Result result);
    }
}
