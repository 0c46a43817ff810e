namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Dia (transmitted light) lamp: on/off and brightness steps from IVolumeAccessory2, plus the
    /// camera voltage setting at DispId 32. Member order follows DiaLampClass.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("67AE8DF7-0941-47E6-AB7E-98C0A849101A")]
    [ComImport()]
    public interface IDiaLamp : IVolumeAccessory2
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
