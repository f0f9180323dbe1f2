// Stand-in for Vortice.Direct3D11 and Vortice.Direct3D (no Windows GPU here): textures are byte
// arrays in memory; a staging texture with CPU read access can be mapped, like in Direct3D.
using System;
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using Vortice.DXGI;

namespace Vortice.Direct3D
{
    public enum DriverType
    {
        Unknown = 0
    }

    public enum FeatureLevel
    {
        Level_11_0 = 0xb000
    }
}

namespace Vortice.Direct3D11
{
    public static class D3D11
    {
        /// <summary>
        /// Ignores every argument and always succeeds; the real call can fail with an HRESULT, for
        /// example when no feature level given is supported.
        /// </summary>
        public static void D3D11CreateDevice(IDXGIAdapter1 adapter, Direct3D.DriverType driverType, DeviceCreationFlags flags, Direct3D.FeatureLevel[] featureLevels, out ID3D11Device device, out ID3D11DeviceContext immediateContext)
        {
            device = new ID3D11Device();
            immediateContext = device.ImmediateContext;
        }
    }

    public class ID3D11Device : ComObject
    {
        public ID3D11DeviceContext ImmediateContext { get; } = new ID3D11DeviceContext();

        public ID3D11Texture2D CreateTexture2D(Texture2DDescription description)
        {
            // Rows are aligned to 256 bytes, so RowPitch can be wider than Width * 4.
            var rowPitch = (description.Width * 4 + 255) / 256 * 256;
            return new ID3D11Texture2D { Native = new Surface(description.Width, description.Height, rowPitch), Description = description };
        }
    }

    public class ID3D11Texture2D : ComObject
    {
        internal Texture2DDescription Description;
        internal GCHandle MappedHandle;
    }

    public class ID3D11DeviceContext : ComObject
    {
        private const uint E_INVALIDARG = 0x80070057;

        /// <summary>
        /// Copies only the overlap of two sizes; Direct3D needs both textures alike in size and
        /// format.
        /// </summary>
        public void CopyResource(ID3D11Texture2D destination, ID3D11Texture2D source)
        {
            ((Surface)destination.Native).CopyFrom((Surface)source.Native);
        }

        /// <summary>
        /// The subresource and mode arguments are ignored here.
        /// </summary>
        public MappedSubresource Map(ID3D11Texture2D resource, int subresource, MapMode mode)
        {
            if (resource.Description.Usage != Usage.Staging || !resource.Description.CpuAccessFlags.HasFlag(CpuAccessFlags.Read))
            {
                throw new SharpGenException(E_INVALIDARG, "only a staging texture with CPU read access can be mapped");
            }
            var surface = (Surface)resource.Native;
            resource.MappedHandle = GCHandle.Alloc(surface.Pixels, GCHandleType.Pinned);
            return new MappedSubresource { DataPointer = resource.MappedHandle.AddrOfPinnedObject(), RowPitch = surface.RowPitch };
        }

        public void Unmap(ID3D11Texture2D resource, int subresource)
        {
            if (resource.MappedHandle.IsAllocated)
            {
                resource.MappedHandle.Free();
            }
        }
    }

    public struct Texture2DDescription
    {
        public int Width;
        public int Height;
        public int MipLevels;
        public int ArraySize;
        public Format Format;
        public SampleDescription SampleDescription;
        public Usage Usage;
        public BindFlags BindFlags;
        public CpuAccessFlags CpuAccessFlags;
        public ResourceOptionFlags OptionFlags;
    }

    public struct MappedSubresource
    {
        public IntPtr DataPointer;
        public int RowPitch;
    }

    public enum Usage
    {
        Default = 0,
        Staging = 3
    }

    [Flags]
    public enum CpuAccessFlags
    {
        None = 0,
        Read = 0x20000
    }

    [Flags]
    public enum BindFlags
    {
        None = 0
    }

    [Flags]
    public enum ResourceOptionFlags
    {
        None = 0
    }

    [Flags]
    public enum DeviceCreationFlags
    {
        None = 0
    }

    public enum MapMode
    {
        Read = 1
    }
}
