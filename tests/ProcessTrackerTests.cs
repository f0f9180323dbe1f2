/*
 * Checks that ProcessTracker reports true when a process of the watched name starts and false when
 * it ends.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using CrucibleTracker.Utilities;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class ProcessTrackerTests
    {
        [Fact]
        public void RaisesWhenAProcessOfTheNameStartsAndEnds()
        {
            var name = "crucible" + Guid.NewGuid().ToString("N")[..6];
            var executable = Path.Combine(Path.GetTempPath(), name);
            // A copy of /bin/sleep under a random name gives a process that no other program
            // shares. This needs a Unix system.
            File.Copy("/bin/sleep", executable);
            // Events arrive from the tracker's side, and TryTake waits up to 10 seconds for each
            // one.
            var changes = new BlockingCollection<bool>();
            using var tracker = new ProcessTracker(name);
            tracker.HasProcessChanged += changes.Add;
            tracker.Start();

            using var process = Process.Start(executable, "30");
            Assert.True(changes.TryTake(out var started, TimeSpan.FromSeconds(10)));
            process.Kill();
            Assert.True(changes.TryTake(out var ended, TimeSpan.FromSeconds(10)));

            Assert.Equal((true, false), (started, ended));
        }
    }
}
