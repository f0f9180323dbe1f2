namespace CrucibleTracker.ImageAnalysis.OcrImagePreprocessing
{
    /// <summary>
    /// Low has value 0, so default(QualityMode) is Low, not Default.
    /// </summary>
    public enum QualityMode
    {
        Low,
        Default
    }
}
