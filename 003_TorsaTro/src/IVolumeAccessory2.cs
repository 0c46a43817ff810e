/*
 * Declares a COM interface that extends IVolumeAccessory with parameterless On and Off commands.
 * It first repeats the base members, marked new, in the base's order, so its first vtable slots
 * line up with IVolumeAccessory.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(4160)))]
    [Guid("C159095B-7FDE-496B-B47F-9749DA5F4ECB")]
    [ComImport()]
    public interface IVolumeAccessory2 : IVolumeAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        /// <summary>
        /// Same ids and order as IVolumeAccessory; changing either would misalign early-bound calls
        /// made through this interface.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Increase();
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Decrease();
        
        /// <summary>
        /// On and Off have dispatch ids 20 and 21, lower than Increase and Decrease, yet are
        /// declared after them, so in the vtable they follow Decrease; late-bound callers reach
        /// them by id regardless of position.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void On();
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Off();
    }
}
