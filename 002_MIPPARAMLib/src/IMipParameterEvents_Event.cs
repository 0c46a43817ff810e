using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Managed event form of the IMipParameterEvents source interface. On a COM object the runtime
	/// serves it through IMipParameterEvents_EventProvider, which advises one sink helper per
	/// handler on the object's connection point.
	/// </summary>
	[ComEventInterface(typeof(IMipParameterEvents), typeof(IMipParameterEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
	public interface IMipParameterEvents_Event {
		event IMipParameterEvents_OnValueChangedEventHandler OnValueChanged;

		event IMipParameterEvents_OnInfoChangedEventHandler OnInfoChanged;

		event IMipParameterEvents_DisconnectEventHandler Disconnect;
	}
}
