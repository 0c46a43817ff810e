/*
 * Builds the figure set for a valve wear result: a red chart line copied from the result's
 * reference line, then the segment-and-label figure. Both use the result's calculation unit as
 * their units.
 */
using System.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.AbrasionLoss
{
    using MiraTo.D2Model;
    using MiraTo.M3DApp.Profile.ChartDrawing;
    class ExtendValveAbrasionLossMeasurementFigure
    {
        private readonly static Color AbrasionLossColor = Color.RoyalBlue;
        private readonly static Color LineColor = Color.Red;

        /// <param name="result"></param>
        /// <returns></returns>
        public static ExtendProfileMeasurementFigure Create(
            ExtendValveAbrasionLoss result)
        {
            ExtendProfileMeasurementFigure manager = new ExtendProfileMeasurementFigure(result);
            // 基準線。
            ChartLinearFunction referenceFunc = new ChartLinearFunction();
            referenceFunc.Color = LineColor;
            // Cloned so the chart figure does not share the LinearFunction instance that the
            // result keeps and saves.
            referenceFunc.LinearFunction = (LinearFunction)result.ReferenceLine.Clone();
            referenceFunc.SetUnit(result.CalculateUnit, result.CalculateUnit);
            referenceFunc.Thickness = M3DApplicationScale.GetProfileChartLineDrawingWidthF(
                referenceFunc.Thickness);
            
            manager.AddFigure(referenceFunc);

            ExtendValveAbrasionLossFigure measFigure = new ExtendValveAbrasionLossFigure(result);
            manager.AddFigure(measFigure);

            return manager;
        }
    }
}
