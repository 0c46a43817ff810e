/*
 * Launches an application through a native DorveTra.dll call and records the process handle in the
 * inherited hProcess field and the window handle in hWnd.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Iac
{
	/// <summary>
	/// プロセスをシングルで動作させるアプリケーションの起動を行います。
	/// </summary>
	public class SingleApplicationExecuter : ApplicationExecuterBase
	{
		[DllImport("DorveTra.dll", CallingConvention=CallingConvention.StdCall)]
		private static extern bool VsiExecuteSingleApplication(
			ref InternalApplicationExecuterData.VsiExecuterApplicationData pData,
			ref IntPtr	hProcess,
			ref IntPtr	pAppWnd);

		/// <summary>
		/// アプリケーションの実行を行います。
		/// 起動時に決められたデータの転送を行います。
		/// </summary>
		/// <param name="data">アプリケーション起動のための必要な情報</param>
		public override void	Execute(ApplicationExecuterData data)
		{
			using (InternalApplicationExecuterData exec = new InternalApplicationExecuterData(data))
			{
				// Both handles are written through their references by this call; on failure, a
				// VsiException is thrown after the marshalled launch strings are freed.
				if (!VsiExecuteSingleApplication(ref exec.data, ref hProcess, ref hWnd))
				{
					throw new VsiException(VsiException.Errors.ANOTHER_APPLICATION_ERROR);
				}
			}
		}

		private IntPtr		hWnd			= IntPtr.Zero;
		public IntPtr	HWND
		{
			get { return hWnd; }
		}
	}
}
