/*
 * Sequential struct that IRenderSurface.Render returns and Configure takes by reference, so its
 * field order fixes the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Layout
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LayoutInfo
    {
        public uint Width;
        public uint Height;

        public int Format;
        public Interop.ItemDescriptor Descriptor;

        public nint Handle;
        public nint Context;
    }
}
