/*
 * Paints black every column from the end of one character run to the start of the next, including
 * those before the first run. Columns after the last run are left unchanged, and the bitmap is
 * edited in place.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class EnhanceSeparationPreprocessor : CharPosSeparationBasedPreprocessor
    {
        /// <summary>
        /// Example: runs [3,6) and [9,12) blacken columns 0-2 and 6-8.
        /// </summary>
        protected override Bitmap Processed(Bitmap nameImage, List<Charpos> positions, int yStart)
        {
            int prevEnd = 0;
            foreach (var position in positions)
            {
                for (int x = prevEnd; x < position.xStart; x++)
                {
                    for (int y = 0; y < nameImage.Height; y++)
                    {
                        nameImage.SetPixel(x, y, Color.Black);
                    }
                }

                prevEnd = position.xEnd;
            }

            return nameImage;
        }
    }
}
