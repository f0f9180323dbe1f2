using System;
using System.Runtime.InteropServices;

namespace CrucibleTracker.Win32
{
    public delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType, IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

    /// <summary>
    /// A WinEvent hook for the events from eventMin to eventMax, raised as Event.
    /// </summary>
    public class Win32Hook : IDisposable
    {
        // Kept in a field so the garbage collector does not free the callback while hooked.
        private readonly WinEventDelegate _callback;
        private readonly IntPtr _hook;

        public Win32Hook(uint eventMin, uint eventMax, uint flags)
        {
            _callback = (hook, eventType, hwnd, idObject, idChild, eventThread, eventTime) =>
                Event?.Invoke(hook, eventType, hwnd, idObject, idChild, eventThread, eventTime);
            _hook = SetWinEventHook(eventMin, eventMax, IntPtr.Zero, _callback, 0, 0, flags);
        }

        public event WinEventDelegate Event;

        public void Dispose()
        {
            UnhookWinEvent(_hook);
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(uint eventMin, uint eventMax, IntPtr hmodWinEventProc, WinEventDelegate lpfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);
    }
}
