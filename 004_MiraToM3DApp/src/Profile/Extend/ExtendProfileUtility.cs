/*
 * Static helpers for the extended-profile chart: they format measured values as text, draw lines
 * with optional arrowheads on TeeChart graphics, convert points and lines between each
 * calibration's own unit and a shared unit, and choose where a circle or circularity result label
 * should sit. The label helpers chain together. Each default-position method tests four candidate
 * points around the circle against the visible axis range and passes the chosen one to
 * AdjustLabelPosition. That method measures the label through GetLabelDrawingSize and pushes it
 * back inside the right and bottom edges. All label math works in the caller's unit, with axis
 * limits converted from the profile result's calibration units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;

using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルユーティリティクラス
    /// </summary>
    public static class ExtendProfileUtility
    {
        #region Private members

        /// <summary>
        /// 矢印の先端と元の線のなす角度
        /// </summary>
        private const double ArrowAngle = 0.75 * System.Math.PI;

        /// <summary>
        /// 線分の長さの比較クラス
        /// </summary>
        private class LineRoiLengthComparer : IComparer<LineRoiF>
        {
            /// <summary>
            /// 線分の長さで比較を行う。
            /// </summary>
            /// <param name="x">線分から作成される矩形1</param>
            /// <param name="y">線分から作成される矩形2</param>
            /// <returns>比較結果</returns>
            public int Compare(LineRoiF x, LineRoiF y)
            {
                // Orders by Length ascending, so after Array.Sort the shortest line comes first.
                return x.Length.CompareTo(y.Length);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// 計測値の文字列を取得する。
        /// </summary>
        /// <param name="_value">計測値</param>
        /// <returns>計測値文字列</returns>
        public static string GetMeasurementString(MeasurementValue _value)
        {
            // Produces the formatted number, one space, then the unit text exactly as the value
            // carries it.
            return string.Format("{0} {1}", MeasurementValueStringMaker.GetMeasurementValueString(_value.Value),
                                            _value.Unit);
        }

        /// <summary>
        /// 角度計測値の文字列を取得する。
        /// </summary>
        /// <param name="_value">計測値</param>
        /// <returns>計測値文字列</returns>
        public static string GetAngleMeasurementString(MeasurementValue _value)
        {
            // The stored value is in radians and is shown in degrees, so π/4 becomes 45 before
            // formatting. The unit text is still taken from _value.Unit.
            var angle = MathUtility.RadianToDegree(_value.Value);
            return string.Format("{0} {1}", MeasurementValueStringMaker.GetMeasurementValueString(angle),
                                            _value.Unit);
        }

        /// <summary>
        /// 角度計測値の文字列を取得する。
        /// </summary>
        /// <param name="_value">計測値</param>
        /// <returns>計測値のリスト表示用の文字列</returns>
        public static string GetAngleMeasurementListString(MeasurementValue _value)
        {
            var angle = MathUtility.RadianToDegree(_value.Value);
            // Uses the same degree conversion as GetAngleMeasurementString but leaves the unit off
            // for list display.
            return MeasurementValueStringMaker.GetMeasurementValueString(angle);
        }

        /// <summary>
        /// 直線を描画する。
        /// </summary>
        /// <param name="_g">3次元グラフィックス</param>
        /// <param name="_start">開始座標</param>
        /// <param name="_end">終了座標</param>
        /// <param name="_startCap">開始線端の形式</param>
        /// <param name="_endCap">終了線端の形式</param>
        /// <param name="_capSize">線端のサイズ</param>
        public static void DrawLine(Graphics3D _g, Point _start, Point _end,
                                    LineCap _startCap, LineCap _endCap, int _capSize)
        {
            // The shaft is drawn first with the graphics object's current pen; any arrowheads are
            // added afterwards as separate short lines.
            _g.Line(_start, _end);

            var line = new LineRoi(_start, _end);
            // Limits each arrowhead to half the line's length so two heads cannot pass each other.
            // For example, a 10-pixel line with _capSize 8 gets heads of 5.
            _capSize = System.Math.Min(_capSize, line.Length / 2);

            if (_startCap == LineCap.ArrowAnchor)
            {
                // The arguments are swapped so the arrow tip lands on _start and the head points
                // out of the line's start.
                DrawArrow(_g, _end, _start, _capSize);
            }

            if (_endCap == LineCap.ArrowAnchor)
            {
                // Here the tip is at _end. A cap other than ArrowAnchor draws nothing extra at
                // that end.
                DrawArrow(_g, _start, _end, _capSize);
            }
        }

        /// <summary>
        /// 調整済みの座標を作成する。
        /// </summary>
        /// <param name="_point">症題座標（x,y）</param>
        /// <param name="_xyCalib">X-Y校正特性</param>
        /// <param name="_zCalib">Z校正特性</param>
        /// <returns>調整済みの座標</returns>
        public static PointF MakeAdjustedPoint(PointF _point, Calibration _xyCalib, Calibration _zCalib)
        {
            // PointF.IsEmpty is true only for (0,0), so the origin is returned without any
            // conversion.
            if (_point.IsEmpty)
            {
                return Point.Empty;
            }

            // AdjustUnitToSmaller works on the results of Clone rather than on the arguments, and
            // the comparisons below read the units from the arguments.
            var clonedXYCal = _xyCalib.Clone();
            var clonedZCal = _zCalib.Clone();
            Calibration.AdjustUnitToSmaller(clonedXYCal, clonedZCal);

            // unit is the XY clone's unit after adjustment and acts as the shared unit both
            // coordinates are compared with. If it differs from the XY unit, only X is converted,
            // from the shared unit to the XY unit, and Y is returned as it was. For example, with
            // a shared unit of µm and an XY unit of mm, X = 2500 becomes 2.5.
            var unit = clonedXYCal.Unit;
            //単位が値とあっているか
            if (!unit.Equals(_xyCalib.Unit))
            {
                //データの表示に合わせる
                return new PointF((float)Calibration.Convert(_point.X, unit, _xyCalib.Unit), _point.Y);
            }
            // This test is reached only when X needed no conversion; Y is then converted from the
            // shared unit to the Z unit. At most one coordinate is converted per call.
            if (!unit.Equals(_zCalib.Unit))
            {
                //データの表示に合わせる
                return new PointF(_point.X, (float)Calibration.Convert(_point.Y, unit, _zCalib.Unit));
            }
            // Both units already equal the shared unit, so the point passes through unchanged.
            return _point;
        }

        /// <summary>
        /// 調整済みの線分を作成する。
        /// </summary>
        /// <param name="_line">原点線分</param>
        /// <param name="_xyCalib">X-Y校正特性</param>
        /// <param name="_zCalib">Z校正特性</param>
        /// <returns>調整済みの線分</returns>
        public static LineRoiF MakeAdjustedLine(LineRoiF _line, Calibration _xyCalib, Calibration _zCalib)
        {
            // An empty line gives an empty line without touching the calibrations.
            if (_line.IsEmpty)
            {
                return LineRoiF.Empty;
            }

            // Each end goes through MakeAdjustedPoint separately, so an end at (0,0) stays at
            // (0,0) while the other end may be converted.
            var startPoint = MakeAdjustedPoint(_line.Start, _xyCalib, _zCalib);
            var endPoint = MakeAdjustedPoint(_line.End, _xyCalib, _zCalib);

            return new LineRoiF(startPoint, endPoint);
        }

        /// <summary>
        /// 正規化済みの座標を作成する。
        /// </summary>
        /// <param name="_point">症題座標（x,y）</param>
        /// <param name="_xyCalib">X-Y校正特性</param>
        /// <param name="_zCalib">Z校正特性</param>
        /// <returns>正規化済みの座標</returns>
        public static PointF MakeNormalizedPoint(PointF _point, Calibration _xyCalib, Calibration _zCalib)
        {
            // Mirrors MakeAdjustedPoint with the same empty check and shared unit, but the Convert
            // arguments are in the opposite order. A coordinate is taken from the calibration's
            // own unit into the shared unit.
            if (_point.IsEmpty)
            {
                return Point.Empty;
            }

            var clonedXYCal = _xyCalib.Clone();
            var clonedZCal = _zCalib.Clone();
            Calibration.AdjustUnitToSmaller(clonedXYCal, clonedZCal);

            var unit = clonedXYCal.Unit;
            //単位がに合わせる
            if (!unit.Equals(_xyCalib.Unit))
            {
                //データの値に合わせる
                return new PointF((float)Calibration.Convert(_point.X, _xyCalib.Unit, unit), _point.Y);
            }
            // As in the adjusted case, Y is converted only when X was not.
            if (!unit.Equals(_zCalib.Unit))
            {
                //データの値に合わせる
                return new PointF(_point.X, (float)Calibration.Convert(_point.Y, _zCalib.Unit, unit));
            }
            return _point;
        }

        /// <summary>
        /// 正規化済みの線分を作成する。
        /// </summary>
        /// <param name="_line">原点線分</param>
        /// <param name="_xyCalib">X-Y校正特性</param>
        /// <param name="_zCalib">Z校正特性</param>
        /// <returns>正規化済みの線分</returns>
        public static LineRoiF MakeNormalizedLine(LineRoiF _line, Calibration _xyCalib, Calibration _zCalib)
        {
            // Empty lines pass through; otherwise each end is normalized on its own.
            if (_line.IsEmpty)
            {
                return LineRoiF.Empty;
            }

            var startPoint = MakeNormalizedPoint(_line.Start, _xyCalib, _zCalib);
            var endPoint = MakeNormalizedPoint(_line.End, _xyCalib, _zCalib);

            return new LineRoiF(startPoint, endPoint);
        }

        /// <summary>
        /// 円のラベルの初期位置を作成する。
        /// </summary>
        /// <param name="chartControl">プロファイルグラフコントロール</param>
        /// <param name="center">円の中心（グラフの座標）</param>
        /// <param name="radius">円の半径（グラフの座標）</param>
        /// <param name="unit">単位</param>
        /// <param name="profileResult">プロファイル結果</param>
        /// <param name="labelText">ラベル文字列</param>
        /// <param name="font">フォント</param>
        /// <returns>ラベルの初期位置</returns>
        public static PointF GetCircleLabelDefaultPosition(ChartControlSet chartControl, PointF center, double radius,
                                                           CalibrationUnit unit, ProfileResult profileResult,
                                                           string labelText, Font font)
        {
            GetLabelDrawingSize(chartControl, labelText, font, profileResult, unit);

            // Axis limits are held in the profile's calibration units, Z for the vertical axis and
            // XY for the horizontal. They are converted to unit so they compare directly with
            // center and radius.
            var xyUnit = profileResult.XYCalibration.Unit;
            var zUnit = profileResult.ZCalibration.Unit;
            double minY = chartControl.VerticalAxis.Minimum;
            minY = Calibration.Convert(minY, zUnit, unit);
            double maxY = chartControl.VerticalAxis.Maximum;
            maxY = Calibration.Convert(maxY, zUnit, unit);
            double minX = chartControl.HorizontalAxis.Minimum;
            minX = Calibration.Convert(minX, xyUnit, unit);
            double maxX = chartControl.HorizontalAxis.Maximum;
            maxX = Calibration.Convert(maxX, xyUnit, unit);

            // 右位置
            var rightEndPoint = new PointF((float)(center.X + radius), center.Y);
            // Candidates are tried in the order right, up, bottom, left, and the first one inside
            // the visible range wins. For the right point only X differs from the center, so the Y
            // test uses center.Y.
            if (center.Y >= minY && center.Y <= maxY && rightEndPoint.X >= minX && rightEndPoint.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, rightEndPoint, unit, labelText, font);
            }

            // 上位置
            const int UpperOffsetY = 10;
            // The upper candidate is pulled down by the value height of 10 pixels. Both pixel rows
            // are mapped to values at x = 0, and their absolute difference (0.5 if the rows map to
            // 3.0 and 2.5) is converted into unit and subtracted from the top of the circle.
            var coord2 = chartControl.PositionToValue(new Point(0, UpperOffsetY));
            var coord1 = chartControl.PositionToValue(new Point(0, 0));
            float offsetY = System.Math.Abs(coord2.Y - coord1.Y);
            offsetY = (float)Calibration.Convert(offsetY, zUnit, unit);
            var upEndPoint = new PointF(center.X, (float)(center.Y + radius - offsetY));
            if (upEndPoint.Y >= minY && upEndPoint.Y <= maxY && center.X >= minX && center.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, upEndPoint, unit, labelText, font);
            }

            // 下位置
            var bottomEndPoint = new PointF(center.X, (float)(center.Y - radius));
            // The bottom candidate sits exactly at the circle's lowest point, with no pixel
            // offset.
            if (bottomEndPoint.Y >= minY && bottomEndPoint.Y <= maxY && center.X >= minX && center.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, bottomEndPoint, unit, labelText, font);
            }

            // 左位置
            var leftEndPoint = new PointF((float)(center.X - radius), center.Y);
            if (center.Y >= minY && center.Y <= maxY && leftEndPoint.X >= minX && leftEndPoint.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, leftEndPoint, unit, labelText, font);
            }

            // どの候補も描画領域に存在しない場合、一番近い点を選ぶ
            var tempRightEndPoint = new PointF((float)System.Math.Min(System.Math.Max(rightEndPoint.X, minX), maxX),
                                               (float)System.Math.Min(System.Math.Max(rightEndPoint.Y, minY), maxY));
            // Like the right candidate above, each candidate is clamped to the range minX to maxX
            // and minY to maxY.
            var tempUpEndPoint = new PointF((float)System.Math.Min(System.Math.Max(upEndPoint.X, minX), maxX),
                                            (float)System.Math.Min(System.Math.Max(upEndPoint.Y, minY), maxY));
            var tempBottomEndPoint = new PointF((float)System.Math.Min(System.Math.Max(bottomEndPoint.X, minX), maxX),
                                                (float)System.Math.Min(System.Math.Max(bottomEndPoint.Y, minY), maxY));
            var tempLeftEndPoint = new PointF((float)System.Math.Min(System.Math.Max(leftEndPoint.X, minX), maxX),
                                              (float)System.Math.Min(System.Math.Max(leftEndPoint.Y, minY), maxY));

            // Each line runs from a candidate to its clamped copy, so its length is how far that
            // candidate lies outside the visible area. A candidate already inside gives length
            // zero.
            var rightLine = new LineRoiF(rightEndPoint, tempRightEndPoint);
            var upLine = new LineRoiF(upEndPoint, tempUpEndPoint);
            var bottomLine = new LineRoiF(bottomEndPoint, tempBottomEndPoint);
            var leftLine = new LineRoiF(leftEndPoint, tempLeftEndPoint);

            var lines = new[] { rightLine, upLine, bottomLine, leftLine };
            // After sorting, lines[0] holds the candidate that needs the smallest move. Array.Sort
            // is not stable, so when lengths are equal the right, up, bottom, left order does not
            // decide which one wins.
            Array.Sort(lines, new LineRoiLengthComparer());

            // The clamped end, not the original candidate, is passed on, so the label starts
            // inside the visible range before the right and bottom fit is applied.
            return AdjustLabelPosition(chartControl, profileResult, lines[0].End, unit, labelText, font);
        }

        /// <summary>
        /// 真円度のラベルの初期位置を作成する。
        /// </summary>
        /// <param name="chartControl">プロファイルグラフコントロール</param>
        /// <param name="center">円の中心（グラフの座標）</param>
        /// <param name="radius">円の半径（グラフの座標）</param>
        /// <param name="unit">単位</param>
        /// <param name="profileResult">プロファイル結果</param>
        /// <param name="labelText">ラベル文字列</param>
        /// <param name="font">フォント</param>
        /// <returns>ラベルの初期位置</returns>
        public static PointF GetCirculalityLabelDefaultPosition(ChartControlSet chartControl, PointF center, double radius,
                                                                CalibrationUnit unit, ProfileResult profileResult,
                                                                string labelText, Font font)
        {
            // Here the label size shapes the candidates. The right and left points are raised by
            // the label height, the up point sits a label height above the top, and the up and
            // bottom points are moved left by the label width.
            var size = GetLabelDrawingSize(chartControl, labelText, font, profileResult, unit);
            var xyUnit = profileResult.XYCalibration.Unit;
            var zUnit = profileResult.ZCalibration.Unit;
            double minY = chartControl.VerticalAxis.Minimum;
            minY = Calibration.Convert(minY, zUnit, unit);
            double maxY = chartControl.VerticalAxis.Maximum;
            maxY = Calibration.Convert(maxY, zUnit, unit);
            double minX = chartControl.HorizontalAxis.Minimum;
            minX = Calibration.Convert(minX, xyUnit, unit);
            double maxX = chartControl.HorizontalAxis.Maximum;
            maxX = Calibration.Convert(maxX, xyUnit, unit);

            // 右位置
            var rightEndPoint = new PointF((float)(center.X + radius), center.Y + size.Height);
            // The search follows the circle case: right, up, bottom, left, with the first in range
            // winning; if none is in range, the clamped point needing the smallest move is used.
            if (center.Y >= minY && center.Y <= maxY && rightEndPoint.X >= minX && rightEndPoint.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, rightEndPoint, unit, labelText, font);
            }

            // 上位置
            var upEndPoint = new PointF(center.X - size.Width, (float)(center.Y + radius + size.Height));
            if (upEndPoint.Y >= minY && upEndPoint.Y <= maxY && center.X >= minX && center.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, upEndPoint, unit, labelText, font);
            }

            // 下位置
            var bottomEndPoint = new PointF(center.X - size.Width, (float)(center.Y - radius));
            if (bottomEndPoint.Y >= minY && bottomEndPoint.Y <= maxY && center.X >= minX && center.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, bottomEndPoint, unit, labelText, font);
            }

            // 左位置
            var leftEndPoint = new PointF((float)(center.X - radius), center.Y + size.Height);
            if (center.Y >= minY && center.Y <= maxY && leftEndPoint.X >= minX && leftEndPoint.X <= maxX)
            {
                return AdjustLabelPosition(chartControl, profileResult, leftEndPoint, unit, labelText, font);
            }
            // どの候補も描画領域に存在しない場合、一番近い点を選ぶ
            var tempRightEndPoint = new PointF((float)System.Math.Min(System.Math.Max(rightEndPoint.X, minX), maxX),
                                               (float)System.Math.Min(System.Math.Max(rightEndPoint.Y, minY), maxY));
            var tempUpEndPoint = new PointF((float)System.Math.Min(System.Math.Max(upEndPoint.X, minX), maxX),
                                            (float)System.Math.Min(System.Math.Max(upEndPoint.Y, minY), maxY));
            var tempBottomEndPoint = new PointF((float)System.Math.Min(System.Math.Max(bottomEndPoint.X, minX), maxX),
                                                (float)System.Math.Min(System.Math.Max(bottomEndPoint.Y, minY), maxY));
            var tempLeftEndPoint = new PointF((float)System.Math.Min(System.Math.Max(leftEndPoint.X, minX), maxX),
                                              (float)System.Math.Min(System.Math.Max(leftEndPoint.Y, minY), maxY));

            var rightLine = new LineRoiF(rightEndPoint, tempRightEndPoint);
            var upLine = new LineRoiF(upEndPoint, tempUpEndPoint);
            var bottomLine = new LineRoiF(bottomEndPoint, tempBottomEndPoint);
            var leftLine = new LineRoiF(leftEndPoint, tempLeftEndPoint);

            var lines = new[] { rightLine, upLine, bottomLine, leftLine };
            // The candidate with the shortest distance to the visible area wins, as in
            // GetCircleLabelDefaultPosition.
            Array.Sort(lines, new LineRoiLengthComparer());

            return AdjustLabelPosition(chartControl, profileResult, lines[0].End, unit, labelText, font);
        }

        /// <summary>
        /// 計測値の操作ボックスのサイズを計算する。
        /// </summary>
        /// <param name="chartControl">プロファイルグラフコントロール</param>
        /// <param name="text">ラベル文字列</param>
        /// <param name="font">フォント</param>
        /// <param name="profileResult">プロファイル結果</param>
        /// <param name="unit">単位</param>
        /// <returns>描画グラフコントロールの必要サイズ（グラフ座標上のサイズ）</returns>
        public static SizeF GetLabelDrawingSize(ChartControlSet chartControl, string text, Font font, ProfileResult profileResult, CalibrationUnit unit)
        {
            // テキストの描画範囲を取得
            var graphics = ((TChart)chartControl.Chart).Graphics3D;
            // The chart's current font name and size are saved so the label font is applied only
            // for this measurement.
            string fontName = graphics.Font.Name;
            int fontSize = graphics.Font.Size;
            graphics.Font.Name = font.Name;
            // Graphics3D takes an integer size, so a fractional Font.Size is truncated; 9.75
            // becomes 9.
            graphics.Font.Size = (int)font.Size;
            SizeF labelSize;
            try
            {
                // Returns the text extent in pixels, using the font set just above.
                labelSize = graphics.MeasureString(graphics.Font, text);
            }
            finally
            {
                // Restored in finally so the chart keeps its own font even if MeasureString
                // throws.
                graphics.Font.Name = fontName;
                graphics.Font.Size = fontSize;
            }

            var xyUnit = profileResult.XYCalibration.Unit;
            var zUnit = profileResult.ZCalibration.Unit;
            // 描画座標を取得
            var bottomRight = chartControl.PositionToValue(new Point((int)System.Math.Ceiling(labelSize.Width), (int)System.Math.Ceiling(labelSize.Height)));
            var origin = chartControl.PositionToValue(new Point(0, 0));
            // Absolute differences keep the size positive whichever way the axes run. Width is
            // converted to unit using the XY unit and height using the Z unit.
            labelSize = new SizeF((float)Calibration.Convert(System.Math.Abs(bottomRight.X - origin.X), xyUnit, unit),
                                  (float)Calibration.Convert(System.Math.Abs(bottomRight.Y - origin.Y), zUnit, unit));

            return labelSize;
        }

        /// <summary>
        /// 計測値の操作ボックスの位置がグラフ領域の外にあるかを判定し、
        /// 外にある場合は位置を調整する。
        /// </summary>
        /// <param name="chartControl">プロファイルグラフコントロール</param>
        /// <param name="profileResult">プロファイル結果</param>
        /// <param name="point">計測値ラベル位置（描画グラフコントロール上の位置）</param>
        /// <param name="unit">単位</param>
        /// <param name="text">ラベル文字列</param>
        /// <param name="font">ラベル文字列フォント</param>
        /// <returns>調整済み計測値ラベル位置（描画グラフコントロール上の位置）</returns>
        public static PointF AdjustLabelPosition(ChartControlSet chartControl,
                                                 ProfileResult profileResult,
                                                 PointF point,
                                                 CalibrationUnit unit,
                                                 string text,
                                                 Font font)
        {
            // point is treated as the label's top-left corner. The label spans labelSize.Width to
            // the right and labelSize.Height downward, that is, toward smaller Y values.
            var labelSize = GetLabelDrawingSize(chartControl, text, font, profileResult, unit);

            var bottomRight = new PointF(point.X + labelSize.Width, point.Y - labelSize.Height);
            var xyUnit = profileResult.XYCalibration.Unit;
            var zUnit = profileResult.ZCalibration.Unit;
            double minY = chartControl.VerticalAxis.Minimum;
            minY = Calibration.Convert(minY, zUnit, unit);
            double maxX = chartControl.HorizontalAxis.Maximum;
            maxX = Calibration.Convert(maxX, xyUnit, unit);

            // ラベル座標の調整
            var adjustPos = point;
            // Only the right and bottom edges are checked. Overflow to the right shifts the label
            // left by the excess; with maxX 100, X 95 and width 10, X becomes 90.
            if (bottomRight.X > maxX)
            {
                adjustPos.X -= (float)(bottomRight.X - maxX);
            }

            // A bottom edge below the axis minimum moves the label up by the gap; with minY 0, Y 2
            // and height 5, Y becomes 3.
            if (bottomRight.Y < minY)
            {
                adjustPos.Y += (float)(minY - bottomRight.Y);
            }

            return adjustPos;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// 矢印を描画する。
        /// </summary>
        /// <param name="_g">3次元グラフィックス</param>
        /// <param name="_start">起点</param>
        /// <param name="_end">終点</param>
        /// <param name="_capSize">線端のサイズ</param>
        private static void DrawArrow(Graphics3D _g, Point _start, Point _end, int _capSize)
        {
            // Coincident points give no direction, so nothing is drawn.
            if (_start == _end)
            {
                return;
            }

            var orig = new LineRoiF(_start, _end);
            var axisX = new LineRoiF(new Point(0, 0), new Point(1, 0));
            // GetAngle measures the shaft against a unit vector along the x-axis. When Start.Y >
            // End.Y the sign is flipped, so upward and downward shafts get opposite angles.
            double angle = LineRoiF.GetAngle(orig, axisX);
            if (orig.Start.Y > orig.End.Y)
            {
                angle *= -1;
            }

            // The wings lie 0.75π (135°) either side of the shaft direction, so each points back
            // toward the start at 45° to the shaft. For a shaft pointing right (angle 0), they sit
            // at -135° and +135°.
            double angle1 = angle - ArrowAngle;
            double angle2 = angle + ArrowAngle;

            // GetArcPosition places each wing end around the tip _end from its angle and _capSize.
            // The lines from the tip to both ends form an open arrowhead.
            var np1 = MathUtility.GetArcPosition(_end, angle1, _capSize);
            var np2 = MathUtility.GetArcPosition(_end, angle2, _capSize);

            _g.Line(_end, np1);
            _g.Line(_end, np2);
        }
        #endregion
    }
}
