/*
 * Reads the camera state for the main window given by hWnd through a native DLL call, writing it
 * straight into the struct held inside the caller's VsiIpccGetCameraStatusResult.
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
    /// カメラの状態を取得します。
    /// </summary>
    public class IpcGetCameraStatus
    {
        [DllImport("DorveTra.dll", EntryPoint = "VsiIpccGetCameraStatus", CallingConvention = CallingConvention.StdCall)]
        extern static bool VsiIpccGetCameraStatus(
IntPtr hWnd,
ref VsiIpccGetCameraStatusResult._VsiIpccGetCameraStatusResult pStatus);
        /// <summary>
        /// カメラの状態を取得します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="result">カメラの状態</param>
        public void Execute(
	IntPtr hWnd,
	VsiIpccGetCameraStatusResult result
)
        {
            // Passing the internal field by reference lets the native call fill the caller's
            // object in place, and a false return becomes a plain Exception.
            if (false == VsiIpccGetCameraStatus(hWnd, ref result.result))
            {
                throw new Exception();
            }
        }
    }
}
