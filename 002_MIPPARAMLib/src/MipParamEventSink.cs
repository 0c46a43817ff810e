using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of the event sink. The class lists IMipParameterEvents first, so that is
	/// its default interface and this shares its GUID.
	/// </summary>
	[ComImport, Guid("FCD0177C-2038-49EA-A580-2B63FFAD6701"), CoClass(typeof(MipParamEventSinkClass))]
	public interface MipParamEventSink : IMipParameterEvents {
	}
}
