namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    /// <summary>
    /// The columns of one glyph; xEnd is exclusive.
    /// </summary>
    public class Charpos
    {
        public int xStart;
        public int xEnd;

        public int Width => xEnd - xStart;
    }
}
