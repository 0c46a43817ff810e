/*
 * Byte-packed image header giving width, height, bytes per pixel and a raw pointer to the data.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsiVk3OriginalData
    {
        public Int32 Width;
        public Int32 Height;
        public Int32 BytesPerPixel;
        public IntPtr Data;
    }
}
