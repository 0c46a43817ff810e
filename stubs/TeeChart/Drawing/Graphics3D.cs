// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// the drawing surface handed to series and to AfterDraw handlers, drawing with plain GDI+.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
	/// <summary>
	/// Draws lines, shapes and text in pixels with the current Pen, Brush and Font.
	/// </summary>
	public abstract class Graphics3D
	{
		internal Graphics3D(Chart chart, Graphics g)
		{
			Chart = chart;
			GDIplusCanvas = g;
			Pen = new ChartPen(Color.Black);
			Brush = new ChartBrush(chart, Color.White);
			Font = new ChartFont();
		}

		public Chart Chart { get; private set; }
		public Graphics GDIplusCanvas { get; private set; }
		public ChartPen Pen { get; set; }
		public ChartBrush Brush { get; set; }
		public ChartFont Font { get; set; }

		public void Line(int x0, int y0, int x1, int y1)
		{
			if (!Pen.Visible) return;
			using (var pen = Pen.CreatePen())
			{
				GDIplusCanvas.DrawLine(pen, x0, y0, x1, y1);
			}
		}

		public void Line(Point p0, Point p1)
		{
			Line(p0.X, p0.Y, p1.X, p1.Y);
		}

		public void Polyline(int z, Point[] points)
		{
			Polyline(points);
		}

		public void Polyline(Point[] points)
		{
			if (!Pen.Visible || points.Length < 2) return;
			using (var pen = Pen.CreatePen())
			{
				GDIplusCanvas.DrawLines(pen, points);
			}
		}

		/// <summary>Fills with Brush and outlines with Pen.</summary>
		public void Polygon(Point[] points)
		{
			if (points.Length < 3) return;
			if (Brush.Visible)
			{
				using (var brush = new SolidBrush(Brush.Color))
				{
					GDIplusCanvas.FillPolygon(brush, points);
				}
			}
			if (Pen.Visible)
			{
				using (var pen = Pen.CreatePen())
				{
					GDIplusCanvas.DrawPolygon(pen, points);
				}
			}
		}

		/// <summary>Arc of the ellipse in the box (x0, y0)-(x1, y1), angles in degrees.</summary>
		public void Arc(int x0, int y0, int x1, int y1, float startAngle, float sweepAngle)
		{
			Arc(Rectangle.FromLTRB(x0, y0, x1, y1), startAngle, sweepAngle);
		}

		public void Arc(Rectangle bounds, float startAngle, float sweepAngle)
		{
			if (!Pen.Visible || bounds.Width <= 0 || bounds.Height <= 0) return;
			using (var pen = Pen.CreatePen())
			{
				GDIplusCanvas.DrawArc(pen, bounds, startAngle, sweepAngle);
			}
		}

		public void FillRectangle(Brush brush, int x, int y, int width, int height)
		{
			GDIplusCanvas.FillRectangle(brush, x, y, width, height);
		}

		/// <summary>Text with its top-left corner at (x, y), in Font and the font's colour.</summary>
		public void TextOut(int x, int y, string text)
		{
			using (var brush = new SolidBrush(Font.Color))
			{
				GDIplusCanvas.DrawString(text, Font.DrawingFont, brush, x, y);
			}
		}

		public SizeF MeasureString(ChartFont font, string text)
		{
			return GDIplusCanvas.MeasureString(text, font.DrawingFont);
		}

		public float TextWidth(string text)
		{
			return MeasureString(Font, text).Width;
		}

		public float TextWidth(ChartFont font, string text)
		{
			return MeasureString(font, text).Width;
		}

		public float TextHeight(string text)
		{
			return MeasureString(Font, text).Height;
		}

		public float TextHeight(ChartFont font, string text)
		{
			return MeasureString(font, text).Height;
		}

		/// <summary>Drawing is limited to the rectangle, in place of any earlier clip.</summary>
		public void ClipRectangle(Rectangle bounds)
		{
			GDIplusCanvas.SetClip(bounds);
		}

		/// <summary>Drawing is limited to the ellipse in the rectangle, in place of any earlier clip.</summary>
		public void ClipEllipse(Rectangle bounds)
		{
			using (var path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				GDIplusCanvas.SetClip(path);
			}
		}

		/// <summary>Removes the clip.</summary>
		public void UnClip()
		{
			GDIplusCanvas.ResetClip();
		}

		/// <summary>Removes every clip.</summary>
		public void ClearClipRegions()
		{
			GDIplusCanvas.ResetClip();
		}
	}

	/// <summary>The GDI+ drawing surface.</summary>
	public class Graphics3DGdiPlus : Graphics3D
	{
		internal Graphics3DGdiPlus(Chart chart, Graphics g) : base(chart, g) { }
	}
}
