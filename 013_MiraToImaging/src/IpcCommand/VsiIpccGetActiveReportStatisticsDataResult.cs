using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの統計データリスト取得するメッセージの結果。
    /// </summary>
    public class VsiIpccGetActiveReportStatisticsDataResult
    {
        /// <summary>
        /// 統計データリスト。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccGetActiveReportStatisticsDataResult
        {
            /// <summary>
            /// 統計データ有効数。
            /// </summary>
            public Int32 Count;
            /// <summary>
            /// 統計データリスト。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = VsiIpccActiveReportStatisticsDataSize)]
            public VsiIpccGetActiveReportStatisticsDataResult._VsiIpccStatisticsData[] StatisticsDatas;
        }

        /// <summary>
        /// 統計データ。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccStatisticsData
        {
            /// <summary>
            /// 最小値。
            /// </summary>
            public Double Min;
            /// <summary>
            /// 最大値。
            /// </summary>
            public Double Max;
            /// <summary>
            /// 範囲。
            /// </summary>
            public Double Range;
            /// <summary>
            /// 平均。
            /// </summary>
            public Double Average;
            /// <summary>
            /// 合計。
            /// </summary>
            public Double Total;
            /// <summary>
            /// 標準偏差。
            /// </summary>
            public Double StandardDeviation;
            /// <summary>
            /// 検査個数。
            /// </summary>
            public Double Count;
        }

        /// <summary>
        /// 統計データリストの最大行数。
        /// </summary>
        private const int VsiIpccActiveReportStatisticsDataSize = 256;

        /// <summary>
        /// result
        /// </summary>
        internal _VsiIpccGetActiveReportStatisticsDataResult result;

        /// <summary>
        /// VsiIpccGetActiveReportStatisticsDataResultクラスのデフォルトのコンストラクタ。
        /// </summary>
        public VsiIpccGetActiveReportStatisticsDataResult()
        {
            // -1 marks that nothing has been fetched yet; StatisticsDatas stays null until the
            // native call fills it, so GetStatisticsData throws before that.
            result.Count = -1;
        }

        /// <summary>
        /// 統計データ有効数。
        /// </summary>
        /// <returns>統計データ有効数</returns>
        public Int32 Count { get { return result.Count; } }
        /// <summary>
        /// 統計データを返します。
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>統計データ</returns>
        public _VsiIpccStatisticsData GetStatisticsData(int index)
        {
            // Index is checked only against the 256-slot array, not against Count, so entries at
            // or after Count return whatever the native side left there.
            return result.StatisticsDatas[index];
        }

    }
}
