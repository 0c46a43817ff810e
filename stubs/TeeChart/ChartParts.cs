// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// the chart's settings objects (aspect, header, legend, panel, walls, zoom) and its event types.
using System;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart
{
	/// <summary>Handler of drawing events, given the drawing surface.</summary>
	public delegate void PaintChartEventHandler(object sender, Graphics3D g);

	/// <summary>Colour themes; the stand-in keeps the setting only.</summary>
	public enum ThemeType
	{
		VectorBlue80s,
	}

	/// <summary>What the legend lists.</summary>
	public enum LegendStyles
	{
		/// <summary>One row per series: its colour and title.</summary>
		Series,
	}

	/// <summary>Axes that a mouse zoom changes.</summary>
	public enum ZoomDirections
	{
		None,
		Both,
	}

	/// <summary>2D/3D view settings; the stand-in always draws 2D.</summary>
	public class Aspect
	{
		internal Aspect() { }

		public int ColorPaletteIndex { get; set; }
		public bool View3D { get; set; }
	}

	/// <summary>The shadow of a chart part; the stand-in draws none.</summary>
	public class Shadow
	{
		internal Shadow() { }

		public bool Visible { get; set; }
	}

	/// <summary>The header text above the plot area.</summary>
	public class Header
	{
		internal Header()
		{
			Font = new ChartFont();
			Visible = true;
		}

		public ChartFont Font { get; private set; }
		public bool Visible { get; set; }
	}

	/// <summary>The legend listing the series, right of the plot area.</summary>
	public class Legend
	{
		internal Legend()
		{
			Font = new ChartFont();
			Shadow = new Shadow();
			Visible = true;
		}

		public ChartFont Font { get; private set; }
		public LegendStyles LegendStyle { get; set; }
		public Shadow Shadow { get; private set; }
		public bool Visible { get; set; }
	}

	/// <summary>The background of the whole chart and its margins in percent of the size.</summary>
	public class TeePanel
	{
		internal TeePanel()
		{
			Brush = new ChartBrush(null, System.Drawing.Color.White);
			MarginLeft = 3;
			MarginRight = 3;
			MarginBottom = 4;
		}

		public ChartBrush Brush { get; private set; }
		public double MarginLeft { get; set; }
		public double MarginRight { get; set; }
		public double MarginBottom { get; set; }
	}

	/// <summary>One wall of the plot area.</summary>
	public class Wall
	{
		internal Wall()
		{
			Brush = new ChartBrush(null, System.Drawing.Color.White);
			Visible = true;
		}

		public ChartBrush Brush { get; private set; }
		public bool Visible { get; set; }
	}

	/// <summary>The walls of the plot area; the back wall fills it.</summary>
	public class Walls
	{
		internal Walls()
		{
			Back = new Wall();
			Visible = true;
		}

		public Wall Back { get; private set; }
		public bool Visible { get; set; }
	}

	/// <summary>
	/// Mouse zoom: dragging with MouseButton towards the lower right zooms to the dragged
	/// rectangle, dragging towards the upper left goes back to the automatic range.
	/// </summary>
	public class Zoom
	{
		internal Zoom()
		{
			MouseButton = MouseButtons.Left;
			Direction = ZoomDirections.Both;
		}

		public MouseButtons MouseButton { get; set; }
		public ZoomDirections Direction { get; set; }
		public bool Animated { get; set; }
	}
}
