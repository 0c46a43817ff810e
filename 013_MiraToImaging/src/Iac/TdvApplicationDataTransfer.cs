/*
 * Passes image and height data to an external application, described by ApplicationExecuterData,
 * through a native DorveTra.dll call, and reports failure as a VsiException.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// 外部アプリケーションと TDVデータ座標でのデータ受渡しを行います。
	/// </summary>
	public class TdvApplicationDataTransfer
	{
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiTransferTdvApplicationData(
			ref InternalApplicationExecuterData.VsiExecuterApplicationData pExecData,
			ref TdvTransferApplicationData.VsiTdvTransferApplicationData pData);

		public TdvApplicationDataTransfer()
		{
		}

		/// <summary>
		/// Execute("applicationPath", "commandArgs", "className") を実行したアプリケーションにデータを転送します。
		/// </summary>
		/// <param name="execData">アプリケーション起動のために必要なデータ</param>
		/// <param name="data"></param>
		/// <exception cref="VsiException"></exception>
		public void Transfer(ApplicationExecuterData execData, TdvTransferApplicationData data)
		{
			using (InternalApplicationExecuterData exec = new InternalApplicationExecuterData(execData))
			{
				// Any false result becomes ANOTHER_APPLICATION_ERROR, and the using block frees
				// the marshalled launch strings on both paths.
				if (!VsiTransferTdvApplicationData(ref exec.data, ref data.data))
				{
					throw new VsiException(VsiException.Errors.ANOTHER_APPLICATION_ERROR);
				}
			}
		}
	}
}
