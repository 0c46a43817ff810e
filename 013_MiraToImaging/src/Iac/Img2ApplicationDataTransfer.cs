/*
 * Passes image data and calibration settings to an external application, described by
 * ApplicationExecuterData, through a native DorveTra.dll call, and reports failure as a
 * VsiException.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// 外部アプリケーションと画像データ座標でのデータ受渡しを行います。
	/// </summary>
	public class Img2ApplicationDataTransfer
	{
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiTransferImg2ApplicationData(
			ref InternalApplicationExecuterData.VsiExecuterApplicationData pExecData,
			ref Img2TransferApplicationData.VsiImg2TransferApplicationData pData,
			ref VsError pError);

		public Img2ApplicationDataTransfer()
		{
		}

		/// <summary>
		/// Execute("applicationPath", "commandArgs", "className") を実行したアプリケーションにデータを転送します。
		/// </summary>
		/// <param name="execData">アプリケーション起動のために必要なデータ</param>
		/// <param name="data"></param>
		/// <exception cref="VsiException"></exception>
		public void Transfer(ApplicationExecuterData execData, Img2TransferApplicationData data)
		{
			using (InternalApplicationExecuterData exec = new InternalApplicationExecuterData(execData))
			{
				VsError error = new VsError();
				// Failure is reported only as ANOTHER_APPLICATION_ERROR, not through the VsError
				// the native call fills; the using block frees the launch strings on both paths.
				if (!VsiTransferImg2ApplicationData(ref exec.data, ref data.data, ref error))
				{
					throw new VsiException(VsiException.Errors.ANOTHER_APPLICATION_ERROR);
				}
			}
		}
	}
}
