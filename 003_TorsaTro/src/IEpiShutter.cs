namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Epi shutter: Open and Close from IShutterAccessory, plus a timed opening at DispId 30.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("8D5E33BD-F8F8-4B3D-9B15-A17C2A41D98D")]
    [ComImport()]
    public interface IEpiShutter : IShutterAccessory
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Open();
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Close();
        
        /// <summary>
        /// Opens the shutter for lTimer and closes it again.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OpenWithTimer([In()] int lTimer);
    }
}
