/*
 * Pass-through step that writes the current image as a file under debug_images, named with the
 * prefix and UTC ticks, then returns the same bitmap unchanged.
 */
using System;
using System.Drawing;
using System.IO;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class SaveImageDebugPreprocessor : IImagePreprocessor
    {
        private readonly string _filenamePrefix;

        public SaveImageDebugPreprocessor(string filenamePrefix = "debug")
        {
            _filenamePrefix = filenamePrefix;
        }

        public Bitmap Processed(Bitmap input)
        {
            Directory.CreateDirectory("debug_images");
            input.Save($"debug_images/{_filenamePrefix}_{DateTime.UtcNow.Ticks}.bmp");
            return input;
        }
    }
}
