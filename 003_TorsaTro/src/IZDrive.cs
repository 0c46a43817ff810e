/*
 * Declares a COM interface for a Z drive built on IPositionAccessory, with calls that move by an
 * int position, abort, set software lower and upper limits, refocus, escape, and start or stop an
 * autofocus search. The runtime forwards each call to the COM object, and the status member is
 * repeated first under dispatch id 3.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(4160)))]
    [Guid("962D3580-F901-4AC4-9CF3-49A1CE779E45")]
    [ComImport()]
    public interface IZDrive : IPositionAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        /// <summary>
        /// MoveAbsolute and MoveRelative both take an int named Pos that is passed to the COM
        /// object unchanged; the interface states no unit or range for it.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void MoveAbsolute([In()] int Pos);
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void MoveRelative([In()] int Pos);
        
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AbortZ();
        
        /// <summary>
        /// Each software limit has an Init call and a CurrentTo call, none taking arguments, so no
        /// position for a limit is passed from managed code.
        /// </summary>
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitSoftwareLowerLimit();
        
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CurrentToSoftwareLowerLimit();
        
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitSoftwareUpperLimit();
        
        [DispId(42)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CurrentToSoftwareUpperLimit();
        
        [DispId(43)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Refocus();
        
        [DispId(44)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ZEscape();
        
        /// <summary>
        /// Dispatch ids jump to 235 and 236 here; SearchAF takes an EnumAfSearch value, and StopAF
        /// takes nothing.
        /// </summary>
        [DispId(235)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SearchAF([In()] EnumAfSearch lValue);
        
        [DispId(236)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StopAF();
    }
}
