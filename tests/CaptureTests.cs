/*
 * Checks that a desktop capture gives back exactly the image the stub desktop is given: a drawn
 * image is saved as a temporary PNG, named through DESKTOP_IMAGE, captured once and compared by
 * size and by RGB content.
 */
using System;
using System.Drawing;
using System.IO;
using CrucibleTracker.ImageAnalysis;
using CrucibleTracker.Utilities;
using Xunit;

namespace CrucibleTracker.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so the desktop tests do not race over
    /// the process-wide DESKTOP_IMAGE variable.
    /// </summary>
    [Collection("Desktop")]
    public class CaptureTests
    {
        [Fact]
        public void LatestFrameIsTheDesktopImage()
        {
            var imagePath = Path.Combine(Path.GetTempPath(), $"desktop-{Guid.NewGuid()}.png");
            using var desktop = Text.Draw("desktop", 123, 45, Color.Gold, Color.Navy);
            desktop.Save(imagePath);
            Environment.SetEnvironmentVariable("DESKTOP_IMAGE", imagePath);

            using var capturer = new DesktopCapturer(new DirectXProvider());
            using var frame = capturer.GetLatestFrame();

            Assert.Equal(desktop.Size, frame.Size);
            Assert.Equal(desktop.ToRgbArray(), frame.ToRgbArray());
        }
    }
}
