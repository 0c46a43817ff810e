/*
 * Supplies the point height column, visible in PointHeight, RelativePoint, Circle and
 * LineIntersection modes, with its unit from PointHeightResult.GetPointHeightUnitString. The cell
 * is filled from the first matching result type: the Value of a PointHeightResult, the Point of a
 * RelativePointResult, or the Intersection of a LineIntersectionResult. Each is read down to its
 * number and formatted by MeasurementValueStringMaker. Any other result gives an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class HeightColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.PointHeight; }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.PointHeight:
                case D3MeasurementMode.RelativePoint:
                case D3MeasurementMode.Circle:
                case D3MeasurementMode.LineIntersection:
                    return true;
                default:
                    return false;
            }
        }

        public string GetValueUnit(MiraTo.D3Measurement.Calibration calib, MiraTo.D3Measurement.Calibration zCalib)
        {
            return PointHeightResult.GetPointHeightUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Point-height results and the extended point results that measure one point (relative
            // point, line intersection) fill this cell; circle centres have their own columns.
            if (result is PointHeightResult)
            {
                // The type tests run in order, so a result that matches more than one is formatted
                // by the first matching branch.
                return MeasurementValueStringMaker.GetMeasurementValueString(((PointHeightResult)result).Value.Value);
            }
            else if (result is RelativePointResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((RelativePointResult)result).Point.Value.Value);
            }
            else if (result is LineIntersectionResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(((LineIntersectionResult)result).Intersection.Value.Value);
            }
            return string.Empty;
        }
    }
}
