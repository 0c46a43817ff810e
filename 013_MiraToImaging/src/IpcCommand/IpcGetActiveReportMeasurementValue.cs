using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの計測項目別リアルタイム計測値リストを取得します。
    /// </summary>
    public class IpcGetActiveReportMeasurementValue : IIpcCommand
    {
        //［Native 関数］
        //	アクティブ レポートの計測項目別リアルタイム計測値リストを取得します。
        //[引数]
        //	hWnd		メイン ウィンドウのウィンドウ ハンドル
        //	pParameter	取得パラメータ
        //	pResult		計測項目別リアルタイム計測値リスト。
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccGetActiveReportMeasurementValue(IntPtr hWnd, ref VsiIpccGetActiveReportMeasurementValueParameter._VsiIpccGetActiveReportMeasurementValueParameter pParameter, ref VsiIpccGetActiveReportMeasurementValueResult._VsiIpccGetActiveReportMeasurementValueResult pResult);

        /// <summary>
        /// アクティブ レポートの計測項目別リアルタイム計測値リストを取得します。
        /// </summary>
        /// <param name="hWnd">メイン ウィンドウのウィンドウ ハンドル</param>
        /// <param name="parameter">取得パラメータ</param>
        /// <param name="result">計測項目別リアルタイム計測値リスト</param>
        public void Execute(IntPtr hWnd, VsiIpccGetActiveReportMeasurementValueParameter parameter, VsiIpccGetActiveReportMeasurementValueResult result)
        {
            // BeginIndex and Count select rows; per the field notes Count -1 means up to the last
            // row. The value list is allocated natively and freed by Dispose.
            if (false == VsiIpccGetActiveReportMeasurementValue(hWnd, ref parameter.parameter, ref result.result))
            {
                throw new Exception();
            }
        }
    }

    /// <summary>
    /// アクティブ レポートの計測項目別リアルタイム計測値リストを取得するためのパラメータ。
    /// </summary>
    public class VsiIpccGetActiveReportMeasurementValueParameter
    {
        /// <summary>
        /// _VsiIpccGetActiveReportMeasurementValueParameter
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccGetActiveReportMeasurementValueParameter
        {
            /// <summary>
            /// 要求開始行幅基準インデックス。0以上。
            /// </summary>
            public Int32 BeginIndex;
            /// <summary>
            /// 要求行数。-1の場合は指定の最後の行までの行数になる。
            /// </summary>
            public Int32 Count;
        }

        /// <summary>
        /// parameter
        /// </summary>
        internal _VsiIpccGetActiveReportMeasurementValueParameter parameter;

        /// <summary>
        /// 要求開始行幅基準インデックスを返します。0以上を指定することができます。
        /// </summary>
        /// <returns>要求開始行幅基準インデックス</returns>
        public Int32 BeginIndex { set { parameter.BeginIndex = value; } get { return parameter.BeginIndex; } }

        /// <summary>
        /// 要求行数を返します。-1の場合は指定の最後の行までの行数になります。
        /// </summary>
        /// <returns>要求行数</returns>
        public Int32 Count { set { parameter.Count = value; } get { return parameter.Count; } }
    }
}
