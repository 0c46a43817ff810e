/*
 * Sends a file-transfer data struct to an external application through native DorveTra.dll calls.
 * The target is given either by launch data in ApplicationExecuterData or by a window handle. Both
 * methods turn a false native result into a VsiException with ANOTHER_APPLICATION_ERROR.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// 外部アプリケーションと絶対座標でのデータ受渡しを行います。
	/// </summary>
	public class AbsApplicationDataTransfer
	{
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiTransferAbsApplicationData(
			ref InternalApplicationExecuterData.VsiExecuterApplicationData pExecData,
			ref FileTransferApplicationData.VsiFileTransferApplicationData pData);
		
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiSendAbsApplicationData(
			IntPtr hWnd,
			ref FileTransferApplicationData.VsiFileTransferApplicationData pData);

		/// <summary>
		/// Execute("applicationPath", "commandArgs", "className") を実行したアプリケーションにデータを転送します。
		/// </summary>
		/// <param name="execData">アプリケーション起動のために必要なデータ</param>
		/// <param name="data"></param>
		/// <exception cref="VsiException"></exception>
		public void Transfer(ApplicationExecuterData execData, FileTransferApplicationData data)
		{
			// The using block frees the unmanaged strings built from execData, including when the
			// exception below is thrown.
			using (InternalApplicationExecuterData exec = new InternalApplicationExecuterData(execData))
			{
				if (!VsiTransferAbsApplicationData(ref exec.data, ref data.data))
				{
					throw new VsiException(VsiException.Errors.ANOTHER_APPLICATION_ERROR);
				}
			}
		}

		/// <summary>
		/// Execute("applicationPath", "commandArgs", "className") を実行したアプリケーションにデータを転送します。
		/// このメソッドを使用する場合は、Execute メソッドの戻り値である hWnd 値をアプリケーション側で保持しておく必要があります。
		/// hWnd 値をアプリケーション側で保持している場合はこのメソッドの仕様を推奨します。
		/// </summary>
		/// <param name="hWnd">ウインドウハンドル</param>
		/// <param name="data"></param>
		/// <exception cref="VsiException"></exception>
		public void Send(IntPtr hWnd, FileTransferApplicationData data)
		{
			// No launch data is marshalled on this path, so nothing needs freeing; hWnd is passed
			// to native code as given.
			if (!VsiSendAbsApplicationData(hWnd, ref data.data))
			{
				throw new VsiException(VsiException.Errors.ANOTHER_APPLICATION_ERROR);
			}
		}
	}
}
