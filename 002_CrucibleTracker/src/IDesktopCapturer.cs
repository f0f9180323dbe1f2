/*
 * Contract for a disposable source of desktop screenshots, with an optional retry flag.
 */
using System;
using System.Drawing;

namespace CrucibleTracker
{
    public interface IDesktopCapturer : IDisposable
    {
        /// <returns>last desktop screenshot</returns>
        Bitmap GetLatestFrame(bool isRetry = false);
    }
}
