/*
 * COM interface of a parameter control that extends IMipParameter with clearing, display/raw
 * conversion, enumerated-set editing, asynchronous change notification and a title. Its
 * conversions mirror those of IDisplayRawPairCollection but take values by value, and its index
 * pair lets a caller move between a raw value and its position in the enumerated set. Late-bound
 * callers reach RawValue as the default member.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIPPARAMLib
{
    [TypeLibType(4160), Guid("1E0217B2-35B9-4475-84D4-A3AD99535910"), ComImport, DefaultMember("RawValue")]
    public interface IMipParamCtrl : IMipParameter
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ClearParam();

        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertDisplayStringToRawValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplay);

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertRawValueToDisplayString([In, MarshalAs(UnmanagedType.Struct)] object varValue);

        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void EnumAdd([In, MarshalAs(UnmanagedType.Struct)] object varRawValue, [In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);

        /// <summary>
        /// Hands the control a window handle, message and wParam together with an event sink; the
        /// same three values appear in IMipParamEventSink.Advise, and the sink is passed by ref so
        /// it can come back changed.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AdviseAsync([In] int hWnd, [In] int uMsg, [In] int wParam, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IMipParamEventSink pLink);
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Title([MarshalAs(UnmanagedType.BStr)] out string pVal);

        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ConvertRawValueToIndex([In, MarshalAs(UnmanagedType.Struct)] object varValue);

        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertIndexToRawValue([In] int iIndex);
    }
}
