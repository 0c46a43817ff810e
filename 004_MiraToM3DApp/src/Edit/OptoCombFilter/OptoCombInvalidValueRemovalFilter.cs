/*
 * Removes abnormal values by running a native partial mean or partial median routine over a kX by
 * kY kernel, chosen by the parameter's FilterType, on the height and brightness buffers in place.
 * With RemoveAll set, the chosen routine is repeated while it keeps returning a positive value;
 * otherwise it runs once. Like the other filters, Do restores height raw data if it is absent,
 * refreshes both data objects afterwards and releases restored data in finally. JudgeResult
 * accepts any return of 0 or more.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using Logging;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断異常値除去フィルタである。
    /// </summary>
    internal class OptoCombInvalidValueRemovalFilter : IOptoCombFilter
    {
        /// <summary>
        /// グレースケールデータ(1pixel1byte)修正平均フィルタ
        /// </summary>
        /// <param name="h">高さデータ</param>
        /// <param name="r">光度</param>
        /// <param name="xsize">xサイズ</param>
        /// <param name="ysize">yサイズ</param>
        /// <param name="k_x">カーネルX</param>
        /// <param name="k_y">カーネルY</param>
        /// <param name="vdmin">最低有効点数</param>
        /// <param name="lambda">レンジ補正係数 </param>
        /// <param name="lowerBound">下限値</param>
        /// <returns>0:正常終了 -1:メモリ不足</returns>
        [DllImport("OptoImaging.dll")]
        private static extern int OptoImaging_PartialMean(
            IntPtr h, IntPtr r, int xsize, int ysize, int k_x, int k_y, int vdmin, float lambda, float lowerBound);

        /// <summary>
        /// グレースケールデータ(1pixel1byte)修正メジアンフィルタ
        /// </summary>
        /// <param name="h">高さデータ</param>
        /// <param name="r">光度</param>
        /// <param name="xsize">xサイズ</param>
        /// <param name="ysize">yサイズ</param>
        /// <param name="k_x">カーネルX</param>
        /// <param name="k_y">カーネルY</param>
        /// <param name="vdmin">最低有効点数</param>
        /// <param name="lambda">レンジ補正係数 </param>
        /// <param name="lowerBound">下限値</param>
        /// <returns>0:正常終了 -1:メモリ不足</returns>
        [DllImport("OptoImaging.dll")]
        private static extern int OptoImaging_PartialMedian(
            IntPtr h, IntPtr r, int xsize, int ysize, int k_x, int k_y, int vdmin, float lambda, float lowerBound);

        #region パラメータ構造体

        /// <summary>
        /// フィルタタイプ
        /// </summary>
        public enum FilterType
        {
            /// <summary>平均値</summary>
            Mean,

            /// <summary>メジアン</summary>
            Median,
        }

        /// <summary>
        /// フィルタパラメータ構造体
        /// </summary>
        public struct Parameter
        {
            /// <summary>フィルタタイプ</summary>
            public FilterType FilterType;

            /// <summary>カーネルX</summary>
            public int Kx;

            /// <summary>カーネルY</summary>
            public int Ky;

            /// <summary>最低有効点数</summary>
            public int VdMin;

            /// <summary>データ上限値</summary>
            public float BoundaryTop;

            /// <summary>データ下限値</summary>
            public float BoundaryBottom;

            /// <summary>フィルタ全部行う</summary>
            public bool RemoveAll;
        }
        #endregion

        /// <summary>高さ変更有無</summary>
        public bool IsEditHeightData
        {
            // Both flags are true, so both buffers are refreshed after the run and the parent
            // builds a new calibration.
            get { return true; }
        }

        /// <summary>光度変更有無</summary>
        public bool IsEditLightData
        {
            get { return true; }
        }

        /// <summary>
        /// フィルタを行う
        /// </summary>
        /// <param name="heightData">高さデータ</param>
        /// <param name="lightData">光度データ</param>
        /// <param name="parameter">フィルタのパラメータ</param>
        /// <returns>フィルタの結果</returns>
        public object Do(
            BinFormatHeightData heightData,
            BinFormatBrightnessData lightData,
            object parameter)
        {
            return Do(heightData, lightData, (Parameter)parameter);
        }

        /// <summary>
        /// フィルタの結果を判定する
        /// </summary>
        /// <param name="result">フィルタの結果</param>
        /// <returns>フィルタの結果判定結果</returns>
        public bool JudgeResult(object result)
        {
            // Positive returns also pass, in line with the RemoveAll loop, which treats them as a
            // reason to run again rather than as an error.
            return ((int)result >= 0);
        }

        /// <summary>
        /// 光切断局所部異常フィルタを行う
        /// </summary>
        /// <param name="heightData">高さデータ</param>
        /// <param name="lightData">光度データ</param>
        /// <param name="parameter">局部部異常のパラメータ</param>
        /// <returns>フィルタの結果</returns>
        private int Do(
            BinFormatHeightData heightData,
            BinFormatBrightnessData lightData,
            Parameter parameter)
        {
            // Copied out before the loop; the parameter is a struct passed by value, so these
            // values cannot change during the run.
            FilterType filterType = parameter.FilterType;
            bool removeAll = parameter.RemoveAll;

            bool restore = false;
            try
            {
                if (heightData.RawData == IntPtr.Zero)
                {
                    // 高さデータの実データがバックアップされていない場合は
                    // 作業中で復元しておく。
                    heightData.RestoreRawData();
                    restore = true;
                }

                IntPtr h = heightData.RawData;
                IntPtr r = lightData.Data;
                int start = Environment.TickCount;

                // Starts at -1, but the do-while always runs at least once, so this initial value
                // is never returned.
                int result = -1;
                // Runs once, then again only while RemoveAll is set and the last call returned a
                // positive value; 0 or a negative code stops it. Example: returns of 12, 3 and 0
                // make three calls and return 0, while without RemoveAll the first 12 is returned.
                do
                {
                    // Any FilterType other than Mean, including an undefined value, takes the
                    // median branch.
                    if (filterType == FilterType.Mean)
                    {
                        result = OptoImaging_PartialMean(
                            h,
                            r,
                            heightData.DataSize.Width,
                            heightData.DataSize.Height,
                            parameter.Kx,
                            parameter.Ky,
                            parameter.VdMin,
                            (parameter.BoundaryTop - parameter.BoundaryBottom),
                            parameter.BoundaryBottom);
                    }
                    else
                    {
                        result = OptoImaging_PartialMedian(
                            h,
                            r,
                            heightData.DataSize.Width,
                            heightData.DataSize.Height,
                            parameter.Kx,
                            parameter.Ky,
                            parameter.VdMin,
                            (parameter.BoundaryTop - parameter.BoundaryBottom),
                            parameter.BoundaryBottom);
                    }

                } while (removeAll && (result > 0));

                // The elapsed time covers all loop passes together.
                TraceLog.WriteLine("OptoImaging_PartialMedian {0}ms", Environment.TickCount - start);

                // The refresh runs even after a negative result, before the parent rejects it.
                if (IsEditLightData)
                {
                    lightData.UseInvalidPixel = true;
                    lightData.UpdateData();
                }

                if (IsEditHeightData)
                {
                    heightData.UpdateRawData();
                }

                return result;
            }
            finally
            {
                // Only raw data restored by this call is released.
                if (restore)
                {
                    heightData.ReleaseRawData();
                }
            }
        }
    }
}
