/*
 * Recognizes the digits of one character position from fixed pixel probes, acting as the
 * ReadPosition step of the base class's digit loop. Positions are routed by width. Width 2 fails
 * with an exception, widths 4 to 8 count as 1, and widths 10 to 16 go through GetNumber's chain of
 * row and column probes. Any other width is scanned column by column for joined strokes read as 1,
 * 4, 7 or 8. Most probe offsets are fixed row numbers counted from the line start, while a few
 * scale with the configured line height.
 */
using System;
using System.Collections.Generic;
using CrucibleTracker.ImageAnalysis.OcrImagePreprocessing;

namespace CrucibleTracker.ImageAnalysis.Ocr
{
    public sealed class CustomFeatureHeuristicNumberOcr : AbstractNumberOcr
    {
        private readonly int _lineHeight;
        /// <summary>
        /// When set, every glyph decoded by GetNumber is also saved as a bitmap named after the
        /// digit it was read as.
        /// </summary>
        private readonly bool _saveDebugImages;

        public CustomFeatureHeuristicNumberOcr(IImagePreprocessor preprocessorNumber, int lineHeight = 24, bool saveDebugImages = false) : base(preprocessorNumber)
        {
            _lineHeight = lineHeight;
            _saveDebugImages = saveDebugImages;
        }

        protected override bool ReadPosition(Charpos curPosition, RgbImage rgbImage, in int lineStart, ref int number)
        {
            // The position's width decides whether it holds a separator, one glyph or several
            // glyphs run together.
            switch (curPosition.Width)
            {
                case 2: // comma or point
                    // Throwing instead of returning false makes the base class save the image and
                    // rethrow, rather than returning -1.
                    throw new Exception("error parsing number");
                // Positions this narrow are taken as the single stroke of a 1.
                case 4:
                case 6:
                case 8:
                    number += 1;
                    break;
                // Widths of a single full glyph; GetNumber picks the digit.
                case 10:
                case 12:
                case 14:
                case 16:
                    var currentNumber = GetNumber(curPosition, rgbImage, in lineStart);
                    number += currentNumber;
                    if (_saveDebugImages)
                    {
                        using (var subImage = rgbImage.SubImage(new ImageSection { Left = curPosition.xStart, Right = curPosition.xEnd, Top = lineStart, Bottom = lineStart + _lineHeight }))
                        {
                            subImage.Save($"debug_{currentNumber}_{DateTime.UtcNow.Ticks}.bmp");
                        }
                    }
                    break;
                // Any other width is treated as several glyphs run together. Columns are scanned
                // left to right, and a Black pixel three rows above the bottom of the line marks
                // the start of a stroke.
                default:
                    var numbers = new List<int>();
                    for (var x = curPosition.xStart; x < curPosition.xEnd; x++)
                    {
                        const int thickness = 3;
                        if (rgbImage.GetPixel(x, lineStart + _lineHeight - thickness) == Black)
                        {
                            // bottom border
                            var verticalLineIsTransparent = true;
                            // With the default height of 24 this checks rows lineStart+4 through
                            // lineStart+17. The flag stays true only if every one of them is
                            // Black, which means the column is a full vertical stroke.
                            for (var y = lineStart + thickness + 1; y < lineStart + _lineHeight - 6; y++)
                            {
                                if (rgbImage.GetPixel(x, y) != Black)
                                {
                                    verticalLineIsTransparent = false;
                                }
                            }

                            if (verticalLineIsTransparent)
                            {
                                // A full stroke with Black on row 18 both one column to its left
                                // and three columns to its right, inside the position, is read as
                                // the crossbar of a 4; otherwise it is a 1.
                                var crossbarY = lineStart + 18;
                                if (rgbImage.GetPixel(x - 1, crossbarY) == Black && x + 3 < curPosition.xEnd && rgbImage.GetPixel(x + 3, crossbarY) == Black)
                                {
                                    numbers.Add(4);
                                }
                                else
                                {
                                    numbers.Add(1);
                                }
                            }
                            else
                            {
                                // Not a full stroke. If none of the next eight columns is
                                // non-Black on both rows 11 and 12, the glyph is taken as an 8 and
                                // twelve extra columns are skipped to pass over it; otherwise it
                                // is a 7.
                                var isInvertedTwo = true;
                                for (var i = x; i < x + 8; i++)
                                {
                                    if (rgbImage.GetPixel(i, lineStart + 11) != Black && rgbImage.GetPixel(i, lineStart + 12) != Black)
                                    {
                                        isInvertedTwo = false;
                                        break;
                                    }
                                }
                                if (isInvertedTwo)
                                {
                                    numbers.Add(8);
                                    x += 12;
                                }
                                else
                                {
                                    numbers.Add(7);
                                }
                            }
                            // Skips past the glyph just read; with the loop increment, the scan
                            // resumes five columns later, or seventeen after an 8.
                            x += 4;
                        }
                    }

                    // Appends each digit in order, then divides once to cancel the last extra
                    // multiplication. For example, with 30 already held and digits 1 and 7 the
                    // steps are 31, 310, 317, 3170 and then 317. If no digits were found, the
                    // division only undoes the base class's multiplication by ten.
                    foreach (var num in numbers)
                    {
                        number += num;
                        number *= 10;
                    }
                    number /= 10;
                    return true;
            }

            return true;
        }

