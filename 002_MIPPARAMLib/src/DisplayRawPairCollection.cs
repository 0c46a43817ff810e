using System.Runtime.InteropServices;

namespace MIPPARAMLib {

	/// <summary>
	/// Coclass interface of the value/text pair collection; Clone returns it. Shares the GUID of
	/// IDisplayRawPairCollection.
	/// </summary>
	[ComImport, Guid("7EBE373F-C40B-4833-B611-50FB9B747A36"), CoClass(typeof(DisplayRawPairCollectionClass))]
	public interface DisplayRawPairCollection : IDisplayRawPairCollection {
	}
}
