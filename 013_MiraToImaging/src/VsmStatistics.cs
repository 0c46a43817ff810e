/*
 * Two classes compute statistics through native code. Each one zeroes its packed struct on
 * construction. Calc passes the array and its length and lets the native call fill the struct by
 * ref, and the properties read its fields. The classes differ only in the native entry point that
 * Calc calls.
 */
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging
{
    /// <summary>
    /// 統計情報を扱う機能を提供します。(倍精度浮動小数点数版)
    /// </summary>
    public class VsmStatisticsP
    {
        /// <summary>
        /// All values read 0 until Calc or the Statistics setter fills them.
        /// </summary>
        private _VsmStatistics stat;

        public unsafe VsmStatisticsP()
        {
            fixed (_VsmStatistics* pStatistics = &stat)
            {
                Kernel32.ZeroMemory((void*)pStatistics, (uint)sizeof(_VsmStatistics));
            }
        }

        /// <summary>
        /// 最小値を取得します。
        /// </summary>
        public double Min { get { return stat.Min; } }

        /// <summary>
        /// 最大値を取得します。
        /// </summary>
        public double Max { get { return stat.Max; } }

        /// <summary>
        /// 合計値を取得します。
        /// </summary>
        public double Total { get { return stat.Total; } }

        /// <summary>
        /// 平均値を取得します。
        /// </summary>
        public double Average { get { return stat.Average; } }

        /// <summary>
        /// 分散を取得します。
        /// </summary>
        public double Variance { get { return stat.Variance; } }

        /// <summary>
        /// 標準偏差を取得します。
        /// </summary>
        public double StandardDeviation { get { return stat.StandardDeviation; } }

        #region internal implecit struct _VsmStatistics

        /// <summary>
        /// Six doubles in this order with 1-byte packing, matching the struct the native call
        /// fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct _VsmStatistics
        {
            public double Min;
            public double Max;
            public double Total;
            public double Average;
            public double Variance;
            public double StandardDeviation;
        }

        #endregion

        /// <summary>
        /// Lets other code inject already computed statistics without calling Calc.
        /// </summary>
        internal _VsmStatistics Statistics { set { this.stat = value; } }

        [DllImport("VSMath.dll")]
        private static extern void VsmCalcStatisticsPD(double[] pData, int iCount, ref _VsmStatistics pStatistics);

        /// <summary>
        /// 統計情報を算出します。
        /// </summary>
        /// <param name="datas">値(倍精度浮動小数点数)</param>
        public void Calc(double[] datas)
        {
            // stat is passed by ref, so the results land directly in this object's fields. A null
            // array throws at datas.Length before the native call.
            VsmCalcStatisticsPD(datas, datas.Length, ref stat);
        }
    }

    /// <summary>
    /// 統計情報を扱う機能を提供します。(単精度浮動小数点数版)
    /// </summary>
    public class VsmStatisticsS
    {
        /// <summary>
        /// All values read 0 until Calc or the Statistics setter fills them.
        /// </summary>
        private _VsmStatistics stat;

        public unsafe VsmStatisticsS()
        {
            fixed (_VsmStatistics* pStatistics = &stat)
            {
                Kernel32.ZeroMemory((void*)pStatistics, (uint)sizeof(_VsmStatistics));
            }
        }

        /// <summary>
        /// 最小値を取得します。
        /// </summary>
        public double Min { get { return stat.Min; } }

        /// <summary>
        /// 最大値を取得します。
        /// </summary>
        public double Max { get { return stat.Max; } }

        /// <summary>
        /// 合計値を取得します。
        /// </summary>
        public double Total { get { return stat.Total; } }

        /// <summary>
        /// 平均値を取得します。
        /// </summary>
        public double Average { get { return stat.Average; } }

        /// <summary>
        /// 分散を取得します。
        /// </summary>
        public double Variance { get { return stat.Variance; } }

        /// <summary>
        /// 標準偏差を取得します。
        /// </summary>
        public double StandardDeviation { get { return stat.StandardDeviation; } }


        #region internal implecit struct _VsmStatistics

        /// <summary>
        /// Same layout as in VsmStatisticsP.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct _VsmStatistics
        {
            public double Min;
            public double Max;
            public double Total;
            public double Average;
            public double Variance;
            public double StandardDeviation;
        }

        #endregion

        /// <summary>
        /// Lets other code inject already computed statistics without calling Calc.
        /// </summary>
        internal _VsmStatistics Statistics { set { this.stat = value; } }

        [DllImport("VSMath.dll")]
        private static extern void VsmCalcStatisticsSD(double[] pData, int iCount, ref _VsmStatistics pStatistics);

        /// <summary>
        /// 統計情報を算出します。
        /// </summary>
        /// <param name="datas">値(倍精度浮動小数点数)</param>
        public void Calc(double[] datas)
        {
            // Same calling pattern as VsmStatisticsP.Calc, through the SD entry point; a null
            // array throws at datas.Length.
            VsmCalcStatisticsSD(datas, datas.Length, ref stat);
        }
    }
}
