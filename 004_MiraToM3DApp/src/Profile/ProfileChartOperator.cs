/*
 * Keeps the profile chart's bottom and left axes on explicit ranges, in the current profile's
 * calibration units. These ranges come from the profiles shown, from nm rectangles, from a mouse
 * rectangle or from a magnification. Every range change ends in SetRange, which centres a width on
 * an axis and turns its automatic scaling off; ShowRange feeds it from rectangles and, when asked,
 * evens out the two magnifications. A magnification is computed from the axis's pixel length, the
 * screen DPI and the shown length in mm, so the axis pixel positions must be current (Refresh)
 * before a magnification is read or set. Only Magnify and Zoom raise Zoomed.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;
using Steema.TeeChart;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイルチャートの表示範囲（軸の範囲）を操作します。
    /// 横軸は断面の XY 単位、縦軸は高さの Z 単位の値です。倍率は画面上の長さと表示している長さの比で、
    /// 同じ倍率なら縦横の比率は実物どおり（1:1）になります。
    /// </summary>
    public class ProfileChartOperator : IDisposable
    {
        /// <summary>プロファイルの高さの範囲の上下に空ける余白（高さの範囲に対する割合）</summary>
        private const double VerticalMarginRatio = 0.1;

        /// <summary>
        /// The chart whose Bottom (horizontal) and Left (vertical) axes every method here reads and
        /// writes.
        /// </summary>
        private readonly M3DChartControl chart;
        /// <summary>
        /// Never null: SetSubProfileResults replaces null with an empty array, so Profiles can
        /// enumerate it without a check.
        /// </summary>
        private ProfileResult[] subProfileResults = new ProfileResult[0];

        /// <summary>
        /// 範囲の選択や拡大縮小で表示範囲が変わった。
        /// </summary>
        public event EventHandler Zoomed;

        /// <summary>
        /// The document is not read: every range comes from the profiles set here and from the
        /// chart's own axes.
        /// </summary>
        public ProfileChartOperator(D3MeasurementDocument document, M3DChartControl chart)
        {
            this.chart = chart;
        }

        public void Dispose()
        {
            // Drops every Zoomed subscriber so the operator holds no handlers after disposal; the
            // chart itself is left as it is.
            this.Zoomed = null;
        }

        /// <summary>
        /// 表示中の断面情報。軸の単位はこの断面のキャリブレーションの単位です。
        /// </summary>
        public ProfileResult CurrentProfileResult { get; set; }

        /// <summary>
        /// チャートに並べて表示する断面を設定します（表示範囲の初期化で全ての断面が入るようにします）。
        /// </summary>
        public void SetSubProfileResults(ProfileResult[] results)
        {
            this.subProfileResults = results ?? new ProfileResult[0];
        }

        /// <summary>チャートの再描画を要求します。</summary>
        public void Invalidate()
        {
            this.chart.Invalidate();
        }

        /// <summary>チャートをすぐに描き直し、軸の画素位置を今の大きさに合わせます。</summary>
        public void Refresh()
        {
            this.chart.Refresh();
        }

        #region 倍率

        public double GetHorizontalMagnification()
        {
            // Example: an axis 480 pixels long at 96 DPI is 127 mm on screen; if it shows 0.127 mm
            // of data, this returns 1000.
            return GetMagnification(this.chart, this.chart.Axes.Bottom, XUnit);
        }

        public double GetVerticalMagnification()
        {
            return GetMagnification(this.chart, this.chart.Axes.Left, ZUnit);
        }

        /// <summary>
        /// 横軸の倍率を設定します。表示範囲の中心は変えません。
        /// </summary>
        public void SetHorizontalMagnification(double magnification)
        {
            SetMagnification(this.chart, this.chart.Axes.Bottom, XUnit, magnification);
        }

        /// <summary>
        /// 縦軸の倍率を設定します。表示範囲の中心は変えません。
        /// </summary>
        public void SetVerticalMagnification(double magnification)
        {
            SetMagnification(this.chart, this.chart.Axes.Left, ZUnit, magnification);
        }

        /// <summary>
        /// 縦横とも表示範囲の中心を保ったまま <paramref name="ratio"/> 倍に拡大します（1 未満で縮小）。
        /// </summary>
        public void Magnify(double ratio)
        {
            Axis h = this.chart.Axes.Bottom, v = this.chart.Axes.Left;
            // The width is divided by ratio around the centre: 0..100 with ratio 2 gives centre 50
            // and width 50, so 25..75; ratio 0.5 gives -50..150.
            SetRange(h, (h.Minimum + h.Maximum) / 2, (h.Maximum - h.Minimum) / ratio);
            SetRange(v, (v.Minimum + v.Maximum) / 2, (v.Maximum - v.Minimum) / ratio);
            OnZoomed();
        }

        /// <summary>
        /// 縦軸の倍率を横軸の倍率にそろえ、縦横の比率を実物どおりにします。
        /// </summary>
        public void LockAspectRatio()
        {
            // Only the vertical axis changes, so the horizontal range stays and the vertical range
            // is widened or narrowed around its centre.
            SetVerticalMagnification(GetHorizontalMagnification());
        }

        #endregion

        #region 表示範囲

        /// <summary>
        /// 全ての断面が入るように表示範囲を初期化します。横は断面の長さ、縦は高さの範囲に余白を加えた範囲です。
        /// </summary>
        /// <param name="originalRatio">縦横の比率を実物どおりにするかどうか</param>
        public void InitializeAxesRange(bool originalRatio)
        {
            // The bounds start inverted (left above right) so the first profile sets each of them;
            // if no profile is enumerated they stay inverted, which the check below detects.
            double left = double.MaxValue, right = double.MinValue;
            double bottom = double.MaxValue, top = double.MinValue;
            foreach (ProfileResult profile in Profiles())
            {
                double min, max;
                profile.GetAverageHeightRange(out min, out max);
                // Horizontally each profile spans 0 to its Length in its own XY unit, converted to
                // the axis unit, so sub profiles with another calibration line up on the same axis
                // and the longest one sets the right edge.
                left = Math.Min(left, Calibration.Convert(0, profile.XYCalibration.Unit, XUnit));
                right = Math.Max(right, Calibration.Convert(profile.Length, profile.XYCalibration.Unit, XUnit));
                // Vertically each profile contributes its averaged height range, converted from
                // its Z unit to the axis unit.
                bottom = Math.Min(bottom, Calibration.Convert(min, profile.ZCalibration.Unit, ZUnit));
                top = Math.Max(top, Calibration.Convert(max, profile.ZCalibration.Unit, ZUnit));
            }
            if (left > right)
            {
                // No profile is shown: the chart takes its range from its series again.
                this.chart.Axes.Bottom.Automatic = true;
                this.chart.Axes.Left.Automatic = true;
                return;
            }

            // Example: heights 10 to 30 give a margin of 2, so 8 to 32 is shown before any ratio
            // adjustment. A flat profile (top equal to bottom) gets zero margin and a zero-height
            // range.
            double margin = (top - bottom) * VerticalMarginRatio;
            ShowRange(left, right, bottom - margin, top + margin, originalRatio);
        }

        /// <summary>
        /// 断面が変わったとき（プロファイル線の移動）、新しい断面に合わせて表示範囲を初期化します。
        /// </summary>
        public void UpdateAxesOnProfileMove(bool originalRatio)
        {
            // It does exactly what InitializeAxesRange does.
            InitializeAxesRange(originalRatio);
        }

        /// <summary>
        /// 指定した範囲（軸の単位の値。Top は縦軸の小さい方の値）を表示します。
        /// </summary>
        public void ShowBounds(RectangleF bounds, bool originalRatio)
        {
            // The rectangle is already in axis units, so nothing is converted; ShowRange uses
            // centres and absolute widths, so which of Top and Bottom is smaller does not matter.
            ShowRange(bounds.Left, bounds.Right, bounds.Top, bounds.Bottom, originalRatio);
        }

        /// <summary>
        /// 設定の固定範囲（nm）を表示します。
        /// </summary>
        public void ShowBounds(ProfileChartSetting setting, bool originalRatio)
        {
            ShowNmBounds(setting.HorizontalMinimumNM, setting.HorizontalMaximumNM,
                         setting.VerticalMinimumNM, setting.VerticalMaximumNM, originalRatio);
        }

        /// <summary>
        /// nm で指定した範囲を表示します。
        /// </summary>
        public void ShowNmBounds(double left, double right, double top, double bottom, bool originalRatio)
        {
            // Each value is converted from nm to the current profile's unit of its axis, XY for
            // left and right and Z for top and bottom.
            ShowRange(FromNm(left, XUnit), FromNm(right, XUnit), FromNm(top, ZUnit), FromNm(bottom, ZUnit), originalRatio);
        }

        /// <summary>
        /// 表示している範囲（nm）。Y は縦軸の小さい方の値です。
        /// </summary>
        public RectangleD DisplayNmBounds
        {
            get
            {
                // The axes are read back and converted to nm. Width and height are each axis's
                // maximum minus its minimum, which are not negative as long as the axis keeps
                // Minimum below Maximum, as SetRange does for a non-negative width.
                Axis h = this.chart.Axes.Bottom, v = this.chart.Axes.Left;
                double left = ToNm(h.Minimum, XUnit), right = ToNm(h.Maximum, XUnit);
                double top = ToNm(v.Minimum, ZUnit), bottom = ToNm(v.Maximum, ZUnit);
                return new RectangleD(left, top, right - left, bottom - top);
            }
        }

        /// <summary>
        /// マウスで囲んだ範囲（チャート上の画素位置）を表示します。幅か高さのない範囲は無視します。
        /// </summary>
        public void Zoom(Point start, Point end, bool originalRatio)
        {
            // A click without a drag has zero width or height and would collapse an axis, so it is
            // ignored and Zoomed is not raised.
            if (start.X == end.X || start.Y == end.Y)
            {
                return;
            }
            Axis h = this.chart.Axes.Bottom, v = this.chart.Axes.Left;
            // CalcPosPoint turns pixel positions into axis values. The drag may go in any
            // direction because ShowRange works from centres and absolute widths.
            ShowRange(h.CalcPosPoint(start.X), h.CalcPosPoint(end.X), v.CalcPosPoint(start.Y), v.CalcPosPoint(end.Y), originalRatio);
            OnZoomed();
        }

        /// <summary>
        /// 縦軸の倍率を保ったまま、表示している横の範囲の断面が縦の中央に来るように縦軸を動かします。
        /// </summary>
        public void ChaseProfileLine()
        {
            ProfileResult profile = this.CurrentProfileResult;
            if (profile == null)
            {
                return;
            }
            Axis h = this.chart.Axes.Bottom, v = this.chart.Axes.Left;
            double min = double.MaxValue, max = double.MinValue;
            // Only samples of the current profile count, not the sub profiles. Each sample's X
            // comes from IndexToX and is compared with the shown horizontal range in axis units.
            for (int i = 0; i < profile.AveHeightList.Length; i++)
            {
                double x = Calibration.Convert(profile.IndexToX(i), profile.XYCalibration.Unit, XUnit);
                if (x < h.Minimum || x > h.Maximum)
                {
                    continue;
                }
                double y = Calibration.Convert(profile.AveHeightList[i], profile.ZCalibration.Unit, ZUnit);
                min = Math.Min(min, y);
                max = Math.Max(max, y);
            }
            if (min > max)
            {
                // No sample lies in the shown range; the vertical axis stays where it is.
                return;
            }
            // The vertical width is kept and only the centre moves: visible heights 2 to 6 on an
            // axis 10 wide give the range -1 to 9. Zoomed is not raised.
            SetRange(v, (min + max) / 2, v.Maximum - v.Minimum);
        }

        #endregion

        #region private

        /// <summary>
        /// The axis units follow the current profile; with none set they are Unknown, and every
        /// conversion here uses that value.
        /// </summary>
        private CalibrationUnit XUnit
        {
            get { return CurrentProfileResult == null ? CalibrationUnit.Unknown : CurrentProfileResult.XYCalibration.Unit; }
        }

        private CalibrationUnit ZUnit
        {
            get { return CurrentProfileResult == null ? CalibrationUnit.Unknown : CurrentProfileResult.ZCalibration.Unit; }
        }

        /// <summary>
        /// Yields the current profile first, then the sub profiles in order. It skips nulls and any
        /// entry equal to the current profile, so that profile is not counted twice.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ProfileResult> Profiles()
        {
            if (CurrentProfileResult != null)
            {
                yield return CurrentProfileResult;
            }
            foreach (ProfileResult profile in this.subProfileResults)
            {
                if (profile != null && profile != CurrentProfileResult)
                {
                    yield return profile;
                }
            }
        }

        internal static double ToNm(double value, CalibrationUnit unit)
        {
            return Calibration.Convert(value, unit, CalibrationUnit.nm);
        }

        internal static double FromNm(double value, CalibrationUnit unit)
        {
            return Calibration.Convert(value, CalibrationUnit.nm, unit);
        }

        /// <summary>
        /// Shows the rectangle. With the original ratio, the axis with the higher magnification is
        /// widened around its centre so that both have the lower one and the whole rectangle stays
        /// visible.
        /// </summary>
        private void ShowRange(double left, double right, double bottom, double top, bool originalRatio)
        {
            Axis h = this.chart.Axes.Bottom, v = this.chart.Axes.Left;
            SetRange(h, (left + right) / 2, Math.Abs(right - left));
            SetRange(v, (bottom + top) / 2, Math.Abs(top - bottom));
            if (originalRatio)
            {
                // The magnifications are read after the two SetRange calls, so they describe the
                // rectangle just set. The lower magnification shows more length per screen mm, so
                // giving it to both axes only ever widens a range. Example: on a square plot with
                // both axes in one unit, a rectangle 10 wide and 2 high keeps 10 across, and its
                // height widens to 10.
                double magnification = Math.Min(GetHorizontalMagnification(), GetVerticalMagnification());
                SetHorizontalMagnification(magnification);
                SetVerticalMagnification(magnification);
            }
        }

        internal static void SetRange(Axis axis, double center, double width)
        {
            // Automatic is turned off first so the chart keeps this range instead of rescaling to
            // its series.
            axis.Automatic = false;
            axis.Minimum = center - width / 2;
            axis.Maximum = center + width / 2;
        }

        /// <summary>Millimetres on the screen along the axis's plotting area.</summary>
        internal static double ScreenMillimetres(M3DChartControl chart, Axis axis)
        {
            // The DPI is taken along the axis direction, DpiX for a horizontal axis and DpiY
            // otherwise; the Graphics object is created only to read it and is disposed at once.
            float dpi;
            using (Graphics g = chart.CreateGraphics())
            {
                dpi = axis.Horizontal ? g.DpiX : g.DpiY;
            }
            // IStartPos and IEndPos are the axis's pixel ends from the last layout, which is why
            // Refresh is needed after a resize.
            return Math.Abs(axis.IEndPos - axis.IStartPos) / dpi * 25.4;
        }

        internal static double GetMagnification(M3DChartControl chart, Axis axis, CalibrationUnit unit)
        {
            // The shown length is converted from the axis unit to mm so that both lengths of the
            // ratio share a unit.
            double shown = Calibration.Convert(axis.Maximum - axis.Minimum, unit, CalibrationUnit.mm);
            return ScreenMillimetres(chart, axis) / shown;
        }

        internal static void SetMagnification(M3DChartControl chart, Axis axis, CalibrationUnit unit, double magnification)
        {
            // Inverse of GetMagnification: screen mm divided by the magnification gives the length
            // to show in mm, converted back to the axis unit and centred where the axis is now.
            // Example: 127 mm at 1000x shows 0.127 mm.
            double shown = Calibration.Convert(ScreenMillimetres(chart, axis) / magnification, CalibrationUnit.mm, unit);
            SetRange(axis, (axis.Minimum + axis.Maximum) / 2, shown);
        }

        private void OnZoomed()
        {
            this.Zoomed?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
