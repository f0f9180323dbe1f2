/*
 * Disposable tracker contract: holds the last active window title and raises an event when it
 * changes.
 */
using System;

namespace CrucibleTracker
{
    public delegate void ActiveWindowChanged(string windowTitle);

    public interface IActiveWindowTracker : IDisposable
    {
        string LastActiveWindowTitle { get; }
        event ActiveWindowChanged ActiveWindowChanged;
    }
}
