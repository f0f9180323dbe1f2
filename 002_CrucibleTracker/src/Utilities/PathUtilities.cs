/*
 * Resolves the directories the app uses: the installation root, its screenshots and logs
 * subfolders, and the game's log folder under local application data.
 */
using System;
using System.IO;
using System.Reflection;


namespace CrucibleTracker.Utilities {
    static class PathUtilities {
        /// <summary>
        /// Takes the parent of the entry assembly's folder, so an exe at
        /// &lt;root&gt;\&lt;sub&gt;\CrucibleTracker.exe gives &lt;root&gt;.
        /// </summary>
        public static string InstallationLocation {
            get {
                return Directory.GetParent(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location)).FullName;
            }
        }

        /// <summary>
        /// Each access creates the folder if it is missing, so callers can write into it right
        /// away.
        /// </summary>
        public static string ScreenshotsPath {
            get {
                var path = Path.GetFullPath("screenshots", InstallationLocation);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string LogPath {
            get {
                var path = Path.GetFullPath("logs", InstallationLocation);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string CrucibleLogPath {
            get {
                // default:C:\Users\<user>\AppData\Local\AGS\Crucible\NovaNetLogs
                return Path.GetFullPath(@"AGS\Crucible\NovaNetLogs", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            }
        }
    }
}
