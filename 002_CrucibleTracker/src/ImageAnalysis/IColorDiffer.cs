/*
 * Contract for measuring color difference, with overloads for a Color or packed int colors, plus a
 * similarity check.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

namespace CrucibleTracker.ImageAnalysis
{
    public interface IColorDiffer
    {
        int GetDiff(Color c1, int c2);
        int GetDiff(int c1, int c2);
        bool AreSimilar(Color c1, int c2);
    }
}
