using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of a parameter member. Like MipParameter its default interface is
	/// IMipParameter, so it shares that GUID.
	/// </summary>
	[ComImport, Guid("D8DA140B-EC14-4576-81CE-EF2C9339168F"), CoClass(typeof(MipParamMemberClass))]
	public interface MipParamMember : IMipParameter, IMipParameterEvents_Event {
	}
}
