/*
 * Applies a reflection-intensity range filter through one native OptoImaging call, which gets the
 * height and brightness buffers together with the lower and upper limits. Do restores height raw
 * data when it is not loaded, makes a single call, refreshes only the brightness data and releases
 * restored raw data in finally. JudgeResult accepts any return of 0 or more, and because
 * IsEditHeightData is false the parent builds no new calibration.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using Logging;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断反射光度範囲フィルタである。
    /// </summary>
    internal class OptoCombReflectionIntensityRangeFilter : IOptoCombFilter
    {
        /// <summary>
        /// 反射光度範囲フィルタ(1pixel1byte)
        /// </summary>
        /// <param name="h">高さデータ</param>
        /// <param name="r">光度</param>
        /// <param name="xSize">xサイズ</param>
        /// <param name="ySize">yサイズ</param>
        /// <param name="lowerLimit">下限値</param>
        /// <param name="uppperLimit">上限値</param>
        /// <returns>0:正常終了 -1:メモリ不足</returns>
        [DllImport("OptoImaging.dll")]
        private static extern int OptoImaging_RefRangeFilter(
            IntPtr h, IntPtr r, int xSize, int ySize, float lowerLimit, float uppperLimit);

        #region パラメータ構造体

        /// <summary>
        /// フィルタパラメータ構造体
        /// </summary>
        public struct Parameter
        {
            /// <summary>
            /// 下限値
            /// </summary>
            public float LowerLimit;

            /// <summary>
            /// 上限値
            /// </summary>
            public float UptterLimit;
        }
        #endregion

        /// <summary>高さ変更有無</summary>
        public bool IsEditHeightData
        {
            // False: heights are not refreshed after the call and are not flagged as edited.
            get { return false; }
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
            // Only negative returns count as failure.
            return ((int)result >= 0);
        }

        /// <summary>
        /// 光切断反射光度範囲フィルタを行う
        /// </summary>
        /// <param name="heightData">高さデータ</param>
        /// <param name="lightData">光度データ</param>
        /// <param name="parameter">反射光度範囲フィルタのパラメータ</param>
        /// <returns>フィルタの結果</returns>
        private int Do(
            BinFormatHeightData heightData,
            BinFormatBrightnessData lightData,
            Parameter parameter)
        {
            bool restore = false;
            try
            {
                // The raw data is restored even though heights are not refreshed, because the
                // native call takes the height pointer.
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

                // The limits are passed unchanged, and no ordering between them is checked here.
                int result = OptoImaging_RefRangeFilter(
                    h,
                    r,
                    heightData.DataSize.Width,
                    heightData.DataSize.Height,
                    parameter.LowerLimit,
                    parameter.UptterLimit);

                TraceLog.WriteLine("OptoImaging_RefRangeFilter {0}ms", Environment.TickCount - start);

                if (IsEditLightData)
                {
                    // Runs even after a negative return, before the parent rejects the result.
                    lightData.UseInvalidPixel = true;
                    lightData.UpdateData();
                }

                if (IsEditHeightData)
                {
                    // Never taken while IsEditHeightData is false.
                    heightData.UpdateRawData();
                }

                return result;            
            }
            finally
            {
                // Releases only raw data this call restored, even when the native call throws.
                if (restore)
                {
                    heightData.ReleaseRawData();
                }
            }
        }
    }
}
