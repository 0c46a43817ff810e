/*
 * Declares .NET views of a COM type library so managed code can create and call its parameter
 * objects, parameter and variant collections, event sinks and a property-list control. Every type
 * here is marked ComImport, so none has a managed body. Extern members are routed by the runtime
 * to the COM object identified by each class's Guid, with arguments converted as their MarshalAs
 * attributes say (object as VARIANT, string as BSTR). The coclasses pair a callable interface with
 * IMipParameterEvents through ComSourceInterfaces, so attaching a handler to OnValueChanged,
 * OnInfoChanged or Disconnect subscribes to the COM object's outgoing notifications. Both
 * collections support foreach through the standard enumerator marshaler.
 */
namespace MIPPARAMLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual interface, so callers can bind through the vtable or late-bound through IDispatch.
    /// Declaration order fixes the vtable slots, so members must not be reordered or removed, and
    /// each DispId must match the type library because dispatch calls are resolved by number rather
    /// than by name. DefaultMember marks RawValue as the member used when the object is read or
    /// written without a member name.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), DefaultMember("RawValue"), Guid("D8DA140B-EC14-4576-81CE-EF2C9339168F")]
    public interface IMipParameter
    {
        /// <summary>
        /// Because PreserveSig is not set, a failing HRESULT from the COM side surfaces as a
        /// managed exception instead of a return code; the same holds for every method in these
        /// interfaces.
        /// </summary>
        [DispId(1)]
        void ClearParam();
        /// <summary>
        /// The result is marshaled from a VARIANT, so its boxed managed type follows whatever
        /// variant type the COM side chooses; callers should not assume a particular type.
        /// </summary>
        [DispId(7)] [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertDisplayStringToRawValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplay);
        /// <summary>
        /// Reverse direction of ConvertDisplayStringToRawValue: the boxed argument is converted to
        /// a VARIANT on the way in, and the text comes back as a BSTR.
        /// </summary>
        [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertRawValueToDisplayString([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        /// <summary>
        /// Takes one raw value and the display text to pair with it; the value travels as a VARIANT
        /// and the text as a BSTR.
        /// </summary>
        [DispId(0x12)]
        void EnumAdd([In, MarshalAs(UnmanagedType.Struct)] object varRawValue, [In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);
        /// <summary>
        /// hWnd, uMsg and wParam are plain 32-bit ints, so a window handle must fit in 32 bits to
        /// be passed here. pLink is marshaled in both directions, so after the call the caller's
        /// variable may refer to a different sink than the one passed in.
        /// </summary>
        [DispId(0x15)]
        void AdviseAsync([In] int hWnd, [In] int uMsg, [In] int wParam, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IMipParamEventSink pLink);
        /// <summary>
        /// Delivers the title through an out BSTR parameter rather than a return value, so callers
        /// read it as Title(out var s).
        /// </summary>
        [DispId(0x17)]
        void Title([MarshalAs(UnmanagedType.BStr)] out string pVal);
        /// <summary>
        /// Maps a raw VARIANT value to an int index; ConvertIndexToRawValue below goes the other
        /// way, from an index to a VARIANT.
        /// </summary>
        [DispId(0x18)]
        int ConvertRawValueToIndex([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [DispId(0x19)] [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertIndexToRawValue([In] int iIndex);
    }

    /// <summary>
    /// Dual interface over a collection of IMipParameter objects; deriving from IEnumerable lets
    /// managed code iterate it with foreach.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("40C30447-F1A8-41D1-8039-B3FE3C37E27C"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMipParameterCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the IEnumVARIANT
        /// the COM object returns as a managed IEnumerator, and new hides the inherited IEnumerable
        /// declaration.
        /// </summary>
        [DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Accepts only objects exposing IMipParameter, passed to the COM side as an interface
        /// pointer.
        /// </summary>
        [DispId(3)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] IMipParameter varItem);
        /// <summary>
        /// Takes the direction as an int rather than a bool, so it is marshaled as a 4-byte
        /// integer.
        /// </summary>
        [DispId(4)]
        void Sort([In] int bAscending);
    }

    /// <summary>
    /// Dispatch-only outgoing interface: the COM object raises each notification through
    /// IDispatch.Invoke using DispIds 1 to 3. Those numbers, not the method names, tie the COM
    /// callbacks to the managed handlers.
    /// </summary>
    [ComImport, Guid("FCD0177C-2038-49EA-A580-2B63FFAD6701"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface IMipParameterEvents
    {
        [DispId(1)]
        void OnValueChanged();
        [DispId(2)]
        void OnInfoChanged();
        [DispId(3)]
        void Disconnect();
    }

    /// <summary>
    /// One parameterless delegate type per notification, matching the methods of
    /// IMipParameterEvents; ComVisible(false) keeps them out of anything exported back to COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void IMipParameterEvents_DisconnectEventHandler();

    [ComVisible(false)]
    public delegate void IMipParameterEvents_OnInfoChangedEventHandler();

    [ComVisible(false)]
    public delegate void IMipParameterEvents_OnValueChangedEventHandler();

    /// <summary>
    /// Dual interface of the property-list control; the only member declared on it is the font
    /// setter.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("83D5985A-E646-41BC-9CE1-AEE8BEDD35B2"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMipPropListCtrl
    {
        /// <summary>
        /// DispId -512 is the standard DISPID_FONT stock property. The let_ name with SpecialName
        /// marks it as a property-put accessor, and the font is passed as a stdole IFontDisp
        /// interface pointer.
        /// </summary>
        [DispId(-512), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp ppFont);
    }

    /// <summary>
    /// Same pattern as IMipParameterCollection, but its items are arbitrary VARIANT values rather
    /// than IMipParameter references.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("F249F6E1-B27E-4F20-858F-FE362E0A4F2A"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IVariantCollection : IEnumerable
    {
        [DispId(-4)] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// Any boxed value is converted to a VARIANT on the way in.
        /// </summary>
        [DispId(3)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object varItem);
    }

    /// <summary>
    /// Creatable coclass: new MipParamCtrlClass() activates the COM class registered under this
    /// Guid. ClassInterface None means no managed class interface is generated. It offers the same
    /// members and DispIds as IMipParameter declares, plus the three events of IMipParameterEvents.
    /// </summary>
    [
        ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces(typeof(IMipParameterEvents)), Guid("C94FAE8F-8C0F-462F-B228-E6BA3E554DB0"), DefaultMember("RawValue"), ClassInterface(ClassInterfaceType.None)
    ]
    public class MipParamCtrlClass : IMipParamCtrl, MipParamCtrl, IMipParameterEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void ClearParam();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)] [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ConvertDisplayStringToRawValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplay);
        [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        public virtual extern string ConvertRawValueToDisplayString([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnumAdd([In, MarshalAs(UnmanagedType.Struct)] object varRawValue, [In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        public virtual extern void AdviseAsync([In] int hWnd, [In] int uMsg, [In] int wParam, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IMipParamEventSink pLink);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        public virtual extern void Title([MarshalAs(UnmanagedType.BStr)] out string pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        public virtual extern int ConvertRawValueToIndex([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object ConvertIndexToRawValue([In] int iIndex);
        /// <summary>
        /// Adding a handler to one of these events connects a managed sink to the object's
        /// IMipParameterEvents source interface. The handler runs when the COM object invokes the
        /// matching DispId.
        /// </summary>
        public virtual extern event IMipParameterEvents_OnValueChangedEventHandler OnValueChanged;
        public virtual extern event IMipParameterEvents_OnInfoChangedEventHandler OnInfoChanged;
        public virtual extern event IMipParameterEvents_DisconnectEventHandler Disconnect;
    }

    /// <summary>
    /// Creatable sink object that receives the three notifications both as IMipParameterEvents and
    /// as IMipParamEventSink. Advise ties it to a source object together with window-message
    /// arguments, and UnAdvise is its counterpart.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("A648AA76-BA8E-4CDA-999C-26A77346D0D8"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MipParamEventSinkClass : IMipParameterEvents, MipParamEventSink, IMipParamEventSink
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void OnValueChanged();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void OnInfoChanged();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Disconnect();
        /// <summary>
        /// Explicit implementations run only when called through an IMipParamEventSink reference,
        /// while the public methods above serve IMipParameterEvents callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void IMipParamEventSink.OnValueChanged();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void IMipParamEventSink.OnInfoChanged();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void IMipParamEventSink.Disconnect();
        /// <summary>
        /// The source is passed as a raw IUnknown, so any COM object can be supplied. hWnd, uMsg
        /// and wParam are 32-bit ints, as in AdviseAsync.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Advise([In, MarshalAs(UnmanagedType.IUnknown)] object piuSource, [In] int hWnd, [In] int uMsg, [In] int wParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UnAdvise();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ResetValueChangedFlag();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ResetInfoChangedFlag();
        /// <summary>
        /// Delivers its value through a ref object marshaled as IUnknown, so the caller's variable
        /// may be replaced with the interface pointer the COM side supplies.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Source([MarshalAs(UnmanagedType.IUnknown)] ref object pVal);
    }

    /// <summary>
    /// Another creatable coclass, this one implementing IMipParameter directly. It has the same
    /// events and RawValue default member as MipParamCtrlClass, but its Guid selects a different
    /// COM class.
    /// </summary>
    [
        ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), DefaultMember("RawValue"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(IMipParameterEvents)), Guid("2239D112-807D-4E27-9376-25E65A63C3AF")
    ]
    public class MipParamMemberClass : IMipParameter, MipParamMember, IMipParameterEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void ClearParam();
        [DispId(7)] [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object ConvertDisplayStringToRawValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplay);
        [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string ConvertRawValueToDisplayString([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnumAdd([In, MarshalAs(UnmanagedType.Struct)] object varRawValue, [In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AdviseAsync([In] int hWnd, [In] int uMsg, [In] int wParam, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IMipParamEventSink pLink);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        public virtual extern void Title([MarshalAs(UnmanagedType.BStr)] out string pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        public virtual extern int ConvertRawValueToIndex([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object ConvertIndexToRawValue([In] int iIndex);
        public virtual extern event IMipParameterEvents_OnValueChangedEventHandler OnValueChanged;
        public virtual extern event IMipParameterEvents_OnInfoChangedEventHandler OnInfoChanged;
        public virtual extern event IMipParameterEvents_DisconnectEventHandler Disconnect;
    }

    /// <summary>
    /// Same members as MipParamMemberClass apart from its coclass interface, so which COM class new
    /// creates depends on the Guid, not on the member list.
    /// </summary>
    [
        ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), DefaultMember("RawValue"), ComSourceInterfaces(typeof(IMipParameterEvents)), ClassInterface(ClassInterfaceType.None), Guid("DA0B0532-9251-4B55-8A31-99C0D74715C6")
    ]
    public class MipParameterClass : IMipParameter, MipParameter, IMipParameterEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void ClearParam();
        [return: MarshalAs(UnmanagedType.Struct)] [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object ConvertDisplayStringToRawValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplay);
        [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        public virtual extern string ConvertRawValueToDisplayString([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnumAdd([In, MarshalAs(UnmanagedType.Struct)] object varRawValue, [In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayString);
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AdviseAsync([In] int hWnd, [In] int uMsg, [In] int wParam, [In, Out, MarshalAs(UnmanagedType.Interface)] ref IMipParamEventSink pLink);
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Title([MarshalAs(UnmanagedType.BStr)] out string pVal);
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int ConvertRawValueToIndex([In, MarshalAs(UnmanagedType.Struct)] object varValue);
        [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern object ConvertIndexToRawValue([In] int iIndex);
        public virtual extern event IMipParameterEvents_OnValueChangedEventHandler OnValueChanged;
        public virtual extern event IMipParameterEvents_OnInfoChangedEventHandler OnInfoChanged;
        public virtual extern event IMipParameterEvents_DisconnectEventHandler Disconnect;
    }

    /// <summary>
    /// Creatable collection class whose members are the IMipParameterCollection members with the
    /// same DispIds. IEnumerable is listed so foreach works on the class type directly.
    /// </summary>
    [ComImport, Guid("A32147F2-F064-4F9B-84E4-4F844C74E1D2"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MipParameterCollectionClass : IMipParameterCollection, MipParameterCollection, IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] [DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern IEnumerator GetEnumerator();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] IMipParameter varItem);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void Sort([In] int bAscending);
    }

    /// <summary>
    /// Creatable property-list control class. ComSourceInterfaces connects its events to
    /// _IMipPropListCtrlEvents, and the font setter is its only declared member.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("DCFA1EA4-CAA7-4250-91E3-88D303EF30CA"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces(typeof(_IMipPropListCtrlEvents))]
    public class MipPropListCtrlClass : IMipPropListCtrl, MipPropListCtrl, _IMipPropListCtrlEvents_Event
    {
        [DispId(-512), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        public virtual extern void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp ppFont);
    }

    /// <summary>
    /// Values take the default numbering Vertical = 0, Horizontal = 1 and FromSize = 2. These
    /// integers are what cross the COM boundary, so reordering the members would change the values
    /// sent.
    /// </summary>
    public enum Orientation
    {
        Vertical,
        Horizontal,
        FromSize
    }

    /// <summary>
    /// Numbered 0 to 4 in declaration order (Top = 0 through Right = 4). Unlike Orientation, it
    /// carries a Guid.
    /// </summary>
    [Guid("4EC66991-C46E-46C1-81B5-C0049B2B3360")]
    public enum RelativePosition
    {
        Top,
        Left,
        Middle,
        Bottom,
        Right
    }

    /// <summary>
    /// Creatable class behind IVariantCollection, enumerable through the same DISPID_NEWENUM
    /// marshaling as the parameter collection.
    /// </summary>
    [
        ComImport, ClassInterface(ClassInterfaceType.None), Guid("C791E5B5-9896-4B63-9226-813F5496D2C3"), TypeLibType(TypeLibTypeFlags.FCanCreate)
    ]
    public class VariantCollectionClass : IVariantCollection, VariantCollection, IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)]
        public virtual extern IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Struct)] object varItem);
    }
}
