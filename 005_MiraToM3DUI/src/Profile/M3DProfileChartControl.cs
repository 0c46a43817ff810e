/*
 * Wraps an M3DChartControl and converts between pixel positions and chart values, using its left
 * axis as vertical and its bottom axis as horizontal. The pixel rectangles are normalised with
 * Math.Min and Math.Abs, so they stay valid whichever way an axis runs. The value rectangles and
 * the point conversions come in float and double (RectangleD, PointD) forms.
 */
using System;
using System.Linq;

using MiraTo.D2Model;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイルチャートを操作するためのインタフェース
    /// </summary>
    public class M3DProfileChartControl
    {
        private readonly M3DChartControl chart;

        /// <summary>
        /// Every member reads axes from this chart, so it must be set before any property or
        /// conversion is used.
        /// </summary>
        public M3DProfileChartControl(M3DChartControl chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// 縦軸を取得
        /// </summary>
        public Steema.TeeChart.Axis VerticalAxis
        { get { return this.chart.Axes.Left; } }

        /// <summary>
        /// 横軸を取得
        /// </summary>
        public Steema.TeeChart.Axis HorizontalAxis
        { get { return this.chart.Axes.Bottom; } }

        /// <summary>
        /// チャート(表示欄)の実ピクセル座標矩形を取得
        /// </summary>
        public System.Drawing.Rectangle ChartBounds
        {
            get
            {
                // IStartPos and IEndPos are the axis end points in pixels, so this rectangle
                // covers the plotting area itself, not the current data range.
                var x = this.chart.Axes.Bottom.IStartPos;
                var x2 = this.chart.Axes.Bottom.IEndPos;
                var y = this.chart.Axes.Left.IStartPos;
                var y2 = this.chart.Axes.Left.IEndPos;
                // Example: bottom 50 to 450 and left 20 to 300 give x 50, y 20, width 400, height
                // 280, and swapping start and end gives the same rectangle.
                return new System.Drawing.Rectangle(Math.Min(x, x2), Math.Min(y, y2), Math.Abs(x2 - x), Math.Abs(y2 - y));
            }
        }

        /// <summary>
        /// 表示範囲のピクセル座標を取得
        /// </summary>
        public System.Drawing.Rectangle DisplayChartBounds
        {
            get
            {
                var x = this.chart.Axes.Bottom.CalcPosValue(this.chart.Axes.Bottom.Minimum);
                var x2 = this.chart.Axes.Bottom.CalcPosValue(this.chart.Axes.Bottom.Maximum);
                // Maximum is read first for y because a left axis normally puts larger values at
                // smaller pixel rows; Min and Abs still give the right rectangle if the axis is
                // inverted.
                var y = this.chart.Axes.Left.CalcPosValue(this.chart.Axes.Left.Maximum);
                var y2 = this.chart.Axes.Left.CalcPosValue(this.chart.Axes.Left.Minimum);

                return new System.Drawing.Rectangle(Math.Min(x, x2), Math.Min(y, y2), Math.Abs(x2 - x), Math.Abs(y2 - y));
            }
        }

        /// <summary>
        /// 表示範囲の値を取得
        /// </summary>
        public System.Drawing.RectangleF DisplayBoundsValue
        {
            get
            {
                var x = this.HorizontalAxis.Minimum;
                var y = this.VerticalAxis.Minimum;
                var x2 = this.HorizontalAxis.Maximum;
                var y2 = this.VerticalAxis.Maximum;
                // Unlike the pixel rectangles, width and height are not normalised, so they are
                // negative if Maximum is below Minimum; the float casts lose precision that
                // DisplayBoundsValueD keeps.
                return new System.Drawing.RectangleF((float)x, (float)y, (float)(x2 - x), (float)(y2 - y));
            }
        }

        /// <summary>
        /// 表示範囲の値を取得
        /// </summary>
        public RectangleD DisplayBoundsValueD
        {
            get
            {
                var x = this.HorizontalAxis.Minimum;
                var y = this.VerticalAxis.Minimum;
                var x2 = this.HorizontalAxis.Maximum;
                var y2 = this.VerticalAxis.Maximum;
                return new RectangleD(x, y, x2 - x, y2 - y);
            }
        }

        public M3DChartControl Chart
        { get { return this.chart; } }

        /// <summary>
        /// ピクセル座標からチャートの座標の値を取得
        /// </summary>
        /// <param name="_position"></param>
        /// <returns></returns>
        public System.Drawing.PointF PositionToValue(System.Drawing.Point _position)
        {
            // CalcPosPoint maps a pixel back to an axis value, so X goes through the bottom axis
            // and Y through the left axis.
            var vx = this.chart.Axes.Bottom.CalcPosPoint(_position.X);
            var vy = this.chart.Axes.Left.CalcPosPoint(_position.Y);
            return new System.Drawing.PointF((float)vx, (float)vy);

        }

        /// <summary>
        /// ピクセル座標からチャートの座標の値を取得
        /// </summary>
        /// <param name="_position"></param>
        /// <returns></returns>
        public PointD PositionToValueD(System.Drawing.Point _position)
        {
            var vx = this.chart.Axes.Bottom.CalcPosPoint(_position.X);
            var vy = this.chart.Axes.Left.CalcPosPoint(_position.Y);
            return new PointD(vx, vy);

        }

        /// <summary>
        /// チャートの座標からピクセル座標を取得
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        public System.Drawing.Point ValueToPosition(System.Drawing.PointF _value)
        {
            // CalcPosValue gives whole pixels, so two values closer together than one pixel map to
            // the same point.
            var px = this.chart.Axes.Bottom.CalcPosValue(_value.X);
            var py = this.chart.Axes.Left.CalcPosValue(_value.Y);
            return new System.Drawing.Point(px, py);
        }

        /// <summary>
        /// チャートの座標からピクセル座標を取得
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        public System.Drawing.Point ValueToPosition(PointD _value)
        {
            var px = this.chart.Axes.Bottom.CalcPosValue(_value.X);
            var py = this.chart.Axes.Left.CalcPosValue(_value.Y);
            return new System.Drawing.Point(px, py);
        }
    }
}
