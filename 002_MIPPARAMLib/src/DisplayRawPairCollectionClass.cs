/*
 * Runtime-callable wrapper for a creatable COM collection of display/raw value pairs. Every method
 * is an extern stub that the runtime forwards to the COM object, so no managed code runs here. The
 * class exposes both IDisplayRawPairCollection and the DisplayRawPairCollection coclass interface,
 * and its members carry the same dispatch ids as that interface.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	[ComImport, ClassInterface(ClassInterfaceType.None), Guid("A5D5C970-1DF8-44A5-9B2A-E9E9428D17D7"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class DisplayRawPairCollectionClass : IDisplayRawPairCollection, DisplayRawPairCollection, IEnumerable {
		/// <summary>
		/// Dispatch id -4 is the standard COM new-enum id, which is what lets foreach walk the
		/// collection; the custom marshaler turns the returned IEnumVARIANT into an IEnumerator.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();
		/// <summary>
		/// Raw value comes first and display string second, the reverse of DisplayRawPair's field
		/// order.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void Add([In][MarshalAs(UnmanagedType.Struct)] object varRawValue, [In][MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);
		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern DisplayRawPairCollection Clone();
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object ConvertDisplayStringToRawValue([In][MarshalAs(UnmanagedType.BStr)] string bstrDisplay);
		/// <summary>
		/// Takes the value by ref, so it is marshaled in both directions and the COM side can write
		/// back to the caller's variable.
		/// </summary>
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ConvertRawValueToDisplayString([In][MarshalAs(UnmanagedType.Struct)] ref object pvarValue);
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object LookupRawValue([In][MarshalAs(UnmanagedType.Struct)] object varRawValue);
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int ConvertRawValueToIndex([In][MarshalAs(UnmanagedType.Struct)] ref object pvarValue);
	}
}
