using System;
using Microsoft.Win32;

namespace CrucibleTracker.Utilities
{
    /// <summary>
    /// Starts the program at sign-in through the current user's Run key.
    /// </summary>
    public class AutostartManager
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "CrucibleTracker";

        public bool IsAutostartEnabled
        {
            get
            {
                // OpenSubKey gives null when the key is missing, which counts as not enabled.
                using var key = Registry.CurrentUser.OpenSubKey(RunKey);
                // Only the value's presence counts, not whether it names this executable.
                return key?.GetValue(ValueName) != null;
            }
            set
            {
                using var key = Registry.CurrentUser.CreateSubKey(RunKey);
                if (value)
                {
                    // Quoted, so a path with spaces is read as one command.
                    key.SetValue(ValueName, $"\"{Environment.ProcessPath}\"");
                }
                else
                {
                    // With false, an absent value throws nothing.
                    key.DeleteValue(ValueName, false);
                }
            }
        }
    }
}
