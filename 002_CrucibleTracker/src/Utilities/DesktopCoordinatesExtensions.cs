using Vortice.DXGI;

namespace CrucibleTracker.Utilities
{
    public static class DesktopCoordinatesExtensions
    {
        /// <summary>
        /// Right and Bottom are exclusive, so (0, 0, 1920, 1080) gives 1920 by 1080.
        /// </summary>
        public static int Width(this RawRect desktopCoordinates)
        {
            return desktopCoordinates.Right - desktopCoordinates.Left;
        }

        public static int Height(this RawRect desktopCoordinates)
        {
            return desktopCoordinates.Bottom - desktopCoordinates.Top;
        }
    }
}
