/*
 * Supplies the free-height horizontal line figure to the shared horizontal-line builder, which
 * does all the mouse handling and sets each new line's height, section data and range flag.
 */
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// 断面プロファイルの水平線フィギュアのビルダーです。
    /// </summary>
    /// <remarks>
    /// Y免責データのレンジではなく、Lcet~Rcet のレンジで設定可能。
    /// </remarks>
    internal class SimpleProfileFreeHeightHorizontalLineBuilder : SimpleProfileHorizontalLineBuilderBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SimpleProfileFreeHeightHorizontalLineBuilder(SimpleProfileDrawingFigureCollection drawingFigures)
            : base(drawingFigures)
        {
        }

        /// <summary>
        /// Called for each completed click and whenever the hover preview is recreated.
        /// </summary>
        protected override SimpleProfileHorizontalLine CreateFigure()
        {
            return new SimpleProfileFreeHeightHorizontalLine();
        }
    }
}
