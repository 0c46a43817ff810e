/*
 * Declares a COM accessory interface adding parameterless Increase and Decrease commands at
 * dispatch ids 22 and 23 after the repeated status member.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(4160)))]
    [Guid("1465605C-A9EC-414A-8205-F98C782243DE")]
    [ComImport()]
    public interface IVolumeAccessory : IScopeAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        /// <summary>
        /// IVolumeAccessory2 repeats these two with the same ids, so its early slots match this
        /// interface.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Increase();
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Decrease();
    }
}
