/*
 * Bundles the chart control set with the Graphics3D of one paint pass and the axis units the
 * caller chose. Figures use it to convert between axis values and screen pixels and to draw with
 * the chart's pen and brushes. Each conversion is passed on to the chart control set or its axes;
 * the units are only carried here and are not applied to any conversion.
 */
using System.Drawing;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using MiraTo.M3DApp.Common;
using MiraTo.M3DUI.Profile;
using MiraTo.D2Model;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// プロファイルチャート描画グループ。
    /// </summary>
    public class ProfileChartGraphics
    {
        /// <summary>チャートコントロール</summary>
        private ChartControlSet chart;
        /// <summary>描画に使われているGraphics</summary>
        private Graphics3D graphics;
        /// <summary>横軸の描画時の単位</summary>
        private CalibrationUnit xAxisUnit;
        /// <summary>横軸の描画時の単位</summary>
        public CalibrationUnit XAxisUnit
        {
            get { return xAxisUnit; }
            set { xAxisUnit = value; }
        }
        /// <summary>縦軸の描画時の単位</summary>
        private CalibrationUnit yAxisUnit;
        /// <summary>縦軸の描画時の単位</summary>
        public CalibrationUnit YAxisUnit
        {
            get { return yAxisUnit; }
            set { yAxisUnit = value; }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProfileChartGraphics(ChartControlSet _chart, Graphics3D _graphics)
        {
            // Both are kept as given. The caller sets XAxisUnit and YAxisUnit afterwards, and
            // figures compare against those units to decide when to convert their stored values.
            chart = _chart;
            graphics = _graphics;
        }
        /// <summary>
        /// 持たれているGraphicを返却する。
        /// </summary>
        public Graphics3D Graphics { get { return graphics; } }
        /// <summary>
        /// 表示範囲の値を返却する。
        /// </summary>
        public RectangleD DisplayBoundsValue { get { return chart.DisplayBoundsValueD; } }
        /// <summary>
        /// データの描画範囲（グラフの軸に囲まれた範囲）を返却する。
        /// </summary>
        public Rectangle DisplayChartBounds { get { return chart.DisplayChartBounds; } }
        /// <summary>
        /// 描画位置座標から値座標を算出する。
        /// </summary>
        /// <param name="_position">描画位置座標</param>
        /// <returns>値</returns>
        public PointD PositionToValue(Point _position)
        {
            // Screen pixel to axis value; figures use it to store label positions in chart values.
            return chart.PositionToValueD(_position);
        }
        /// <summary>
        /// 値から表示範囲内の描画座標値を算出する。
        /// </summary>
        /// <param name="_value">値</param>
        /// <returns>座標</returns>
        public System.Drawing.Point ValueToPosition(PointF _value)
        {
            // Axis value to screen pixel; the PointF and PointD overloads both pass the value to
            // the chart.
            return chart.ValueToPosition(_value);
        }
        /// <summary>
        /// 値から表示範囲内の描画座標値を算出する。
        /// </summary>
        /// <param name="_value">値</param>
        /// <returns>座標</returns>
        public System.Drawing.Point ValueToPosition(PointD _value)
        {
            return chart.ValueToPosition(_value);
        }
        /// <summary>
        /// 横軸の値からスクリーン上の位置を計算。
        /// </summary>
        public int CalcXPosValue(double value) { return chart.HorizontalAxis.CalcPosValue(value); }
        /// <summary>
        /// 縦軸の値からスクリーン上の位置を計算。
        /// </summary>
        public int CalcYPosValue(double value) { return chart.VerticalAxis.CalcPosValue(value); }
        /// <summary>
        /// 横軸の位置から値を計算。
        /// </summary>
        public double CalcXPosPoint(int value) { return chart.HorizontalAxis.CalcPosPoint(value); }
        /// <summary>
        /// 縦軸の位置から値を計算。
        /// </summary>
        public double CalcYPosPoint(int value) { return chart.VerticalAxis.CalcPosPoint(value); }
        /// <summary>
        /// 指定したScreen上のサイズに対応する軸の値を返す。
        /// </summary>
        public SizeF ConvertToChartValue(System.Drawing.Size sizeOnScreen)
        {
            // Turns a pixel size into the matching extent in axis values.
            return ProfileChartUtility.ConvertToChartValue(chart, sizeOnScreen);
        }
        /// <summary>
        /// 指定したScreen上のサイズに対応する軸の値を返す。
        /// </summary>
        public SizeD ConvertToChartValueD(System.Drawing.Size sizeOnScreen)
        {
            return ProfileChartUtility.ConvertToChartValueD(chart, sizeOnScreen);
        }
        /// <summary>
        /// ブラシを作る。
        /// </summary>
        public ChartBrush CreateBrush(Color color)
        {
            // Creates a brush tied to the underlying TeeChart chart, to which chart.Chart is cast.
            return new ChartBrush(((TChart)chart.Chart).Chart, color);
        }
    }
}
