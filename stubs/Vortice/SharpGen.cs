// Stand-in for the SharpGen runtime under the Vortice DirectX bindings: no Windows GPU here, so
// DirectX is replaced by an in-memory desktop (see Desktop.cs). Only what the project calls.
using System;

namespace SharpGen.Runtime
{
    /// <summary>
    /// A wrapper of one native object; QueryInterface gives another view of the same object.
    /// </summary>
    public class ComObject : IDisposable
    {
        internal object Native;

        public T QueryInterface<T>() where T : ComObject, new()
        {
            return new T { Native = Native };
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A failed DirectX call, carrying its HRESULT.
    /// </summary>
    public class SharpGenException : Exception
    {
        public SharpGenException(uint hResult, string message) : base(message)
        {
            HResult = unchecked((int)hResult);
        }
    }
}
