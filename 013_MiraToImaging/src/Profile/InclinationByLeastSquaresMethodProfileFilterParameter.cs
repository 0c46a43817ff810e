/*
 * Wraps a one-field, byte-packed struct that InclinationByLeastSquaresMethodProfileFilter passes
 * by ref to the native filter. BaseProfileIndex reads and writes that field directly, so a new
 * setting takes effect on the next Do call. A new instance starts at BaseProfileIndex 0.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// InclinationByLeastSquaresMethodProfileFilterのパラメータ設定クラスです。
    /// </summary>
    public class InclinationByLeastSquaresMethodProfileFilterParameter : IProfileFilterParameter
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterProfileInclinationByLeastSquaresMethodParameter
        {
            public Int32 BaseProfileIndex;
        }

        internal VsiFilterProfileInclinationByLeastSquaresMethodParameter parameter;
        /// <summary>
        /// InclinationByLeastSquaresMethodProfileFilterParameterクラスのインスタンスを初期化します。
        /// </summary>
        public InclinationByLeastSquaresMethodProfileFilterParameter() { }
        /// <summary>
        /// 基準プロファイル
        /// ・-1のとき、最小二乗プロファイル
        /// ・3以下のとき、0番プロファイル
        /// ・プロファイル数以上のとき、(プロファイル数 -1)番プロファイル
        /// ・その他のとき、指定プロファイルナンバープロファイル
        /// </summary>
        public Int32 BaseProfileIndex { get { return this.parameter.BaseProfileIndex; } set { this.parameter.BaseProfileIndex = value; } }
    }
}
