/*
 * Converts points, lines and rectangles between calibration units by passing each coordinate
 * through Calibration.Convert, with separate source and target units for X and Y. It also changes
 * the XY and Z units of 3D model data. The line and same-unit rectangle overloads delegate to the
 * per-axis overloads.
 */
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.Utility
{
    /// <summary>
    /// 座標や図形の単位変換のユーティリティです。X と Y は別々の単位から別々の単位へ変換します。
    /// </summary>
    public static class CalibrationUtility
    {
        public static PointD Convert(PointD point, CalibrationUnit fromX, CalibrationUnit fromY, CalibrationUnit toX, CalibrationUnit toY)
        {
            return new PointD(Calibration.Convert(point.X, fromX, toX), Calibration.Convert(point.Y, fromY, toY));
        }

        public static LineRoiD Convert(LineRoiD line, CalibrationUnit fromX, CalibrationUnit fromY, CalibrationUnit toX, CalibrationUnit toY)
        {
            // Both end points are converted with the same four units.
            return new LineRoiD(Convert(line.Start, fromX, fromY, toX, toY), Convert(line.End, fromX, fromY, toX, toY));
        }

        public static RectangleD Convert(RectangleD rect, CalibrationUnit fromX, CalibrationUnit fromY, CalibrationUnit toX, CalibrationUnit toY)
        {
            // X and Width use the X units; Y and Height use the Y units.
            return new RectangleD(Calibration.Convert(rect.X, fromX, toX), Calibration.Convert(rect.Y, fromY, toY),
                                  Calibration.Convert(rect.Width, fromX, toX), Calibration.Convert(rect.Height, fromY, toY));
        }

        /// <summary>X と Y が同じ単位の矩形を変換します。</summary>
        public static RectangleD Convert(RectangleD rect, CalibrationUnit from, CalibrationUnit to)
        {
            return Convert(rect, from, from, to, to);
        }

        /// <summary>
        /// モデルデータのキャリブレーションの単位を変えます。1画素あたりの値は新しい単位に換算するので、
        /// 長さは変わりません。null の単位と、単位のない（画素の）データはそのままです。
        /// </summary>
        public static void SetCalibrationUnit(D3ViewerModelData modelData, CalibrationUnit? xyUnit, CalibrationUnit? zUnit)
        {
            if (xyUnit.HasValue)
            {
                // The cast through int maps by numeric value, so both enums must number their
                // units alike.
                var from = (CalibrationUnit)(int)modelData.CalibrationUnit;
                // Both units must be above Pixel. Pixel data, or a Pixel target, leaves the
                // calibration and the unit unchanged.
                if (from > CalibrationUnit.Pixel && xyUnit.Value > CalibrationUnit.Pixel)
                {
                    // The value per pixel is restated in the new unit, so pixel count times
                    // calibration still gives the same length.
                    modelData.Calibration = Calibration.Convert(modelData.Calibration, from, xyUnit.Value);
                    modelData.CalibrationUnit = Calibration.ParseToD3ViewerCalibUnit(xyUnit.Value);
                }
            }
            if (zUnit.HasValue)
            {
                // Z is handled like XY, but independently: one unit may change while the other
                // stays.
                var from = (CalibrationUnit)(int)modelData.GCalibrationUnit;
                if (from > CalibrationUnit.Pixel && zUnit.Value > CalibrationUnit.Pixel)
                {
                    modelData.GCalibration = Calibration.Convert(modelData.GCalibration, from, zUnit.Value);
                    modelData.GCalibrationUnit = Calibration.ParseToD3ViewerCalibUnit(zUnit.Value);
                }
            }
        }
    }
}
