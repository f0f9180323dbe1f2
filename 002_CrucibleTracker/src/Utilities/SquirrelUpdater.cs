/*
 * Updates a deployed install through the Update.exe in the installation root.
 * CheckForSquirrelUpdatesAsync runs it with --checkForUpdate and compares the current and future
 * versions in the last output line. Only when they differ does ExecuteUpdate run --update, tell
 * the user, stop the background worker, schedule a delayed relaunch and shut the application down.
 * Both calls go through RunSquirrel, which refuses to run without Update.exe, and
 * InvokeProcessAsync, which runs the process hidden and captures its output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;


namespace CrucibleTracker.Utilities {
    class ReleaseEntry {
        public string SHA1 {
            get; set;
        }

        public string Filename {
            get; set;
        }

        public long Filesize {
            get; set;
        }

        public bool IsDelta {
            get; set;
        }

        public string EntryAsString {
            get; set;
        }

        public string Version {
            get; set;
        }

        public string PackageName {
            get; set;
        }

        public float? StagingPercentage {
            get; set;
        }
    }

    /// <summary>
    /// Read from the last line of the --checkForUpdate output; equal versions mean no update.
    /// </summary>
    class UpdateInfo {
        public string CurrentVersion {
            get; set;
        }

        public string FutureVersion {
            get; set;
        }
    }

    public class SquirrelUpdater {

        /// <summary>
        /// Resolved once, when the type is first used.
        /// </summary>
        static readonly string UpdateDotExe = Path.GetFullPath("Update.exe", PathUtilities.InstallationLocation);

        private readonly string _updateUrl;
        public SquirrelUpdater(string updateUrl) {
            _updateUrl = updateUrl;
        }

        public bool IsAppDeployed() {
            return File.Exists(UpdateDotExe);
        }

        public async Task CheckForSquirrelUpdatesAsync() {
            bool updateAvailable = await IsUpdateAvailable();
            if(!updateAvailable)
                return;

            await ExecuteUpdate();
        }

        /// <summary>
        /// Runs a hidden cmd.exe that waits four seconds and then starts the given program, so the
        /// relaunch comes after the running instance has had time to shut down.
        /// </summary>
        private static void DelayedStartProcess(string fileName) {
            var psi = new ProcessStartInfo {
                Arguments = "/c \"timeout /t 4 && \"" + fileName + "\"\"",
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                FileName = "cmd.exe"
            };

            Process.Start(psi);
        }

        /// <summary>
        /// Returns false instead of throwing on a nonzero exit code, blank output, a parse failure
        /// or a missing Update.exe.
        /// </summary>
        public async Task<bool> IsUpdateAvailable() {
            try {
                var (code, output) = await RunSquirrel("--checkForUpdate=" + _updateUrl);
                if(code != 0)
                    return false;

                if(output.Trim().Length == 0)
                    return false;

                // Only the last line is parsed as JSON; earlier lines are ignored.
                var jsonLine = output.Split('\n').Last();
                var info = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateInfo>(jsonLine);
                return info.CurrentVersion != info.FutureVersion;
            } catch(Exception) {
                return false;
            }
        }


        public async Task ExecuteUpdate() {
            try {
                // The update starts before the message box and runs while the box is open; the box
                // blocks this method until the user dismisses it.
                var squirrelTask = RunSquirrel("--update=" + _updateUrl);
                WpfFix.ShowMessageBox("There is a new version for CrucibleTracker available.\nCrucibleTracker restarts once it is installed");
                var (code, _) = await squirrelTask;
                // A failed update leaves the app running.
                if(code != 0)
                    return;

                var cmdPath = Path.GetFullPath("CrucibleTracker.exe", PathUtilities.InstallationLocation);

                // Failures stopping the background worker are ignored, so the restart still goes
                // ahead.
                try {
                    (Application.Current as App).BackgroundWorker.Stop();
                } catch(Exception) { }

                DelayedStartProcess(cmdPath);
                // Shutdown has to run on the UI thread, so it goes through the dispatcher.
                Application.Current.Dispatcher.Invoke(() => {
                    Application.Current.Shutdown();
                });
            } catch(Exception exc) {
                WpfFix.ShowErrorMessageBox(exc.Message);
                return;
            }
        }

        /// <summary>
        /// A missing Update.exe becomes an exception with the message "Not a deployed app". The
        /// process runs in Update.exe's own folder.
        /// </summary>
        private async Task<(int ExitCode, string output)> RunSquirrel(string args) {
            try {
                if(!IsAppDeployed()) {
                    throw new Exception("update.exe doesn't exist");
                }
            } catch(Exception) {
                throw new Exception("Not a deployed app");
            }

            return await InvokeProcessAsync(UpdateDotExe, args, CancellationToken.None, Path.GetDirectoryName(UpdateDotExe));
        }


        static Task<(int ExitCode, string StdOutput)> InvokeProcessAsync(string fileName, string arguments, CancellationToken ct, string workingDirectory = "")
        {
            return InvokeProcessAsync(new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Hidden,
                ErrorDialog = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workingDirectory
            }, ct);
        }

        /// <summary>
        /// Waits in two-second slices and checks for cancellation between them; with
        /// CancellationToken.None it simply waits until the process exits. On cancellation the
        /// process is killed and OperationCanceledException is thrown.
        /// </summary>
        static async Task<(int, string)> InvokeProcessAsync(ProcessStartInfo psi, CancellationToken ct)
        {
            using var process = Process.Start(psi);
            // Both streams are read while the process runs, so a full pipe cannot block it.
            var outputTask = process.StandardOutput.ReadToEndAsync();
            var errorTask = process.StandardError.ReadToEndAsync();
            await Task.Run(() => {
                while (!ct.IsCancellationRequested)
                {
                    // ReSharper disable once MethodSupportsCancellation
                    if (process.WaitForExit(2000)) return;
                }

                if (ct.IsCancellationRequested)
                {
                    process.Kill();
                    ct.ThrowIfCancellationRequested();
                }
            });

            var output = await outputTask;
            // Standard error is appended only when standard output is blank or the exit code is
            // nonzero. Exit code 1 with no stdout and "x" on stderr returns (1, "x") after
            // trimming.
            if (string.IsNullOrWhiteSpace(output) || process.ExitCode != 0)
            {
                var err = await errorTask;
                output = output + "\n" + err;

                // Whitespace-only text collapses to empty.
                if (string.IsNullOrWhiteSpace(output))
                {
                    output = String.Empty;
                }
            }

            return (process.ExitCode, output.Trim());
        }
    }
}
