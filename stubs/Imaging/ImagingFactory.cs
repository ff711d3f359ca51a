// Stand-in for the device's COM imaging library, which this machine does not have: a managed
// imaging factory and image, decoded and drawn with System.Drawing. Members nothing calls return
// E_NOTIMPL.
using System;
using System.Drawing;
using System.IO;
using Interop;
using Metrics;
using Rendering;
using Surfaces;

namespace Imaging
{
    public class ImagingFactory : IMediaSource
    {
        private const uint S_OK = 0;
        internal const uint E_NOTIMPL = 0x80004001;

        public uint OpenItem(string uri, out IDisplayTarget bitmap)
        {
            using (Image image = Image.FromFile(uri))
            {
                bitmap = new ImagingImage(new Bitmap(image));
            }
            return S_OK;
        }

        public uint WriteBuffer(byte[] bits, uint bitsCount, BufferRequest properties, out IDisplayTarget bitmap)
        {
            using (Image image = Image.FromStream(new MemoryStream(bits, 0, (int)bitsCount)))
            {
                bitmap = new ImagingImage(new Bitmap(image));
            }
            return S_OK;
        }

        public uint Initialize() { return E_NOTIMPL; }

        public uint QueryInfo(uint width, uint height, ItemDescriptor pixelShaderEffect, out IRenderSurface blender)
        {
            blender = null;
            return E_NOTIMPL;
        }

        public uint Attach(IDisplayTarget srcBitmap, uint destLeft, uint destTop, ItemDescriptor pixelShaderEffect, ChannelSettings effect, out IRenderSurface renderer)
        {
            renderer = null;
            return E_NOTIMPL;
        }

        public uint Reset() { return E_NOTIMPL; }
        public uint Start() { return E_NOTIMPL; }
        public uint Stop() { return E_NOTIMPL; }
        public uint Pause() { return E_NOTIMPL; }
        public uint Resume() { return E_NOTIMPL; }
        public uint Flush() { return E_NOTIMPL; }
        public uint Close() { return E_NOTIMPL; }
        public uint Release() { return E_NOTIMPL; }
    }

    /// <summary>
    /// A decoded image. Paint takes a native RECT: the Rectangle's X, Y, Width and Height carry
    /// left, top, right and bottom.
    /// </summary>
    public class ImagingImage : IDisplayTarget
    {
        private readonly Bitmap bitmap;

        public ImagingImage(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public uint GetMetrics(out MetricsInfo desc)
        {
            desc = new MetricsInfo();
            desc.XResolution = (uint)bitmap.Width;
            desc.YResolution = (uint)bitmap.Height;
            return 0;
        }

        public uint Paint(nint hdc, ref Rectangle destination, nint source)
        {
            using (Graphics graphics = Graphics.FromHdc(hdc))
            {
                graphics.DrawImage(bitmap, Rectangle.FromLTRB(destination.X, destination.Y, destination.Width, destination.Height));
            }
            return 0;
        }

        public uint GetSize(out Size size)
        {
            size = Size.Empty;
            return ImagingFactory.E_NOTIMPL;
        }

        public uint SetMode(uint alpha) { return ImagingFactory.E_NOTIMPL; }
        public uint Present() { return ImagingFactory.E_NOTIMPL; }

        public uint Split(uint subLeft, uint subTop, out IDisplayTarget surface)
        {
            surface = null;
            return ImagingFactory.E_NOTIMPL;
        }
    }
}
