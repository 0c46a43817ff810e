/*
 * Holds the Section and IsEdge values that MedianProfileFilter checks and then passes by ref to
 * the native median filter. The second constructor writes both values through the properties, so
 * both constructors set the same struct fields.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// MedianProfileFilterのパラメータ設定クラスです。
    /// </summary>
    public class MedianProfileFilterParameter : IProfileFilterParameter
    {
        /// <summary>
        /// With default marshaling the Boolean crosses to native code as a 4-byte BOOL, so the
        /// native side sees two 4-byte fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiFilterProfileMedianParameter
        {
            public UInt32 Section;
            public Boolean IsEdge;
        }

        internal VsiFilterProfileMedianParameter parameter;
        /// <summary>
        /// MedianProfileFilterParameterクラスのインスタンスを初期化します。
        /// </summary>
        public MedianProfileFilterParameter() { parameter.IsEdge = false; }
        /// <summary>
        /// MedianProfileFilterParameterクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="seciton">メディアンを取る単位長さ</param>
        /// <param name="edge">残差プロファイルから端部分を除去する処理を有効にするときTrue、そうでないときFalse。</param>
        public MedianProfileFilterParameter(UInt32 seciton, Boolean edge) { this.Section = seciton; this.IsEdge = edge; }

        /// <summary>
        /// メディアンを取る単位長さを取得または設定する。
        /// </summary>
        public UInt32 Section { get { return this.parameter.Section; } set { this.parameter.Section = value; } }
        /// <summary>
        /// 残差プロファイルから端部分を除去する処理を有効にするときTrue、そうでないときFalse。
        /// </summary>
        public Boolean IsEdge { get { return this.parameter.IsEdge; } set { this.parameter.IsEdge = value; } }

    }
}
