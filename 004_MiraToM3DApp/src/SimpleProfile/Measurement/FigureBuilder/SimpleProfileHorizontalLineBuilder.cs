/*
 * Supplies a plain horizontal line figure to the shared horizontal-line builder, which handles the
 * mouse and sets each line's height and section data.
 */
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureBuilder
{
    /// <summary>
    /// 断面プロファイルの水平線フィギュアのビルダーです。
    /// </summary>
    internal class SimpleProfileHorizontalLineBuilder : SimpleProfileHorizontalLineBuilderBase
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SimpleProfileHorizontalLineBuilder(SimpleProfileDrawingFigureCollection drawingFigures)
            : base(drawingFigures)
        {
        }

        /// <summary>
        /// The base keeps one result as its hover preview and passes each other result to Complete.
        /// </summary>
        protected override SimpleProfileHorizontalLine CreateFigure()
        {
            return new SimpleProfileHorizontalLine();
        }
    }
}
