/*
 * Checks the image preprocessors on tiny bitmaps built pixel by pixel. It covers the pipeline's
 * stage order, glyph column detection, the colour thresholds of three filters, and the two
 * relayouts that spread glyphs apart or stack them. Glyphs() supplies the same three light glyphs
 * on black to the detection and relayout tests.
 */
using System.Collections.Generic;
using System.Drawing;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class PreprocessorTests
    {
        /// <summary>Records its call and hands on a new bitmap one pixel wider.</summary>
        private class Stage : IImagePreprocessor
        {
            /// <summary>
            /// Shared with the test, which reads the recorded calls after the pipeline runs.
            /// </summary>
            private readonly List<string> _calls;
            private readonly string _name;

            public Stage(List<string> calls, string name)
            {
                _calls = calls;
                _name = name;
            }

            public Bitmap Processed(Bitmap input)
            {
                _calls.Add($"{_name}:{input.Width}");
                // The next stage records this bitmap's width, which shows that stage received this
                // output.
                return new Bitmap(input.Width + 1, 1);
            }
        }

        private static Bitmap Filled(int width, int height, Color color)
        {
            var image = new Bitmap(width, height);
            using var graphics = Graphics.FromImage(image);
            graphics.Clear(color);
            return image;
        }

        /// <summary>Light glyphs on black: columns 2-4, 7-8 and one touching the right edge at 11.</summary>
        private static Bitmap Glyphs()
        {
            var image = Filled(12, 6, Color.Black);
            foreach (var x in new[] { 2, 3, 4, 7, 8, 11 })
            {
                // Column 7 is lit in row 1 and the others in row 3, so the topmost light row is 1.
                image.SetPixel(x, x == 7 ? 1 : 3, Color.White);
            }
            return image;
        }

        [Fact]
        public void PipelineRunsStagesInOrderOnTheReturnedBitmaps()
        {
            var calls = new List<string>();
            var pipeline = new PreprocessorPipeline { new Stage(calls, "a"), new Stage(calls, "b") };

            // Width 1 becomes 2 after stage a and 3 after stage b.
            Assert.Equal(3, pipeline.Processed(new Bitmap(1, 1)).Width);
            Assert.Equal(new[] { "a:1", "b:2" }, calls);
        }

        [Fact]
        public void CharPositionsHaveExclusiveEndsAndKeepAGlyphAtTheRightEdge()
        {
            var positions = new CharPosSeparationDetector().GetCharPositions(Glyphs(), true, out var yStart);

            // Ends are exclusive: columns 2 to 4 give (2, 5), and the glyph at column 11 ends at
            // 12, the image width.
            Assert.Equal(new[] { (2, 5), (7, 9), (11, 12) }, positions.ConvertAll(p => (p.xStart, p.xEnd)));
            Assert.Equal(1, yStart);
        }

        [Fact]
        public void ThresholdRules()
        {
            var blackAndWhite = new BlackAndWhitePreprocessor(120).Processed(Filled(2, 1, Color.FromArgb(100, 100, 100)));
            Assert.Equal(Color.Black.ToArgb(), blackAndWhite.GetPixel(0, 0).ToArgb());
            // Gray 100 stays below 120 and turns black. Raising only blue to 130 turns the pixel
            // white, even though the channel average is just 110.
            Assert.Equal(Color.White.ToArgb(), new BlackAndWhitePreprocessor(120).Processed(Filled(1, 1, Color.FromArgb(100, 100, 130))).GetPixel(0, 0).ToArgb());

            Assert.Equal(Color.White.ToArgb(), new CleanupTextBackgroundPreprocessor(235).Processed(Filled(1, 1, Color.FromArgb(10, 240, 10))).GetPixel(0, 0).ToArgb());
            // Green 240 is above 235, so the pixel turns white. A pixel whose highest channel is
            // exactly 235 is left as it was.
            Assert.Equal(Color.FromArgb(200, 230, 235).ToArgb(), new CleanupTextBackgroundPreprocessor(235).Processed(Filled(1, 1, Color.FromArgb(200, 230, 235))).GetPixel(0, 0).ToArgb());

            // Each channel gains 50 and is capped at 255, so 230 + 50 gives 255. With red at
            // exactly 140 the pixel is left unchanged, even though green is 230.
            Assert.Equal(Color.FromArgb(200, 255, 240).ToArgb(), new LightenPreprocessor(140, 50).Processed(Filled(1, 1, Color.FromArgb(150, 230, 190))).GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(140, 230, 190).ToArgb(), new LightenPreprocessor(140, 50).Processed(Filled(1, 1, Color.FromArgb(140, 230, 190))).GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void SeparationAndVerticalRelayouts()
        {
            var separated = new IncreasedHorizontalSeparationPreprocessor(3).Processed(Glyphs());
            // glyphs of 3, 2 and 1 columns with a gap of 3 before, between and after them
            Assert.Equal(3 + 3 + 3 + 2 + 3 + 1 + 3, separated.Width);
            // The glyphs now start at x 3, at 3 + 3 + 3 = 9 and at 9 + 2 + 3 = 14, each keeping
            // its rows.
            Assert.Equal(Color.White.ToArgb(), separated.GetPixel(3, 3).ToArgb());
            Assert.Equal(Color.White.ToArgb(), separated.GetPixel(9, 1).ToArgb());
            Assert.Equal(Color.White.ToArgb(), separated.GetPixel(14, 3).ToArgb());

            var vertical = new ToVerticalImagePreprocessor().Processed(Glyphs());
            Assert.Equal(3 + 8, vertical.Width);
            Assert.Equal(3 * 6 + 5, vertical.Height);
            // Glyph columns start at x 4. The second glyph's row-1 pixel is at y 7, so that glyph
            // begins at row 6, right under the first.
            Assert.Equal(Color.White.ToArgb(), vertical.GetPixel(4, 3).ToArgb());
            Assert.Equal(Color.White.ToArgb(), vertical.GetPixel(4, 6 + 1).ToArgb());
        }
    }
}
