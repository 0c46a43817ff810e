/*
 * Declares two COM interfaces that managed code uses to call a preset service implemented outside
 * .NET. The runtime supplies every method body (InternalCall with the Runtime code type), so each
 * call is marshalled to the COM object behind the runtime callable wrapper. IPresets derives from
 * IPresets1 and repeats all of its members before adding its own, because a ComImport interface's
 * vtable is laid out from its own declarations, in order. Most members are keyed by some mix of an
 * accessory, an observation mode and an objective position. Read members either return a double or
 * enum, or hand values back through out parameters.
 */
namespace TorsaTro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid is the interface id used in QueryInterface when a COM object is cast to this type;
    /// if the object does not answer to it, the cast throws InvalidCastException. ComImport marks
    /// the interface as defined in COM rather than implemented by managed classes here.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("E30E636B-DA15-4CFA-8B91-61877484F743")]
    [ComImport()]
    public interface IPresets1 : _IDeviceLink
    {
        
        /// <summary>
        /// Takes a status text marshalled as a BSTR; every interface in these files declares this
        /// same member under dispatch id 3.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        /// <summary>
        /// Declaration order fixes the early-bound vtable slot, while DispId 30 is what late-bound
        /// callers use, so moving this line breaks early-bound calls even though the id is
        /// unchanged.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ApplyPresets([In()] EnumObservationMode ObservationMode);
        
        /// <summary>
        /// The double is the COM return value; since PreserveSig is not set, a failing HRESULT is
        /// raised as an exception rather than returned, so no sentinel double signals failure.
        /// </summary>
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadMemorizedPresets([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        /// <summary>
        /// Adjust, Initialize and Set for memorized presets take only an accessory, and Set also a
        /// value; their Ex forms at ids 42 to 44 add the observation mode and objective position
        /// that ReadMemorizedPresets is keyed by.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustMemorizedPresets([In()] EnumAccessory Accessory);
        
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeMemorizedPresets([In()] EnumAccessory Accessory);
        
        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMemorizedPresets([In()] EnumAccessory Accessory, [In()] double dValue);
        
        /// <summary>
        /// Both results come back through out parameters, so a caller must supply two variables
        /// even if it needs one; SetPresetModes at id 36 takes the same pair as inputs.
        /// </summary>
        [DispId(35)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadPresetModes([In()] EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock);
        
        [DispId(36)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPresetModes([In()] EnumObservationMode ObservationMode, [In()] EnumOptionalObservationMode OptionalObservationMode, [In()] EnumStatus Interlock);
        
        /// <summary>
        /// Returns the interlock mode for one accessory directly as an enum; SetInterlockMode at id
        /// 38 takes the same accessory and mode back.
        /// </summary>
        [DispId(37)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        EnumInterlockMode ReadInterlockMode([In()] EnumAccessory Accessory);
        
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetInterlockMode([In()] EnumAccessory Accessory, [In()] EnumInterlockMode lMode);
        
        /// <summary>
        /// Unlike ReadInterlockMode, the lamp preset comes back through an out parameter rather
        /// than as the return value, while SetLampPresets takes it as an input.
        /// </summary>
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadLampPresets([In()] EnumObservationMode ObservationMode, out EnumLampPresets pLampPreset);
        
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetLampPresets([In()] EnumObservationMode ObservationMode, [In()] EnumLampPresets LampPreset);
        
        /// <summary>
        /// Keyed by accessory and objective position only, with no observation mode, unlike the
        /// memorized and user reads.
        /// </summary>
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadDefaultPresets([In()] EnumAccessory Accessory, [In()] int ObjectivePosition);
        
        [DispId(42)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustMemorizedPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(43)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeMemorizedPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(44)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMemorizedPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, [In()] double dValue);
        
        /// <summary>
        /// The user-preset members at ids 45 to 51 mirror the memorized ones at 31 to 34 and 42 to
        /// 44 with the same parameter shapes, so code written for one set can switch to the other
        /// by name.
        /// </summary>
        [DispId(45)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadUserPresets([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(46)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustUserPresets([In()] EnumAccessory Accessory);
        
        [DispId(47)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeUserPresets([In()] EnumAccessory Accessory);
        
        [DispId(48)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetUserPresets([In()] EnumAccessory Accessory, [In()] double dValue);
        
        [DispId(49)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustUserPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(50)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeUserPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(51)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetUserPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, [In()] double dValue);
        
        /// <summary>
        /// Takes no arguments and returns nothing, so any effect is visible only through later
        /// reads.
        /// </summary>
        [DispId(52)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UpdateObservationInfo();
        
        /// <summary>
        /// The Ex pair adds the objective position: SetPresetModesEx takes it as a fourth input,
        /// and ReadPresetModesEx returns it as a third out value beside the two modes.
        /// </summary>
        [DispId(208)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPresetModesEx([In()] EnumObservationMode ObservationMode, [In()] EnumOptionalObservationMode OptionalObservationMode, [In()] EnumStatus Interlock, [In()] int ObjectivePosition);
        
        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadPresetModesEx([In()] EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock, out int pObjectivePosition);
    }
    
    /// <summary>
    /// A different Guid from IPresets1, so casting to IPresets queries for this id; an object that
    /// answers only to IPresets1 fails that cast but can still be used through IPresets1.
    /// </summary>
    [TypeLibType(((short)(4160)))]
    [Guid("6769FF13-B85B-4BF1-B340-894DF0AF6D1C")]
    [ComImport()]
    public interface IPresets : IPresets1
    {
        /// <summary>
        /// The members from here through ReadPresetModesEx repeat IPresets1 in the same order and
        /// with the same dispatch ids, so the first slots of this vtable match IPresets1; dropping
        /// or reordering any of them shifts every later slot, including the members from id 424 on.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void _OnStatusChanged([In(), MarshalAs(UnmanagedType.BStr)] string strStatus);
        
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ApplyPresets([In()] EnumObservationMode ObservationMode);
        
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadMemorizedPresets([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustMemorizedPresets([In()] EnumAccessory Accessory);
        
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeMemorizedPresets([In()] EnumAccessory Accessory);
        
        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMemorizedPresets([In()] EnumAccessory Accessory, [In()] double dValue);
        
        [DispId(35)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadPresetModes([In()] EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock);
        
        [DispId(36)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPresetModes([In()] EnumObservationMode ObservationMode, [In()] EnumOptionalObservationMode OptionalObservationMode, [In()] EnumStatus Interlock);
        
        [DispId(37)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        EnumInterlockMode ReadInterlockMode([In()] EnumAccessory Accessory);
        
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetInterlockMode([In()] EnumAccessory Accessory, [In()] EnumInterlockMode lMode);
        
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadLampPresets([In()] EnumObservationMode ObservationMode, out EnumLampPresets pLampPreset);
        
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetLampPresets([In()] EnumObservationMode ObservationMode, [In()] EnumLampPresets LampPreset);
        
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadDefaultPresets([In()] EnumAccessory Accessory, [In()] int ObjectivePosition);
        
        [DispId(42)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustMemorizedPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(43)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeMemorizedPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(44)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMemorizedPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, [In()] double dValue);
        
        [DispId(45)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        double ReadUserPresets([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(46)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustUserPresets([In()] EnumAccessory Accessory);
        
        [DispId(47)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeUserPresets([In()] EnumAccessory Accessory);
        
        [DispId(48)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetUserPresets([In()] EnumAccessory Accessory, [In()] double dValue);
        
        [DispId(49)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AdjustUserPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(50)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void InitializeUserPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        [DispId(51)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetUserPresetsEx([In()] EnumAccessory Accessory, [In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, [In()] double dValue);
        
        [DispId(52)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UpdateObservationInfo();
        
        /// <summary>
        /// These two carry new while the repeats above do not; the keyword only affects C# name
        /// hiding, not marshalling or slot order.
        /// </summary>
        [DispId(208)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void SetPresetModesEx([In()] EnumObservationMode ObservationMode, [In()] EnumOptionalObservationMode OptionalObservationMode, [In()] EnumStatus Interlock, [In()] int ObjectivePosition);
        
        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void ReadPresetModesEx([In()] EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock, out int pObjectivePosition);
        
        /// <summary>
        /// Keyed by observation mode and objective position without an accessory, as is IsDefault
        /// below.
        /// </summary>
        [DispId(424)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPresetsToDefault([In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        /// <summary>
        /// Returns an int rather than a bool, so the COM value reaches the caller as a number.
        /// </summary>
        [DispId(425)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IsDefault([In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition);
        
        /// <summary>
        /// GetLastValue at id 427 hands back the same three doubles in the same order through out
        /// parameters, for the same observation mode and objective position.
        /// </summary>
        [DispId(426)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetLastValue([In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, [In()] double dEPI, [In()] double dDIA, [In()] double dEpiApertureStop);
        
        [DispId(427)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetLastValue([In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, out double pdEPI, out double pdDIA, out double pdEpiApertureStop);
        
        /// <summary>
        /// ReadPresets at id 429 returns the same illuminant preset, aperture preset and int filter
        /// position that this takes as inputs.
        /// </summary>
        [DispId(428)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPresets([In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, [In()] EnumIlluminantPresets IlluminantPresets, [In()] EnumAperturePresets AperturePresets, [In()] int FilterPosition);
        
        [DispId(429)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReadPresets([In()] EnumObservationMode ObservationMode, [In()] int ObjectivePosition, out EnumIlluminantPresets pIlluminantPresets, out EnumAperturePresets pAperturePresets, out int pFilterPosition);
    }
}
