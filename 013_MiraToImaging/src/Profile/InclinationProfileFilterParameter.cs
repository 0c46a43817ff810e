/*
 * Holds the byte-packed struct of two point numbers and a base profile number that
 * InclinationProfileFilter passes by ref to the native call. Each property reads or writes one
 * struct field with no validation, so whatever numbers are set reach the native side unchanged.
 * All three fields start at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// InclinationProfileFilterのパラメータ設定クラスです。
    /// </summary>
    public class InclinationProfileFilterParameter : IProfileFilterParameter
    {

        /// <summary>
        /// Pack = 1 with three Int32 fields gives a 12-byte struct whose field order matches what
        /// the native call receives.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterProfileInclinationParameter
        {
            public Int32 Point1;           // 2点を指定する点番号（P1）
            public Int32 Point2;           // 2点を指定する点番号（P2）
            public Int32 BaseProfileIndex; // 基準にするプロファイル番号
        }
        internal VsiFilterProfileInclinationParameter parameter;

        /// <summary>
        /// InclinationProfileFilterParameterクラスのインスタンスを初期化します。
        /// </summary>
        public InclinationProfileFilterParameter() { }
        /// <summary>
        /// 2点を指定する点番号（P1）を取得または設定する。
        /// </summary>
        public Int32 Point1 { get { return this.parameter.Point1; } set { this.parameter.Point1 = value; } }
        /// <summary>
        /// 2点を指定する点番号（P2）を取得または設定する。
        /// </summary>
        public Int32 Point2 { get { return this.parameter.Point2; } set { this.parameter.Point2 = value; } }
        /// <summary>
        /// 基準にするプロファイル番号
        /// ・うまく推定できないときは、基準プロファイル番号に+-10ぐらい加えてみてください
        /// ・-1のとき、最小二乗プロファイル
        /// ・3以下のとき、0番プロファイル
        /// ・プロファイル数以上のとき、(プロファイル数 -1)番プロファイル
        /// ・その他のとき、指定プロファイルナンバープロファイル
        /// </summary>
        public Int32 BaseProfileIndex { get { return this.parameter.BaseProfileIndex; } set { this.parameter.BaseProfileIndex = value; } }
    }
}
