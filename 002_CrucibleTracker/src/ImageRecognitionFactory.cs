using System.Drawing;
using CrucibleTracker.ImageAnalysis;
using CrucibleTracker.ImageAnalysis.Ocr;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;
using CrucibleTracker.ImageAnalysis.ResultScreenParser;
using Tesseract;

namespace CrucibleTracker
{
    /// <summary>
    /// Hands out the screen detector and result parser for the frame's resolution: 1920x1080,
    /// 2560x1440 or 2560x1080. They are made once, with the OCR engine, and reused.
    /// </summary>
    public class ImageRecognitionFactory : IImageRecognitionFactory
    {
        private readonly IScreenDetector _fhdScreenDetector;
        private readonly IScreenDetector _wqhdScreenDetector;
        private readonly IScreenDetector _uwhdScreenDetector;
        private readonly IResultScreenParser _fhdResultScreenParser;
        private readonly IResultScreenParser _wqhdResultScreenParser;
        private readonly IResultScreenParser _uwhdResultScreenParser;

        /// <summary>
        /// One text OCR and one number OCR are shared by all three parsers, so they must serve
        /// every supported resolution.
        /// </summary>
        public ImageRecognitionFactory()
        {
            // The game's text is light on dark; the readers expect dark on light.
            var textOcr = new TesseractOcr(EngineMode.LstmOnly, PageSegMode.SingleLine,
                new PreprocessorPipeline { new ColorInvertPreprocessor(), new BlackAndWhitePreprocessor() },
                new PreprocessorPipeline { new ColorInvertPreprocessor(), new BlackAndWhitePreprocessor() });
            var numberOcr = new CustomFeatureHeuristicNumberOcr(new PreprocessorPipeline { new ColorInvertPreprocessor(), new BlackAndWhitePreprocessor() });

            _fhdResultScreenParser = new FhdResultScreenParser(textOcr, numberOcr, textOcr);
            _wqhdResultScreenParser = new WqhdResultScreenParser(textOcr, numberOcr, textOcr);
            _uwhdResultScreenParser = new UwhdResultScreenParser(textOcr, numberOcr, textOcr);

            // The columns are those where the parsers probe the blue team's colour.
            _fhdScreenDetector = new ResultScreenDetector(FhdResultScreenParser.HarvesterScreenDescription, FhdResultScreenParser.HeartScreenDescription, 238);
            _wqhdScreenDetector = new ResultScreenDetector(WqhdResultScreenParser.HarvesterScreenDescriptionWqhd, WqhdResultScreenParser.HeartScreenDescriptionWqhd, 317);
            // No Harvester screen description is passed for 2560x1080, only the Heart one.
            _uwhdScreenDetector = new ResultScreenDetector(null, UwhdResultScreenParser.HeartScreenDescriptionUwhd, 610);
        }

        /// <summary>
        /// Only these exact sizes match. Any other frame, e.g. a scaled or windowed one, gives
        /// false with both outs null.
        /// </summary>
        public bool TryGetResolutionDependentObjects(Bitmap frame, out IScreenDetector screenDetector, out IResultScreenParser resultScreenParser)
        {
            // Matched on width and height together: 2560x1440 and 2560x1080 differ only in height.
            switch ((frame.Width, frame.Height))
            {
                case (1920, 1080):
                    screenDetector = _fhdScreenDetector;
                    resultScreenParser = _fhdResultScreenParser;
                    return true;
                case (2560, 1440):
                    screenDetector = _wqhdScreenDetector;
                    resultScreenParser = _wqhdResultScreenParser;
                    return true;
                case (2560, 1080):
                    screenDetector = _uwhdScreenDetector;
                    resultScreenParser = _uwhdResultScreenParser;
                    return true;
                default:
                    screenDetector = null;
                    resultScreenParser = null;
                    return false;
            }
        }
    }
}
