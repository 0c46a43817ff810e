// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// pens, brushes and fonts that the chart and its callers draw with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
	/// <summary>Line colour, width and dash style; Visible off draws nothing.</summary>
	public class ChartPen : IDisposable
	{
		public ChartPen(Color color)
		{
			Color = color;
			Width = 1;
			Style = DashStyle.Solid;
			Visible = true;
		}

		public Color Color { get; set; }
		public int Width { get; set; }
		public DashStyle Style { get; set; }
		public bool Visible { get; set; }

		/// <summary>Dash and gap lengths used when Style is Custom.</summary>
		public float[] DashPattern { get; set; }

		/// <summary>A GDI+ pen with these settings; the caller disposes it.</summary>
		internal Pen CreatePen()
		{
			var pen = new Pen(Color, Math.Max(1, Width));
			if (Style == DashStyle.Custom && DashPattern != null && DashPattern.Length > 0)
			{
				pen.DashPattern = DashPattern;
			}
			else if (Style != DashStyle.Custom)
			{
				pen.DashStyle = Style;
			}
			return pen;
		}

		public void Dispose() { }
	}

	/// <summary>Fill colour of a chart part; Visible off fills nothing.</summary>
	public class ChartBrush : IDisposable
	{
		public ChartBrush(Chart chart, Color color)
		{
			Color = color;
			Visible = true;
			Gradient = new Gradient();
		}

		public Color Color { get; set; }
		public bool Visible { get; set; }
		public Gradient Gradient { get; private set; }

		public void Dispose() { }
	}

	/// <summary>Gradient switch of a brush; the stand-in always fills plainly.</summary>
	public class Gradient
	{
		internal Gradient() { }

		public bool Visible { get; set; }
	}

	/// <summary>Font of chart texts: name, whole-point size, bold and a brush for the colour.</summary>
	public class ChartFont : IDisposable
	{
		private Font font;
		private string name = "Arial";
		private float size = 8;
		private bool bold;

		public ChartFont()
		{
			Brush = new ChartBrush(null, Color.Black);
		}

		public string Name
		{
			get { return name; }
			set { name = value; Dispose(); }
		}

		public int Size
		{
			get { return (int)size; }
			set { size = value; Dispose(); }
		}

		public float SizeFloat
		{
			get { return size; }
			set { size = value; Dispose(); }
		}

		public bool Bold
		{
			get { return bold; }
			set { bold = value; Dispose(); }
		}

		public ChartBrush Brush { get; private set; }

		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; }
		}

		public void Dispose()
		{
			if (font != null)
			{
				font.Dispose();
				font = null;
			}
		}

		/// <summary>The GDI+ font for the current settings, rebuilt after a change.</summary>
		internal Font DrawingFont
		{
			get
			{
				if (font == null)
				{
					font = new Font(name, size > 0 ? size : 8, bold ? FontStyle.Bold : FontStyle.Regular);
				}
				return font;
			}
		}
	}
}
