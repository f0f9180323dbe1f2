/*
 * Points DESKTOP_IMAGE at a blank 300x200 PNG, then calls CaptureDesktop twice on one
 * DesktopDuplicator and requires each result to lie between 0 and 60000, so a second capture must
 * work after the first.
 */
using System;
using System.Drawing;
using System.IO;
using DesktopCapture;
using Xunit;

namespace CrucibleTracker.Tests
{
    [Collection("Desktop")]
    public class DesktopCaptureTests
    {
        [Fact]
        public void CaptureDesktopTimesCopiesOfTheDesktopImage()
        {
            var imagePath = Path.Combine(Path.GetTempPath(), $"desktop-{Guid.NewGuid()}.png");
            using (var image = new Bitmap(300, 200))
            {
                image.Save(imagePath);
            }
            Environment.SetEnvironmentVariable("DESKTOP_IMAGE", imagePath);

            var duplicator = new DesktopDuplicator();
            Assert.InRange(duplicator.CaptureDesktop(), 0, 60000);
            Assert.InRange(duplicator.CaptureDesktop(), 0, 60000);
        }
    }
}
