using System;
using System.Collections.Generic;
using System.Drawing;
using CrucibleTracker.Model;

namespace CrucibleTracker.ImageAnalysis
{
    /// <summary>
    /// Tells the hero from the icon in a player's row by comparing it with one template per hero,
    /// loaded from Resources/heroes/{resolution}/{hero}.png.
    /// </summary>
    public class HeroComparator
    {
        /// <summary>
        /// Above this mean channel difference per pixel, no template is close and the hero is
        /// Unknown.
        /// </summary>
        private const int MaxMeanDiff = 40;

        private static readonly ColorDiffer ColorDiffer = new ColorDiffer();

        private readonly Dictionary<Hero, RgbImage> _templates = new Dictionary<Hero, RgbImage>();
        private readonly int _iconSize;

        public HeroComparator(Resolution resolution)
        {
            foreach (Hero hero in Enum.GetValues(typeof(Hero)))
            {
                if (hero == Hero.Unknown)
                {
                    continue;
                }
                using (var template = new Bitmap($"Resources/heroes/{resolution}/{hero}.png"))
                {
                    _templates[hero] = template.ToRgbImage();
                    _iconSize = template.Width;
                }
            }
        }

        /// <summary>
        /// Compares the square icon whose top left corner is (x, y).
        /// </summary>
        public Hero GetHero(RgbImage image, int x, int y)
        {
            var bestHero = Hero.Unknown;
            var bestDiff = long.MaxValue;
            foreach (var template in _templates)
            {
                long diff = 0;
                for (var ty = 0; ty < _iconSize; ty++)
                {
                    for (var tx = 0; tx < _iconSize; tx++)
                    {
                        diff += ColorDiffer.GetDiff(template.Value.GetPixel(tx, ty), image.GetPixel(x + tx, y + ty));
                    }
                }
                if (diff < bestDiff)
                {
                    bestDiff = diff;
                    bestHero = template.Key;
                }
            }

            return bestDiff / (_iconSize * _iconSize) <= MaxMeanDiff ? bestHero : Hero.Unknown;
        }
    }
}
