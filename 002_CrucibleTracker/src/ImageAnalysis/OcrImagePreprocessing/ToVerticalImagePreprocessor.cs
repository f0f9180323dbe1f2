/*
 * Stacks each bright character run one below another on a white canvas, each in a band as tall as
 * the input, then disposes the input.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class ToVerticalImagePreprocessor : CharPosSeparationBasedPreprocessor
    {
        public ToVerticalImagePreprocessor() : base(true)
        {
        }

        protected override Bitmap Processed(Bitmap nameImage, List<Charpos> positions, int yStart)
        {
            // With no runs, the input is returned as is and is not disposed.
            if (positions.Count == 0)
            {
                return nameImage;
            }

            // The canvas is the widest run plus 8 wide and the run count times the input height
            // plus 5 tall; e.g. runs 5, 9 and 7 wide on a 20-row input give 17 by 65. Each run is
            // drawn 4 pixels from the left.
            int maxWidth = positions.Max(x => x.Width) + 8;
            int height = positions.Count * nameImage.Height + 5;
            var biggerBitmap = new Bitmap(maxWidth, height);
            for (int x = 0; x < maxWidth; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    biggerBitmap.SetPixel(x, y, Color.White);
                }
            }

            int index = 0;
            foreach (var position in positions)
            {
                for (int xCoordinate = position.xStart; xCoordinate < position.xEnd; xCoordinate++)
                {
                    for (int y = 0; y < nameImage.Height; y++)
                    {
                        biggerBitmap.SetPixel(4 + xCoordinate - position.xStart, index * nameImage.Height + y, nameImage.GetPixel(xCoordinate, y));
                    }
                }

                index++;
            }

            nameImage.Dispose();
            return biggerBitmap;
        }
    }
}
