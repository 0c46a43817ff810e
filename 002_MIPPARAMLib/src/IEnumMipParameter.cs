/*
 * IUnknown-based COM enumerator over IMipParameter objects, offering only Next and Skip, so
 * iteration moves forward.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIPPARAMLib
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("79C5C6C5-4955-4777-B383-2E9703063418")]
    public interface IEnumMipParameter
    {
        /// <summary>
        /// Each fetched parameter arrives as an interface pointer in rgVar, and pCeltFetched gives
        /// the count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Next([In] uint celt, [MarshalAs(UnmanagedType.Interface)] out IMipParameter rgVar, out uint pCeltFetched);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Skip([In] uint celt);
    }
}
