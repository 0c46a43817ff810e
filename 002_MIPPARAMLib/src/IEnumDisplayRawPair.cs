/*
 * IUnknown-only COM enumerator over DisplayRawPair items, usable only through the vtable since it
 * has no IDispatch side; Next, Skip, Reset and Clone follow the usual COM enumerator pattern.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIPPARAMLib
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("FCB29042-B575-4812-9FC9-3541B7F5F822")]
    public interface IEnumDisplayRawPair
    {
        /// <summary>
        /// pCeltFetched reports how many items Next actually produced, which can be below celt at
        /// the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Next([In] uint celt, out DisplayRawPair rgVar, [ComAliasName("MIPPARAMLib.ULONG")] out uint pCeltFetched);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Skip([In] uint celt);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Reset();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumDisplayRawPair Clone();
    }
}
