/*
 * Declares two opaque value types, one per namespace, each reserving 8 bytes (two ints) in
 * sequential layout and marked NativeCppClass, holding native C++ objects by size only.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct D3ViewerNative
    {
        fixed int _data[2];
    }
}

namespace Localization
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct LanguageSupport
    {
        fixed int _data[2];
    }
}
