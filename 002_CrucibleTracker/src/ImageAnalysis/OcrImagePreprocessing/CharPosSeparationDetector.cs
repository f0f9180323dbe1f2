/*
 * Splits an image into horizontal character runs by scanning column by column for glyph pixels,
 * and reports the topmost glyph row found.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class CharPosSeparationDetector
    {
        /// <summary>
        /// Each Charpos has an inclusive xStart and an exclusive xEnd at the first column without a
        /// glyph pixel; e.g. lit columns 3 to 5 give xStart 3, xEnd 6. With no glyph pixel, the
        /// list is empty and yStart stays int.MaxValue.
        /// </summary>
        public List<Charpos> GetCharPositions(Bitmap nameImage, bool separateDarkImage, out int yStart)
        {
            bool isNew = true;
            var result = new List<Charpos>();
            var curCharPos = new Charpos();

            yStart = int.MaxValue;

            for (int x = 0; x < nameImage.Width; x++)
            {
                bool found = false;
                for (int y = 0; y < nameImage.Height; y++)
                {
                    var curPixel = nameImage.GetPixel(x, y);
                    // Bright mode needs all channels above 130, dark mode all below 100; the first
                    // hit in a column ends that column's scan, and it is also that column's
                    // topmost hit.
                    if (separateDarkImage && curPixel.R > 130 && curPixel.G > 130 && curPixel.B > 130 ||
                        !separateDarkImage && curPixel.R < 100 && curPixel.G < 100 && curPixel.B < 100)
                    {
                        if (y < yStart)
                        {
                            yStart = y;
                        }

                        if (isNew)
                        {
                            curCharPos = new Charpos { xStart = x };
                            isNew = false;
                        }

                        found = true;
                        break;
                    }
                }

                if (!found && !isNew)
                {
                    curCharPos.xEnd = x;
                    result.Add(curCharPos);
                    isNew = true;
                }
            }

            // A glyph that touches the right edge ends at the image width.
            if (!isNew)
            {
                curCharPos.xEnd = nameImage.Width;
                result.Add(curCharPos);
            }

            return result;
        }
    }
}
