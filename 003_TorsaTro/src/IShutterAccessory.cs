/*
 * Declares a COM accessory interface adding parameterless Open and Close commands after the
 * repeated status member, each forwarded by the runtime to the COM object.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(4160)))]
    [Guid("854DA829-1CE9-44D0-8EC6-831CD1F4D13D")]
    [ComImport()]
    public interface IShutterAccessory : IScopeAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        /// <summary>
        /// Ids 20 and 21 are also used by IZDrive and IVolumeAccessory2 for other members; dispatch
        /// ids only need to be unique within one interface.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Open();
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Close();
    }
}
