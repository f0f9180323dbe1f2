/*
 * Chains preprocessors so each step's output feeds the next, in insertion order; an empty pipeline
 * returns the input untouched.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    public class PreprocessorPipeline : IImagePreprocessor, IEnumerable<IImagePreprocessor>
    {
        private readonly List<IImagePreprocessor> _preprocessors;

        public PreprocessorPipeline()
        {
            _preprocessors = new List<IImagePreprocessor>();
        }

        /// <summary>
        /// Copies the sequence, so later changes to the source do not affect the pipeline.
        /// </summary>
        public PreprocessorPipeline(IEnumerable<IImagePreprocessor> preprocessors)
        {
            _preprocessors = preprocessors.ToList();
        }

        /// <summary>
        /// Steps such as ResizePreprocessor dispose the bitmap they receive, so callers should use
        /// only the returned bitmap.
        /// </summary>
        public Bitmap Processed(Bitmap image)
        {
            foreach (var preprocessor in this._preprocessors)
            {
                image = preprocessor.Processed(image);
            }

            return image;
        }

        public IEnumerator<IImagePreprocessor> GetEnumerator()
        {
            return _preprocessors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _preprocessors.GetEnumerator();
        }

        /// <summary>
        /// Add together with IEnumerable lets a pipeline be built with collection initializer
        /// syntax.
        /// </summary>
        public void Add(IImagePreprocessor preprocessor)
        {
            this._preprocessors.Add(preprocessor);
        }
    }
}
