/*
 * Sends the manual-measurement hybrid operation settings to the native DLL for the main window
 * given by hWnd. Execute passes the settings object's internal struct by reference and throws a
 * plain Exception when the native call returns false.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// マニュアル計測のハイブリッド操作を設定します。
    /// </summary>
    public class IpcSetManualMeasureHybridOperation
    {
        [DllImport("DorveTra.dll", EntryPoint = "VsiIpccSetManualMeasureHybridOperation", CallingConvention = CallingConvention.StdCall)]
        extern static bool VsiIpccSetManualMeasureHybridOperation(
	IntPtr hWnd,
	ref VsiIpccSetManualMeasureHybridOperationParameter._VsiIpccSetManualMeasureHybridOperationParameter pParameter);
        /// <summary>
        /// マニュアル計測のハイブリッド操作を設定します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="param">設定パラメータ</param>
        public void Execute(
	IntPtr hWnd,
	VsiIpccSetManualMeasureHybridOperationParameter param
)
        {
            if (false == VsiIpccSetManualMeasureHybridOperation(hWnd, ref param.param))
            {
                // The exception carries no message and no native error detail, only the fact that
                // the call failed.
                throw new Exception();
            }
        }
    }
}
