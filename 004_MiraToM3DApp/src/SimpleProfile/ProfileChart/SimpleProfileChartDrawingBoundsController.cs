/*
 * Keeps the simple profile chart's horizontal and vertical axes on explicit ranges, using the
 * static range and magnification helpers imported from ProfileChartOperator. The axis units are
 * fixed by the document's two calibrations, while the drawing data holds nm values. Points are
 * therefore converted with FromNm before they reach an axis, and axis values with ToNm before they
 * are compared with points. Ranges come from every line and curve, an nm rectangle, a
 * magnification or the current line; only Magnify raises Zoomed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart;
using static MiraTo.M3DApp.Profile.ProfileChartOperator;

namespace MiraTo.M3DApp.SimpleProfile.ProfileChart
{
    /// <summary>
    /// 簡易プロファイルチャートの表示範囲（軸の範囲）を操作します。
    /// 横軸はドキュメントの XY キャリブレーションの単位、縦軸は高さのキャリブレーションの単位で、
    /// 描画データ（プロファイル線と曲線）は nm の値です。倍率は画面上の長さと表示している長さの比で、
    /// 同じ倍率なら縦横の比率は実物どおり（1:1）になります。
    /// </summary>
    internal class SimpleProfileChartDrawingBoundsController
    {
        /// <summary>プロファイルの高さの範囲の上下に空ける余白（高さの範囲に対する割合）</summary>
        private const double VerticalMarginRatio = 0.1;

        /// <summary>
        /// Only its calibration units are read, each time a unit is needed.
        /// </summary>
        private readonly D3MeasurementDocument document;
        private readonly ChartControlSet chart;
        /// <summary>
        /// The source of the nm points: the profile lines, including the current one, and the
        /// curves.
        /// </summary>
        private readonly SimpleProfileChartDrawingData drawingData;

        /// <summary>
        /// 拡大縮小で表示範囲が変わった。
        /// </summary>
        public event EventHandler Zoomed;

        public SimpleProfileChartDrawingBoundsController(D3MeasurementDocument document, ChartControlSet chart, SimpleProfileChartDrawingData drawingData)
        {
            this.document = document;
            this.chart = chart;
            this.drawingData = drawingData;
        }

        private Axis HorizontalAxis => this.chart.HorizontalAxis;

        private Axis VerticalAxis => this.chart.VerticalAxis;

        /// <summary>
        /// The units come from the document rather than from a profile, so they stay the same when
        /// the shown line changes.
        /// </summary>
        private CalibrationUnit XUnit => this.document.Calibration.Unit;

        private CalibrationUnit ZUnit => this.document.GCalibration.Unit;

        /// <summary>チャートをすぐに描き直し、軸の画素位置を今の大きさに合わせます。</summary>
        public void Refresh()
        {
            this.chart.Chart.Refresh();
        }

        #region 倍率

        public double GetHorizontalMagnification()
        {
            return GetMagnification(this.chart.Chart, HorizontalAxis, XUnit);
        }

        public double GetVerticalMagnification()
        {
            return GetMagnification(this.chart.Chart, VerticalAxis, ZUnit);
        }

        /// <summary>横軸の倍率を設定します。表示範囲の中心は変えません。</summary>
        public void SetHorizontalMagnification(double magnification)
        {
            SetMagnification(this.chart.Chart, HorizontalAxis, XUnit, magnification);
        }

        /// <summary>縦軸の倍率を設定します。表示範囲の中心は変えません。</summary>
        public void SetVerticalMagnification(double magnification)
        {
            SetMagnification(this.chart.Chart, VerticalAxis, ZUnit, magnification);
        }

        /// <summary>
        /// 縦横とも表示範囲の中心を保ったまま <paramref name="ratio"/> 倍に拡大します（1 未満で縮小）。
        /// </summary>
        public void Magnify(double ratio)
        {
            Axis h = HorizontalAxis, v = VerticalAxis;
            // Same scaling as the profile chart: the width is divided by ratio around the centre,
            // so 0..100 at ratio 4 becomes 37.5..62.5.
            SetRange(h, (h.Minimum + h.Maximum) / 2, (h.Maximum - h.Minimum) / ratio);
            SetRange(v, (v.Minimum + v.Maximum) / 2, (v.Maximum - v.Minimum) / ratio);
            this.Zoomed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>縦軸の倍率を横軸の倍率にそろえ、縦横の比率を実物どおりにします。</summary>
        public void LockAspectRatio()
        {
            SetVerticalMagnification(GetHorizontalMagnification());
        }

        #endregion

        #region 表示範囲

        /// <summary>
        /// 描画データの線と曲線が全て入るように表示範囲を初期化します。
        /// 横は線の長さ、縦は高さの範囲に余白を加えた範囲です。
        /// </summary>
        /// <param name="originalRatio">縦横の比率を実物どおりにするかどうか</param>
        public void InitializeAxesRange(bool originalRatio)
        {
            double left = double.MaxValue, right = double.MinValue;
            double bottom = double.MaxValue, top = double.MinValue;
            // Null asks for all lines and curves. The points are already in nm and NaN heights are
            // left out, so the bounds cover only real data.
            foreach (var xy in DrawingPoints(null))
            {
                left = Math.Min(left, xy.X);
                right = Math.Max(right, xy.X);
                bottom = Math.Min(bottom, xy.Y);
                top = Math.Max(top, xy.Y);
            }
            // The bounds are still inverted when no point was found, whether there were no lines,
            // no section data or only NaN heights.
            if (left > right)
            {
                // Nothing to show: the chart takes its range from its series again.
                HorizontalAxis.Automatic = true;
                VerticalAxis.Automatic = true;
                return;
            }

            // The margin is in nm: heights 100 to 300 nm give 20 nm, so 80 to 320 nm is shown. The
            // horizontal range is the first to last X actually present, not 0 to a line length.
            double margin = (top - bottom) * VerticalMarginRatio;
            ShowNmBounds(left, right, bottom - margin, top + margin, originalRatio);
        }

        /// <summary>
        /// nm で指定した範囲を表示します。
        /// </summary>
        public void ShowNmBounds(double left, double right, double top, double bottom, bool originalRatio)
        {
            Axis h = HorizontalAxis, v = VerticalAxis;
            // Conversion to axis units happens here, so callers always pass nm.
            double l = FromNm(left, XUnit), r = FromNm(right, XUnit);
            double t = FromNm(top, ZUnit), b = FromNm(bottom, ZUnit);
            SetRange(h, (l + r) / 2, Math.Abs(r - l));
            // Absolute widths make the order of each pair irrelevant; InitializeAxesRange passes
            // the lower height as top.
            SetRange(v, (t + b) / 2, Math.Abs(b - t));
            if (originalRatio)
            {
                // The axis with the higher magnification is widened around its centre, so both
                // get the lower one and the whole rectangle stays visible.
                double magnification = Math.Min(GetHorizontalMagnification(), GetVerticalMagnification());
                SetHorizontalMagnification(magnification);
                SetVerticalMagnification(magnification);
            }
        }

        /// <summary>
        /// 表示している範囲（nm）。Y は縦軸の小さい方の値です。
        /// </summary>
        public RectangleD DisplayNmBounds
        {
            get
            {
                Axis h = HorizontalAxis, v = VerticalAxis;
                double left = ToNm(h.Minimum, XUnit), right = ToNm(h.Maximum, XUnit);
                double top = ToNm(v.Minimum, ZUnit), bottom = ToNm(v.Maximum, ZUnit);
                return new RectangleD(left, top, right - left, bottom - top);
            }
        }

        /// <summary>
        /// 縦軸の倍率を保ったまま、表示している横の範囲にある現在のプロファイル線が縦の中央に来るように縦軸を動かします。
        /// </summary>
        public void ChaseProfileLine()
        {
            var current = this.drawingData.CurrentProfileLine;
            if (current == null)
            {
                return;
            }
            Axis h = HorizontalAxis, v = VerticalAxis;
            // The shown horizontal range is converted to nm so it can be compared with the nm X
            // values of the samples.
            double left = ToNm(h.Minimum, XUnit), right = ToNm(h.Maximum, XUnit);
            double min = double.MaxValue, max = double.MinValue;
            // Only the current line's points count; curves and other lines do not affect the
            // centring.
            foreach (var xy in DrawingPoints(current))
            {
                if (xy.X < left || xy.X > right)
                {
                    continue;
                }
                min = Math.Min(min, xy.Y);
                max = Math.Max(max, xy.Y);
            }
            if (min > max)
            {
                // No sample lies in the shown range; the vertical axis stays where it is.
                return;
            }
            // The nm midpoint is converted back to the axis unit and the width is kept, so an axis
            // 10 units wide around visible heights 2 to 6 becomes -1 to 9. Zoomed is not raised.
            SetRange(v, FromNm((min + max) / 2, ZUnit), v.Maximum - v.Minimum);
        }

        #endregion

        #region private

        /// <summary>
        /// The points (nm) of the given line, or of every line and curve when it is null; NaN
        /// heights (no data) are skipped.
        /// </summary>
        private IEnumerable<PointD> DrawingPoints(SimpleProfileChartDrawingLine only)
        {
            foreach (var line in this.drawingData.ProfileLines)
            {
                var data = line.Line.SectionDataNm;
                // Lines without section data are skipped, and so is every line other than the
                // requested one.
                if ((only != null && line != only) || data == null)
                {
                    continue;
                }
                for (int i = 0; i < data.Count; i++)
                {
                    if (!double.IsNaN(data.YArray[i]))
                    {
                        yield return new PointD(data.XArray[i], data.YArray[i]);
                    }
                }
            }
            // With a single line requested, curves are not included.
            if (only != null)
            {
                yield break;
            }
            // The curves' X and Y values are nm like the lines' values, so they widen the same
            // bounds.
            foreach (ISimpleProfileCurve curve in this.drawingData.Curves)
            {
                for (int i = 0; i < curve.Count; i++)
                {
                    if (!double.IsNaN(curve.YValues[i]))
                    {
                        yield return new PointD(curve.XValues[i], curve.YValues[i]);
                    }
                }
            }
        }

        #endregion
    }
}
