using System;
using System.Runtime.InteropServices;

using System.Windows;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using MiraTo.Win32;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// アクティブ レポートの行列数取得するメッセージの結果。
    /// </summary>
    public class VsiIpccGetActiveReportStatusResult
    {
        /// <summary>
        /// 行列数構造体。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsiIpccGetActiveReportStatusResult
        {
            /// <summary>
            /// 行数。
            /// </summary>
            public Int32 NumOfRow;
            /// <summary>
            /// 列数。
            /// </summary>
            public Int32 NumOfColumn;
        }

        /// <summary>
        /// result
        /// </summary>
        internal _VsiIpccGetActiveReportStatusResult result;

        /// <summary>
        /// VsiIpccGetActiveReportStatusResultクラスのデフォルトのコンストラクタ。
        /// </summary>
        public VsiIpccGetActiveReportStatusResult()
        {
            // -1 marks counts not yet fetched, since 0 rows is a valid result.
            result.NumOfRow = -1;
            result.NumOfColumn = -1;
        }

        /// <summary>
        /// 行数を返します。
        /// </summary>
        /// <returns>行数</returns>
        public Int32 NumOfRow { get { return result.NumOfRow; } }

        /// <summary>
        /// 列数を返します。
        /// </summary>
        /// <returns>列数</returns>
        public Int32 NumOfColumn { get { return result.NumOfColumn; } }
    }
}
