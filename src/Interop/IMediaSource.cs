/*
 * Declares an IUnknown-based COM interface that produces display targets from a URI string or a
 * byte buffer, and render surfaces from dimensions or from an attached display target. It also has
 * argument-free lifecycle calls. Every method returns a uint status, so its real results come back
 * through out parameters.
 */
using Layout;
using System;
using System.Runtime.InteropServices;

namespace Interop
{
    /// <summary>
    /// With an IUnknown interface, the order of declarations sets the native vtable slots, so
    /// reordering or inserting members would call the wrong native entries.
    /// </summary>
    [ComImport]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("327ABDA7-072B-11D3-9D7B-0000F81EF32E")]
    public interface IMediaSource
    {
        uint Initialize();

        uint OpenItem(
            [In]
                string uri,
            out Surfaces.IDisplayTarget bitmap);

        /// <summary>
        /// bits is marshalled as a pointer to its first element, so the native side gets no length
        /// except bitsCount.
        /// </summary>
        uint WriteBuffer(
            [In, MarshalAs(UnmanagedType.LPArray)]
                    byte[] bits,
            uint bitsCount,
            BufferRequest properties,
            out Surfaces.IDisplayTarget bitmap);

        uint QueryInfo(
            uint width,
            uint height,
            ItemDescriptor pixelShaderEffect,
            out Rendering.IRenderSurface blender);

        uint Attach(
            Surfaces.IDisplayTarget srcBitmap,
            uint destLeft,
            uint destTop,
            ItemDescriptor pixelShaderEffect,
            ChannelSettings effect,
            out Rendering.IRenderSurface renderer);

        uint Reset();
        uint Start();
        uint Stop();
        uint Pause();
        uint Resume();
        uint Flush();
        uint Close();
        uint Release();
    }
}
