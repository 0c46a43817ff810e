using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of a parameter: its default interface IMipParameter with the parameter
	/// events. Shares the GUID of IMipParameter.
	/// </summary>
	[ComImport, Guid("D8DA140B-EC14-4576-81CE-EF2C9339168F"), CoClass(typeof(MipParameterClass))]
	public interface MipParameter : IMipParameter, IMipParameterEvents_Event {
	}
}
