/*
 * Pair binding a readable BSTR label to its raw VARIANT value, laid out sequentially so COM can
 * marshal it.
 */
using System.Runtime.InteropServices;
namespace MIPPARAMLib {

	[Guid("9FD40C2C-88DA-4ADA-AD97-2E95EF746B5A")]
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct DisplayRawPair {

		[MarshalAs(UnmanagedType.BStr)]
		public string DisplayString;

		[MarshalAs(UnmanagedType.Struct)]
		public object RawValue;

	}
}
