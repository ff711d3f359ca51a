/*
 * IUnknown-based COM interface for a surface that reports its size and MetricsInfo, sets a uint
 * mode, paints to a device context given as a raw handle, and presents.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Surfaces
{
    [ComImport]
    [ComVisible(true)]
    [Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDisplayTarget
    {
        uint GetSize(
                [Out] out Size size);

        uint GetMetrics(
                out Metrics.MetricsInfo desc);

        uint SetMode(
                uint alpha);

        uint Paint(
                nint hdc,
            ref Rectangle destination,
                nint source);

        uint Present();
        
        /// <summary>
        /// Split returns its sub-surface as another IDisplayTarget, so that result can be split
        /// again.
        /// </summary>
        uint Split(
                uint subLeft,
                uint subTop,
            out IDisplayTarget surface);
    }

}
