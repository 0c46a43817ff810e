namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Base of accessories moved to a position, such as the Z drive. It restates only the status
    /// member; the moves are declared by the derived interfaces.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("1AE74762-C8E9-422E-988F-52886D6EE8C3")]
    [ComImport()]
    public interface IPositionAccessory : IScopeAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
    }
}
