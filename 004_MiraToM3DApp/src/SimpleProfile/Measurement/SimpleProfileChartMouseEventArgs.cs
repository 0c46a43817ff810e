using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// ChartBox 用のイベントデータを表します。
    /// </summary>
    class SimpleProfileChartMouseEventArgs
    {
        /// <summary>
        /// <see cref="SimpleProfileChartMouseEventArgs"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="mouseEventArgs">基本となる <see cref="MouseEventArgs"/> オブジェクトを指定します。</param>
        /// <param name="xUnit">X軸の <see cref="CalibrationUnit"/> オブジェクトを指定します。</param>
        /// <param name="yUnit">Y軸の <see cref="CalibrationUnit"/> オブジェクトを指定します。</param>
        /// <param name="chart">グラフを指定します。</param>
        public SimpleProfileChartMouseEventArgs(MouseEventArgs mouseEventArgs, CalibrationUnit xUnit, CalibrationUnit yUnit, ChartControlSet chart)
        {
            // The axis values are computed once from the pointer position at construction, so
            // XValue and YValue stay fixed even if the chart scrolls or zooms later in the same
            // event.
            MouseEventArgs = mouseEventArgs;
            Chart = chart;
            XUnit = xUnit;
            YUnit = yUnit;
            // Chart must be assigned before this line, since the conversion reads its axes; a null
            // chart throws here.
            XValue = Chart.HorizontalAxis.CalcPosPoint(MouseEventArgs.X);
            YValue = Chart.VerticalAxis.CalcPosPoint(MouseEventArgs.Y);
        }

        /// <summary>
        /// <see cref="MouseEventArgs"/> オブジェクトを取得します。
        /// </summary>
        public MouseEventArgs MouseEventArgs { get; }

        /// <summary>
        /// X の数値を取得します。
        /// </summary>
        public double XValue { get; }

        /// <summary>
        /// Y の数値を取得します。
        /// </summary>
        public double YValue { get; }

        /// <summary>
        /// X軸の <see cref="CalibrationUnit"/> オブジェクトを取得します。
        /// </summary>
        public CalibrationUnit XUnit { get; }

        /// <summary>
        /// Y軸の <see cref="CalibrationUnit"/> オブジェクトを取得します。
        /// </summary>
        public CalibrationUnit YUnit { get; }

        /// <summary>
        /// 表示範囲を示す<see cref="RectangleD"/>オブジェクトを取得します。
        /// </summary>
        public RectangleD DisplayBoundsValue => Chart.DisplayBoundsValueD;

        /// <summary>
        /// グラフ表示範囲を示す<see cref="Rectangle"/>オブジェクトを取得します。
        /// </summary>
        public Rectangle DisplayChartBounds => Chart.DisplayChartBounds;

        /// <summary>
        /// ドラッグ状態かどうかを示す値を取得します。
        /// </summary>
        public bool IsChartDrag => Chart.Chart.IsDrag;

        /// <summary>
        /// The chart is kept private so handlers reach it only through the conversion and update
        /// helpers below.
        /// </summary>
        private ChartControlSet Chart { get; }

        /// <summary>
        /// グラフの更新を開始し、更新を再開するのに必要な <see cref="IDisposable"/> オブジェクトを返します。
        /// </summary>
        /// <returns>更新を再開するのに必要な <see cref="IDisposable"/> オブジェクトを返します。</returns>
        public IDisposable BeginUpdateChart()
        {
            // The returned object must be disposed to resume updates; keep the call paired so the
            // chart is not left frozen.
            return Chart.Chart.BeginUpdate();
        }

        /// <summary>
        /// グラフの更新を終了します。
        /// 有効化されていない場合は更新を再開します。
        /// </summary>
        public void EndUpdateChart()
        {
            // Pairs with BeginUpdateChart when the IDisposable form is not used.
            Chart.Chart.EndUpdate();
        }

        /// <summary>
        /// グラフの再描画を要求をスケジュールします。
        /// </summary>
        /// <remarks>実際の再描画は現在のイベント ハンドラーがすべて再開された時点になります。 更新が無効ならば、呼び出しは無効です。</remarks>
        public void BeginRedrawChart()
        {
            // Only schedules a redraw, so several calls in one handler cost a single repaint.
            Chart.Chart.BeginRedraw();
        }

        /// <summary>
        /// スクリーン座標を値に変換します。
        /// </summary>
        /// <param name="_position">位置を表す<see cref="Point"/>オブジェクト。</param>
        /// <returns>値を表す<see cref="PointD"/>オブジェクト。</returns>
        public PointD PositionToValue(Point _position) => Chart.PositionToValueD(_position);

        /// <summary>
        /// ダブル値をスクリーン位置に変換します。
        /// </summary>
        /// <param name="_value">値を表す<see cref="PointF"/>オブジェクト。</param>
        /// <returns>位置を表す<see cref="Point"/>オブジェクト。</returns>
        public Point ValueToPosition(PointF _value) => Chart.ValueToPosition(_value);

        /// <summary>
        /// ダブル値をスクリーン位置に変換します。
        /// </summary>
        /// <param name="_value">値を表す<see cref="PointD"/>オブジェクト。</param>
        /// <returns>位置を表す<see cref="Point"/>オブジェクト。</returns>
        public Point ValueToPosition(PointD _value) => Chart.ValueToPosition(_value);

        /// <summary>
        /// 座標をスクリーンのX座標に変換します。
        /// </summary>
        /// <param name="value">座標値。</param>
        /// <returns>スクリーンのX座標。</returns>
        public int CalcXPosValue(double value)
        {
            // Converts a chart value to a pixel on the horizontal axis; the result is an int, so
            // sub-pixel precision is lost.
            return Chart.HorizontalAxis.CalcPosValue(value);
        }

        /// <summary>
        /// 座標をスクリーンのY座標に変換します。
        /// </summary>
        /// <param name="value">座標値。</param>
        /// <returns>スクリーンのY座標。</returns>
        public int CalcYPosValue(double value)
        {
            return Chart.VerticalAxis.CalcPosValue(value);
        }

        /// <summary>
        /// スクリーンのX座標を座標に変換します。
        /// </summary>
        /// <param name="value">スクリーンのX座標。</param>
        /// <returns>座標値。</returns>
        public double CalcXPosPoint(int value)
        {
            // Inverse of CalcXPosValue; a round trip can drift by up to a pixel because of integer
            // rounding.
            return Chart.HorizontalAxis.CalcPosPoint(value);
        }

        /// <summary>
        /// スクリーンのY座標を座標に変換します。
        /// </summary>
        /// <param name="value">スクリーンのY座標。</param>
        /// <returns>座標値。</returns>
        public double CalcYPosPoint(int value)
        {
            return Chart.VerticalAxis.CalcPosPoint(value);
        }

        /// <summary>
        /// スクリーン座標系のサイズをグラフ座標系のサイズに変換します。
        /// </summary>
        /// <param name="sizeOnScreen">スクリーン座標系のサイズ。</param>
        /// <returns>グラフ座標系のサイズ。</returns>
        public SizeF ConvertToChartValue(Size sizeOnScreen)
        {
            // Converts a size rather than a point, so the axis origin does not affect the result,
            // only the scale.
            return ProfileChartUtility.ConvertToChartValue(Chart, sizeOnScreen);
        }

        /// <summary>
        /// スクリーン座標系のサイズをグラフ座標系のサイズに変換します。
        /// </summary>
        /// <param name="sizeOnScreen">スクリーン座標系のサイズ。</param>
        /// <returns>グラフ座標系のサイズ。</returns>
        public SizeD ConvertToChartValueD(Size sizeOnScreen)
        {
            return ProfileChartUtility.ConvertToChartValueD(Chart, sizeOnScreen);
        }
    }
}
