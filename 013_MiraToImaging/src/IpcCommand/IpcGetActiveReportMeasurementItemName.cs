using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの計測項目名リストを取得します。
    /// </summary>
    public class IpcGetActiveReportMeasurementItemName : IIpcCommand
    {
        //［Native 関数］
        //	アクティブ レポートの計測項目名リストを取得します。
        //[引数]
        //	hWnd	メイン ウィンドウのウィンドウ ハンドル
        //	pResult	計測項目名リスト
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccGetActiveReportMeasurementItemName(IntPtr hWnd, ref VsiIpccGetActiveReportMeasurementItemNameResult._VsiIpccGetActiveReportMeasurementItemNameResult pResult);

        /// <summary>
        /// アクティブ レポートの計測項目名リストを取得します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="result">計測項目名リスト</param>
        public void Execute(IntPtr hWnd, VsiIpccGetActiveReportMeasurementItemNameResult result)
        {
            // result.result is filled in place; the native side allocates the list, so the caller
            // must Dispose result even after success.
            if (false == VsiIpccGetActiveReportMeasurementItemName(hWnd, ref result.result))
            {
                throw new Exception();
            }
        }
    }
}
