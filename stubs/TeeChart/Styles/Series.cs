// Stand-in for the TeeChart chart library (Steema.TeeChart), written from the program's calls:
// the series that hold the chart's data and draw it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
	/// <summary>The x or y values of a series, in the order they were added.</summary>
	public class ValueList
	{
		internal ValueList() { }

		private readonly List<double> values = new List<double>();

		public double this[int index]
		{
			get { return values[index]; }
		}

		internal int Count
		{
			get { return values.Count; }
		}

		internal void Add(double value)
		{
			values.Add(value);
		}

		internal void Clear()
		{
			values.Clear();
		}
	}

	/// <summary>
	/// A data series on the chart's bottom and left axes. Changes repaint the chart unless they
	/// sit between BeginUpdate and EndUpdate.
	/// </summary>
	public abstract class Series : Component
	{
		private int updating;
		private bool visible;

		internal Series()
		{
			XValues = new ValueList();
			YValues = new ValueList();
			visible = true;
		}

		/// <summary>The chart the series was added to, or null.</summary>
		public Chart Chart { get; internal set; }
		public ValueList XValues { get; private set; }
		public ValueList YValues { get; private set; }
		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				Changed();
			}
		}
		public string Title { get; set; }

		public int Count
		{
			get { return XValues.Count; }
		}

		/// <summary>Adds a point and returns its index.</summary>
		public int Add(double x, double y)
		{
			XValues.Add(x);
			YValues.Add(y);
			Changed();
			return XValues.Count - 1;
		}

		/// <summary>Adds the points (x[i], y[i]) in order, repainting once.</summary>
		public void Add(double[] xValues, double[] yValues)
		{
			for (int i = 0; i < xValues.Length; i++)
			{
				XValues.Add(xValues[i]);
				YValues.Add(yValues[i]);
			}
			Changed();
		}

		public void Clear()
		{
			XValues.Clear();
			YValues.Clear();
			Changed();
		}

		public void BeginUpdate()
		{
			updating++;
		}

		public void EndUpdate()
		{
			if (updating > 0 && --updating == 0)
			{
				Changed();
			}
		}

		/// <summary>
		/// Index of the first point whose x lies in the bottom axis range, or -1 when none does.
		/// </summary>
		public int FirstDisplayedIndex()
		{
			var axis = Chart.Axes.Bottom;
			double min = axis.Minimum, max = axis.Maximum;
			for (int i = 0; i < Count; i++)
			{
				if (XValues[i] >= min && XValues[i] <= max) return i;
			}
			return -1;
		}

		/// <summary>Screen x of a value on the bottom axis.</summary>
		public int CalcXPosValue(double value)
		{
			return Chart.Axes.Bottom.CalcXPosValue(value);
		}

		/// <summary>Screen y of a value on the left axis.</summary>
		public int CalcYPosValue(double value)
		{
			return Chart.Axes.Left.CalcYPosValue(value);
		}

		/// <summary>Draws the series on Chart.Graphics3D, in the plot area.</summary>
		public abstract void Draw();

		/// <summary>Colour of the series in the legend.</summary>
		internal abstract Color LegendColor { get; }

		/// <summary>A disposed series leaves its chart.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && Chart != null)
			{
				Chart.Series.Remove(this);
			}
			base.Dispose(disposing);
		}

		private void Changed()
		{
			if (updating == 0 && Chart != null)
			{
				Chart.DataChanged();
			}
		}
	}

	/// <summary>A series drawn as a line with LinePen.</summary>
	public abstract class BaseLine : Series
	{
		internal BaseLine()
		{
			LinePen = new ChartPen(Color.Red);
		}

		public ChartPen LinePen { get; private set; }

		internal override Color LegendColor
		{
			get { return LinePen.Color; }
		}
	}

	/// <summary>A line joining the points in the order they were added.</summary>
	public class FastLine : BaseLine
	{
		public override void Draw()
		{
			if (Count < 2) return;
			var points = new Point[Count];
			for (int i = 0; i < Count; i++)
			{
				points[i] = new Point(CalcXPosValue(XValues[i]), CalcYPosValue(YValues[i]));
			}
			var g = Chart.Graphics3D;
			var pen = g.Pen;
			try
			{
				g.Pen = LinePen;
				g.Polyline(points);
			}
			finally
			{
				g.Pen = pen;
			}
		}
	}
}
