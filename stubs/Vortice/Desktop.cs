// Stand-in for the desktop that DirectX duplicates: the image file named by DESKTOP_IMAGE, or a
// 1920x1080 gradient when it is not set. Pixels are B8G8R8A8, as the duplication hands them out.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vortice
{
    internal class Surface
    {
        public Surface(int width, int height, int rowPitch)
        {
            Width = width;
            Height = height;
            RowPitch = rowPitch;
            Pixels = new byte[rowPitch * height];
        }

        public int Width { get; }
        public int Height { get; }
        public int RowPitch { get; }
        public byte[] Pixels { get; }

        /// <summary>The current desktop, read anew on every call.</summary>
        public static Surface ReadDesktop()
        {
            var imagePath = Environment.GetEnvironmentVariable("DESKTOP_IMAGE");
            if (string.IsNullOrEmpty(imagePath))
            {
                var gradient = new Surface(1920, 1080, 1920 * 4);
                for (var i = 0; i < gradient.Pixels.Length; i++)
                {
                    gradient.Pixels[i] = (byte)(i % 4 == 3 ? 255 : i / gradient.RowPitch);
                }
                return gradient;
            }

            using var image = new Bitmap(imagePath);
            var surface = new Surface(image.Width, image.Height, image.Width * 4);
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (var y = 0; y < image.Height; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, surface.Pixels, y * surface.RowPitch, surface.RowPitch);
            }
            image.UnlockBits(data);
            return surface;
        }

        public void CopyFrom(Surface source)
        {
            var rowSize = Math.Min(Width, source.Width) * 4;
            for (var y = 0; y < Math.Min(Height, source.Height); y++)
            {
                Buffer.BlockCopy(source.Pixels, y * source.RowPitch, Pixels, y * RowPitch, rowSize);
            }
        }
    }
}
