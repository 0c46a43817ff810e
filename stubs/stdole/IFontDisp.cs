// Stand-in for stdole.IFontDisp of the OLE Automation types assembly (stdole), which is not had
// here: the font dispatch interface 002 MIPPARAMLib passes to the property list control.
using System.Runtime.InteropServices;

namespace stdole {

	/// <summary>
	/// The OLE font object's dispatch interface (IID_IFontDisp). It has no vtable members of its
	/// own: the font's properties are reached through IDispatch.
	/// </summary>
	[ComImport, Guid("BEF6E003-A874-101A-8BBA-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IFontDisp {
	}
}
