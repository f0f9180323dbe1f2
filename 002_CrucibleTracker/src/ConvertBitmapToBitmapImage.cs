/*
 * Converts a GDI+ Bitmap to a WPF BitmapImage by encoding it as BMP into a memory stream,
 * rewinding it, and letting BitmapImage decode from that stream.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace CrucibleTracker
{
    public class ConvertBitmapToBitmapImage
    {
        public BitmapImage Convert(Bitmap src)
        {
            var ms = new MemoryStream();
            src.Save(ms, ImageFormat.Bmp);
            var image = new BitmapImage();
            image.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            image.StreamSource = ms;
            image.EndInit();

            return image;
        }
    }
}
