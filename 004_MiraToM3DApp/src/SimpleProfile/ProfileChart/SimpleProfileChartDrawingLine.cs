/*
 * Pairs one profile line with its drawing state on the chart: whether a line-number label is
 * drawn, the line colour and the label background colour. Line and HasLineNumber are fixed at
 * construction. LineColor is overwritten by SimpleProfileChartDrawingData from its palette when
 * the line is set into it.
 */
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.ProfileChart
{
    /// <summary>
    /// 簡易プロファイルチャートに描画するプロファイル線の情報です。
    /// </summary>
    public class SimpleProfileChartDrawingLine
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="line">描画するプロファイル線</param>
        /// <param name="hasLineNumber">線番号のラベルを描画するかどうか（測定結果を持つ線）</param>
        public SimpleProfileChartDrawingLine(SimpleProfileLine line, bool hasLineNumber)
        {
            // Not null-checked here. SimpleProfileChartDrawingData subscribes to this line's
            // events, so a null line fails when it is set there.
            this.Line = line;
            this.HasLineNumber = hasLineNumber;
        }

        /// <summary>プロファイル線</summary>
        public SimpleProfileLine Line { get; }

        /// <summary>線番号のラベルを描画するかどうか</summary>
        public bool HasLineNumber { get; }

        /// <summary>チャートの線の色</summary>
        public Color LineColor { get; set; }

        /// <summary>線番号のラベルの背景色</summary>
        public Color LineNumberLabelBackgroundColor { get; set; }
    }
}
