/*
 * Groups one profile chart with up to two vertical cursor lines, two horizontal cursor lines and
 * one following cursor. The chart control is wrapped in M3DProfileChartControl, and the axis,
 * bounds and coordinate conversion members all pass straight through to that wrapper. Each
 * non-null cursor is added to the chart's ColorLines or ChartCursors once, in the constructor. The
 * class has no code that removes them again. The cursor properties return the same instances that
 * were passed in.
 */
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.M3DUI.M3DChart;
using Steema.TeeChart;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	/// チャートコンポーネントのセットを管理するクラス
	/// <para>カーソル間の移動など、縦横のカーソルが必要になる機能に使用する</para>
	/// </summary>
	public class ChartControlSet
	{
		// 内包インスタンス
		private readonly M3DProfileChartControl chart;
		private readonly M3DChartColorLine curVertical1;
		private readonly M3DChartColorLine curVertical2;
		private readonly M3DChartColorLine curHorizontal1;
		private readonly M3DChartColorLine curHorizontal2;
		private readonly M3DChartCursor followCursor;

		// コンストラクタ
		public ChartControlSet(M3DChartControl chartControl,
				M3DChartColorLine curVertical1, M3DChartColorLine curVertical2,
				M3DChartColorLine curHorizontal1, M3DChartColorLine curHorizontal2,
				M3DChartCursor followCursor)
		{
			// Only the wrapper is kept, so Chart returns whatever the wrapper exposes rather than
			// the constructor argument itself.
			this.chart = new M3DProfileChartControl(chartControl);

			this.curVertical1 = curVertical1;
			this.curVertical2 = curVertical2;
			this.curHorizontal1 = curHorizontal1;
			this.curHorizontal2 = curHorizontal2;
			this.followCursor = followCursor;

			// Null is allowed for any cursor; a null cursor is not registered and its property,
			// such as VCursor1, returns null.
			if (this.curVertical1 != null)
				chartControl.ColorLines.Add(this.curVertical1);
			if (this.curVertical2 != null)
				chartControl.ColorLines.Add(this.curVertical2);
			if (this.curHorizontal1 != null)
				chartControl.ColorLines.Add(this.curHorizontal1);
			if (this.curHorizontal2 != null)
				chartControl.ColorLines.Add(this.curHorizontal2);

			// The following cursor goes into ChartCursors, not ColorLines, so the chart handles it
			// separately from the four fixed lines.
			if (this.followCursor != null)
				chartControl.ChartCursors.Add(this.followCursor);
		}

		// プロパティ
		public Axis VerticalAxis
		{
			get { return chart.VerticalAxis; }
		}
		public Axis HorizontalAxis
		{
			get { return chart.HorizontalAxis; }
		}
		public Rectangle ChartBounds
		{
			get { return chart.ChartBounds; }
		}
		public Rectangle DisplayChartBounds
		{
			get { return chart.DisplayChartBounds; }
		}
		public RectangleF DisplayBoundsValue
		{
			get { return chart.DisplayBoundsValue; }
		}
		public RectangleD DisplayBoundsValueD
		{
			get { return chart.DisplayBoundsValueD; }
		}
		public M3DChartControl Chart
		{
			get { return chart.Chart; }
		}
		public M3DChartColorLine VCursor1
		{
			get { return curVertical1; }
		}
		public M3DChartColorLine VCursor2
		{
			get { return curVertical2; }
		}
		public M3DChartColorLine HCursor1
		{
			get { return curHorizontal1; }
		}
		public M3DChartColorLine HCursor2
		{
			get { return curHorizontal2; }
		}

		public M3DChartCursor FollowLine
		{
			get { return followCursor; }
		}

		// メソッド
		public PointF PositionToValue(Point _position)
		{
			// Converts a pixel position on the control into chart axis values; the D variants do
			// the same in double precision.
			return chart.PositionToValue(_position);
		}
		public PointD PositionToValueD(Point _position)
		{
			return chart.PositionToValueD(_position);
		}
		public Point ValueToPosition(PointF _value)
		{
			return chart.ValueToPosition(_value);
		}
		/// <summary>
		/// This overload takes double-precision values, so callers working in PointD need not
		/// narrow to float.
		/// </summary>
		public Point ValueToPosition(PointD _value)
		{
			return chart.ValueToPosition(_value);
		}
	}
}
