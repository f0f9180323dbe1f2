/*
 * Renders text onto bitmaps for tests: Draw creates an image of the given size, clears it to the
 * background and hands it to DrawAt, which paints the string with anti-aliasing.
 */
using System.Drawing;
using System.Drawing.Text;

namespace CrucibleTracker.Tests
{
    public static class Text
    {
        public static Bitmap Draw(string text, int width, int height, Color textColor, Color background)
        {
            var image = new Bitmap(width, height);
            using var graphics = Graphics.FromImage(image);
            graphics.Clear(background);
            // Insets the text 2 pixels from the top left and gives it the height minus 4, so a
            // 40-pixel image gets a 36-pixel line and a 25.2-pixel font.
            DrawAt(image, text, 2, 2, height - 4, textColor);
            return image;
        }

        /// <summary>Text in a plain font whose line is about the given height.</summary>
        public static void DrawAt(Bitmap image, string text, int x, int y, int height, Color color)
        {
            using var graphics = Graphics.FromImage(image);
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            using var font = new Font("DejaVu Sans", height * 0.7f, GraphicsUnit.Pixel);
            using var brush = new SolidBrush(color);
            graphics.DrawString(text, font, brush, x, y);
        }
    }
}
