/*
 * Declares the managed side of a COM component, so .NET code can create two COM classes, call
 * their methods and receive their status notifications. All extern method bodies come from the
 * runtime, which forwards each call on PresetsClass or ZDriveClass to the COM object created for
 * the class's Guid. Arguments are marshalled as the attributes state, and a failing HRESULT comes
 * back as a thrown exception. The underscore interfaces form a chain from _IDeviceLink through
 * _IElementBase to _IElement and _IDbElement, and each one repeats the status method at dispatch
 * id 3. The two dispatch-only event interfaces each have a ComVisible(false) delegate whose
 * parameters mirror the event method.
 */
namespace TorsaTro
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	
	/// <summary>
	/// Using new on this class makes the runtime create the COM object registered under its Guid,
	/// and FCanCreate marks the class as creatable. ClassInterfaceType.None means no class
	/// interface is exposed, so callers reach the object through IPresets or Presets.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.GuidAttribute("792D4C23-39C9-46C9-A664-D9D5A552EA9D")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class PresetsClass : IPresets, Presets
	{
		
		/// <summary>
		/// Dispatch id 3 matches the _OnStatusChanged declared on _IDeviceLink and repeated down
		/// the _IElementBase chain. The string is marshalled as a BSTR, so a null string crosses as
		/// a null BSTR rather than an empty one.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void _OnStatusChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strStatus);

		/// <summary>
		/// Late-bound callers find members by these dispatch ids, so the numbers from 30 onward
		/// must stay as declared even where the names change.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(30)]
		public virtual extern void ApplyPresets([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode);

		/// <summary>
		/// The double is the COM method's return value. A failed call throws instead of returning,
		/// so a returned number comes from a successful call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(31)]
		public virtual extern double ReadMemorizedPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Takes only the accessory; AdjustMemorizedPresetsEx at id 42 also takes observation mode
		/// and objective position.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(32)]
		public virtual extern void AdjustMemorizedPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory);

		/// <summary>
		/// Ids 31 to 34 form the memorized-preset group (read, adjust, initialize, set), and each
		/// one is keyed by EnumAccessory.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(33)]
		public virtual extern void InitializeMemorizedPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory);

		/// <summary>
		/// The read at id 31 takes observation mode and objective position, but this setter takes
		/// neither; SetMemorizedPresetsEx is the setter that accepts them.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(34)]
		public virtual extern void SetMemorizedPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] double dValue);

		/// <summary>
		/// Both results are out parameters filled by the COM call, so they need no initial values,
		/// and they hold results only when the call returns without throwing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(35)]
		public virtual extern void ReadPresetModes([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock);

		/// <summary>
		/// Takes the same three values that ReadPresetModes hands back, in the same order, as
		/// inputs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(36)]
		public virtual extern void SetPresetModes([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] EnumOptionalObservationMode OptionalObservationMode, [System.Runtime.InteropServices.In()] EnumStatus Interlock);

		/// <summary>
		/// Returns the enum as the COM return value, so it is not passed through an out parameter.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(37)]
		public virtual extern EnumInterlockMode ReadInterlockMode([System.Runtime.InteropServices.In()] EnumAccessory Accessory);

		/// <summary>
		/// Setter for id 37: the accessory comes first, then the mode to store.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(38)]
		public virtual extern void SetInterlockMode([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumInterlockMode lMode);

		/// <summary>
		/// Unlike ReadInterlockMode, this returns void and passes the lamp preset back through an
		/// out parameter.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(39)]
		public virtual extern void ReadLampPresets([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, out EnumLampPresets pLampPreset);

		/// <summary>
		/// The argument order of observation mode then preset matches ReadLampPresets.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(40)]
		public virtual extern void SetLampPresets([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] EnumLampPresets LampPreset);

		/// <summary>
		/// Keyed by accessory and objective position only, with no observation mode, unlike
		/// ReadMemorizedPresets and ReadUserPresets.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(41)]
		public virtual extern double ReadDefaultPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Ids 42 to 44 repeat the adjust, initialize and set operations with observation mode and
		/// objective position added, in the argument order ReadMemorizedPresets uses.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(42)]
		public virtual extern void AdjustMemorizedPresetsEx([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Same three keys as AdjustMemorizedPresetsEx; only the dispatch id and method differ.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(43)]
		public virtual extern void InitializeMemorizedPresetsEx([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// The value comes last, after the three keys.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(44)]
		public virtual extern void SetMemorizedPresetsEx([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition, [System.Runtime.InteropServices.In()] double dValue);

		/// <summary>
		/// The user-preset members at ids 45 to 51 mirror the memorized ones parameter for
		/// parameter, so code can switch between the two sets by changing only the method called.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(45)]
		public virtual extern double ReadUserPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Accessory-only form; AdjustUserPresetsEx at id 49 adds observation mode and objective
		/// position.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(46)]
		public virtual extern void AdjustUserPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory);

		/// <summary>
		/// Accessory-only form of InitializeUserPresetsEx at id 50.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(47)]
		public virtual extern void InitializeUserPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory);

		/// <summary>
		/// Like SetMemorizedPresets, this setter has no observation-mode or objective keys, though
		/// its read counterpart at id 45 has both.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(48)]
		public virtual extern void SetUserPresets([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] double dValue);

		/// <summary>
		/// Same key order as the other Ex methods: accessory, observation mode, then objective
		/// position.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(49)]
		public virtual extern void AdjustUserPresetsEx([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Takes the same keys as AdjustUserPresetsEx and differs only in the dispatch id.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(50)]
		public virtual extern void InitializeUserPresetsEx([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// The double comes after the three keys, as in SetMemorizedPresetsEx.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(51)]
		public virtual extern void SetUserPresetsEx([System.Runtime.InteropServices.In()] EnumAccessory Accessory, [System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition, [System.Runtime.InteropServices.In()] double dValue);

		/// <summary>
		/// Takes no arguments and returns nothing, so any effect shows only through later calls on
		/// the object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(52)]
		public virtual extern void UpdateObservationInfo();

		/// <summary>
		/// The dispatch ids jump to 208 here. Late-bound callers use the number, so the gap must be
		/// kept. ObjectivePosition is added after the three values that SetPresetModes takes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(208)]
		public virtual extern void SetPresetModesEx([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] EnumOptionalObservationMode OptionalObservationMode, [System.Runtime.InteropServices.In()] EnumStatus Interlock, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Hands back the three values SetPresetModesEx takes, through out parameters in the same
		/// order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(209)]
		public virtual extern void ReadPresetModesEx([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, out EnumOptionalObservationMode pOptionalObservationMode, out EnumStatus pInterlock, out int pObjectivePosition);

		/// <summary>
		/// Keyed by observation mode and objective position, the same pair that IsDefault,
		/// SetLastValue and SetPresets take first.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(424)]
		public virtual extern void SetPresetsToDefault([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// Returns the raw int from the COM method with no conversion to bool here, so callers
		/// decide how to read the value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(425)]
		public virtual extern int IsDefault([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition);

		/// <summary>
		/// The three doubles are positional, so passing dEPI and dDIA in swapped order still
		/// compiles and goes through.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(426)]
		public virtual extern void SetLastValue([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition, [System.Runtime.InteropServices.In()] double dEPI, [System.Runtime.InteropServices.In()] double dDIA, [System.Runtime.InteropServices.In()] double dEpiApertureStop);

		/// <summary>
		/// The out doubles come in the same order as SetLastValue's inputs: EPI, DIA, then the EPI
		/// aperture stop.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(427)]
		public virtual extern void GetLastValue([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition, out double pdEPI, out double pdDIA, out double pdEpiApertureStop);

		/// <summary>
		/// FilterPosition is a plain int, so any value compiles. This declaration does no range
		/// check before the call reaches the COM object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(428)]
		public virtual extern void SetPresets([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition, [System.Runtime.InteropServices.In()] EnumIlluminantPresets IlluminantPresets, [System.Runtime.InteropServices.In()] EnumAperturePresets AperturePresets, [System.Runtime.InteropServices.In()] int FilterPosition);

		/// <summary>
		/// Returns through out parameters the three values SetPresets takes after its two keys, in
		/// the same order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(429)]
		public virtual extern void ReadPresets([System.Runtime.InteropServices.In()] EnumObservationMode ObservationMode, [System.Runtime.InteropServices.In()] int ObjectivePosition, out EnumIlluminantPresets pIlluminantPresets, out EnumAperturePresets pAperturePresets, out int pFilterPosition);
	}
	
	
	/// <summary>
	/// Uses the same creation pattern as PresetsClass. The different Guid selects a different COM
	/// class, and callers reach it through IZDrive or ZDrive.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.GuidAttribute("F79F5221-2326-4AE4-812A-83B7CE69CDB3")]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class ZDriveClass : IZDrive, ZDrive
	{
		
		/// <summary>
		/// Same dispatch id 3 and BSTR marshalling as the status method on PresetsClass.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern void _OnStatusChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strStatus);

		/// <summary>
		/// Pos is an int passed straight through, with no bounds check on the managed side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(20)]
		public virtual extern void MoveAbsolute([System.Runtime.InteropServices.In()] int Pos);

		/// <summary>
		/// Has the same signature as MoveAbsolute, so mixing the two up compiles; only the method
		/// called tells the COM object how to read Pos.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(21)]
		public virtual extern void MoveRelative([System.Runtime.InteropServices.In()] int Pos);

		/// <summary>
		/// Takes no arguments; the dispatch ids jump from 21 to 38 here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(38)]
		public virtual extern void AbortZ();

		/// <summary>
		/// The software limits come as two pairs, ids 39/40 for lower and 41/42 for upper. Each
		/// pair has an Init form and a CurrentTo form, and none of the four takes an argument.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(39)]
		public virtual extern void InitSoftwareLowerLimit();

		/// <summary>
		/// Takes no value, unlike MoveAbsolute; the limit comes from the object's current state.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(40)]
		public virtual extern void CurrentToSoftwareLowerLimit();

		/// <summary>
		/// The upper-limit counterpart of InitSoftwareLowerLimit at id 39.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(41)]
		public virtual extern void InitSoftwareUpperLimit();

		/// <summary>
		/// The upper-limit counterpart of CurrentToSoftwareLowerLimit at id 40.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(42)]
		public virtual extern void CurrentToSoftwareUpperLimit();

		/// <summary>
		/// Takes no arguments and returns nothing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(43)]
		public virtual extern void Refocus();

		/// <summary>
		/// Takes no arguments and returns nothing, like Refocus at id 43.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(44)]
		public virtual extern void ZEscape();

		/// <summary>
		/// Ids jump to 235. The EnumAfSearch value selects the search, and StopAF at 236 is its
		/// partner that takes no arguments.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(235)]
		public virtual extern void SearchAF([System.Runtime.InteropServices.In()] EnumAfSearch lValue);

		/// <summary>
		/// Takes no arguments, so it cannot name which search to stop.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(236)]
		public virtual extern void StopAF();
	}
	
	/// <summary>
	/// Dual, so it can be called through the vtable or through IDispatch, and FHidden keeps it out
	/// of type browsers. DefaultMemberAttribute names Code as the default member for reflection and
	/// late-bound access.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)))]
	[System.Runtime.InteropServices.GuidAttribute("7A43F152-ECFA-4552-8F9F-743739747E2E")]
	[System.Reflection.DefaultMemberAttribute("Code")]
	public interface _IDbElement : _IElementBase
	{
		#region _IElementBase Members

		/// <summary>
		/// A ComImport interface lays out vtable slots only for members it declares itself.
		/// Repeating the inherited method puts it in this interface's first slot after IDispatch.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		void _OnStatusChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strStatus);
		#endregion
	}
	
	/// <summary>
	/// This interface is IDispatch-only, so calls on it arrive by dispatch id rather than by vtable
	/// slot, which suits an event sink the COM object calls back into.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)))]
	[System.Runtime.InteropServices.GuidAttribute("4C158046-E52B-4799-9E5C-4E67D7C26A97")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface _IDeviceEvents
	{
		#region Methods
		
		/// <summary>
		/// Uses dispatch id 1, not the id 3 used by the _OnStatusChanged methods on the classes and
		/// the _IDeviceLink chain.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnStatusChanged([In] [MarshalAs(UnmanagedType.BStr)] string strStatus);
		#endregion
	}
	
	/// <summary>
	/// Its parameters match OnStatusChanged so a handler can be attached for that event, and
	/// ComVisible(false) keeps the delegate type hidden from COM.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDeviceEvents_OnStatusChangedEventHandler([In] [MarshalAs(UnmanagedType.BStr)] string strStatus);
	
	/// <summary>
	/// The root of the chain: _IElementBase derives from it, and _IElement and _IDbElement derive
	/// from that. Unlike those three, it is not marked FHidden.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)))]
	[System.Runtime.InteropServices.GuidAttribute("763DE5EF-0773-4CD9-9C55-4DE5C1A25279")]
	public interface _IDeviceLink
	{
		#region Methods
		
		/// <summary>
		/// The base declaration of dispatch id 3, which each derived interface in the chain
		/// repeats.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispIdAttribute(3)]
		void _OnStatusChanged([In] [MarshalAs(UnmanagedType.BStr)] string strStatus);
		#endregion
	}
	
	/// <summary>
	/// Like _IDeviceEvents, but its event carries an int index before the status string.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)))]
	[System.Runtime.InteropServices.GuidAttribute("93064318-E550-4A42-B875-DCF54B283A8A")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface _IDevicesEvents
	{
		#region Methods
		
		/// <summary>
		/// With the index first, one handler can tell status reports apart by DeviceIndex.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnStatusChanged([In] int DeviceIndex, [In] [MarshalAs(UnmanagedType.BStr)] string strStatus);
		#endregion
	}
	
	/// <summary>
	/// Mirrors the two-parameter OnStatusChanged, so a handler receives the index and the status
	/// together.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IDevicesEvents_OnStatusChangedEventHandler([In] int DeviceIndex, [In] [MarshalAs(UnmanagedType.BStr)] string strStatus);
	
	/// <summary>
	/// Dual and hidden, like _IDbElement, but DefaultMemberAttribute names Position as the default
	/// member.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)))]
	[System.Runtime.InteropServices.GuidAttribute("CB55C547-DE84-477E-B325-B01B9D925FE5")]
	[System.Reflection.DefaultMemberAttribute("Position")]
	public interface _IElement : _IElementBase
	{
		#region _IElementBase Members

		/// <summary>
		/// Repeated for the same vtable-layout reason as in _IDbElement.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		void _OnStatusChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strStatus);
		#endregion
	}
	
	/// <summary>
	/// The middle link of the chain: it derives from _IDeviceLink and is the base of both _IElement
	/// and _IDbElement.
	/// </summary>
	[ComImport()]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)))]
	[System.Runtime.InteropServices.GuidAttribute("31A2EE70-74AC-453D-B4CB-59420D05F4B6")]
	public interface _IElementBase : _IDeviceLink
	{
		#region _IDeviceLink Members

		/// <summary>
		/// Repeats the _IDeviceLink method so this interface's own first vtable slot after
		/// IDispatch holds it at dispatch id 3.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		void _OnStatusChanged([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strStatus);
		#endregion
	}
}
