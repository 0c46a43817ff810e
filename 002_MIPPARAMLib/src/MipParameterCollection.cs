using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of the parameter collection. Shares the GUID of IMipParameterCollection.
	/// </summary>
	[ComImport, Guid("40C30447-F1A8-41D1-8039-B3FE3C37E27C"), CoClass(typeof(MipParameterCollectionClass))]
	public interface MipParameterCollection : IMipParameterCollection {
	}
}
