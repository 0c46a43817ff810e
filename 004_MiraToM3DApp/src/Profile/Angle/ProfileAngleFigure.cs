/*
 * Draws an angle result on the profile chart as two straight lines, an arc between them around
 * their intersection and a value label. SetValues converts the result's two lines into chart axis
 * units and keeps the arc center and angles in the common unit from AngleResult.GetUnit. Draw
 * reruns SetValues whenever the profile's X or Z calibration unit has changed. Each Draw then
 * works in screen pixels: it intersects the projected lines, places the label once along the arc's
 * bisector and sets the arc radius to the label's distance from the intersection.
 * label_LocationChanging uses the values stored by SetValues to keep a dragged label inside the
 * angle's sector.
 */
using System;
using System.Text;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using Logging;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Profile.Angle
{
    /// <summary>
    /// 3D角度の線形状図形。
    /// </summary>
    internal class ProfileAngleFigure : IMeasurementValueFigure
    {
        /// <summary>デフォルトの円弧半径</summary>
        const int DefaultArcRadius = 30;

        /// <summary>ラベル</summary>
        private ChartLabel label;
        /// <summary>線形状を持った計測結果</summary>
        private AngleResult result;
        /// <summary>
        /// Arc drawn between the two lines; its color is set only through MeasurementLineColor,
        /// never through Color.
        /// </summary>
        private ChartArc measurementLineFigure;
        private ChartLinearFunction lineFigure1;
        private ChartLinearFunction lineFigure2;
        /// <summary>
        /// Common unit from AngleResult.GetUnit, used for both axes; the result's lines, arcCenter
        /// and the stored arc angles are all in this unit.
        /// </summary>
        private CalibrationUnit drawingUnit;
        /// <summary>
        /// The result's lines converted into the profile's X and Z calibration units, so Draw can
        /// pass their ends straight to ValueToPosition.
        /// </summary>
        private LineRoiD line1OnChart;
        private LineRoiD line2OnChart;
        /// <summary>
        /// Arc center and angles in the common unit, computed by SetValues and read only by
        /// label_LocationChanging.
        /// </summary>
        private PointD arcCenter;
        private double arcStartAngle;
        private double arcSweepAngle;
        /// <summary>
        /// Profile units in effect at the last completed SetValues; Draw compares them with the
        /// profile's current units to know when to recompute.
        /// </summary>
        private CalibrationUnit drawingUnitX;
        private CalibrationUnit drawingUnitY;
        private bool isPointed = false;
        /// <summary>
        /// Set after the first draw with a visible label; from then on the label keeps its
        /// location, including one the user dragged, instead of being placed again.
        /// </summary>
        private bool labelDrew = false;
        private bool visible = true;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProfileAngleFigure(AngleResult _result)
        {
            this.label = new ChartLabel();
            this.label.DisplayEnabled = true;
            // Subscribed here so that every later location change, such as a drag, passes through
            // the sector check.
            this.label.LocationChanging +=
                new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);

            this.measurementLineFigure = new ChartArc();
            // Copies the label's visibility once; later changes to the label's visibility are not
            // passed on to the arc by this class.
            this.measurementLineFigure.Visible = this.label.Visible;

            this.lineFigure1 = new ChartLinearFunction();

            this.lineFigure2 = new ChartLinearFunction();

            this.result = _result;

            // A failure here is swallowed. drawingUnitX and drawingUnitY are assigned last in
            // SetValues, so they keep their earlier values, and Draw retries SetValues whenever
            // those differ from the profile's units.
            try
            {
                SetValues();
            }
            catch
            {}
        }
        /// <summary>
        /// 表示されるか。
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }
        /// <summary>
        /// 値のラベル
        /// </summary>
        public ChartLabel Label { get { return this.label; } }
        /// <summary>
        /// ポイントされているか。
        /// </summary>
        public bool IsPointed
        {
            get { return isPointed; }
            set { isPointed = value; }
        }
        /// <summary>
        /// 線の太さ。
        /// </summary>
        public float Thickness
        {
            // Reading returns only the first line's thickness; writing applies the value to both
            // lines and the arc.
            get { return this.lineFigure1.Thickness; }
            set
            {
                this.lineFigure1.Thickness = value;
                this.lineFigure2.Thickness = value;
                this.measurementLineFigure.Thickness = value;
            }
        }
        /// <summary>
        /// 色
        /// </summary>
        public Color Color
        {
            get { return this.lineFigure1.Color; }
            set
            {
                // Only the two lines change color; the arc keeps MeasurementLineColor.
                this.lineFigure1.Color = value;
                this.lineFigure2.Color = value;
            }
        }
        /// <summary>
        /// ディメンション図形の色。
        /// </summary>
        public Color MeasurementLineColor
        {
            get { return this.measurementLineFigure.Color; }
            set { this.measurementLineFigure.Color = value; }
        }
        /// <summary>
        /// 描画する。
        /// </summary>
        public void Draw(ProfileChartGraphics g)
        {
            // Recomputes when either calibration unit has changed since the last SetValues, and
            // skips drawing for this call if that fails.
            if (drawingUnitX != this.result.SourceProfile.XYCalibration.Unit ||
                drawingUnitY != this.result.SourceProfile.ZCalibration.Unit)
            {
                try
                {
                    SetValues();
                }
                catch
                { return; }
            }

            // Projects both lines from axis values to screen pixels. The intersection and arc
            // angles below are therefore in pixels, so they match what is on screen even when the
            // X and Z scales differ.
            LineRoiD l1 = new LineRoiD(g.ValueToPosition(line1OnChart.Start), g.ValueToPosition(line1OnChart.End));
            LineRoiD l2 = new LineRoiD(g.ValueToPosition(line2OnChart.Start), g.ValueToPosition(line2OnChart.End));
            PointD intersection;
            double startAngle;
            double sweepAngle;
            try
            {
                // Any exception from the intersection or angle step is logged, and this call draws
                // nothing.
                intersection = LineRoiD.GetIntersection(l1, l2);
                CalcurateDrawArcAngle(l1, l2, out startAngle, out sweepAngle);
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
                return;
            }

            // Radius in pixels, used when the label is hidden and for placing the label on its
            // first draw.
            double arcRadius = DefaultArcRadius;

            if (this.label.Visible)
            {
                //ラベルを描画する --------------------------------------
                MeasurementValue value = result.Angle;
                string valueString = MeasurementValueStringMaker.GetMeasurementValueString(value.Value);
                this.label.Text = string.Format("{0}{1}", valueString, value.Unit);

                if (!labelDrew)
                {
                    // Bisector of the arc. For example, startAngle 0.5 and sweepAngle 0.7 give
                    // 0.85 rad, so the label goes 30 pixels from the intersection in that
                    // direction.
                    double centerLineAngle = startAngle + sweepAngle / 2;
                    int labelPosX = (int)Math.Round(intersection.X + arcRadius * Math.Cos(centerLineAngle));
                    int labelPosY = (int)Math.Round(intersection.Y + arcRadius * Math.Sin(centerLineAngle));
                    Point labelDrawPos = new Point(labelPosX, labelPosY);
                    //ラベルのDrawAlignを変更する
                    if (labelDrawPos.X > intersection.X)
                    {
                        this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    }
                    else if (labelDrawPos.X < intersection.X)
                    {
                        this.label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                    }
                    else if (labelDrawPos.Y < intersection.Y)
                    {
                        this.label.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                    }
                    else if (labelDrawPos.Y > intersection.Y)
                    {
                        this.label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
                    }

                    //表示位置の自動計算時はイベントを飛ばさない。
                    this.label.LocationChanging -= new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
                    // Converts the pixel position back to axis values, because the label stores
                    // its location in chart values in the units set just below.
                    this.label.Location = g.PositionToValue(labelDrawPos);
                    this.label.LocationChanging +=
                        new EventHandler<ChartFigureLocationChangingEventArgs>(label_LocationChanging);
                    this.label.XUnit = drawingUnitX;
                    this.label.YUnit = drawingUnitY;
                }
                //描画する。
                this.label.Draw(g);

                // The user may have moved the label, so the arc radius is taken from the label's
                // current screen position; as a result the arc runs through the label.
                Point labelPos = g.ValueToPosition(this.label.Location);
                arcRadius = Math.Sqrt(Math.Pow(labelPos.X - intersection.X, 2) + Math.Pow(labelPos.Y - intersection.Y, 2));
            }

            // The arc gets its geometry in screen pixels, unlike the two lines, which hold chart
            // values.
            this.measurementLineFigure.DrwaingStartAngle = startAngle;
            this.measurementLineFigure.DrwaingSweepAngle = sweepAngle;
            this.measurementLineFigure.DrwaingCenter = intersection;
            this.measurementLineFigure.DrwaingRadius = arcRadius;

            // The lines and arc are drawn before the final label draw, so the label is painted
            // over them.
            this.lineFigure1.Draw(g);
            this.lineFigure2.Draw(g);
            this.measurementLineFigure.Draw(g);

            //ラベルを描画する --------------------------
            if (this.label.Visible)
            {
                this.label.Draw(g);
                // Set only when the label is shown, so a hidden label still gets automatic
                // placement on its first visible draw.
                labelDrew = true;
            }
        }
        /// <summary>
        /// 値を設定する。
        /// </summary>
        private void SetValues()
        {
            ProfileResult p = this.result.SourceProfile;
            CalibrationUnit unitX = p.XYCalibration.Unit;
            CalibrationUnit unitY = p.ZCalibration.Unit;
            // A single unit for both axes; the result's lines are read in this one unit on X and
            // Z.
            drawingUnit = AngleResult.GetUnit(p.XYCalibration, p.ZCalibration);
            // Converts from the common unit into the profile's X and Z units, the reverse of the
            // conversion in label_LocationChanging.
            this.line1OnChart = MiraTo.M3DApp.Common.Utility.CalibrationUtility.Convert(this.result.Line1, this.drawingUnit, this.drawingUnit, unitX, unitY);
            this.line2OnChart = MiraTo.M3DApp.Common.Utility.CalibrationUtility.Convert(this.result.Line2, this.drawingUnit, this.drawingUnit, unitX, unitY);
            this.lineFigure1.LinearFunction = new MiraTo.D2Model.LinearFunction(line1OnChart.Start, line1OnChart.End);
            this.lineFigure2.LinearFunction = new MiraTo.D2Model.LinearFunction(line2OnChart.Start, line2OnChart.End);

            // Intersection and arc angles come from the unconverted lines, so they are in the
            // common unit, the same unit label_LocationChanging converts the label position into.
            PointD intersection = LineRoiD.GetIntersection(this.result.Line1, this.result.Line2);
            this.arcCenter = intersection;
            double startAngle;
            double sweepAngle;
            CalcurateDrawArcAngle(this.result.Line1, this.result.Line2, out startAngle, out sweepAngle);
            this.arcStartAngle = startAngle;
            this.arcSweepAngle = sweepAngle;
            // Assigned last, so an exception above leaves the old units in place and Draw tries
            // again.
            drawingUnitX = unitX;
            drawingUnitY = unitY;
        }
        /// <summary>
        /// ラベル座標変更中イベント。
        /// </summary>
        void label_LocationChanging(object sender, ChartFigureLocationChangingEventArgs e)
        {
            // Converts the proposed label location from chart units back into the common unit, so
            // it can be compared with arcCenter and the stored angles.
            PointD location = MiraTo.M3DApp.Common.Utility.CalibrationUtility.Convert(e.NewLocation, drawingUnitX, drawingUnitY, this.drawingUnit, this.drawingUnit);
            try
            {
                // Direction from the arc center to the proposed location, measured the same way as
                // the arc's two ends.
                double labelAngle = GetLineAngle(new LineRoiD(arcCenter, location));
                double startAngle = arcStartAngle;
                double endAngle = arcStartAngle + arcSweepAngle;

                //角度が、-2π〜2πの範囲から外れている時は、戻す。
                double PI2 = Math.PI * 2;
                // If either end lies a full turn or more from zero, both ends are shifted by the
                // same whole number of turns, taken from the larger end. For example, start 6.0
                // and end 6.48 give one turn, so they become about -0.28 and 0.20.
                if (Math.Abs(startAngle) >= PI2 || Math.Abs(endAngle) >= PI2)
                {
                    int producer;
                    if (Math.Abs(startAngle) >= Math.Abs(endAngle))
                    { producer = (int)(startAngle / PI2); }
                    else
                    { producer = (int)(endAngle / PI2); }
                    startAngle -= PI2 * producer;
                    endAngle -= PI2 * producer;
                }

                // For an arc narrower than half a turn, a location whose angle is below the lower
                // end or above the upper end is rejected by restoring e.Location. For example,
                // ends 0.5 and 1.2 reject a label at 1.5 rad.
                if (Math.Abs(startAngle - endAngle) < Math.PI)
                {
                    if (Math.Min(startAngle, endAngle) > labelAngle)
                    { e.NewLocation = e.Location; }
                    else if (Math.Max(startAngle, endAngle) < labelAngle)
                    { e.NewLocation = e.Location; }
                }
                else
                {
                    // Otherwise the arc is taken to cover the outside of the two ends, so a
                    // location strictly between them is rejected.
                    if (Math.Max(startAngle, endAngle) > labelAngle && Math.Min(startAngle, endAngle) < labelAngle)
                    { e.NewLocation = e.Location; }
                }
            }
            catch (Exception ex)
            {
                // On an exception the proposed move is left as it is.
                TraceLog.WriteExceptionInfo(ex);
            }
        }
        /// <summary>
        /// 線角度計測結果描画用の、円弧の角度を計算する。
        /// </summary>
        private static void CalcurateDrawArcAngle(LineRoiD l1, LineRoiD l2, out double startAngle, out double sweepAngle)
        {
            double a1 = GetLineAngle(l1);
            double a2 = GetLineAngle(l2);

            // The arc starts at the smaller angle. If the gap exceeds half a turn, it starts at
            // the larger angle and spans the rest of the turn instead. For example, 0.3 and 5.9
            // rad give start 5.9 and sweep about 0.68, passing through 2π to 0.3.
            startAngle = Math.Min(a1, a2);
            sweepAngle = Math.Abs(a1 - a2);
            if (sweepAngle > Math.PI)
            {
                startAngle = Math.Max(a1, a2);
                sweepAngle = 2 * Math.PI - sweepAngle;
            }
        }
        /// <summary>
        /// ベクトルの向きが考慮された（次第で逆回転も計算できる）、
        /// x軸に対する角度を計算する。
        /// </summary>
        private static double GetLineAngle(LineRoiD line)
        {
            // Angle between the line and the unit X direction. For a vector (1, -1), an angle of
            // π/4 becomes 7π/4 below, which spreads directions over the full turn.
            double ret = LineRoiD.GetAngle(new LineRoiD(0, 0, 1, 0), line);
            if (line.Vector.Y < 0)
            {
                //Yが負の向きの時は、180°以上の角度に変換する。
                ret = 2 * Math.PI - ret;
            }
            return ret;
        }
    }
}
