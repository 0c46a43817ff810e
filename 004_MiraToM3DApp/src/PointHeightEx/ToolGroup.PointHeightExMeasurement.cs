/*
 * Converts a fractional point to the pixel containing it and reads that pixel's model height,
 * returning false without a height when the data check rejects the pixel.
 */
using System;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.PointHeightEx
{
    internal static class PointHeightExMeasurement
    {
        public static bool MeasurePointHeight(D3ViewerData data, PointD point, out int height, out Point measurementPos)
        {
            // int.MinValue is what the caller receives whenever false is returned.
            height = int.MinValue;
            // Floor maps (-0.5, 2.7) to (-1, 2), where a plain cast would give (0, 2).
            measurementPos = new Point((int)Math.Floor(point.X), (int)Math.Floor(point.Y));

            if (!D3ViewerUtility.IsValidData(data, measurementPos))
            {
                return false;
            }

            height = data.ModelData.HeightData.GetHeight(measurementPos);

            return true;
        }
    }
}
