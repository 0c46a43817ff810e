/*
 * Holds a fixed-layout block of doubles that native calls read and write through pointers.
 * Profile.CalcBearingAreaCurve hands this block's address to the native library, and Measure hands
 * the same block on together with a cut level and a RoughnessMeasurementBCAResult's struct. The
 * managed side only zeroes the block at construction and exposes Min, Max and Step by reading it,
 * so every value seen here comes from those native calls.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// 負荷面積曲線を表すクラスです。
    /// </summary>
    public class BearingAreaCurve
    {
        /// <summary>
        /// TpCount reports this constant rather than anything read from the struct, and the same
        /// constant fixes the length of the Tp array.
        /// </summary>
        private const int VsiRoughnessTpCount = 101;  // 分割数
        private const int VsiRoughnessTpNum = 2000;

        // プロファイルの負荷面積曲線を表す構造体
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal unsafe struct VsiBearingAreaCurve
        {
            public Double Min;
            public Double Max;
            public Double Step;

            /// <summary>
            /// Holds VsiRoughnessTpNum + 1 = 2001 doubles; with Pack = 1 the whole struct is 3*8 +
            /// 2001*8 + 101*8 = 16840 bytes, a layout the native side has to share.
            /// </summary>
            public fixed Double Histgram[VsiRoughnessTpNum + 1];

            public fixed Double Tp[VsiRoughnessTpCount];
        }
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiMeasureBearingAreaCurve")] 
        static extern unsafe void VsiMeasureBearingAreaCurve(VsiBearingAreaCurve* pBac, Int32 cutLevel, RoughnessMeasurementBCAResult.VsiRoughnessMeasurementBCAResult* pResult);

        internal VsiBearingAreaCurve bac;
        /// <summary>
        /// BearingAreaCurveクラスのインスタンスを初期化します。
        /// </summary>
        public unsafe BearingAreaCurve() { fixed (VsiBearingAreaCurve* p = &this.bac) Kernel32.ZeroMemory(p, (UInt32)sizeof(VsiBearingAreaCurve)); }
        /// <summary>
        /// 最小値
        /// </summary>
        public double Min { get { return this.bac.Min; } }
        /// <summary>
        /// 最大値
        /// </summary>
        public double Max { get { return this.bac.Max; } }
        /// <summary>
        /// ステップ値
        /// </summary>
        public double Step { get { return this.bac.Step; } }
        /// <summary>
        /// 分割数
        /// </summary>
        public int TpCount { get { return VsiRoughnessTpCount; } }
        /// <summary>
        /// 負荷面積曲線
        /// </summary>
        /// <param name="cutLevel">カットレベル</param>
        /// <param name="result">測定結果</param>
        public unsafe void Measure(int cutLevel, RoughnessMeasurementBCAResult result)
        {
            // Both structs live inside class objects, so fixed pins them while the native call
            // works through the raw pointers.
            fixed (RoughnessMeasurementBCAResult.VsiRoughnessMeasurementBCAResult* p = &result.result)
            fixed (VsiBearingAreaCurve* bac = &this.bac)
            {
                BearingAreaCurve.VsiMeasureBearingAreaCurve(bac, cutLevel, p);
            }
        }
    }
}
