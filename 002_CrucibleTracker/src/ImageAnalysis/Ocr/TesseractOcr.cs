/*
 * Wraps one Tesseract engine to read text and integers from bitmaps. Each kind of read runs its
 * own preprocessor before the image is converted to a Pix and recognised. Both readers strip
 * newlines and trim the recognised text, and ReadInteger also turns unparseable output into -1.
 * The instance owns the engine and must be disposed to release it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;
using Tesseract;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public class TesseractOcr : ITextOcr, INumberOcr, IDisposable
    {
        private readonly IImagePreprocessor _preprocessorText;
        private readonly IImagePreprocessor _preprocessorNumber;
        private readonly TesseractEngine _engine;

        public TesseractOcr(EngineMode engineMode, PageSegMode pageSegMode, IImagePreprocessor preprocessorText, IImagePreprocessor preprocessorNumber)
        {
            this._preprocessorText = preprocessorText;
            this._preprocessorNumber = preprocessorNumber;
            // TesseractOnly mode loads the eng language data from the tessdata folder; other modes
            // load it from Resources.
            this._engine = new TesseractEngine(engineMode == EngineMode.TesseractOnly ? "tessdata" : "Resources", "eng", engineMode)
            {
                DefaultPageSegMode = pageSegMode
            };
        }

        public IList<int> SaveDebugImagesNumbers { get; set; }

        public string ReadText(Bitmap image)
        {
            using (var enhancedImage = this._preprocessorText.Processed(image))
            using (var pix = enhancedImage.ToPix())
            using (var page = _engine.Process(pix))
            {
                string text = page.GetText();

                return text.Replace("\n", "").Trim();
            }
        }

        public int ReadInteger(Bitmap image)
        {
            using (var enhancedImage = this._preprocessorNumber.Processed(image))
            using (var pix = enhancedImage.ToPix())
            using (var page = _engine.Process(pix))
            {
                string text = page.GetText();

                // Unparseable text gives -1, and text that parses to -1 is handled the same way
                // below.
                int number = int.TryParse(text.Replace("\n", "").Trim(), out int parsedResult) ? parsedResult : -1;
                if (number == -1)
                {
                    enhancedImage.Save($"failure_number_ocr_{DateTime.UtcNow.Ticks}.bmp");
                }

                // A null list skips this check; when the read number is listed, the original
                // unprocessed image is saved, not the preprocessed one.
                if (this.SaveDebugImagesNumbers?.Contains(number) == true)
                {
                    image.Save($"debug_number_{number}_{DateTime.UtcNow.Ticks}.bmp");
                }

                return number;
            }
        }

        public void Dispose()
        {
            _engine?.Dispose();
        }
    }
}
