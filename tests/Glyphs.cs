/*
 * Builds number images for the OCR tests: DrawNumber joins digit template bitmaps from Resources
 * into a new white image, cutting each template at its last inked column, and DrawSegmentNumber
 * paints rectangle-segment digits onto an image the caller supplies.
 */
using System.Drawing;

namespace CrucibleTracker.Tests
{
    /// <summary>
    /// Draws numbers from the digit templates in Resources: black digits on white, the given gap
    /// between them, and a margin around.
    /// </summary>
    public static class Glyphs
    {
        /// <summary>
        /// Indexed by digit value; the file for 7 is named seven_big, not seven.
        /// </summary>
        private static readonly string[] Names = { "zero", "one", "two", "three", "four", "five", "six", "seven_big", "eight", "nine" };

        public static Bitmap DrawNumber(string digits, int gap = 3, int margin = 4)
        {
            var templates = new Bitmap[digits.Length];
            // Starting at 2 * margin - gap cancels the gap added after the last digit: for "12"
            // with ink widths 6 and 14, gap 3 and margin 4 the width is 8 - 3 + 9 + 17 = 31.
            var width = margin * 2 - gap;
            for (var i = 0; i < digits.Length; i++)
            {
                // digits[i] - '0' maps '0' to '9' onto 0 to 9; any other character gives an index
                // outside Names and throws. Paths are relative to the working folder.
                templates[i] = new Bitmap($"Resources/{Names[digits[i] - '0']}.bmp");
                width += InkWidth(templates[i]) + gap;
            }

            // The height leaves room for 24 template rows; only the top 24 rows of each template
            // are copied.
            var image = new Bitmap(width, 24 + margin * 2);
            using (var graphics = Graphics.FromImage(image))
            {
                // A new Bitmap starts fully transparent, so it is cleared to white before the
                // digits are copied in.
                graphics.Clear(Color.White);
            }
            var left = margin;
            foreach (var template in templates)
            {
                // Columns after the last inked one are skipped, so gaps between digits are exactly
                // gap pixels.
                for (var x = 0; x < InkWidth(template); x++)
                {
                    for (var y = 0; y < 24; y++)
                    {
                        image.SetPixel(left + x, margin + y, template.GetPixel(x, y));
                    }
                }
                left += InkWidth(template) + gap;
                // Each template is disposed once copied, releasing its file.
                template.Dispose();
            }
            return image;
        }

        /// <summary>
        /// Segment digits, 14x24 (the 1 is 6 wide), drawn at (left, top) in the colour given, with a
        /// gap of 3 between them: the shapes whose probes CustomFeatureHeuristicNumberOcr reads.
        /// </summary>
        public static void DrawSegmentNumber(Bitmap image, string digits, int left, int top, Color color)
        {
            // Draws onto the caller's image without clearing it; shapes falling outside it are
            // clipped.
            using var graphics = Graphics.FromImage(image);
            using var brush = new SolidBrush(color);
            foreach (var digit in digits)
            {
                foreach (var (x, y, w, h) in Segments(digit - '0'))
                {
                    graphics.FillRectangle(brush, left + x, top + y, w, h);
                }
                // For "10" at left 0 the 1 covers x 0 to 5 and the 0 starts at 9.
                left += (digit == '1' ? 6 : 14) + 3;
            }
        }

        /// <summary>
        /// Each tuple is (x, y, width, height) in a 14x24 cell: bars 4 tall at y 0, 10 and 20, and
        /// sides 4 wide and 14 tall, so the upper sides (y 0 to 13) and lower sides (y 10 to 23)
        /// both cross the middle bar.
        /// </summary>
        private static (int, int, int, int)[] Segments(int digit)
        {
            (int, int, int, int) top = (0, 0, 14, 4), middle = (0, 10, 14, 4), bottom = (0, 20, 14, 4);
            (int, int, int, int) upperLeft = (0, 0, 4, 14), upperRight = (10, 0, 4, 14), lowerLeft = (0, 10, 4, 14), lowerRight = (10, 10, 4, 14);
            switch (digit)
            {
                case 0: return new[] { top, bottom, upperLeft, upperRight, lowerLeft, lowerRight };
                case 1: return new[] { (0, 0, 6, 24) };
                case 2: return new[] { top, upperRight, middle, lowerLeft, bottom };
                // The 3's middle bar covers only x 6 to 13, leaving the left of the middle empty.
                case 3: return new[] { top, upperRight, (6, 10, 8, 4), lowerRight, bottom };
                // The 4 has no top bar: a left stroke from y 4 to 13 and a right stroke the full
                // 24 rows.
                case 4: return new[] { (0, 4, 4, 10), middle, (10, 0, 4, 24) };
                case 5: return new[] { top, upperLeft, middle, lowerRight, bottom };
                case 6: return new[] { top, upperLeft, middle, lowerLeft, lowerRight, bottom };
                case 7:
                    var seven = new (int, int, int, int)[21];
                    seven[0] = top;
                    // One 1-pixel row per y from 4 to 23 fills slots 1 to 20 after the top bar; x
                    // falls by integer steps, 9 at y 4, 6 at y 14 and 3 at y 23.
                    for (var y = 4; y < 24; y++)
                    {
                        // a 4 wide stroke from the top right down to the middle left
                        seven[y - 3] = (9 - (y - 4) * 6 / 19, y, 4, 1);
                    }
                    return seven;
                case 8: return new[] { top, middle, bottom, upperLeft, upperRight, lowerLeft, lowerRight };
                // Covers 9 and any value outside 0 to 8, such as one from a character that is not
                // a digit.
                default: return new[] { top, upperLeft, upperRight, middle, lowerRight };
            }
        }

        /// <summary>Columns up to the last one with ink.</summary>
        private static int InkWidth(Bitmap template)
        {
            // Scans from the rightmost column leftward; the first pixel with red below 128 marks
            // ink and gives its column plus one, and a template with no ink gives 0, so it adds
            // only the gap.
            for (var x = template.Width - 1; x >= 0; x--)
            {
                for (var y = 0; y < template.Height; y++)
                {
                    if (template.GetPixel(x, y).R < 128)
                    {
                        return x + 1;
                    }
                }
            }
            return 0;
        }
    }
}
