using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの描画色 ビューの要素色リスト、投影図ビューの投影図色を設定します。
    /// </summary>
    public class IpcSetManualMeasureDrawingColorSetting : IIpcCommand
    {
        //［Native 関数］
        //	アクティブ レポートの描画色 ビューの要素色リスト、投影図ビューの投影図色を設定します。
        //[引数]
        //	hWnd			メイン ウィンドウのウィンドウ ハンドル
        //	pParameter		描画色設定
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccSetManualMeasureDrawingColorSetting(IntPtr hWnd, ref VsiIpccSetManualMeasureDrawingColorSettingParameter._VsiIpccSetManualMeasureDrawingColorSettingParameter pParameter);

        /// <summary>
        /// アクティブ レポートの描画色 ビューの要素色リスト、投影図ビューの投影図色を設定します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="param">描画色設定</param>
        public void Execute(
	IntPtr hWnd,
	VsiIpccSetManualMeasureDrawingColorSettingParameter param
)
        {
            // param.param is passed by reference, so the native side can also write to it.
            if (false == VsiIpccSetManualMeasureDrawingColorSetting(hWnd, ref param.param))
            {
                throw new Exception();
            }
        }
    }
}
