/*
 * Declares the COM accessory interface that the shutter, turret and volume interfaces in these
 * files derive from; its one member takes a BSTR status text under dispatch id 3.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(4160)))]
    [Guid("E81BC383-036A-457F-AAF1-DA6836A688BB")]
    [ComImport()]
    public interface IScopeAccessory : _IDeviceLink
    {
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
    }
}
