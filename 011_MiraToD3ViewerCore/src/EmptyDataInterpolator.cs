/*
 * Reserves 8 bytes of sequential storage for a native C++ interpolator object, with no
 * managed-visible fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>高さ未確定のデータを補間するクラス</summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential)]
    unsafe struct EmptyDataInterpolator
    {
        fixed int _data[2];
    }
}
