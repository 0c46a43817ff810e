/*
 * Supplies the centre Y column for Geometry, RelativePoint, Circle and LineIntersection modes. Its
 * unit always comes from GeometryResult.GetCenterUnitString, even for circle rows. A
 * GeometryResult shows CenterY, a CircleResult shows CenterPoint.LocationY, and any other result
 * shows an empty cell.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class CenterYColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.GeometryCenterY; }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
                case D3MeasurementMode.Geometry:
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
            return GeometryResult.GetCenterUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // GeometryResult is tested first, so a result that matched both types would show its
            // geometry centre.
            if (result is MiraTo.D3Measurement.Geometry.GeometryResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((MiraTo.D3Measurement.Geometry.GeometryResult)result).CenterY.Value
                    );
            }
            else if (result is CircleResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                     ((CircleResult)result).CenterPoint.LocationY.Value
                     );
            }
            return string.Empty;
        }
    }
}
