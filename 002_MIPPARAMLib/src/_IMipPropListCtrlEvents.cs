using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Dispatch-only event source of the property list control. It declares no events; the GUID
	/// is the one _IMipPropListCtrlEvents_EventProvider asks the connection point container for.
	/// </summary>
	[ComImport, Guid("237E3D3F-1B83-42BE-B3D8-FBC9ADFBBBCB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IMipPropListCtrlEvents {
	}
}
