using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CrucibleTracker.Win32
{
    public static class Win32ActiveWindow
    {
        public static string GetActiveWindowTitle()
        {
            var title = new StringBuilder(256);
            // Null when there is no foreground window or its title is empty. Titles over 255
            // characters are cut.
            return GetWindowText(GetForegroundWindow(), title, title.Capacity) > 0 ? title.ToString() : null;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);
    }
}
