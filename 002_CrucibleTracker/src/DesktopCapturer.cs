using System;
using System.Drawing;
using System.Drawing.Imaging;
using CrucibleTracker.Utilities;
using SharpGen.Runtime;
using Vortice.Direct3D11;
using Vortice.DXGI;

namespace CrucibleTracker
{
    /// <summary>
    /// Copies the latest frame of the provider's output through DXGI desktop duplication.
    /// </summary>
    public class DesktopCapturer : IDesktopCapturer
    {
        /// <summary>
        /// HRESULT that DXGI gives when no new frame came within the timeout. It is caught on its
        /// own, so a still desktop never triggers the device rebuild.
        /// </summary>
        private const uint DXGI_ERROR_WAIT_TIMEOUT = 0x887A0027;
        private const int FrameTimeoutMilliseconds = 500;

        private readonly DirectXProvider _directXProvider;
        private IDXGIOutputDuplication _desktopDuplication;
        private ID3D11Texture2D _stagingTexture;
        private Bitmap _lastFrame;
        private int _width;
        private int _height;

        public DesktopCapturer(DirectXProvider directXProvider)
        {
            _directXProvider = directXProvider;
        }

        /// <summary>
        /// Without a new frame in time, a copy of the last one (null before the first). On another
        /// DirectX failure the device is made anew and the capture retried once.
        /// </summary>
        public Bitmap GetLatestFrame(bool isRetry = false)
        {
            try
            {
                // Null at first and after Release, so the duplication is built again on the
                // current device.
                if (_desktopDuplication == null)
                {
                    DuplicateOutput();
                }

                IDXGIResource screenResource;
                try
                {
                    _desktopDuplication.AcquireNextFrame(FrameTimeoutMilliseconds, out _, out screenResource);
                }
                catch (SharpGenException ex) when (ex.HResult == unchecked((int)DXGI_ERROR_WAIT_TIMEOUT))
                {
                    // Cloned, so the caller may dispose its bitmap while _lastFrame is kept.
                    return (Bitmap)_lastFrame?.Clone();
                }

                try
                {
                    using (screenResource)
                    using (var screenTexture = screenResource.QueryInterface<ID3D11Texture2D>())
                    {
                        // The duplicated frame is GPU memory the CPU cannot read. It is copied
                        // into the staging texture, which can be mapped.
                        _directXProvider.Device.ImmediateContext.CopyResource(_stagingTexture, screenTexture);
                    }
                    _lastFrame?.Dispose();
                    _lastFrame = CopyStagingTexture();
                }
                finally
                {
                    // DXGI wants each acquired frame released before the next AcquireNextFrame, so
                    // this runs even when the copy throws.
                    _desktopDuplication.ReleaseFrame();
                }
                return (Bitmap)_lastFrame.Clone();
            }
            catch (SharpGenException ex) when (!isRetry)
            {
                // Retried only once: the call passes true, so a second failure reaches the caller.
                // The device is made anew first, then Release drops the duplication and texture of
                // the old one.
                Serilog.Log.Logger.Warning(ex, "desktop duplication failed, creating the device again");
                _directXProvider.InitDevice();
                Release();
                return GetLatestFrame(true);
            }
        }

        private void DuplicateOutput()
        {
            var output = _directXProvider.Output;
            // From the output's desktop rectangle, e.g. 1920 by 1080. The staging texture and
            // every bitmap share this size.
            _width = output.Description.DesktopCoordinates.Width();
            _height = output.Description.DesktopCoordinates.Height();
            _desktopDuplication = output.QueryInterface<IDXGIOutput1>().DuplicateOutput(_directXProvider.Device);
            // Only a staging texture with CPU read access can be mapped for reading. B8G8R8A8 is
            // the format desktop duplication delivers.
            _stagingTexture = _directXProvider.Device.CreateTexture2D(new Texture2DDescription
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
            });
        }

        private unsafe Bitmap CopyStagingTexture()
        {
            var context = _directXProvider.Device.ImmediateContext;
            var map = context.Map(_stagingTexture, 0, MapMode.Read);
            // Format32bppRgb stores B, G, R and an ignored byte, the same layout as B8G8R8A8, so
            // rows copy unchanged.
            var bitmap = new Bitmap(_width, _height, PixelFormat.Format32bppRgb);
            var bitmapData = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            // Pixel bytes in one row, e.g. 1920 * 4 = 7680.
            var rowSize = _width * 4;
            for (var y = 0; y < _height; y++)
            {
                // Row by row, since RowPitch and Stride may both be wider than a row.
                Buffer.MemoryCopy(
                    (byte*)map.DataPointer.ToPointer() + (long)y * map.RowPitch,
                    (byte*)bitmapData.Scan0.ToPointer() + (long)y * bitmapData.Stride,
                    rowSize,
                    rowSize);
            }
            bitmap.UnlockBits(bitmapData);
            context.Unmap(_stagingTexture, 0);
            return bitmap;
        }

        private void Release()
        {
            _desktopDuplication?.Dispose();
            _desktopDuplication = null;
            _stagingTexture?.Dispose();
            _stagingTexture = null;
        }

        /// <summary>
        /// The DirectXProvider is not disposed here.
        /// </summary>
        public void Dispose()
        {
            Release();
            _lastFrame?.Dispose();
        }
    }
}
