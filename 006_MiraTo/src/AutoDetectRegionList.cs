/*
 * Wraps a native VsiAutoDetectRegionList for use from C#. The constructor zero-fills the memory at
 * Pointer over the size of the struct, Dispose passes the struct to the DLL's release function,
 * and Regions copies the entries that the struct points to into a managed array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MiraTo
{
	public partial class AutoDetectRegionList : IDisposable
	{
		VsiAutoDetectRegionList	list;

		[DllImport(VSImaginDLL.DllName)]
		private static extern void VsiReleaseAutoDetectRegionList(ref VsiAutoDetectRegionList pRegion);

		public AutoDetectRegionList()
		{
			list = new VsiAutoDetectRegionList();
			unsafe {
				MiraTo.Win32.Kernel32.ZeroMemory((void *)this.Pointer, (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(VsiAutoDetectRegionList)));
			}
		}
		public void Dispose ()
		{
			// メモリ開放（PLを使用して押し出した場合は、DLL側で押しだしメモリを開放する関数が必要
			VsiReleaseAutoDetectRegionList(ref list);
		}

		public VsiAutoDetectRegionList VsiAutoDetectRegionList
		{
			set {
				list = value;
			}

			get {
				return list;
			}
		}

		/// <summary>
		/// 領域　リストをC#配列構造に変換して返します。
		/// メモリコピーが発生するので、DorveTra.dll側から参照するほうが高速です。
		/// </summary>
		public VsiAutoDetectRegion[] Regions
		{
			get {
				VsiAutoDetectRegion[]	regions= new VsiAutoDetectRegion[this.list.NumOfRegion];
				Int32	size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(VsiAutoDetectRegion));
				for (Int32 i = 0; i < regions.Length; i++) {
					// Reads NumOfRegion entries from List, spaced by the managed size of
					// VsiAutoDetectRegion. With a size of 16 bytes, entry 2 is read from List plus
					// 32.
					regions[i] = (VsiAutoDetectRegion)System.Runtime.InteropServices.Marshal.PtrToStructure(new IntPtr(this.list.List.ToInt32() + (size * i)), typeof(VsiAutoDetectRegion));
				}
				return regions;
			}
		}
	}
}
