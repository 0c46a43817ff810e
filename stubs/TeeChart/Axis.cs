// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// the chart axes, their ranges and the conversions between values and screen positions.
using System;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart
{
	/// <summary>The axes of a chart. Series use Bottom and Left; the others only keep their settings.</summary>
	public class Axes
	{
		internal Axes(Chart chart)
		{
			Left = new Axis(chart, false);
			Right = new Axis(chart, false);
			Top = new Axis(chart, true);
			Bottom = new Axis(chart, true);
			Depth = new Axis(chart, false);
			DepthTop = new Axis(chart, true);
		}

		public Axis Left { get; private set; }
		public Axis Right { get; private set; }
		public Axis Top { get; private set; }
		public Axis Bottom { get; private set; }
		public Axis Depth { get; private set; }
		public Axis DepthTop { get; private set; }

		/// <summary>Switches the automatic range of every axis on or off.</summary>
		public bool Automatic
		{
			get { return Left.Automatic && Right.Automatic && Top.Automatic && Bottom.Automatic; }
			set
			{
				foreach (var axis in new[] { Left, Right, Top, Bottom, Depth, DepthTop })
				{
					axis.Automatic = value;
				}
			}
		}
	}

	/// <summary>
	/// One axis: its value range (from the series data while automatic) and its pixel extent,
	/// IStartPos to IEndPos, set when the chart lays out. A horizontal axis grows to the right,
	/// a vertical one grows upward, so IStartPos (top) shows Maximum.
	/// </summary>
	public class Axis
	{
		private readonly Chart chart;
		private double minimum;
		private double maximum;
		private double autoMinimum;
		private double autoMaximum;
		private int autoVersion = -1;
		private bool automaticMinimum;
		private bool automaticMaximum;

		internal Axis(Chart chart, bool horizontal)
		{
			this.chart = chart;
			Horizontal = horizontal;
			AutomaticMinimum = true;
			AutomaticMaximum = true;
			Grid = new AxisGrid();
			Labels = new AxisLabels();
			Title = new AxisTitle();
			AxisPen = new ChartPen(System.Drawing.Color.Black);
			FixedLabelSize = true;
		}

		public bool Horizontal { get; private set; }
		public bool AutomaticMinimum
		{
			get { return automaticMinimum; }
			set
			{
				automaticMinimum = value;
				chart.Repaint();
			}
		}

		public bool AutomaticMaximum
		{
			get { return automaticMaximum; }
			set
			{
				automaticMaximum = value;
				chart.Repaint();
			}
		}

		public AxisGrid Grid { get; private set; }
		public AxisLabels Labels { get; private set; }
		public AxisTitle Title { get; private set; }
		public ChartPen AxisPen { get; private set; }
		public bool FixedLabelSize { get; set; }

		/// <summary>Pixel position of the axis start: left end, or top end of a vertical axis.</summary>
		public int IStartPos { get; internal set; }

		/// <summary>Pixel position of the axis end: right end, or bottom end of a vertical axis.</summary>
		public int IEndPos { get; internal set; }

		public bool Automatic
		{
			get { return AutomaticMinimum && AutomaticMaximum; }
			set
			{
				AutomaticMinimum = value;
				AutomaticMaximum = value;
			}
		}

		public double Minimum
		{
			get
			{
				if (!AutomaticMinimum) return minimum;
				UpdateAutomatic();
				return autoMinimum;
			}
			set
			{
				minimum = value;
				chart.Repaint();
			}
		}

		public double Maximum
		{
			get
			{
				if (!AutomaticMaximum) return maximum;
				UpdateAutomatic();
				return autoMaximum;
			}
			set
			{
				maximum = value;
				chart.Repaint();
			}
		}

		/// <summary>Smallest x value of the series.</summary>
		public double MinXValue
		{
			get { return DataRange(true)[0]; }
		}

		/// <summary>Largest x value of the series.</summary>
		public double MaxXValue
		{
			get { return DataRange(true)[1]; }
		}

		/// <summary>Fixes the range to the given values, ending the automatic range.</summary>
		internal void SetMinMax(double min, double max)
		{
			Automatic = false;
			Minimum = Math.Min(min, max);
			Maximum = Math.Max(min, max);
		}

		/// <summary>Pixel position of a value along this axis.</summary>
		public int CalcPosValue(double value)
		{
			return Horizontal ? CalcXPosValue(value) : CalcYPosValue(value);
		}

		public int CalcXPosValue(double value)
		{
			return ToPixel(value, IStartPos, IEndPos);
		}

		public int CalcYPosValue(double value)
		{
			return ToPixel(value, IEndPos, IStartPos);
		}

		/// <summary>Value at a pixel position along this axis; pixels outside give values outside the range.</summary>
		public double CalcPosPoint(int position)
		{
			double min = Minimum, max = Maximum;
			int from = Horizontal ? IStartPos : IEndPos;
			int to = Horizontal ? IEndPos : IStartPos;
			if (to == from) return min;
			return min + (position - from) * (max - min) / (to - from);
		}

		private int ToPixel(double value, int from, int to)
		{
			double min = Minimum, max = Maximum;
			if (max == min) return (from + to) / 2;
			double p = from + (value - min) * (to - from) / (max - min);
			// Far-off values are held at a pixel range GDI+ can still draw to.
			p = Math.Max(-1e6, Math.Min(1e6, p));
			return (int)Math.Round(p);
		}

		/// <summary>Takes the automatic range from the series once per data change.</summary>
		private void UpdateAutomatic()
		{
			if (autoVersion == chart.DataVersion) return;
			autoVersion = chart.DataVersion;
			var range = DataRange(Horizontal);
			autoMinimum = range[0];
			autoMaximum = range[1];
		}

		/// <summary>Smallest and largest x (or y) value of the visible series, 0 and 0 without data.</summary>
		private double[] DataRange(bool xValues)
		{
			double min = double.MaxValue, max = double.MinValue;
			foreach (var series in chart.Series)
			{
				if (!series.Visible) continue;
				var values = xValues ? series.XValues : series.YValues;
				for (int i = 0; i < values.Count; i++)
				{
					double v = values[i];
					if (double.IsNaN(v) || double.IsInfinity(v)) continue;
					if (v < min) min = v;
					if (v > max) max = v;
				}
			}
			if (min > max)
			{
				min = 0;
				max = 0;
			}
			return new[] { min, max };
		}
	}

	/// <summary>Grid lines at the labelled values; DrawEvery n draws every n-th one.</summary>
	public class AxisGrid : ChartPen
	{
		internal AxisGrid() : base(System.Drawing.Color.FromArgb(192, 192, 192))
		{
			DrawEvery = 1;
			Style = System.Drawing.Drawing2D.DashStyle.Dot;
		}

		public int DrawEvery { get; set; }
	}

	/// <summary>The value labels along an axis.</summary>
	public class AxisLabels
	{
		internal AxisLabels()
		{
			Font = new ChartFont();
		}

		public ChartFont Font { get; private set; }
	}

	/// <summary>The title of an axis.</summary>
	public class AxisTitle
	{
		internal AxisTitle()
		{
			Font = new ChartFont();
		}

		public ChartFont Font { get; private set; }
	}
}
