/*
 * Scales a bitmap either by a factor or to a fixed size, using the low quality resize only for
 * QualityMode.Low. It disposes the input and returns a new bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class ResizePreprocessor : IImagePreprocessor
    {
        /// <summary>
        /// Null when the fixed-size constructor was used, which makes Processed use the target
        /// fields instead.
        /// </summary>
        private readonly double? _factor;

        private readonly QualityMode _quality;

        private readonly int _targetHeight;

        private readonly int _targetWidth;

        public ResizePreprocessor(double factor, QualityMode quality = QualityMode.Default)
        {
            _factor = factor;
            _quality = quality;
        }

        public ResizePreprocessor(int targetWidth, int targetHeight, QualityMode quality = QualityMode.Default)
        {
            _targetWidth = targetWidth;
            _targetHeight = targetHeight;
            _quality = quality;
        }

        public Bitmap Processed(Bitmap input)
        {
            Bitmap processedBitmap;
            // Math.Round rounds halves to even; e.g. width 101 at factor 0.5 gives 50, and 103
            // gives 52.
            int targetWidth = _factor.HasValue ? (int) Math.Round(input.Width * _factor.Value) : _targetWidth;
            int targetHeight = _factor.HasValue ? (int) Math.Round(input.Height * _factor.Value) : _targetHeight;

            if (_quality == QualityMode.Low)
            {
                processedBitmap = input.Resized(targetWidth, targetHeight);
            }
            else
            {
                processedBitmap = input.ResizedHighQuality(targetWidth, targetHeight);
            }

            input.Dispose();
            return processedBitmap;
        }
    }
}
