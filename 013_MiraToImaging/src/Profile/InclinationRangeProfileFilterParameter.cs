/*
 * Stores Begin, End and BaseProfileIndex in a byte-packed struct that
 * InclinationRangeProfileFilter hands by ref to the native filter. The properties pass values
 * straight through. Nothing here enforces Begin not exceeding End or bounds either by the profile
 * length, and every field starts at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// InclinationRangeProfileFilterのパラメータ設定クラスです。
    /// </summary>
    public class InclinationRangeProfileFilterParameter : IProfileFilterParameter
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterProfileInclinationRangeParameter
        {
            /// <summary>
            /// Begin and End precede BaseProfileIndex, and this order together with Pack = 1 sets
            /// the 12-byte layout the native call reads.
            /// </summary>
            public Int32 Begin;            // 範囲（開始）
            public Int32 End;              // 範囲（終了）
            /// <summary>
            /// 基準にするプロファイル番号
            /// ・-1のとき、最小二乗プロファイル
            /// ・3以下のとき、0番プロファイル
            /// ・プロファイル数以上のとき、(プロファイル数 -1)番プロファイル
            /// ・その他のとき、指定プロファイルナンバープロファイル
            /// </summary>
            public Int32 BaseProfileIndex;
        }
        internal VsiFilterProfileInclinationRangeParameter parameter;

        /// <summary>
        /// InclinationRangeProfileFilterParameterクラスのインスタンスを初期化します。
        /// </summary>
        public InclinationRangeProfileFilterParameter() { }
        /// <summary>
        /// 範囲（開始）を取得または設定する。
        /// </summary>
        public Int32 Begin { get { return this.parameter.Begin; } set { this.parameter.Begin = value; } }
        /// <summary>
        /// 範囲（終了）を取得または設定する。
        /// </summary>
        public Int32 End { get { return this.parameter.End; } set { this.parameter.End = value; } }
        /// <summary>
        /// 基準にするプロファイル番号
        /// ・-1のとき、最小二乗プロファイル
        /// ・3以下のとき、0番プロファイル
        /// ・プロファイル数以上のとき、(プロファイル数 -1)番プロファイル
        /// ・その他のとき、指定プロファイルナンバープロファイル
        /// </summary>
        public Int32 BaseProfileIndex { get { return this.parameter.BaseProfileIndex; } set { this.parameter.BaseProfileIndex = value; } }
    }
}
