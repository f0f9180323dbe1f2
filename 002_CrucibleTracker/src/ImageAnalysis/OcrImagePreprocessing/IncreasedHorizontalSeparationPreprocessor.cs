/*
 * Copies each bright character run into a new, wider bitmap, with a fixed gap before, between and
 * after the runs, then disposes the input.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class IncreasedHorizontalSeparationPreprocessor : CharPosSeparationBasedPreprocessor
    {
        private readonly int _separationPixelCount;

        public IncreasedHorizontalSeparationPreprocessor(int separationPixelCount = 3) : base(true)
        {
            _separationPixelCount = separationPixelCount;
        }

        protected override Bitmap Processed(Bitmap nameImage, List<Charpos> positions, int yStart)
        {
            // Width is the sum of run widths plus one gap per run plus one more; e.g. widths 5 and
            // 7 with gap 3 give 12+6+3=21, with the runs at x 3-7 and 11-17. Gap pixels keep the
            // new bitmap's initial value.
            var biggerBitmap = new Bitmap(positions.Select(x => x.xEnd - x.xStart).Sum() + positions.Count * _separationPixelCount + _separationPixelCount, nameImage.Height);
            int index = _separationPixelCount;
            foreach (var position in positions)
            {
                for (int x = position.xStart; x < position.xEnd; x++)
                {
                    for (int y = 0; y < nameImage.Height; y++)
                    {
                        biggerBitmap.SetPixel(index + x - position.xStart, y, nameImage.GetPixel(x, y));
                    }
                }

                index += position.xEnd - position.xStart + _separationPixelCount;
            }

            nameImage.Dispose();
            return biggerBitmap;
        }
    }
}
