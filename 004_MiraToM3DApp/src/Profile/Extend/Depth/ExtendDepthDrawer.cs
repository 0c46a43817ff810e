/*
 * Draws a depth measurement on the profile chart. DrawResult filters results by type and by
 * whether they belong to the profile line currently shown. Draw then converts the measurement's X
 * position and two heights into the current profile's calibration units and maps them to pixels.
 * It draws the base data, a double-headed arrow at the label's X spanning the two heights, dashed
 * guide lines and the depth text. CurrentProfileResult must be set before a matching result is
 * drawn, because Draw reads its calibrations.
 */
namespace MiraTo.M3DApp.Profile.Extend.Depth
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Steema.TeeChart.Drawing;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;

    /// <summary>
    /// 断面Depth描画機能。
    /// </summary>
    internal class ExtendDepthDrawer : IExtendProfileDrawer
    {
        /// <summary>矢印端から点までの距離。</summary>
        private const int ArcDistance = 30;

        /// <summary>元となる断面線輪郭線。</summary>
        private ProfileResult currentProfileResult;

        /// <summary>ドキュメント。</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>チャートコントロールセット。</summary>
        private readonly MiraTo.M3DUI.Profile.ChartControlSet chartControl;

        /// <summary>プロファイル線属性。</summary>
        private readonly ExtendProfileSetting setting;

        /// <summary>基礎データ描画機能リスト。</summary>
        private List<IExtendDepthDataDrawer> baseDrawers;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_setting">プロファイル線属性セット</param>
        /// <param name="_chartControl">チャートコントロールセット</param>
        public ExtendDepthDrawer(D3MeasurementDocument _document, ExtendProfileSetting _setting, MiraTo.M3DUI.Profile.ChartControlSet _chartControl)
        {
            // Stays null until CurrentProfileResult is set; Draw reads its XY and Z calibration
            // units, so it must be assigned before a result on this profile line is drawn.
            this.currentProfileResult = null;

            this.document = _document;
            this.setting = _setting;
            this.chartControl = _chartControl;

            // Order matters: Draw uses only the first drawer whose IsDrawObject accepts the base
            // data, so the circle drawer is tried before the section data drawer.
            this.baseDrawers = new List<IExtendDepthDataDrawer>();
            this.baseDrawers.Add(new ExtendDepthCircleDrawer());
            this.baseDrawers.Add(new ExtendDepthSectionDataDrawer());
        }

        /// <summary>
        /// 現在のプロファイル線輪郭線。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set { this.currentProfileResult = value; }
        }

        /// <summary>
        /// 対象の描画を行います。
        /// </summary>
        /// <param name="g">描画対象</param>
        /// <param name="result">結果</param>
        /// <returns>描画したかどうか</returns>
        public bool DrawResult(Graphics3D g, IMeasurementResult result)
        {
            // Returning false reports that this drawer does not handle the result, so another
            // drawer can take it.
            if (!(result is ExtendDepth))
            {
                return false;
            }

            ExtendDepth depth = (ExtendDepth)result;
            if (!depth.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                // A depth result on another profile line still returns true: it counts as handled
                // by this drawer even though nothing is drawn.
                return true;
            }

            // The shared Graphics3D pen is saved and restored in the finally block, so later
            // drawing keeps its pen even if Draw throws.
            ChartPen originalPen = g.Pen;
            using (ChartPen newPen = new ChartPen(originalPen.Color))
            {
                newPen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                g.Pen = newPen;
                try
                {
                    this.Draw(g, depth);
                }
                finally
                {
                    g.Pen = originalPen;
                }
            }

            return true;
        }

        /// <summary>
        /// 描画する。
        /// </summary>
        /// <param name="g">描画対象</param>
        /// <param name="depth">Depthデータ</param>
        private void Draw(Graphics3D g, ExtendDepth depth)
        {
            double labelPosX = depth.MeasurementPosX;
            // Depth values are stored in depth.Unit, while the chart's X axis uses the profile's
            // XY unit and its Y axis the Z unit, so each coordinate is converted with the matching
            // calibration before it is mapped to pixels.
            labelPosX = MiraTo.D3Measurement.Calibration.Convert(labelPosX, depth.Unit, this.currentProfileResult.XYCalibration.Unit);
            double labelPosY = depth.MeasurementPosY;
            labelPosY = MiraTo.D3Measurement.Calibration.Convert(labelPosY, depth.Unit, this.currentProfileResult.ZCalibration.Unit);
            double lineStartedY = depth.MeasurementPosBaseY;
            lineStartedY = MiraTo.D3Measurement.Calibration.Convert(lineStartedY, depth.Unit, this.currentProfileResult.ZCalibration.Unit);

            // Both points share the measurement X, so the dashed line between them is vertical.
            PointF measurePos = new PointF((float)labelPosX, (float)labelPosY);
            PointF lineStartedPos = new PointF((float)labelPosX, (float)lineStartedY);

            Point measurePosPoint = this.chartControl.ValueToPosition(measurePos);
            Point lineStartedPosPoint = this.chartControl.ValueToPosition(lineStartedPos);

            // LabelPoint is used without conversion, so it is already in chart units. The arrow
            // sits at the label's X and spans the same two heights; e.g. measurement X 10, heights
            // 5 and 2, label X 15 gives an arrow from (15,5) to (15,2) and dashed lines
            // (10,5)-(15,5) and (10,2)-(15,2).
            PointF labelmiddlePos = new PointF(depth.LabelPoint.X, measurePos.Y);
            PointF labelmiddlePos2 = new PointF(depth.LabelPoint.X, lineStartedPos.Y);

            Point labelmiddlePosPoint = this.chartControl.ValueToPosition(labelmiddlePos);
            Point labelmiddlePos2Point = this.chartControl.ValueToPosition(labelmiddlePos2);

            Color penColor;
            // Selection takes precedence over the pointed state; otherwise the Distance line color
            // is used.
            if (depth == this.document.Results.SelectedResult)
            {
                penColor = this.setting.SelectedColor;
            }
            else if (depth.Pointed)
            {
                penColor = this.setting.PointedColor;
            }
            else
            {
                penColor = this.setting.Distance.Color;
            }

            using (ChartPen newPen = new ChartPen(penColor))
            {
                newPen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(this.setting.Distance.Width);
                ChartPen originalPen = g.Pen;
                g.Pen = newPen;
                try
                {
                    foreach (IExtendDepthDataDrawer drawer in this.baseDrawers)
                    {
                        if (drawer.IsDrawObject(depth.BaseData))
                        {
                            // The pen is passed in, along with the profile's units, so base data
                            // is plotted in the same units and color as the arrow.
                            drawer.Draw(
                                this.chartControl,
                                g,
                                this.currentProfileResult.XYCalibration.Unit,
                                this.currentProfileResult.ZCalibration.Unit,
                                newPen,
                                depth.BaseData);
                            // Stops after the first match, so at most one base-data drawer runs.
                            break;
                        }
                    }

                    // 線
                    ExtendProfileUtility.DrawLine(g, labelmiddlePosPoint, labelmiddlePos2Point, LineCap.ArrowAnchor, LineCap.ArrowAnchor, this.setting.DistanceArrowSize);

                    // 破線
                    g.Pen.Style = DashStyle.Dash;
                    // The dash style is set after the arrow is drawn, so only the three guide
                    // lines are dashed.
                    g.Line(measurePosPoint, lineStartedPosPoint);
                    g.Line(measurePosPoint, labelmiddlePosPoint);
                    g.Line(lineStartedPosPoint, labelmiddlePos2Point);
                }
                finally
                {
                    g.Pen = originalPen;
                }
            }

            // ラベル
            Point labelPosition = this.chartControl.ValueToPosition(depth.LabelPoint);
            string str = ExtendProfileUtility.GetMeasurementString(depth.Depth);
            // The label is drawn after the pen is restored, at LabelPoint mapped to pixels, using
            // the formatted depth value and the scaled label font.
            ProfileUtility.TextOut(g, str, labelPosition, M3DApplicationScale.ScaleFont(this.setting.LabelFont));
        }
    }
}
