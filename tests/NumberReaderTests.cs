/*
 * Checks four number readers on digit images drawn in code. Each reader must read a ten-digit
 * number. On a trailing unknown mark, the custom heuristic throws while the other readers return
 * -1. The Tesseract reader is also checked on text.
 */
using System;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.Ocr;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;
using Tesseract;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class NumberReaderTests
    {
        /// <summary>
        /// Paints a black bar into the bitmap it is given and returns that bitmap. The bar is width
        /// pixels wide and 24 high, starts at y 4 and ends 4 pixels before the right edge.
        /// </summary>
        private static Bitmap WithBlock(Bitmap number, int width)
        {
            using var graphics = Graphics.FromImage(number);
            graphics.FillRectangle(Brushes.Black, number.Width - 4 - width, 4, width, 24);
            return number;
        }

        private static Bitmap SegmentNumber(string digits, int extraWidth = 0)
        {
            // Each digit takes 17 pixels, plus 4 on each side. For "12" with 6 extra pixels the
            // image is 48 wide, so a 2-pixel block at x 42 lands in the extra space after the
            // digits.
            var image = new Bitmap(digits.Length * 17 + 8 + extraWidth, 32);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
            }
            Glyphs.DrawSegmentNumber(image, digits, 4, 4, Color.Black);
            return image;
        }

        [Fact]
        public void CustomFeatureHeuristicReadsDigitsAndThrowsOnSeparator()
        {
            var reader = new CustomFeatureHeuristicNumberOcr(new BlackAndWhitePreprocessor());

            Assert.Equal(1234567890, reader.ReadInteger(SegmentNumber("1234567890")));
            // Assert.Throws demands exactly Exception, not a derived type.
            Assert.Throws<Exception>(() => reader.ReadInteger(WithBlock(SegmentNumber("12", 6), 2)));
        }

        [Fact]
        public void LenientReadsTemplateDigitsAndRefusesUnknownGlyph()
        {
            var reader = new LenientNumberOcr(new BlackAndWhitePreprocessor());

            Assert.Equal(1234567890, reader.ReadInteger(Glyphs.DrawNumber("1234567890")));
            Assert.Equal(-1, reader.ReadInteger(WithBlock(Glyphs.DrawNumber("12", margin: 12), 10)));
        }

        [Fact]
        public void NaiveReadsTemplateDigitsAndRefusesUnknownGlyph()
        {
            var reader = new NaiveNumberOcr(new BlackAndWhitePreprocessor());

            Assert.Equal(1234567890, reader.ReadInteger(Glyphs.DrawNumber("1234567890")));
            Assert.Equal(-1, reader.ReadInteger(WithBlock(Glyphs.DrawNumber("12", margin: 12), 10)));
        }

        [Fact]
        public void TesseractReadsTextAndIntegers()
        {
            // Both pipelines are created with no stages.
            using var reader = new TesseractOcr(EngineMode.LstmOnly, PageSegMode.SingleLine, new PreprocessorPipeline(), new PreprocessorPipeline());

            Assert.Equal("Player One", reader.ReadText(Text.Draw("Player One", 200, 40, Color.Black, Color.White)));
            Assert.Equal(4711, reader.ReadInteger(Text.Draw("4711", 120, 40, Color.Black, Color.White)));
            // Text with no digits reads as -1 instead of throwing.
            Assert.Equal(-1, reader.ReadInteger(Text.Draw("none", 120, 40, Color.Black, Color.White)));
        }
    }
}
