using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CrucibleTracker.ImageAnalysis
{
    /// <summary>
    /// The pixels of a bitmap as packed RGB ints, row by row, with the alpha channel dropped: black
    /// is 0 and white 0x00FFFFFF.
    /// </summary>
    public class RgbImage
    {
        public RgbImage(int[] rgbArray, int width)
        {
            RgbArray = rgbArray;
            Width = width;
        }

        public int[] RgbArray { get; }

        public int Width { get; }

        public int GetPixel(int x, int y)
        {
            return RgbArray[y * Width + x];
        }

        /// <summary>
        /// Copies the section into a new bitmap, which the caller disposes.
        /// </summary>
        public Bitmap SubImage(ImageSection section)
        {
            var width = section.Right - section.Left;
            var height = section.Bottom - section.Top;
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            var row = new int[width];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    // Opaque again, as the pixels were before the alpha was dropped.
                    row[x] = GetPixel(section.Left + x, section.Top + y) | unchecked((int)0xFF000000);
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }
    }
}
