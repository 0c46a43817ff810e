using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの行列数を取得します。
    /// </summary>
    public class IpcGetActiveReportStatus : IIpcCommand
    {
        //［Native 関数］
        //	アクティブ レポートの行列数を取得します。
        //[引数]
        //	hWnd	メイン ウィンドウのウィンドウ ハンドル
        //	pStatus	行列数構造体。
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccGetActiveReportStatus(IntPtr hWnd, ref VsiIpccGetActiveReportStatusResult._VsiIpccGetActiveReportStatusResult pStatus);

        /// <summary>
        /// アクティブ レポートの行列数を取得します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="result">行列数構造体</param>
        public void Execute(IntPtr hWnd, VsiIpccGetActiveReportStatusResult result)
        {
            // On success the -1 defaults of the result are overwritten with the real row and
            // column counts.
            if (false == VsiIpccGetActiveReportStatus(hWnd, ref result.result))
            {
                throw new Exception();
            }
        }
    }
}
