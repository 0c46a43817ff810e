namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Epi aperture stop: the diameter is stepped with Increase and Decrease; SetApertureDefaults at
    /// DispId 30 returns it to its default.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("9EBCA7D1-99F5-4A12-9DFD-5A229396CCE8")]
    [ComImport()]
    public interface IEpiApertureStop : IVolumeAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Increase();
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Decrease();
        
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetApertureDefaults();
    }
}
