using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of the parameter control: its default interface IMipParamCtrl with the
	/// parameter events. Shares the GUID of IMipParamCtrl.
	/// </summary>
	[ComImport, Guid("1E0217B2-35B9-4475-84D4-A3AD99535910"), CoClass(typeof(MipParamCtrlClass))]
	public interface MipParamCtrl : IMipParamCtrl, IMipParameterEvents_Event {
	}
}
