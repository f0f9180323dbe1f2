/*
 * Times the capture of up to 100 desktop frames from the first output of the first adapter, using
 * DXGI desktop duplication. CaptureDesktop creates the device, the duplication and a description
 * for a CPU-readable texture, then runs one warmup frame. In the timed loop, RetrieveFrame
 * acquires a frame and copies it into a shared staging texture, ProcessFrame maps that texture
 * into a GDI+ bitmap, and ReleaseFrame returns the frame. Every successfully acquired frame is
 * released before the next acquire, and only the loop's elapsed milliseconds are returned.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Linq;
using SharpGen.Runtime;
using Vortice.Direct3D11;
using Vortice.DXGI;

namespace DesktopCapture
{
    public class DesktopDuplicator
    {
        private IDXGIOutputDuplication _desktopDuplication;
        private ID3D11Device _device;
        private int _height;
        private OutputDescription _outputDescription;
        private Texture2DDescription _textureDesc;
        private int _width;
        private ID3D11Texture2D _desktopImageTexture;
        private ID3D11DeviceContext _deviceContext;
        /// <summary>
        /// This is the HRESULT AcquireNextFrame raises when no new frame arrives within the
        /// timeout, and RetrieveFrame turns it into a false result rather than an error.
        /// </summary>
        private const uint DXGI_ERROR_WAIT_TIMEOUT = 0x887A0027;
        public long CaptureDesktop()
        {
            DXGI.CreateDXGIFactory2<IDXGIFactory2>(false, out var dxgiFactory2);
            using IDXGIAdapter1 adapter = dxgiFactory2.Adapters1.First();
            dxgiFactory2.Dispose();

            D3D11.D3D11CreateDevice(
                adapter,
                Vortice.Direct3D.DriverType.Unknown,
                DeviceCreationFlags.None,
                null,
                out _device,
                out _deviceContext);

            using IDXGIOutput output = adapter.Outputs.First();
            using var output1 = output.QueryInterface<IDXGIOutput1>();
            _desktopDuplication = output1.DuplicateOutput(_device);
            _outputDescription = output.Description;
            // The size comes from desktop coordinates, so an output spanning Left 1920 to Right
            // 3840 gives a width of 1920.
            _width = _outputDescription.DesktopCoordinates.Right - _outputDescription.DesktopCoordinates.Left;
            _height = _outputDescription.DesktopCoordinates.Bottom - _outputDescription.DesktopCoordinates.Top;
            // Staging usage with CPU read access is what lets ProcessFrame map the copy, and the
            // B8G8R8A8 format gives the 4 bytes per pixel that its row copy assumes.
            _textureDesc = new Texture2DDescription
            {
                CpuAccessFlags = CpuAccessFlags.Read,
                BindFlags = BindFlags.None,
                Format = Format.B8G8R8A8_UNorm,
                Width = _width,
                Height = _height,
                OptionFlags = ResourceOptionFlags.None,
                MipLevels = 1,
                ArraySize = 1,
                SampleDescription = { Count = 1, Quality = 0 },
                Usage = Usage.Staging
            };
            // Warmup
            if (RetrieveFrame())
            {
                // Release frame move on
                ReleaseFrame();
            }
            var sw = new Stopwatch();
            sw.Start();
            // A frame that times out costs up to 500 ms, is skipped, and still counts toward the
            // 100 iterations and the measured time.
            for (var i = 0; i < 100; i++)
            {
                if (RetrieveFrame())
                {
                    // The finally block releases the frame even if the copy throws, so the
                    // duplication is never left holding a frame it cannot acquire again.
                    try
                    {
                        ProcessFrame(i);
                    }
                    finally
                    {
                        ReleaseFrame();
                    }
                }
                
            }
            sw.Stop();
            // Released after timing, so a later call, or another capture in this process, can
            // duplicate the output again with a new device and texture.
            _desktopDuplication.Dispose();
            // RetrieveFrame creates the texture lazily, so it is set back to null here and a later
            // call builds it again on the new device.
            _desktopImageTexture.Dispose();
            _desktopImageTexture = null;
            _deviceContext.Dispose();
            _device.Dispose();
            return sw.ElapsedMilliseconds;
        }
        private void ReleaseFrame()
        {
            _desktopDuplication.ReleaseFrame();
        }
        

        private unsafe void ProcessFrame(int c)
        {
            // Map returns a RowPitch that can be larger than width times 4 because of padding,
            // which is why the copy below goes row by row.
            MappedSubresource map = _device.ImmediateContext.Map(_desktopImageTexture, 0, MapMode.Read);
            using var bitmap = new Bitmap(_width, _height, PixelFormat.Format32bppRgb);
            var boundsRect = new Rectangle(0, 0, _width, _height);

            // copy bitmap
            BitmapData mapDest = bitmap.LockBits(boundsRect, ImageLockMode.WriteOnly, bitmap.PixelFormat);
            IntPtr sourcePtr = map.DataPointer;
            IntPtr destPtr = mapDest.Scan0;
            // For a width of 1920 this is 7680 bytes per row, and the (long) casts keep y times
            // pitch from overflowing int on tall images.
            var rowSize = _width * 4;
            for (var y = 0; y < _height; y++)
            {
                Buffer.MemoryCopy(
                    (byte*)sourcePtr.ToPointer() + (long)y * map.RowPitch,
                    (byte*)destPtr.ToPointer() + (long)y * mapDest.Stride,
                    rowSize,
                    rowSize);
            }

            bitmap.UnlockBits(mapDest);
            _device.ImmediateContext.Unmap(_desktopImageTexture, 0);
        }
        private bool RetrieveFrame()
        {
            // create texture to hold frame
            if (_desktopImageTexture == null)
            {
                // The texture is created once and reused, and each CopyResource overwrites the
                // previous frame in it.
                _desktopImageTexture = _device.CreateTexture2D(_textureDesc);
            }

            IDXGIResource screenResource;
            try
            {
                // On success the frame stays acquired until ReleaseFrame is called.
                _desktopDuplication.AcquireNextFrame(500, out var frameInfo, out screenResource);
            }
            catch (SharpGenException ex)
            {
                if (ex.HResult == unchecked((int)DXGI_ERROR_WAIT_TIMEOUT))
                    return false;
                else
                    throw;
            }

            // get texture and copy it using the current image context
            using (screenResource)
                using (var screenTexture = screenResource.QueryInterface<ID3D11Texture2D>())
                    _device.ImmediateContext.CopyResource(_desktopImageTexture, screenTexture);
            return true;
        }
    }
}
