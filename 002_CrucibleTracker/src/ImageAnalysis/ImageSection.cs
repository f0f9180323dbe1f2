namespace CrucibleTracker.ImageAnalysis
{
    /// <summary>
    /// A rectangle of an image; Right and Bottom are exclusive.
    /// </summary>
    public class ImageSection
    {
        public ImageSection()
        {
        }

        public ImageSection(int x, int y, int width, int height)
        {
            Left = x;
            Top = y;
            Right = x + width;
            Bottom = y + height;
        }

        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}
