using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of the property list control: IMipPropListCtrl with its (empty) event
	/// source. Shares the GUID of IMipPropListCtrl.
	/// </summary>
	[ComImport, Guid("83D5985A-E646-41BC-9CE1-AEE8BEDD35B2"), CoClass(typeof(MipPropListCtrlClass))]
	public interface MipPropListCtrl : IMipPropListCtrl, _IMipPropListCtrlEvents_Event {
	}
}
