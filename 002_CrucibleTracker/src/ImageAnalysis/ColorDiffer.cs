using System;
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis
{
    /// <summary>
    /// The difference of two colours is the largest difference of one channel, 0 to 255; packed
    /// ints are RGB with the alpha ignored.
    /// </summary>
    public class ColorDiffer : IColorDiffer
    {
        /// <summary>
        /// Colours that differ by at most this much in every channel count as similar.
        /// </summary>
        public const int MaxSimilarDiff = 30;

        public int GetDiff(Color c1, int c2)
        {
            return GetDiff(c1.ToArgb(), c2);
        }

        public int GetDiff(int c1, int c2)
        {
            var red = Math.Abs(((c1 >> 16) & 0xFF) - ((c2 >> 16) & 0xFF));
            var green = Math.Abs(((c1 >> 8) & 0xFF) - ((c2 >> 8) & 0xFF));
            var blue = Math.Abs((c1 & 0xFF) - (c2 & 0xFF));
            return Math.Max(red, Math.Max(green, blue));
        }

        public bool AreSimilar(Color c1, int c2)
        {
            return GetDiff(c1, c2) <= MaxSimilarDiff;
        }

        public bool AreSimilar(Color c1, Color c2)
        {
            return AreSimilar(c1, c2.ToArgb());
        }
    }
}
