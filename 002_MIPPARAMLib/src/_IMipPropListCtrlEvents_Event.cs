using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Managed event form of _IMipPropListCtrlEvents. The source interface has no events, so
	/// neither has this; it is served by _IMipPropListCtrlEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_IMipPropListCtrlEvents), typeof(_IMipPropListCtrlEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
	public interface _IMipPropListCtrlEvents_Event {
	}
}
