/*
 * Base for preprocessors that first locate character runs. The public Processed calls
 * CharPosSeparationDetector, then hands the bitmap, the runs and the top glyph row to the
 * subclass's Processed overload.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public abstract class CharPosSeparationBasedPreprocessor : IImagePreprocessor
    {
        private readonly CharPosSeparationDetector _charPosSeparationDetector = new CharPosSeparationDetector();

        private readonly bool _separateDarkImage;

        protected abstract Bitmap Processed(Bitmap nameImage, List<Charpos> positions, int yStart);

        /// <summary>
        /// The default of true treats bright pixels as glyphs; false treats dark pixels as glyphs.
        /// </summary>
        public CharPosSeparationBasedPreprocessor(bool separateDarkImage = true)
        {
            _separateDarkImage = separateDarkImage;
        }

        public Bitmap Processed(Bitmap nameImage)
        {
            var positions = this._charPosSeparationDetector.GetCharPositions(nameImage, this._separateDarkImage, out int yStart);
            return Processed(nameImage, positions, yStart);
        }
    }
}
