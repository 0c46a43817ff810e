/*
 * Dual COM interface of a collection that maps raw VARIANT values to display strings and back, so
 * callers may bind through the vtable or through IDispatch using the dispatch ids given. Member
 * order here fixes the vtable slots, so reordering or inserting members would send calls to the
 * wrong method.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIPPARAMLib
{
    [ComImport, Guid("7EBE373F-C40B-4833-B611-50FB9B747A36"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDisplayRawPairCollection : IEnumerable
    {
        /// <summary>
        /// Redeclared with new so foreach gets the COM enumerator; id -4 marks it as the
        /// collection's enumeration member.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Add([In][MarshalAs(UnmanagedType.Struct)] object varRawValue, [In][MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);

        /// <summary>
        /// Returns the coclass interface type, which DisplayRawPairCollectionClass also implements.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DisplayRawPairCollection Clone();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertDisplayStringToRawValue([In][MarshalAs(UnmanagedType.BStr)] string bstrDisplay);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertRawValueToDisplayString([In][MarshalAs(UnmanagedType.Struct)] ref object pvarValue);

        /// <summary>
        /// Takes the raw value by value, unlike ConvertRawValueToDisplayString and
        /// ConvertRawValueToIndex, which take it by ref and so marshal it in both directions.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object LookupRawValue([In][MarshalAs(UnmanagedType.Struct)] object varRawValue);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ConvertRawValueToIndex([In][MarshalAs(UnmanagedType.Struct)] ref object pvarValue);
    }
}
