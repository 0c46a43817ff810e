/*
 * Passes a file name to an external application, described by ApplicationExecuterData, through a
 * native DorveTra.dll call, and reports failure as a VsiException.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// 外部アプリケーションとファイルでのデータ受渡しを行います。
	/// </summary>
	public class FileApplicationDataTransfer
	{
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiTransferFileApplicationData(
			ref InternalApplicationExecuterData.VsiExecuterApplicationData pExecData,
			ref FileTransferApplicationData.VsiFileTransferApplicationData pData,
			ref VsError pError);

		public FileApplicationDataTransfer()
		{
		}

		/// <summary>
		/// Execute("applicationPath", "commandArgs", "className") を実行したアプリケーションにデータを転送します。
		/// </summary>
		/// <param name="execData">アプリケーション起動のために必要なデータ</param>
		/// <param name="data"></param>
		/// <exception cref="VsiException"></exception>
		public void Transfer(ApplicationExecuterData execData, FileTransferApplicationData data)
		{
			using (InternalApplicationExecuterData exec = new InternalApplicationExecuterData(execData))
			{
				// The native call fills this VsError, but failure is reported only as the generic
				// ANOTHER_APPLICATION_ERROR; the using block frees the marshalled launch strings
				// on both paths.
				VsError error = new VsError();
				if (!VsiTransferFileApplicationData(ref exec.data, ref data.data, ref error))
				{
					throw new VsiException(VsiException.Errors.ANOTHER_APPLICATION_ERROR);
				}
			}
		}
	}
}
