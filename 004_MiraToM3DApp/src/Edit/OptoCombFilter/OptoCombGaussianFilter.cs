/*
 * Applies Gaussian smoothing to height and brightness data through a native OptoImaging routine
 * that works on the buffers in place. Do first makes sure the height raw data is loaded. It then
 * passes both buffer pointers with the data size, the two sigma values and the boundary range, and
 * refreshes the brightness and height objects from the changed buffers. Raw data it had to restore
 * is released again in finally, and JudgeResult treats only a return of 0 as success.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using Logging;
using MiraTo.M3DUI.Edit.OptoComb;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断ガウシアンフィルタである。
    /// </summary>
    internal class OptoCombGaussianFilter : IOptoCombFilter
    {
        /// <summary>
        /// グレースケールガウシアン平滑化
        /// </summary>
        /// <param name="h">高さデータ</param>
        /// <param name="r">光度</param>
        /// <param name="xsize">xサイズ</param>
        /// <param name="ysize">yサイズ</param>
        /// <param name="sigma_x">X 方向の尖鋭度をきめるパラメータ</param>
        /// <param name="sigma_y">Y 方向の尖鋭度をきめるパラメータ</param>
        /// <param name="lambda">レンジ補正係数 </param>
        /// <param name="lowerBound">下限値</param>
        /// <returns>0:正常終了 -1:メモリ不足</returns>
        [DllImport("OptoImaging.dll")]
        private static extern int OptoImaging_GaussianC(
            IntPtr h, IntPtr r, int xsize, int ysize, float sigma_x, float sigma_y, float lambda, float lowerBound);

        #region パラメータ構造体

        /// <summary>
        /// フィルタパラメータ構造体
        /// </summary>
        public struct Parameter
        {
            /// <summary>
            /// X 方向の尖鋭度をきめるパラメータ
            /// </summary>
            public float SigmaX;

            /// <summary>
            /// Y 方向の尖鋭度をきめるパラメータ
            /// </summary>
            public float SigmaY;

            /// <summary>
            /// データ上限値
            /// </summary>
            public float BoundaryTop;

            /// <summary>
            /// データ下限値
            /// </summary>
            public float BoundaryBottom;
        }
        #endregion

        /// <summary>高さ変更有無</summary>
        public bool IsEditHeightData
        {
            // Both flags are true, so Do refreshes both buffers and the parent controller builds a
            // new calibration after a run.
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
            // Only 0 passes; any other code, including -1 from the native call, is a failure.
            return ((int)result == 0);
        }

        /// <summary>
        /// 光切断ガウシアンフィルタを行う
        /// </summary>
        /// <param name="heightData">高さデータ</param>
        /// <param name="lightData">光度データ</param>
        /// <param name="parameter">ガウシアンフィルタのパラメータ</param>
        /// <returns>フィルタの結果</returns>
        private int Do(
            BinFormatHeightData heightData,
            BinFormatBrightnessData lightData,
            Parameter parameter)
        {
            // Records whether this call restored the raw data, so that only data restored here is
            // released afterwards.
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
                // Both pointers share the single size taken from the height data.
                IntPtr r = lightData.Data;
                int start = Environment.TickCount;

                // lambda is the boundary range and lowerBound is the bottom: for a top of 120 and
                // a bottom of 20 the call gets 100 and 20.
                int result = OptoImaging_GaussianC(
                    h, 
                    r, 
                    heightData.DataSize.Width, 
                    heightData.DataSize.Height,
                    parameter.SigmaX,
                    parameter.SigmaY,
                    (parameter.BoundaryTop - parameter.BoundaryBottom),
                    parameter.BoundaryBottom);

                TraceLog.WriteLine("OptoImaging_GaussianC {0}ms", Environment.TickCount - start);

                // Runs even when the result is non-zero, so both objects are refreshed after a
                // failed call too, and the parent then cancels the filter step.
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
                // Releases only what this call restored, on success, on failure and when an
                // exception is thrown.
                if (restore)
                {
                    heightData.ReleaseRawData();
                }
            }
        }
    }
}
