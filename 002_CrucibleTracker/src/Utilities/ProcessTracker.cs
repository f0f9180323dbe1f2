using System;
using System.Diagnostics;
using System.Threading;

namespace CrucibleTracker.Utilities
{
    /// <summary>
    /// Watches whether a process of the given name runs and raises HasProcessChanged on each
    /// change, checking once a second.
    /// </summary>
    public class ProcessTracker : IDisposable
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(1);

        private readonly string _processName;
        private Timer _timer;
        private bool _hasProcess;

        public ProcessTracker(string processName)
        {
            _processName = processName;
        }

        public event HasProcessChanged HasProcessChanged;

        public void Start()
        {
            // The first check runs at once. The first event comes only if the process already
            // runs, since _hasProcess starts false.
            _timer = new Timer(_ => Check(), null, TimeSpan.Zero, CheckInterval);
        }

        private void Check()
        {
            // GetProcessesByName takes the name without ".exe".
            var processes = Process.GetProcessesByName(_processName);
            var hasProcess = processes.Length > 0;
            foreach (var process in processes)
            {
                // Each Process holds a handle, so all are disposed.
                process.Dispose();
            }

            // Timer callbacks can overlap on pool threads, so the compare and set happen under one
            // lock.
            lock (this)
            {
                if (hasProcess == _hasProcess)
                {
                    return;
                }
                _hasProcess = hasProcess;
            }
            HasProcessChanged?.Invoke(hasProcess);
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
