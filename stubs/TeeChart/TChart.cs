// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// the chart control, with mouse zoom (Zoom.MouseButton) and panning (right button).
using System;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart
{
	/// <summary>
	/// The chart control. It paints its Chart and raises AfterDraw with the drawing surface.
	/// Dragging with Zoom.MouseButton towards the lower right zooms to the dragged rectangle
	/// (Zoomed), towards the upper left returns to the automatic range (UndoneZoom); dragging with
	/// the right button moves the bottom and left axis ranges with the mouse.
	/// </summary>
	public class TChart : Control
	{
		/// <summary>Smallest drag, in pixels, that counts as a zoom.</summary>
		private const int MinimumDrag = 3;

		private readonly Chart chart;
		private bool zooming;
		private bool panning;
		private Point dragStart;
		private Point dragEnd;

		public TChart()
		{
			chart = new Chart(this);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>Raised at the end of every drawing of the chart, with its drawing surface.</summary>
		public event PaintChartEventHandler AfterDraw;

		/// <summary>Raised after a mouse zoom has set the axis ranges.</summary>
		public event EventHandler Zoomed;

		/// <summary>Raised after a mouse drag has returned the axes to their automatic range.</summary>
		public event EventHandler UndoneZoom;

		public Chart Chart
		{
			get { return chart; }
		}

		public Axes Axes
		{
			get { return chart.Axes; }
		}

		public SeriesCollection Series
		{
			get { return chart.Series; }
		}

		public Aspect Aspect
		{
			get { return chart.Aspect; }
		}

		public Header Header
		{
			get { return chart.Header; }
		}

		public Legend Legend
		{
			get { return chart.Legend; }
		}

		public TeePanel Panel
		{
			get { return chart.Panel; }
		}

		public Walls Walls
		{
			get { return chart.Walls; }
		}

		public Zoom Zoom
		{
			get { return chart.Zoom; }
		}

		public Graphics3D Graphics3D
		{
			get { return chart.Graphics3D; }
		}

		public ThemeType CurrentTheme { get; set; }

		/// <summary>Draws the chart at its control size into another surface, such as an image.</summary>
		public void Draw(Graphics g)
		{
			chart.Draw(g, ClientRectangle);
		}

		internal void OnAfterDraw(Graphics3D g)
		{
			if (AfterDraw != null)
			{
				AfterDraw(this, g);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			chart.Draw(e.Graphics, ClientRectangle);
			if (zooming)
			{
				using (var pen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
				{
					e.Graphics.DrawRectangle(pen, DragRectangle());
				}
			}
			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			chart.Layout(Chart.Measuring, ClientRectangle);
			base.OnResize(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (chart.ChartRect.Contains(e.Location))
			{
				if (Zoom.Direction != ZoomDirections.None && e.Button == Zoom.MouseButton)
				{
					zooming = true;
					dragStart = dragEnd = e.Location;
				}
				else if (e.Button == MouseButtons.Right)
				{
					panning = true;
					dragStart = e.Location;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (zooming)
			{
				dragEnd = e.Location;
				Invalidate();
			}
			else if (panning)
			{
				Pan(Axes.Bottom, dragStart.X, e.X);
				Pan(Axes.Left, dragStart.Y, e.Y);
				dragStart = e.Location;
				Invalidate();
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (zooming && e.Button == Zoom.MouseButton)
			{
				zooming = false;
				dragEnd = e.Location;
				Invalidate();
				if (dragEnd.X - dragStart.X > MinimumDrag && dragEnd.Y - dragStart.Y > MinimumDrag)
				{
					var r = DragRectangle();
					Axes.Bottom.SetMinMax(Axes.Bottom.CalcPosPoint(r.Left), Axes.Bottom.CalcPosPoint(r.Right));
					Axes.Left.SetMinMax(Axes.Left.CalcPosPoint(r.Bottom), Axes.Left.CalcPosPoint(r.Top));
					if (Zoomed != null)
					{
						Zoomed(this, EventArgs.Empty);
					}
				}
				else if (dragStart.X - dragEnd.X > MinimumDrag || dragStart.Y - dragEnd.Y > MinimumDrag)
				{
					Axes.Bottom.Automatic = true;
					Axes.Left.Automatic = true;
					if (UndoneZoom != null)
					{
						UndoneZoom(this, EventArgs.Empty);
					}
				}
			}
			else if (panning && e.Button == MouseButtons.Right)
			{
				panning = false;
			}
			base.OnMouseUp(e);
		}

		/// <summary>Moves the axis range so the value under pixel from comes under pixel to.</summary>
		private static void Pan(Axis axis, int from, int to)
		{
			double delta = axis.CalcPosPoint(from) - axis.CalcPosPoint(to);
			axis.SetMinMax(axis.Minimum + delta, axis.Maximum + delta);
		}

		private Rectangle DragRectangle()
		{
			return Rectangle.FromLTRB(Math.Min(dragStart.X, dragEnd.X), Math.Min(dragStart.Y, dragEnd.Y),
				Math.Max(dragStart.X, dragEnd.X), Math.Max(dragStart.Y, dragEnd.Y));
		}
	}
}
