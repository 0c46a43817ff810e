/*
 * Declares five opaque value types, each reserving 32 bytes (eight ints) in sequential layout and
 * marked NativeCppClass, so managed code can hold native C++ objects inline by size without seeing
 * their fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core.ArrayData
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct FloatArrayData
    {
        fixed int _data[8];
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct DoubleArrayData
    {
        fixed int _data[8];
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct Int32ArrayData
    {
        fixed int _data[8];
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct Int16ArrayData
    {
        fixed int _data[8];
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct LineHeightData
    {
        fixed int _data[8];
    }
}
