/*
 * Draws a two-point distance measurement on the extended profile chart as a right triangle. A
 * dashed segment joins the two points, with an offset, arrow-capped line for the Normal distance;
 * optional vertical and horizontal legs meet at a corner, and each has its own dimension line and
 * text label. DrawResult picks the measurement and sets a scaled pen, DrawTriangle works out pixel
 * offsets and labels, and DrawNormalDistanceLine draws the segment's own dimension line. Offsets
 * and label points are written back onto the ExtendDistance. The first draw seeds them from a
 * default, and later draws derive the offsets from the stored label points.
 */
using System;
using Steema.TeeChart.Drawing;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Distance
{
    class ExtendDistanceDrawer : IExtendProfileDrawer
    {
        #region フィールド
        /// <summary>
        /// Default offset, in chart pixels, of each dimension line from the segment or leg it
        /// measures. It is used only when a measurement is drawn with TriangleType None.
        /// </summary>
        private const int ArcDistance = 30; // arcの表示距離

        /// <summary>
        /// The profile whose line decides which measurements are drawn and whose two calibrations
        /// convert stored label points. It is read without a check in DrawTriangle and
        /// DrawNormalDistanceLine, so it must be assigned before DrawResult meets a matching
        /// measurement.
        /// </summary>
        private MiraTo.D3Measurement.Profile.ProfileResult currentProfileResult =
            null;
        private readonly D3MeasurementDocument document;
        private readonly MiraTo.M3DUI.Profile.ChartControlSet chartControl;
        private readonly ExtendProfileSetting setting;

        /// <summary>
        /// Set by the first call to DrawNormalDistanceLine and never cleared. The label-limiting
        /// pass there therefore runs once per drawer instance, for whichever measurement happens to
        /// be drawn first.
        /// </summary>
        private bool isReverseLabelFixed = false;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Keeps the document for its selected result, the setting for colors, widths, fonts and
        /// arrow size, and the chart for converting between chart values and pixels.
        /// </summary>
        public ExtendDistanceDrawer(D3MeasurementDocument _document,
            ExtendProfileSetting _setting,
            MiraTo.M3DUI.Profile.ChartControlSet _chartControl )
        {
            document = _document;

            setting = _setting;
            chartControl = _chartControl;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Write-only. DrawResult compares each measurement's source profile with this value and
        /// draws only those on the same profile line.
        /// </summary>
        public MiraTo.D3Measurement.Profile.ProfileResult CurrentProfileResult
        {
            set { currentProfileResult = value; }
        }
        #endregion

        #region public メソッド
        /// <summary>
        /// 測定結果(2点間の距離)を描画します。
        /// </summary>
        public bool DrawResult(Graphics3D g, MiraTo.D3Measurement.IMeasurementResult result)
        {
            // Returns false for anything but an ExtendDistance, and true for every ExtendDistance,
            // whether drawn or not.
            if (!(result is ExtendDistance))
            {
                return false;
            }

            ExtendDistance source = (ExtendDistance)result;
            // A distance taken on a different profile line is answered with true but nothing is
            // drawn.
            if (!source.SourceProfile.IsSameProfileLine(currentProfileResult))
            {
                return true;
            }

            double profileMaximum = chartControl.HorizontalAxis.Minimum;
            double profileMinimum = chartControl.HorizontalAxis.Maximum;

            // The current pen is kept and put back in the finally block, so the scaled copy set
            // here does not stay on the graphics object, even if DrawTriangle throws.
            ChartPen pen = g.Pen;
            using (ChartPen pen1 = new ChartPen(pen.Color))
            {
                pen1.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                g.Pen = pen1;
                try
                {
                    DrawTriangle(g, source);
                }
                finally
                {
                    g.Pen = pen;
                }
            }

            return true;
        }
        #endregion

        #region private メソッド

        /// <summary>
        /// Triangleで描画する
        /// </summary>
        private void DrawTriangle(Graphics3D _g, ExtendDistance _distance)
        {
            // Chart values of the two points and of the corner are turned into pixel positions
            // below. Every offset in this method is a pixel count added to one of those positions.
            MiraTo.D3Measurement.Calibration xyCalibration = currentProfileResult.XYCalibration;
            MiraTo.D3Measurement.Calibration zCalibration = currentProfileResult.ZCalibration;
            System.Drawing.PointF startValPos = _distance.Position1.Position;
            System.Drawing.PointF endValPos = _distance.Position2.Position;
            int arcDistance = ArcDistance;

            MiraTo.D2Model.LinearFunction baseLinear =
                new MiraTo.D2Model.LinearFunction(startValPos, endValPos);

            // Right-angle corner: same X as the start point, same Y as the end point. So start to
            // corner is the vertical leg and corner to end is the horizontal leg.
            System.Drawing.PointF intersection = new System.Drawing.PointF(startValPos.X, endValPos.Y);

            System.Drawing.Point endPointPos = chartControl.ValueToPosition(endValPos);
            System.Drawing.Point intersectionPointPos = chartControl.ValueToPosition(intersection);
            System.Drawing.Point startPointPos = chartControl.ValueToPosition(startValPos);

            // ラインの描画
            System.Drawing.Point hline1StartPos = chartControl.ValueToPosition(startValPos);
            System.Drawing.Point hline1EndPos = chartControl.ValueToPosition(intersection);
            System.Drawing.Point hline2StartPos = chartControl.ValueToPosition(endValPos);

            // 各方向からの垂線を作る
            MiraTo.D2Model.LinearFunction xNormalStartLine = baseLinear.GetVerticalLine(startValPos);
            MiraTo.D2Model.LinearFunction xNormalEndLine = baseLinear.GetVerticalLine(endValPos);

            System.Drawing.Point startPointNormalPos = chartControl.ValueToPosition(startValPos);
            System.Drawing.Point endPointNormalPos = chartControl.ValueToPosition(endValPos);

            // First draw: pick the triangle orientation from where the start lies relative to the
            // end, and give each dimension line the default offset, with its sign choosing the
            // side. Setting TriangleType here sends every later draw of this measurement into the
            // else branch.
            if (_distance.TriangleType == ExtendDistance.TriangleTypes.None)
            {
                arcDistance = ArcDistance;
                _distance.NormalDistanceMeasure = arcDistance;

                // Ties fall to the left-hand and top cases: equal X goes to BottomLeft or TopLeft,
                // and equal Y goes to TopRight or TopLeft.
                if (startValPos.X > endValPos.X)
                {
                    // 右下か右上
                    if (startValPos.Y > endValPos.Y)
                    {
                        // Example: start (5, 4) and end (1, 2) land here. All three offsets are 30
                        // and IsNormalDistanceReverse is set.
                        _distance.TriangleType = ExtendDistance.TriangleTypes.BottomRight;
                        _distance.HorizontalDistanceMeasure = arcDistance;
                        _distance.VerticalDistanceMeasure = arcDistance;
                        _distance.IsNormalDistanceReverse = true;
                    }
                    else
                    {
                        // The Normal and horizontal offsets become -30 while the vertical one
                        // stays 30. The reverse flag is set, as in BottomRight.
                        _distance.TriangleType = ExtendDistance.TriangleTypes.TopRight;
                        baseLinear.Slope = -baseLinear.Slope;
                        _distance.NormalDistanceMeasure = -arcDistance;
                        _distance.HorizontalDistanceMeasure = -arcDistance;
                        _distance.VerticalDistanceMeasure = arcDistance;
                        _distance.IsNormalDistanceReverse = true;
                    }
                }
                else
                {
                    // 左上か左下
                    if (startValPos.Y > endValPos.Y)
                    {
                        // NormalDistanceMeasure keeps the 30 assigned above, and
                        // IsNormalDistanceReverse is left as it was.
                        _distance.TriangleType = ExtendDistance.TriangleTypes.BottomLeft;
                        baseLinear.Slope = -baseLinear.Slope;
                        _distance.HorizontalDistanceMeasure = arcDistance;
                        _distance.VerticalDistanceMeasure = -arcDistance;
                    }
                    else
                    {
                        // All three offsets become -30; the reverse flag is left unchanged.
                        _distance.TriangleType = ExtendDistance.TriangleTypes.TopLeft;
                        _distance.NormalDistanceMeasure = -arcDistance;
                        _distance.HorizontalDistanceMeasure = -arcDistance;
                        _distance.VerticalDistanceMeasure = -arcDistance;
                    }
                }
            }
            else
            {
                // Later draws: each stored label point is converted with the two calibrations and
                // mapped to pixels. Each offset is then recovered as the label's pixel distance
                // from its line, so a moved label point moves its dimension line on the next draw.
                System.Drawing.Point normalDistancePos =
                    chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(
                    _distance.NormalDistanceLabelPoint, xyCalibration, zCalibration));
                System.Drawing.Point verticalDistancePos =
                    chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(
                    _distance.VerticalDistanceLabelPoint, xyCalibration, zCalibration));
                System.Drawing.Point horizontalDistancePos =
                    chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(
                    _distance.HorizontalDistanceLabelPoint, xyCalibration, zCalibration));
                System.Drawing.Point intersectionPos =
                        chartControl.ValueToPosition(intersection);

                // Segment vertical on screen: the offset is the plain horizontal pixel gap to the
                // label, so it is never negative in this case.
                if (startPointNormalPos.X == endPointNormalPos.X)
                {
                    _distance.NormalDistanceMeasure = Math.Abs(startPointNormalPos.X - normalDistancePos.X);
                }
                else if (startPointNormalPos.Y == endPointNormalPos.Y)
                {
                    // Segment horizontal on screen: the offset is the vertical pixel gap, negated
                    // when IsNormalDistanceReverse is set.
                    _distance.NormalDistanceMeasure = Math.Abs(startPointNormalPos.Y - normalDistancePos.Y);
                    if (_distance.IsNormalDistanceReverse)
                    {
                        _distance.NormalDistanceMeasure = -_distance.NormalDistanceMeasure;
                    }
                }
                else
                {
                    // Sloped segment: the offset is the label's distance from the line through the
                    // two pixel points, made positive here and then given its sign by the switch
                    // below.
                    MiraTo.D2Model.LinearFunction normalDistanceLinear =
                        new MiraTo.D2Model.LinearFunction(startPointNormalPos, endPointNormalPos);
                    _distance.NormalDistanceMeasure = Math.Abs(normalDistanceLinear.GetDistance(normalDistancePos));

                    // BottomRight and TopLeft negate the distance when the reverse flag is clear;
                    // BottomLeft and TopRight negate it when the flag is set.
                    switch (_distance.TriangleType)
                    {
                        case ExtendDistance.TriangleTypes.BottomRight:
                            if (!_distance.IsNormalDistanceReverse)
                            {
                                _distance.NormalDistanceMeasure = -_distance.NormalDistanceMeasure;
                            }
                            break;
                        case ExtendDistance.TriangleTypes.BottomLeft:
                            if (_distance.IsNormalDistanceReverse)
                            {
                                _distance.NormalDistanceMeasure = -_distance.NormalDistanceMeasure;
                            }
                            break;
                        case ExtendDistance.TriangleTypes.TopRight:
                            if (_distance.IsNormalDistanceReverse)
                            {
                                _distance.NormalDistanceMeasure = -_distance.NormalDistanceMeasure;
                            }
                            break;
                        case ExtendDistance.TriangleTypes.TopLeft:
                            if (!_distance.IsNormalDistanceReverse)
                            {
                                _distance.NormalDistanceMeasure = -_distance.NormalDistanceMeasure;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Signed offsets from the corner. The vertical leg's line moves sideways by the
                // label's X difference, and the horizontal leg's line moves up or down by its Y
                // difference. Example: corner at pixel (200, 150) and vertical label at (180, 175)
                // give a VerticalDistanceMeasure of -20.
                _distance.VerticalDistanceMeasure = verticalDistancePos.X - intersectionPos.X;
                _distance.HorizontalDistanceMeasure = horizontalDistancePos.Y - intersectionPos.Y;
            }

            // The Normal line is drawn first so its label point is filled in before the label pass
            // further down tests it.
            if (_distance.IsNormalDistance)
            {
                DrawNormalDistanceLine(_g, _distance);
            }

            if (_distance.IsVerticalDistance)
            {
                // A fresh pen for this leg. Its color is replaced at once by the selected, pointed
                // or default color, in the same order as GetPenColor.
                using (ChartPen pen = new ChartPen(chartControl.HCursor1.Color))
                {
                    pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                    ChartPen savePen = _g.Pen;
                    _g.Pen = pen;
                    if (_distance == document.Results.SelectedResult)
                    {
                        _g.Pen.Color = this.setting.SelectedColor;
                    }
                    else if (_distance.Pointed)
                    {
                        _g.Pen.Color = this.setting.PointedColor;
                    }
                    else
                    {
                        _g.Pen.Color = this.setting.Distance.Color;
                    }

                    // Both ends of the vertical leg are shifted sideways by
                    // VerticalDistanceMeasure. The arrowed line between them is drawn solid, then
                    // the pen turns dashed for the two extension lines and the leg itself.
                    System.Drawing.Point p1 = new System.Drawing.Point(startPointNormalPos.X + _distance.VerticalDistanceMeasure, startPointNormalPos.Y);
                    System.Drawing.Point p2 = new System.Drawing.Point(intersectionPointPos.X + _distance.VerticalDistanceMeasure, intersectionPointPos.Y);
                    ExtendProfileUtility.DrawLine(_g, p1, p2,
                        System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                        System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                        this.setting.DistanceArrowSize);
                    _g.Pen.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    _g.Line(startPointNormalPos, p1);
                    _g.Line(intersectionPointPos, p2);
                    _g.Line(startPointNormalPos, intersectionPointPos);
                    _g.Pen = savePen;
                }
            }

            if (_distance.IsHorizontalDistance)
            {
                using (ChartPen pen = new ChartPen(chartControl.HCursor1.Color))
                {
                    pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                    ChartPen savePen = _g.Pen;
                    _g.Pen = pen;
                    if (_distance == document.Results.SelectedResult)
                    {
                        _g.Pen.Color = this.setting.SelectedColor;
                    }
                    else if (_distance.Pointed)
                    {
                        _g.Pen.Color = this.setting.PointedColor;
                    }
                    else
                    {
                        _g.Pen.Color = this.setting.Distance.Color;
                    }

                    // Both ends of the horizontal leg, end point and corner, are shifted
                    // vertically by HorizontalDistanceMeasure, then drawn in the same
                    // solid-then-dashed order as the vertical leg.
                    System.Drawing.Point p1 = new System.Drawing.Point(hline2StartPos.X, hline2StartPos.Y + _distance.HorizontalDistanceMeasure);
                    System.Drawing.Point p2 = new System.Drawing.Point(hline1EndPos.X, hline1EndPos.Y + _distance.HorizontalDistanceMeasure);
                    ExtendProfileUtility.DrawLine(_g, p1, p2,
                        System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                        System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                        this.setting.DistanceArrowSize);
                    _g.Pen.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    _g.Line(hline2StartPos, p1);
                    _g.Line(hline1EndPos, p2);
                    _g.Line(hline2StartPos, hline1EndPos);
                    _g.Pen = savePen;
                }
            }

            // Distanceのラベルを描画
            if (_distance.IsNormalDistance && _distance.NormalDistanceLabelPoint != System.Drawing.PointF.Empty)
            {
                // This label is drawn only once a label point exists. DrawNormalDistanceLine
                // normally stores one earlier in this same call.
                string s = ExtendProfileUtility.GetMeasurementString(_distance.NormalDistance);
                System.Drawing.PointF labelPos = ExtendProfileUtility.MakeAdjustedPoint(
                    _distance.NormalDistanceLabelPoint, xyCalibration, zCalibration);

                System.Drawing.Point p = chartControl.ValueToPosition(labelPos);
                ProfileUtility.TextOut(_g, s, p, M3DApplicationScale.ScaleFont(this.setting.LabelFont));
            }

            if (_distance.IsVerticalDistance)
            {
                System.Drawing.Point p1 = new System.Drawing.Point(startPointNormalPos.X + _distance.VerticalDistanceMeasure, startPointNormalPos.Y);
                System.Drawing.Point p2 = new System.Drawing.Point(intersectionPointPos.X + _distance.VerticalDistanceMeasure, intersectionPointPos.Y);
                // No label point yet: place it at the pixel midpoint of the dimension line,
                // convert it back to chart values and normalize it, so later draws read the offset
                // from it. Math.Round rounds halves to even: Y values 50 and 151 give 100.5, which
                // is stored as 100.
                if (_distance.VerticalDistanceLabelPoint == System.Drawing.PointF.Empty)
                {
                    System.Drawing.PointF point = chartControl.PositionToValue(
                        new System.Drawing.Point((int)Math.Round((p1.X + p2.X) / 2d),
                        (int)Math.Round((p1.Y + p2.Y) / 2d))
                        );
                    _distance.VerticalDistanceLabelPoint = ExtendProfileUtility.MakeNormalizedPoint(
                        point, xyCalibration, zCalibration);
                }
                // The text shows the measured VerticalDistance, not the pixel offset, drawn at the
                // stored label point in scaled font.
                string s = ExtendProfileUtility.GetMeasurementString(_distance.VerticalDistance);
                ProfileUtility.TextOut(_g, s, chartControl.ValueToPosition(
                    ExtendProfileUtility.MakeAdjustedPoint(
                    _distance.VerticalDistanceLabelPoint, xyCalibration, zCalibration)),
                    M3DApplicationScale.ScaleFont(this.setting.LabelFont));
            }

            if (_distance.IsHorizontalDistance)
            {
                System.Drawing.Point p1 = new System.Drawing.Point(hline2StartPos.X, hline2StartPos.Y + _distance.HorizontalDistanceMeasure);
                System.Drawing.Point p2 = new System.Drawing.Point(hline1EndPos.X, hline1EndPos.Y + _distance.HorizontalDistanceMeasure);
                // Same midpoint placement for the horizontal label, rounding halves to even.
                if (_distance.HorizontalDistanceLabelPoint == System.Drawing.PointF.Empty)
                {
                    System.Drawing.PointF point = chartControl.PositionToValue(
                        new System.Drawing.Point((int)Math.Round((p1.X + p2.X) / 2d),
                        (int)Math.Round((p1.Y + p2.Y) / 2d))
                        );
                    _distance.HorizontalDistanceLabelPoint = ExtendProfileUtility.MakeNormalizedPoint(
                        point, xyCalibration, zCalibration);
                }
                string s = ExtendProfileUtility.GetMeasurementString(_distance.HorizontalDistance);
                ProfileUtility.TextOut(_g, s, chartControl.ValueToPosition(
                    ExtendProfileUtility.MakeAdjustedPoint(
                    _distance.HorizontalDistanceLabelPoint, xyCalibration, zCalibration)),
                    M3DApplicationScale.ScaleFont(this.setting.LabelFont));
            }
        }

        /// <summary>
        /// Color priority: the document's selected result first, then a pointed result, then the
        /// configured distance color.
        /// </summary>
        private System.Drawing.Color GetPenColor(ExtendDistance _distance)
        {
            if (_distance == document.Results.SelectedResult)
            {
                return this.setting.SelectedColor;
            }
            else if (_distance.Pointed)
            {
                return this.setting.PointedColor;
            }
            else
            {
                return this.setting.Distance.Color;
            }
        }

        /// <summary>
        /// Draws a dashed segment between the two points, then an arrowed line offset by
        /// NormalDistanceMeasure with dashed extension lines. Each part has its own try block: a
        /// failure is logged and swallowed, and the caller's pen is put back after each part.
        /// </summary>
        private void  DrawNormalDistanceLine(Graphics3D _g, ExtendDistance _distance)
        {
            MiraTo.D3Measurement.Calibration xyCalibration = currentProfileResult.XYCalibration;
            MiraTo.D3Measurement.Calibration zCalibration = currentProfileResult.ZCalibration;
            System.Drawing.Point startPoint = chartControl.ValueToPosition(_distance.Position1.Position);
            System.Drawing.Point endPoint = chartControl.ValueToPosition(_distance.Position2.Position);

            ChartPen savePen = _g.Pen;

            try
            {
                // The dashed segment joining the two measured points, in the state color at the
                // scaled width.
                using (ChartPen basePen = new ChartPen(GetPenColor(_distance)))
                {
                    basePen.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    basePen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                    _g.Pen = basePen;

                    _g.Line(startPoint, endPoint);
                }
            }
            catch (Exception e)
            {
                Logging.TraceLog.WriteExceptionInfo(e);
            }
            finally
            {
                _g.Pen = savePen;
            }

            try
            {
                using (ChartPen pen = new ChartPen(GetPenColor(_distance)))
                {
                    pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                    _g.Pen = pen;

                    // One-time pass. With IsDrag marked as the Normal distance, the stored label's
                    // pixel position is passed to LabelPointLimiter, then IsDrag is reset to None.
                    // The flag is set even when no label point exists yet.
                    if (!isReverseLabelFixed)
                    {
                        if (_distance.NormalDistanceLabelPoint != System.Drawing.PointF.Empty)
                        {
                            _distance.IsDrag = ExtendDistance.DragedDistance.IsNormalDistance;
                            ExtendDistanceEdittingOperation.LabelPointLimiter(
                                chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(
                                _distance.NormalDistanceLabelPoint, xyCalibration, zCalibration)),
                                _distance, chartControl, xyCalibration, zCalibration);
                            _distance.IsDrag = ExtendDistance.DragedDistance.None;
                        }
                        isReverseLabelFixed = true;
                    }

                    System.Drawing.Point labelStartPos;
                    System.Drawing.Point labelEndPos;

                    // Signed offset; its sign chooses which side of the segment the dimension line
                    // sits on.
                    int arcDistance = _distance.NormalDistanceMeasure;

                    // Vertical and horizontal segments shift straight sideways or straight down.
                    // Only the sloped case below needs trigonometry.
                    if (startPoint.X == endPoint.X)
                    {
                        labelStartPos = new System.Drawing.Point(startPoint.X + arcDistance, startPoint.Y);
                        labelEndPos = new System.Drawing.Point(endPoint.X + arcDistance, endPoint.Y);
                    }
                    else if (startPoint.Y == endPoint.Y)
                    {
                        labelStartPos = new System.Drawing.Point(startPoint.X, startPoint.Y + arcDistance);
                        labelEndPos = new System.Drawing.Point(endPoint.X, endPoint.Y + arcDistance);
                    }
                    else
                    {
                        MiraTo.D2Model.LinearFunction baseLinear =
                                        new MiraTo.D2Model.LinearFunction(startPoint, endPoint);

                        MiraTo.D2Model.LinearFunction xStartBase =
                            baseLinear.GetVerticalLine(startPoint);

                        MiraTo.D2Model.LinearFunction xEndBase =
                            baseLinear.GetVerticalLine(endPoint);

                        System.Drawing.PointF xStartDiff;
                        System.Drawing.PointF xEndDiff;

                        // The start and end shifts are equal, so both ends move in parallel. The X
                        // shift is arcDistance times sin(atan(slope)): with slope 1 and
                        // arcDistance 30 that is 30 × 0.7071, about 21.2 pixels. Y is then read
                        // from the line GetVerticalLine returned for that end.
                        xStartDiff = new System.Drawing.PointF((float)(arcDistance * Math.Sin(Math.Atan(baseLinear.Slope))), 0f);
                        xEndDiff = new System.Drawing.PointF((float)(arcDistance * Math.Sin(Math.Atan(baseLinear.Slope))), 0f);

                        labelStartPos = new System.Drawing.Point(
                            (int)Math.Round(startPoint.X + xStartDiff.X),
                            (int)Math.Round(xStartBase.Calc(startPoint.X + xStartDiff.X)));

                        labelEndPos = new System.Drawing.Point(
                            (int)Math.Round(endPoint.X + xEndDiff.X),
                            (int)Math.Round(xEndBase.Calc(endPoint.X + xEndDiff.X)));
                    }

                    // The midpoint uses integer division, which truncates rather than rounds: X
                    // values 101 and 104 give 102.
                    if (_distance.NormalDistanceLabelPoint == System.Drawing.PointF.Empty)
                    {
                        System.Drawing.Point p = new System.Drawing.Point((labelStartPos.X + labelEndPos.X) / 2, (labelStartPos.Y + labelEndPos.Y) / 2);
                        System.Drawing.PointF point = chartControl.PositionToValue(p);
                        _distance.NormalDistanceLabelPoint = ExtendProfileUtility.MakeNormalizedPoint(
                            point, xyCalibration, zCalibration);
                    }

                    // The arrowed dimension line is drawn solid, then the pen turns dashed for the
                    // extension lines back to each measured point.
                    ExtendProfileUtility.DrawLine(_g, labelStartPos, labelEndPos,
                        System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                        System.Drawing.Drawing2D.LineCap.ArrowAnchor,
                        this.setting.DistanceArrowSize);
                    _g.Pen.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                    _g.Line(startPoint, labelStartPos);
                    _g.Line(endPoint, labelEndPos);
                }
            }
            catch (Exception e)
            {
                Logging.TraceLog.WriteExceptionInfo(e);
            }
            finally
            {
                _g.Pen = savePen;
            }
        }
        #endregion
    }
}
