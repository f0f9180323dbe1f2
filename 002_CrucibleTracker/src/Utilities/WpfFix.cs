/*
 * Shows information and error message boxes from any thread by running them synchronously on the
 * UI dispatcher, each with a borderless 1×1 window shown before the box and closed after it.
 */
using System;
using System.Windows;


namespace CrucibleTracker.Utilities {
    public static class WpfFix {
        public static void ShowMessageBox(string text) {
            WithFix(() => MessageBox.Show(text, "Info", MessageBoxButton.OK, MessageBoxImage.Information));
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the caller until the action returns, which for a message box
        /// means until the user dismisses it.
        /// </summary>
        public static void WithFix(Action action) {
            Application.Current.Dispatcher.Invoke(() => {
                var win = Win();
                win.Show();
                action();
                win.Close();
            });
        }

        public static void ShowErrorMessageBox(string text) {
            WithFix(() => MessageBox.Show(text, "Error", MessageBoxButton.OK, MessageBoxImage.Error));
        }

        /// <summary>
        /// The window sits at the top-left corner and is kept out of the taskbar.
        /// </summary>
        private static Window Win() {
            var win = new Window {
                WindowStyle = WindowStyle.None,
                Top = 0, Left = 0
            };
            win.Width = 1;
            win.Height = 1;
            win.ShowInTaskbar = false;
            return win;
        }

        public static void TryGetInput(string pleaseDescriptYourBugSuggestion) {

        }
    }
}
