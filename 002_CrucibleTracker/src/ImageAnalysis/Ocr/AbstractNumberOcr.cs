/*
 * Reads a non-negative integer from a bitmap of digits. The injected preprocessor produces a
 * processed image, and the shared detector splits it into character positions and a line start
 * row. Each position is then passed left to right to the subclass's ReadPosition, which adds its
 * digit value into a running total. Before each call the total is multiplied by ten, so digits
 * build up in decimal order. A false from ReadPosition yields -1, and an exception is passed on
 * after the processed image is saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public abstract class AbstractNumberOcr : INumberOcr
    {
        /// <summary>
        /// Static, so one detector instance serves every instance of every subclass.
        /// </summary>
        private static readonly CharPosSeparationDetector CharPosSeparationDetector = new CharPosSeparationDetector();

        /// <summary>
        /// When non-null, the processed image is saved whenever the result is -1 or is one of these
        /// values; null turns that saving off.
        /// </summary>
        public IList<int> SaveDebugImagesNumbers { get; set; }

        /// <summary>
        /// Pixel value that subclasses compare GetPixel results against; the heuristic reader
        /// treats it as ink.
        /// </summary>
        protected const int Black = 0;
        private readonly IImagePreprocessor _preprocessor;

        public AbstractNumberOcr(IImagePreprocessor preprocessor)
        {
            _preprocessor = preprocessor;
        }

        private static ImageSection ToImageSection(Charpos pos, int lineStart, int lineHeight)
        {
            return new ImageSection()
            {
                Left = pos.xStart,
                Right = pos.xEnd,
                Top = lineStart,
                Bottom = lineStart + lineHeight
            };
        }

        /// <summary>
        /// shortest subimage containing the number and nothing else (without liney artifacts)
        /// </summary>
        public int ReadInteger(Bitmap inputImage)
        {
            using (var preprocessedSubImage = _preprocessor.Processed(inputImage))
            {
                // lineStart comes from the detector and is passed by readonly reference to every
                // ReadPosition call, so all probes of one number share the same top row.
                var charpositions = CharPosSeparationDetector.GetCharPositions(preprocessedSubImage, false, out var lineStart);
                var number = 0;

                var rgbImage = preprocessedSubImage.ToRgbImage();

                    try
                    {
                        foreach (var p in charpositions)
                        {
                            // Shifts the digits read so far one place left: after reading 3 the
                            // total is 30 before the next position adds its digit. A subclass that
                            // writes several digits for one position has to undo this shift
                            // itself.
                            number *= 10;
                            if (!ReadPosition(p, rgbImage, in lineStart, ref number))
                            {
                                if (SaveDebugImagesNumbers != null)
                                {
                                    preprocessedSubImage.Save($"debug_number_-1_{DateTime.UtcNow.Ticks}.bmp");
                                }
                                return -1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        preprocessedSubImage.Save($"debug_number_-1_{DateTime.UtcNow.Ticks}.bmp");
                        throw;
                    }

                    if (SaveDebugImagesNumbers?.Contains(number) == true)
                    {
                        preprocessedSubImage.Save($"debug_number_{number}_{DateTime.UtcNow.Ticks}.bmp");
                    }
                return number;
            }
        }

        protected abstract bool ReadPosition(Charpos curPosition, RgbImage rgbImage, in int lineStart, ref int number);
    }
}
