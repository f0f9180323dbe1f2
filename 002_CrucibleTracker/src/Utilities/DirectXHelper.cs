using System;
using System.Collections.Generic;
using Vortice.Direct3D;
using Vortice.Direct3D11;
using Vortice.DXGI;

namespace CrucibleTracker.Utilities
{
    /// <summary>
    /// Owns the DXGI factory; lists its adapters and creates a D3D11 device on one.
    /// </summary>
    public class DirectXHelper : IDisposable
    {
        private readonly IDXGIFactory2 _factory;

        public DirectXHelper()
        {
            DXGI.CreateDXGIFactory2(false, out _factory);
        }

        public IEnumerable<IDXGIAdapter1> Adapters => _factory.Adapters1;

        public ID3D11Device CreateDevice(IDXGIAdapter1 adapter)
        {
            D3D11.D3D11CreateDevice(adapter, DriverType.Unknown, DeviceCreationFlags.None, null, out var device, out _);
            return device;
        }

        public void Dispose()
        {
            _factory.Dispose();
        }
    }
}
