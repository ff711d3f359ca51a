/*
 * IUnknown-based COM interface for a surface that reports its extent and descriptor. Render fills
 * a LayoutInfo for a bounds rectangle, Configure takes one back by reference, and Begin and End
 * carry no arguments.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Rendering
{
    [ComImport]
    [ComVisible(true)]
    [Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRenderSurface
    {
        uint GetExtent(out Size size);

        uint GetDescriptor(
            out Interop.ItemDescriptor out_deviceContext);

        /// <summary>
        /// bounds is passed by ref, so the native side receives a pointer to the caller's
        /// Rectangle.
        /// </summary>
        uint Render(
            ref Rectangle bounds,
            uint lockExclusiveFlag,
            Interop.ItemDescriptor deviceContext,
            out Layout.LayoutInfo lockedEffect);

        uint Configure(
            ref Layout.LayoutInfo renderedEffect);

        uint Begin();

        uint End();
    }

}
