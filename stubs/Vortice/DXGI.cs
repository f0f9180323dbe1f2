// Stand-in for Vortice.DXGI (no Windows GPU here): one adapter with one output showing the
// desktop of Desktop.cs, and a duplication that hands that desktop out frame by frame.
using System;
using System.Collections.Generic;
using SharpGen.Runtime;
using Vortice.Direct3D11;

namespace Vortice.DXGI
{
    public static class DXGI
    {
        public static void CreateDXGIFactory2<T>(bool debug, out T factory) where T : ComObject, new()
        {
            factory = new T();
        }
    }

    public class IDXGIFactory2 : ComObject
    {
        public IEnumerable<IDXGIAdapter1> Adapters1
        {
            get { yield return new IDXGIAdapter1(); }
        }
    }

    public class IDXGIAdapter1 : ComObject
    {
        /// <summary>The single output; its desktop is read when it is enumerated.</summary>
        public IEnumerable<IDXGIOutput> Outputs
        {
            get { yield return new IDXGIOutput { Native = Surface.ReadDesktop() }; }
        }
    }

    public class IDXGIOutput : ComObject
    {
        public OutputDescription Description
        {
            get
            {
                var desktop = (Surface)Native;
                return new OutputDescription { DesktopCoordinates = new RawRect { Right = desktop.Width, Bottom = desktop.Height } };
            }
        }
    }

    public class IDXGIOutput1 : IDXGIOutput
    {
        private const uint E_INVALIDARG = 0x80070057;

        /// <summary>A process may hold one duplication of the output at a time.</summary>
        public IDXGIOutputDuplication DuplicateOutput(ID3D11Device device)
        {
            if (IDXGIOutputDuplication.IsHeld)
            {
                throw new SharpGenException(E_INVALIDARG, "this output is already duplicated");
            }
            IDXGIOutputDuplication.IsHeld = true;
            return new IDXGIOutputDuplication { Native = Native };
        }
    }

    public struct OutputDescription
    {
        public RawRect DesktopCoordinates;
    }

    public struct RawRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public struct OutduplFrameInfo
    {
    }

    public struct SampleDescription
    {
        public int Count;
        public int Quality;
    }

    public enum Format
    {
        B8G8R8A8_UNorm = 87
    }

    /// <summary>A desktop frame; QueryInterface&lt;ID3D11Texture2D&gt; gives its texture.</summary>
    public class IDXGIResource : ComObject
    {
    }

    public class IDXGIOutputDuplication : ComObject
    {
        private const uint DXGI_ERROR_INVALID_CALL = 0x887A0001;
        private bool _isFrameAcquired;
        internal static bool IsHeld;

        /// <summary>The desktop always has a new frame; one frame may be held at a time.</summary>
        public void AcquireNextFrame(int timeoutInMilliseconds, out OutduplFrameInfo frameInfo, out IDXGIResource desktopResource)
        {
            if (_isFrameAcquired)
            {
                throw new SharpGenException(DXGI_ERROR_INVALID_CALL, "the previous frame was not released");
            }
            _isFrameAcquired = true;
            frameInfo = new OutduplFrameInfo();
            desktopResource = new IDXGIResource { Native = Native };
        }

        public void ReleaseFrame()
        {
            _isFrameAcquired = false;
        }

        public override void Dispose()
        {
            IsHeld = false;
        }
    }
}
