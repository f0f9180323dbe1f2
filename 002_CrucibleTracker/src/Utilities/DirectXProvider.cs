/*
 * Creates a Direct3D 11 device on the first adapter that DirectXHelper lists, and exposes that
 * adapter, its first output and the device. A static helper is created once per type, and each
 * InitDevice call disposes it and builds a new one first. Also adds a lazy line reader for
 * StreamReader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vortice.Direct3D;
using Vortice.Direct3D11;
using Vortice.DXGI;
using Device = Vortice.Direct3D11.ID3D11Device;
using Adapter = Vortice.DXGI.IDXGIAdapter1;
using Output = Vortice.DXGI.IDXGIOutput;

namespace CrucibleTracker.Utilities {
    public class DirectXProvider : IDisposable {
        public DirectXProvider() {
            InitDevice();
        }

        public Device Device {
            get; private set;
        }

        public Adapter FirstAdapter {
            get; private set;
        }

        /// <summary>
        /// Queried on each read; First throws if the adapter has no outputs.
        /// </summary>
        public Output Output {
            get {
                return FirstAdapter.Outputs.First();
            }
        }

        static DirectXHelper dx;
        static DirectXProvider() {
            dx = new DirectXHelper();
        }

        /// <summary>
        /// Errors disposing the old helper are only logged, while any failure building the new one
        /// is logged and rethrown.
        /// </summary>
        public void InitDevice() {
            try {
                dx?.Dispose();
            } catch(Exception e) {
                Serilog.Log.Logger.Warning(e, "disposing directxhelper");
            } finally {
                dx = null;
            }

            try {
                dx = new DirectXHelper();
                FirstAdapter = dx.Adapters.First();
                Device = dx.CreateDevice(FirstAdapter);
            } catch(Exception e) {
                Serilog.Log.Logger.Error(e, "init directxhelper 2");
                throw;
            }
        }

        public void Dispose() {

            FirstAdapter?.Dispose();
            Device?.Dispose();
        }
    }

    public static class StreamReaderExtensions {
        /// <summary>
        /// Yields lines lazily until EndOfStream, so nothing is read until the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<string> ReadAllLines(this System.IO.StreamReader reader) {
            while(!reader.EndOfStream) {
                yield return reader.ReadLine();
            }
        }
    }
}
