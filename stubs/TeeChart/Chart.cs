// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// the chart model (axes, series, settings) and its plain GDI+ drawing of axes and series.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	/// <summary>The series of a chart, drawn in this order.</summary>
	public class SeriesCollection : Collection<Series>
	{
		private readonly Chart chart;

		internal SeriesCollection(Chart chart)
		{
			this.chart = chart;
		}

		protected override void InsertItem(int index, Series item)
		{
			base.InsertItem(index, item);
			item.Chart = chart;
			chart.DataChanged();
		}

		protected override void SetItem(int index, Series item)
		{
			this[index].Chart = null;
			base.SetItem(index, item);
			item.Chart = chart;
			chart.DataChanged();
		}

		protected override void RemoveItem(int index)
		{
			this[index].Chart = null;
			base.RemoveItem(index);
			chart.DataChanged();
		}

		protected override void ClearItems()
		{
			foreach (var series in this)
			{
				series.Chart = null;
			}
			base.ClearItems();
			chart.DataChanged();
		}
	}

	/// <summary>
	/// The chart behind a TChart control: it lays out the plot area inside the panel margins,
	/// leaving room for the left and bottom axis labels and the legend, then draws the panel,
	/// grid, axes, series and legend, and finally raises the control's AfterDraw.
	/// </summary>
	public class Chart
	{
		private const int TickLength = 4;
		private const int LabelGap = 2;
		private const int LabelSpacing = 50;
		private const int LegendSymbolWidth = 20;
		/// <summary>Top margin in percent of the height; callers set only the other three.</summary>
		private const double MarginTop = 4;

		private readonly TChart parent;

		internal Chart(TChart parent)
		{
			this.parent = parent;
			Axes = new Axes(this);
			Series = new SeriesCollection(this);
			Aspect = new Aspect();
			Header = new Header();
			Legend = new Legend();
			Panel = new TeePanel();
			Walls = new Walls();
			Zoom = new Zoom();
			Graphics3D = new Graphics3DGdiPlus(this, Measuring);
		}

		/// <summary>A surface for measuring texts outside drawing.</summary>
		internal static readonly Graphics Measuring = Graphics.FromImage(new Bitmap(1, 1));

		public Axes Axes { get; private set; }
		internal SeriesCollection Series { get; private set; }
		internal Aspect Aspect { get; private set; }
		internal Header Header { get; private set; }
		internal Legend Legend { get; private set; }
		internal TeePanel Panel { get; private set; }
		internal Walls Walls { get; private set; }
		internal Zoom Zoom { get; private set; }

		/// <summary>The surface of the current drawing; outside drawing, one that only measures.</summary>
		public Graphics3D Graphics3D { get; private set; }

		/// <summary>Counts data changes, so axes know when to take their automatic range again.</summary>
		internal int DataVersion { get; private set; }

		/// <summary>The plot area of the last layout.</summary>
		internal Rectangle ChartRect { get; private set; }

		internal void DataChanged()
		{
			DataVersion++;
			Repaint();
		}

		/// <summary>Has the control paint the chart again.</summary>
		internal void Repaint()
		{
			parent.Invalidate();
		}

		/// <summary>Draws the whole chart into the given bounds.</summary>
		internal void Draw(Graphics g, Rectangle bounds)
		{
			var g3d = new Graphics3DGdiPlus(this, g);
			Graphics3D = g3d;
			try
			{
				DrawAll(g, g3d, bounds);
			}
			finally
			{
				Graphics3D = new Graphics3DGdiPlus(this, Measuring);
			}
		}

		private void DrawAll(Graphics g, Graphics3D g3d, Rectangle bounds)
		{
			if (Panel.Brush.Visible)
			{
				using (var brush = new SolidBrush(Panel.Brush.Color))
				{
					g.FillRectangle(brush, bounds);
				}
			}

			Layout(g, bounds);
			var plot = ChartRect;
			if (plot.Width <= 0 || plot.Height <= 0)
			{
				parent.OnAfterDraw(g3d);
				return;
			}

			if (Walls.Visible && Walls.Back.Visible && Walls.Back.Brush.Visible)
			{
				using (var brush = new SolidBrush(Walls.Back.Brush.Color))
				{
					g.FillRectangle(brush, plot);
				}
			}

			DrawAxis(g, Axes.Bottom, plot);
			DrawAxis(g, Axes.Left, plot);

			g.SetClip(plot);
			foreach (var series in Series)
			{
				if (series.Visible)
				{
					series.Draw();
				}
			}
			g.ResetClip();

			DrawLegend(g, plot);
			parent.OnAfterDraw(g3d);
		}

		/// <summary>Sets the plot area and the pixel extents of the axes for the given bounds.</summary>
		internal void Layout(Graphics g, Rectangle bounds)
		{
			int left = bounds.Left + (int)(bounds.Width * Panel.MarginLeft / 100);
			int right = bounds.Right - (int)(bounds.Width * Panel.MarginRight / 100);
			int top = bounds.Top + (int)(bounds.Height * MarginTop / 100);
			int bottom = bounds.Bottom - (int)(bounds.Height * Panel.MarginBottom / 100);

			right -= LegendWidth(g);

			var bottomFont = Axes.Bottom.Labels.Font.DrawingFont;
			bottom -= TickLength + (int)Math.Ceiling(g.MeasureString("0", bottomFont).Height);
			// Half a label is kept free at the top, so the highest left-axis label fits.
			top += (int)Math.Ceiling(g.MeasureString("0", Axes.Left.Labels.Font.DrawingFont).Height / 2);

			SetExtent(Axes.Left, top, bottom);
			SetExtent(Axes.Right, top, bottom);
			int labelWidth = 0;
			foreach (var value in Ticks(Axes.Left, bottom - top))
			{
				var text = LabelText(Axes.Left, value);
				labelWidth = Math.Max(labelWidth, (int)Math.Ceiling(g.MeasureString(text, Axes.Left.Labels.Font.DrawingFont).Width));
			}
			left += labelWidth + TickLength + LabelGap;

			SetExtent(Axes.Bottom, left, right);
			SetExtent(Axes.Top, left, right);
			ChartRect = new Rectangle(left, top, Math.Max(0, right - left), Math.Max(0, bottom - top));
		}

		private static void SetExtent(Axis axis, int start, int end)
		{
			axis.IStartPos = start;
			axis.IEndPos = Math.Max(start, end);
		}

		private void DrawAxis(Graphics g, Axis axis, Rectangle plot)
		{
			var ticks = Ticks(axis, axis.Horizontal ? plot.Width : plot.Height);
			if (axis.Grid.Visible)
			{
				using (var pen = axis.Grid.CreatePen())
				{
					for (int i = 0; i < ticks.Length; i += Math.Max(1, axis.Grid.DrawEvery))
					{
						int p = axis.CalcPosValue(ticks[i]);
						if (axis.Horizontal)
						{
							g.DrawLine(pen, p, plot.Top, p, plot.Bottom);
						}
						else
						{
							g.DrawLine(pen, plot.Left, p, plot.Right, p);
						}
					}
				}
			}

			using (var pen = axis.AxisPen.CreatePen())
			using (var brush = new SolidBrush(axis.Labels.Font.Color))
			{
				if (axis.AxisPen.Visible)
				{
					if (axis.Horizontal)
					{
						g.DrawLine(pen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
					}
					else
					{
						g.DrawLine(pen, plot.Left, plot.Top, plot.Left, plot.Bottom);
					}
				}
				var font = axis.Labels.Font.DrawingFont;
				foreach (var value in ticks)
				{
					int p = axis.CalcPosValue(value);
					var text = LabelText(axis, value);
					var size = g.MeasureString(text, font);
					if (axis.Horizontal)
					{
						g.DrawLine(pen, p, plot.Bottom, p, plot.Bottom + TickLength);
						g.DrawString(text, font, brush, p - size.Width / 2, plot.Bottom + TickLength);
					}
					else
					{
						g.DrawLine(pen, plot.Left - TickLength, p, plot.Left, p);
						g.DrawString(text, font, brush, plot.Left - TickLength - LabelGap - size.Width, p - size.Height / 2);
					}
				}
			}
		}

		/// <summary>Width taken by the legend right of the plot area, 0 when there is none.</summary>
		private int LegendWidth(Graphics g)
		{
			if (!Legend.Visible) return 0;
			int width = 0;
			foreach (var series in Series)
			{
				if (series.Visible && !string.IsNullOrEmpty(series.Title))
				{
					width = Math.Max(width, (int)Math.Ceiling(g.MeasureString(series.Title, Legend.Font.DrawingFont).Width));
				}
			}
			return width == 0 ? 0 : width + LegendSymbolWidth + 12;
		}

		/// <summary>One row per titled series: a line in its colour and the title.</summary>
		private void DrawLegend(Graphics g, Rectangle plot)
		{
			int width = LegendWidth(g);
			if (width == 0) return;
			var font = Legend.Font.DrawingFont;
			int x = plot.Right + 8;
			int y = plot.Top;
			using (var brush = new SolidBrush(Legend.Font.Color))
			{
				foreach (var series in Series)
				{
					if (!series.Visible || string.IsNullOrEmpty(series.Title)) continue;
					var size = g.MeasureString(series.Title, font);
					using (var pen = new Pen(series.LegendColor, 2))
					{
						g.DrawLine(pen, x, y + size.Height / 2, x + LegendSymbolWidth, y + size.Height / 2);
					}
					g.DrawString(series.Title, font, brush, x + LegendSymbolWidth + 4, y);
					y += (int)Math.Ceiling(size.Height);
				}
			}
		}

		/// <summary>Label values: round steps of 1, 2 or 5 times a power of ten, about LabelSpacing pixels apart.</summary>
		private static double[] Ticks(Axis axis, int pixels)
		{
			double min = axis.Minimum, max = axis.Maximum;
			if (!(max > min) || double.IsInfinity(max - min)) return new[] { min };
			double step = Step(axis, pixels);
			double first = Math.Ceiling(min / step) * step;
			int count = (int)Math.Floor((max - first) / step + 1e-9) + 1;
			var ticks = new double[Math.Max(0, count)];
			for (int i = 0; i < ticks.Length; i++)
			{
				ticks[i] = first + i * step;
			}
			return ticks;
		}

		private static double Step(Axis axis, int pixels)
		{
			double raw = (axis.Maximum - axis.Minimum) / Math.Max(1, pixels / LabelSpacing);
			double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double f = raw / power;
			return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * power;
		}

		private static string LabelText(Axis axis, double value)
		{
			double range = axis.Maximum - axis.Minimum;
			if (!(range > 0) || double.IsInfinity(range)) return value.ToString("G6");
			double step = Step(axis, Math.Max(1, axis.IEndPos - axis.IStartPos));
			int decimals = Math.Max(0, Math.Min(15, -(int)Math.Floor(Math.Log10(step))));
			// -0 is shown as 0.
			return (Math.Abs(value) < step / 2 ? 0 : value).ToString("F" + decimals);
		}
	}
}
