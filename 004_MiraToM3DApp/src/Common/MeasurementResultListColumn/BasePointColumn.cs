/*
 * Supplies the base point column, shown in RelativePoint, Circle and LineIntersection modes and
 * always without a unit. Its cell holds the display name that MeasurementResultNaming gives to the
 * measurement a RelativePointResult was taken against.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Common.MeasurementResultListColumn
{
    public class BasePointColumn : IDisplayMeasurementColumn
    {
        public string ColumnName
        {
            get { return MeasurementItemNames.BasePoint; }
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
            return String.Empty;
        }

        public string GetValueString(IMeasurementResult result)
        {
            // Results of any other type give an empty cell.
            if (result is RelativePointResult)
            {
                return MeasurementResultNaming.GetMeasurementResultName(((RelativePointResult)result).BaseMeasurementResult);
            }
            return String.Empty;
        }
    }
}
