using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブドキュメントの平面変換取得を行います。
    /// </summary>
    public class IpcRunActiveDocumentTransPlane : IIpcCommand
    {
        //［Native 関数］
        //	アクティブドキュメントの平面変換取得を行います。
        //[引数]
        //	hWnd		メイン ウィンドウのウィンドウハンドル
        //	pParameter	パラメータ
        //[戻り値]
        //	true  :成功。
        //	false :失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccRunActiveDocumentTransPlane(IntPtr hWnd, ref VsiIpccRunActiveDocumentTransPlaneParameter._VsiIpccRunActiveDocumentTransPlaneParameter pParameter);

        /// <summary>
        /// アクティブドキュメントの平面変換取得を行います。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウハンドル</param>
        /// <param name="param">パラメータ</param>
        public void Execute(
	IntPtr hWnd,
	VsiIpccRunActiveDocumentTransPlaneParameter param
)
        {
            // Any failure is reported only as a plain Exception with no native error detail.
            if (false == VsiIpccRunActiveDocumentTransPlane(hWnd, ref param.param))
            {
                throw new Exception();
            }
        }
    }
}
