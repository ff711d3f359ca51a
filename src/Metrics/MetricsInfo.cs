/*
 * Sequential struct that IDisplayTarget.GetMetrics fills with pixel dimensions, depth, resolution,
 * bits per pixel, stride, scale and data size. Its field order and types set the native memory
 * layout, so they must match the native definition exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace Metrics
{
    [StructLayout(LayoutKind.Sequential)]
    public struct MetricsInfo
    {
        public uint Version;
        public uint PixelWidth;
        public uint PixelHeight;
        public uint Depth;
        public Interop.ItemDescriptor Palette;
        public uint XResolution;
        public uint YResolution;
        public uint BitsPerPixel;
        public uint Stride;
        public double XScale;
        public double YScale;
        public uint DataSize;

    }
}
