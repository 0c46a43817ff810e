/*
 * Holds the file name for native transfer calls in a packed Unicode struct, read through the
 * internal data field.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// ApplicationDataTransfer クラスでデータの受渡し用に使用する情報のストラクチャです。
	/// </summary>
	public class FileTransferApplicationData
	{
		[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
		internal struct VsiFileTransferApplicationData
		{
			/// <summary>
			/// An inline buffer of 260 UTF-16 characters including the terminator, so longer names
			/// are truncated when marshalled.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string FileName;	// ファイル名
		}

		internal VsiFileTransferApplicationData data;

		public FileTransferApplicationData()
		{
		}

		public string FileName
		{
			set { this.data.FileName = value; }
		}
	}
}
