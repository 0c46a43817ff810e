using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of the plain value collection. Shares the GUID of IVariantCollection.
	/// </summary>
	[ComImport, Guid("F249F6E1-B27E-4F20-858F-FE362E0A4F2A"), CoClass(typeof(VariantCollectionClass))]
	public interface VariantCollection : IVariantCollection {
	}
}
