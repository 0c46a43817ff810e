/*
 * Declares a COM accessory interface adding parameterless Forward and Reverse commands at dispatch
 * ids 22 and 23 after the repeated status member.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(4160)))]
    [Guid("11096D75-7F3D-47DA-AB61-CE84840E6D0C")]
    [ComImport()]
    public interface ITurretAccessory : IScopeAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        /// <summary>
        /// IVolumeAccessory uses ids 22 and 23 for Increase and Decrease; they do not clash because
        /// each interface is dispatched on its own.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Forward();
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Reverse();
    }
}
