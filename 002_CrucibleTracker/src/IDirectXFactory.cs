/*
 * Internal factory contract that creates a DXGI adapter through Vortice.
 */
using Vortice.DXGI;

namespace CrucibleTracker
{
    internal interface IDirectXFactory
    {
        IDXGIAdapter1 CreateAdapter();
    }
}
