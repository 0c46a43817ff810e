/*
 * Runs the native deviation filter repeatedly on the same height and brightness buffers, over a kX
 * by kY kernel with a minimum point count and a deviation multiplier. Do restores height raw data
 * if it is absent and calls the native routine NumOfRepetation times, stopping early if a call
 * returns a negative code. It then refreshes the brightness data and releases restored raw data in
 * finally. Only the brightness data is marked as edited, and JudgeResult accepts any return of 0
 * or more.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core;
using Logging;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
    /// <summary>
    /// 光切断局部部偏差フィルタである。
    /// </summary>
    internal class OptoCombPartialDeviationFilter : IOptoCombFilter
    {
        /// <summary>
        /// グレースケールデータ(1pixel1byte)部分的偏差フィルタ
        /// </summary>
        /// <param name="h">高さデータ</param>
        /// <param name="r">光度</param>
        /// <param name="xSize">xサイズ</param>
        /// <param name="ySize">yサイズ</param>
        /// <param name="kX">カーネルX</param>
        /// <param name="kY">カーネルY</param>
        /// <param name="vdMin">最低有効点数</param>
        /// <param name="fSig">偏差倍率</param>
        /// <returns>0:正常終了 -1:メモリ不足</returns>
        [DllImport("OptoImaging.dll")]
        private static extern int OptoImaging_DeviationFilter(
            IntPtr h, IntPtr r, int xSize, int ySize, int kX, int kY, int vdMin, float fSig);

        #region パラメータ構造体

        /// <summary>
        /// フィルタパラメータ構造体
        /// </summary>
        public struct Parameter
        {
            /// <summary>
            /// カーネルX
            /// </summary>
            public int Kx;

            /// <summary>
            /// カーネルY
            /// </summary>
            public int Ky;

            /// <summary>
            /// 最低有効点数
            /// </summary>
            public int VdMin;

            /// <summary>
            /// 偏差倍率
            /// </summary>
            public float FSig;

            /// <summary>
            /// 繰り返し数
            /// </summary>
            public int NumOfRepetation ;
        }
        #endregion

        /// <summary>高さ変更有無</summary>
        public bool IsEditHeightData
        {
            // False: heights are passed to the native routine but are not refreshed afterwards,
            // and the parent builds no new calibration.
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
            // The value judged is the last call's return, or -1 when no call ran.
            return ((int)result >= 0);
        }

        /// <summary>
        /// 光切断局部部偏差フィルタを行う
        /// </summary>
        /// <param name="heightData">高さデータ</param>
        /// <param name="lightData">光度データ</param>
        /// <param name="parameter">局部部偏差フィルタのパラメータ</param>
        /// <returns>フィルタの結果</returns>
        private int Do(
            BinFormatHeightData heightData,
            BinFormatBrightnessData lightData,
            Parameter parameter)
        {
            // Taken from the parameter as given, with no upper bound applied.
            int numOfRepetation = parameter.NumOfRepetation;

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

                // Stays -1 when the repetition count is 0 or less, because the loop then never
                // runs, and JudgeResult rejects it.
                int result = -1;
                // Example: with 3 repetitions, returns of 0 and -1 stop after the second call and
                // return -1, while returns of 0, 0 and 0 make three calls and return 0.
                for (int i = 0; i < numOfRepetation; ++i)
                {
                    result = OptoImaging_DeviationFilter(
                        h,
                        r,
                        heightData.DataSize.Width,
                        heightData.DataSize.Height,
                        parameter.Kx,
                        parameter.Ky,
                        parameter.VdMin,
                        parameter.FSig);

                    // A negative code ends the repetitions at once; 0 and positive values let the
                    // loop continue.
                    if (result < 0)
                    {
                        break;
                    }
                }

                TraceLog.WriteLine("OptoImaging_DeviationFilter {0}ms", Environment.TickCount - start);

                // Refreshed even when a call failed or no call ran.
                if (IsEditLightData)
                {
                    lightData.UseInvalidPixel = true;
                    lightData.UpdateData();
                }

                // Never taken, since IsEditHeightData is false.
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
