using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの統計データリストを取得します。
    /// </summary>
    public class IpcGetActiveReportStatisticsData : IIpcCommand
    {
        //［Native 関数］
        //	アクティブ レポートの統計データリストを取得します。
        //[引数]
        //	hWnd	メイン ウィンドウのウィンドウ ハンドル
        //	pStatus	統計データリスト。
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccGetActiveReportStatisticsData(IntPtr hWnd, ref VsiIpccGetActiveReportStatisticsDataResult._VsiIpccGetActiveReportStatisticsDataResult pStatus);

        /// <summary>
        /// アクティブ レポートの統計データリストを取得します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="result">統計データリスト</param>
        public void Execute(IntPtr hWnd, VsiIpccGetActiveReportStatisticsDataResult result)
        {
            // The fixed 256-entry array is filled in place; Count tells how many entries are
            // valid.
            if (false == VsiIpccGetActiveReportStatisticsData(hWnd, ref result.result))
            {
                throw new Exception();
            }
        }
    }
}
