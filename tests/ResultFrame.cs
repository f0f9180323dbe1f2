/*
 * Draws synthetic result screens for the parser tests. Draw paints the numbers first, either
 * straight onto a blank frame or onto a 1920x1080 frame that is then scaled to the target size. It
 * then adds the team colour bar, names, hero icons, reporter border and scores at the target
 * layout's positions. Blank supplies the empty background that is also used for frames that must
 * not be recognised.
 */
using System.Drawing;
using CrucibleTracker.ImageAnalysis;
using CrucibleTracker.ImageAnalysis.ResultScreenParser;
using CrucibleTracker.Model;

namespace CrucibleTracker.Tests
{
    /// <summary>
    /// Draws a result screen the way the layouts describe it: light text on a dark background, the
    /// blue team's colour beside its table, the reporter's border, numbers in segment digits, and
    /// the placeholder hero icons.
    /// </summary>
    public static class ResultFrame
    {
        public static readonly Color Background = Color.FromArgb(20, 22, 30);
        private static readonly Color Light = Color.FromArgb(235, 235, 235);

        /// <param name="numbersLayout">where the numbers stand at 1920x1080, for a frame whose numbers are read scaled down to it</param>
        public static Bitmap Draw(Size size, Resolution resolution, ResultScreenDescription layout, int teamColorX, Result result, ResultScreenDescription numbersLayout = null)
        {
            Bitmap frame;
            // Without a numbers layout, the numbers go straight onto the frame. With one, they are
            // drawn at 1920x1080 and scaled, so they reach the frame already resized from Full HD.
            if (numbersLayout == null)
            {
                frame = Blank(size);
                DrawNumbers(frame, layout, result);
            }
            else
            {
                using var fullHd = Blank(new Size(1920, 1080));
                DrawNumbers(fullHd, numbersLayout, result);
                frame = fullHd.Resized(size.Width, size.Height);
            }

            using var graphics = Graphics.FromImage(frame);
            var blueRows = layout.LineStartsTeamBlue;
            using (var blue = new SolidBrush(FhdResultScreenParser.BlueColor))
            {
                // The bar is 7 wide and runs from the top of the first blue row to the bottom of
                // the last: last row + line height - first row.
                graphics.FillRectangle(blue, teamColorX, blueRows[0], 7, blueRows[^1] + layout.TableLineHeight - blueRows[0]);
            }

            // Icons are square, as wide as the gap between the hero column and the name column.
            var iconSize = layout.NameColumnLeftX - layout.HeroColumnLeftX;
            // The red team is indexed by the blue team's count, so red needs at least as many
            // players as blue.
            for (var i = 0; i < result.TeamBlue.Players.Count; i++)
            {
                foreach (var (player, line) in new[] { (result.TeamBlue.Players[i], blueRows[i]), (result.TeamRed.Players[i], layout.LineStartsTeamRed[i]) })
                {
                    var name = layout.NameSection(line);
                    Text.DrawAt(frame, player.Name, name.Left + 2, name.Top, name.Bottom - name.Top, Light);
                    // Icons are loaded for each player from
                    // Resources/heroes/{resolution}/{hero}.png, relative to the working folder.
                    using (var icon = new Bitmap($"Resources/heroes/{resolution}/{player.Hero}.png"))
                    {
                        graphics.DrawImage(icon, layout.HeroColumnLeftX, line + layout.HeroOffsetY, iconSize, iconSize);
                    }
                    if (player.IsReporter)
                    {
                        using var border = new SolidBrush(FhdResultScreenParser.OwnPlayerBorderColor);
                        // The border is 5 wide, running from 4 pixels left of
                        // OwnPlayerBorderColumnX through that column. It stops one pixel short of
                        // the row at the top and at the bottom.
                        graphics.FillRectangle(border, layout.OwnPlayerBorderColumnX - 4, line + 1, 5, layout.TableLineHeight - 2);
                    }
                }
            }

            foreach (var (section, score) in new[] { (layout.ScoresBlueSection, result.TeamBlue.Score), (layout.ScoresRedSection, result.TeamRed.Score) })
            {
                // Scores sit 10 pixels in from the left, with 2 pixels kept free above and below.
                Text.DrawAt(frame, score.ToString(), section.Left + 10, section.Top + 2, section.Bottom - section.Top - 4, Light);
            }
            return frame;
        }

        public static Bitmap Blank(Size size)
        {
            var frame = new Bitmap(size.Width, size.Height);
            using var graphics = Graphics.FromImage(frame);
            graphics.Clear(Background);
            return frame;
        }

        private static void DrawNumbers(Bitmap frame, ResultScreenDescription layout, Result result)
        {
            for (var i = 0; i < result.TeamBlue.Players.Count; i++)
            {
                foreach (var (player, line) in new[] { (result.TeamBlue.Players[i], layout.LineStartsTeamBlue[i]), (result.TeamRed.Players[i], layout.LineStartsTeamRed[i]) })
                {
                    foreach (var (section, value) in new[] { (layout.EssenceSection(line), player.Essence), (layout.KillsSection(line), player.KillCount), (layout.DamageSection(line), player.Damage) })
                    {
                        // Each number is drawn in segment digits, 2 pixels inside its section's
                        // left edge.
                        Glyphs.DrawSegmentNumber(frame, value.ToString(), section.Left + 2, section.Top, Light);
                    }
                }
            }
        }
    }
}
