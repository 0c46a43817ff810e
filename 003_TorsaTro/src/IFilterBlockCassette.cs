/*
 * Declares the dual COM interface of the filter block cassette (TypeLibType 4160 is FDispatchable
 * plus FDual), reached through the FilterBlockCassette coclass interface.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Filter block cassette: a turret stepped with Forward and Reverse, whose interlock is switched at
    /// DispIds 31 and 32.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("FC670EDD-4903-44CC-83D6-A2C7E664CC76")]
    [ComImport()]
    public interface IFilterBlockCassette : ITurretAccessory
    {
        /// <summary>
        /// The inherited members are restated with new in base order, because a ComImport interface
        /// gets its slots only from its own declarations; reordering them would send calls to the
        /// wrong slots.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Forward();
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Reverse();
        
        /// <summary>
        /// The added members come after the inherited ones, in the slot order of the native
        /// interface.
        /// </summary>
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EnableInterlock();
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DisableInterlock();
    }
}
