/*
 * Builds the full chart figure for one abrasion-loss result. It holds two gold line functions from
 * Line1 and Line2, a royal-blue base segment from OriginLine, the abrasion figure and the three
 * loss figures, added in that order to one ExtendProfileMeasurementFigure.
 */
namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using System.Drawing;
    using MiraTo.D2Model;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Measurement;
    using MiraTo.M3DApp.Profile.ChartDrawing;

    /// <summary>
	/// 磨耗損Figureを提供します
	/// </summary>
    internal static class ExtendVsiAbrasionLossMeasurementFigure
    {
        private static readonly Color OriginColor = Color.RoyalBlue;
        private static readonly Color LineColor = Color.Gold;

        /// <summary>
        /// 拡張プロファイル図形を作成します
        /// </summary>
        /// <param name="result">測定結果</param>
        /// <returns>拡張プロファイル図形</returns>
        public static ExtendProfileMeasurementFigure Create(ExtendVsiAbrasionLoss result)
        {
            ExtendProfileMeasurementFigure fig = new ExtendProfileMeasurementFigure(result);
            ChartLinearFunction line1 = new ChartLinearFunction();
            line1.Color = LineColor;
            // The line functions are handed over through Clone, while the base segment below is
            // given OriginLine itself.
            line1.LinearFunction = (LinearFunction)result.Line1.Clone();
            // Both axes use the result's calculation unit, as the loss figures' measurement lines
            // do.
            line1.SetUnit(result.CalculateUnit, result.CalculateUnit);
            line1.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(line1.Thickness);

            ChartLinearFunction line2 = new ChartLinearFunction();
            line2.Color = LineColor;
            line2.LinearFunction = (LinearFunction)result.Line2.Clone();
            line2.SetUnit(result.CalculateUnit, result.CalculateUnit);
            line2.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(line2.Thickness);

            ChartSegment baseAbrasion = new ChartSegment();
            baseAbrasion.Color = OriginColor;
            baseAbrasion.Line = result.OriginLine;
            baseAbrasion.XUnit = result.CalculateUnit;
            baseAbrasion.YUnit = result.CalculateUnit;
            baseAbrasion.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(baseAbrasion.Thickness);

            fig.AddFigure(line1);
            fig.AddFigure(line2);
            fig.AddFigure(baseAbrasion);
            fig.AddFigure(new ExtendVsiAbrasionFigure(result));
            // All three loss figures share this result, and each reads and stores its own label
            // data on it, so a placement kept on the result is reused the next time Create runs
            // for it.
            fig.AddFigure(new ExtendVsiAbrasionLoss1Figure(result));
            fig.AddFigure(new ExtendVsiAbrasionLoss2Figure(result));
            fig.AddFigure(new ExtendVsiAbrasionLoss3Figure(result));
            return fig;
        }
    }
}
