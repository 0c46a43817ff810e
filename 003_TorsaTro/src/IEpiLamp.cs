namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Epi (reflected light) lamp: the same members as IDiaLamp, in the order of EpiLampClass.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("B805A40E-7BE6-417C-B5B3-293BF7B2E5B7")]
    [ComImport()]
    public interface IEpiLamp : IVolumeAccessory2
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
        
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void On();
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void Off();
        
        /// <summary>
        /// Sets the lamp to the voltage kept for camera use.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetVoltageForCamera();
    }
}
