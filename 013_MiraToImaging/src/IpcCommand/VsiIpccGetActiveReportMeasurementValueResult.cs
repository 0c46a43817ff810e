using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの計測項目別リアルタイム計測値リスト取得するメッセージの結果。
    /// </summary>
    public class VsiIpccGetActiveReportMeasurementValueResult : IDisposable
    {
        //［Native 関数］
        //	アクティブ レポートの計測項目別リアルタイム計測値リストを解放します。
        //[引数]
        //	pResult	計測項目別リアルタイム計測値リスト
        //[戻り値]
        //	true：成功。false：失敗
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool VsiIpccFreeGetActiveReportMeasurementValueResult(ref _VsiIpccGetActiveReportMeasurementValueResult result);

        /// <summary>
        /// オブジェクトに関連付けられたアンマネージ リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // The native value array is freed here; ValueList must be read before Dispose.
            VsiIpccFreeGetActiveReportMeasurementValueResult(ref result);
        }

        /// <summary>
        /// 計測項目別リアルタイム計測値リスト。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccGetActiveReportMeasurementValueResult
        {
            /// <summary>
            /// 計測項目数。
            /// </summary>
            public Int32 NumOfMeasurementItem;
            /// <summary>
            /// 報告アイテム数。
            /// </summary>
            public Int32 NumOfReportItem;
            /// <summary>
            /// 計測値リストのポインタ。
            /// 計測値数は[計測項目数 * 報告アイテム数]。
            /// </summary>
            public IntPtr ValueList;
        }

        /// <summary>
        /// result
        /// </summary>
        internal _VsiIpccGetActiveReportMeasurementValueResult result;

        /// <summary>
        /// 計測項目数を返します。
        /// </summary>
        /// <returns>計測項目数</returns>
        public Int32 NumOfMeasurementItem { get { return result.NumOfMeasurementItem; } }

        /// <summary>
        /// 報告アイテム数を返します。
        /// </summary>
        /// <returns>報告アイテム数</returns>
        public Int32 NumOfReportItem { get { return result.NumOfReportItem; } }

        /// <summary>
        /// 計測値リストを返します。
        /// </summary>
        /// <returns>計測値リスト。計測値数は[計測項目数 * 報告アイテム数]。</returns>
        public double[] ValueList{ 
            get{
                // For example 3 measurement items x 10 report items gives 30 doubles copied from
                // the native list. An int overflow or a zero pointer with a non-zero count makes
                // the copy fail.
                double[] result = new double[NumOfMeasurementItem * NumOfReportItem];
                Marshal.Copy(this.result.ValueList, result, 0, result.Length);
                return result;
            }
        }

    }
}