        /// <summary>
        /// Classifies one glyph by a fixed sequence of probes, where a probe sees content when it
        /// finds a Black pixel. Each test only separates the digits that are left after the earlier
        /// tests fail, so reordering the tests changes which digit wins.
        /// </summary>
        private int GetNumber(Charpos curPosition, RgbImage rgbImage, in int lineStart)
        {
            // A quarter of the line height, 6 for the default 24; it is used only by the
            // 5-versus-6 test.
            var margin = _lineHeight / 4;

            var contentVisible = false;
            // No Black in the 4 by 14 block starting six columns and six rows into the glyph means
            // a hollow centre, which is read as 0. The break leaves only the inner loop, which
            // does not change the outcome.
            for (var x = curPosition.xStart + 6; x < curPosition.xStart + 6 + 4; x++)
            {
                for (var y = lineStart + 6; y < lineStart + 6 + 14; y++)
                {
                    if (rgbImage.GetPixel(x, y) == Black)
                    {
                        contentVisible = true;
                        break;
                    }
                }
            }
            if (!contentVisible)
            {
                return 0;
            }

            contentVisible = false;
            // No Black on row 4 from column 6 to the right edge means the upper right is open, so
            // the glyph is a 5 or a 6.
            for (var x = curPosition.xStart + 6; x < curPosition.xEnd; x++)
            {
                if (rgbImage.GetPixel(x, lineStart + 4) == Black)
                {
                    contentVisible = true;
                    break;
                }
            }
            if (!contentVisible)
            {
                // With the default height this checks rows 6 to 20. Any row where both the first
                // and the third column are non-Black marks an open lower left, giving 5; otherwise
                // the glyph is 6.
                for (var y = lineStart + margin; y < lineStart + _lineHeight - margin/2; y++)
                {
                    if (rgbImage.GetPixel(curPosition.xStart, y) != Black && rgbImage.GetPixel(curPosition.xStart + 2, y) != Black)
                    {

                    return 5;
                    }
                }
                return 6;
            }

            contentVisible = false;
            // An empty top row across the first eight columns gives 4.
            for (var x = curPosition.xStart; x < curPosition.xStart + 8; x++)
            {
                if (rgbImage.GetPixel(x, lineStart) == Black)
                {
                    contentVisible = true;
                    break;
                }
            }
            if (!contentVisible)
            {
                return 4;
            }

            contentVisible = false;
            // An empty row 20 across the first eight columns gives 9.
            for (var x = curPosition.xStart; x < curPosition.xStart + 8; x++)
            {
                if (rgbImage.GetPixel(x, lineStart + 20) == Black)
                {
                    contentVisible = true;
                    break;
                }
            }
            if (!contentVisible)
            {
                return 9;
            }

            contentVisible = false;
            // An empty left column on rows 8 to 19 suggests a 7. It is accepted only if the bottom
            // row of the line has fewer than five Black pixels; with five or more, the tests
            // continue.
            for (var y = lineStart + 8; y < lineStart + 8 + 12; y++)
            {
                if (rgbImage.GetPixel(curPosition.xStart, y) == Black)
                {
                    contentVisible = true;
                    break;
                }
            }
            if (!contentVisible)
            {
                var bottomRowInkCount = 0;
                for (var x = curPosition.xStart; x < curPosition.xEnd; x++)
                {
                    if (rgbImage.GetPixel(x, lineStart + _lineHeight - 1) == Black)
                    {
                        bottomRowInkCount++;
                    }
                }
                if(bottomRowInkCount < 5) {
                    return 7;
                }
            }

            contentVisible = false;
            // An empty row 18 from column 6 to the right edge gives 2.
            for (var x = curPosition.xStart + 6; x < curPosition.xEnd; x++)
            {
                if (rgbImage.GetPixel(x, lineStart + 18) == Black)
                {
                    contentVisible = true;
                    break;
                }
            }
            if (!contentVisible)
            {
                return 2;
            }

            contentVisible = false;
            // An empty row 10 in the first six columns gives 3; any glyph that passes every test
            // is read as 8.
            for (var x = curPosition.xStart; x < curPosition.xStart + 6; x++)
            {
                if (rgbImage.GetPixel(x, lineStart + 10) == Black)
                {
                    contentVisible = true;
                    break;
                }
            }
            if (!contentVisible)
            {
                return 3;
            }

            return 8;
        }
    }
}
