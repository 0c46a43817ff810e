/*
 * Supplies the centre height column, visible in RelativePoint, Circle and LineIntersection modes,
 * with its unit from CircleResult.GetCenterHeightUnitString for the XY and Z calibrations. Only a
 * CircleResult fills the cell, with CenterPoint.Value.Value formatted by
 * MeasurementValueStringMaker.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class CenterHeightColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.CenterHeight; }
        }

        public bool IsVisible(D3MeasurementMode mode)
        {
            switch (mode)
            {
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
            return CircleResult.GetCenterHeightUnitString(calib, zCalib);
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Other result types shown in these modes get an empty cell.
            if (result is MiraTo.D3Measurement.PointHeightEx.CircleResult)
            {
                return MeasurementValueStringMaker.GetMeasurementValueString(
                    ((MiraTo.D3Measurement.PointHeightEx.CircleResult)result).CenterPoint.Value.Value
                    );
            }
            return string.Empty;
        }
    }
}
