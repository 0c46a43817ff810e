using System;
using System.Runtime.InteropServices;

namespace MiraTo
{
	/// <summary>
	/// 自動検出した領域ひとつ（その外接矩形）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsiAutoDetectRegion
	{
		public VsRect Rect;
	}

	/// <summary>
	/// 自動検出した領域のリスト：List は DorveTra.dll が確保した VsiAutoDetectRegion の配列（NumOfRegion 個）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VsiAutoDetectRegionList
	{
		public Int32 NumOfRegion;
		public IntPtr List;
	}

	public partial class AutoDetectRegionList
	{
		/// <summary>
		/// 保持しているリスト構造体のアドレス。
		/// このオブジェクトはGCで移動しうるので、取得してすぐに使う間だけ有効です。
		/// </summary>
		public IntPtr Pointer
		{
			get {
				unsafe {
					fixed (VsiAutoDetectRegionList* p = &list) {
						return (IntPtr)p;
					}
				}
			}
		}
	}
}
