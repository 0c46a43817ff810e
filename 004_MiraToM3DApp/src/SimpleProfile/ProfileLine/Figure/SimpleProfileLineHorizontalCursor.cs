/*
 * Horizontal cursor that follows a height figure. It converts the figure's Y back to an original
 * value through the section's Y calibration, and raises HeightOnD3Changed when the figure's
 * ValueChanged produces a different value.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	internal class SimpleProfileLineHorizontalCursor : SimpleProfileLineCursor<ISimpleProfileHeightFigure>
	{
		private double prevHeightOnD3 = double.MinValue;

		public event EventHandler HeightOnD3Changed;

		public double HeightOnD3
		{
			get
			{
				// Reading recomputes the value and records it as the last value seen, without
				// raising the event.
				double cursorOnD = GetCursorOnD3(base.SimpleProfileFigure);
				prevHeightOnD3 = cursorOnD;
				return cursorOnD;
			}
			private set
			{
				if (value != prevHeightOnD3)
				{
					prevHeightOnD3 = value;
					HeightOnD3Changed?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public SimpleProfileLineHorizontalCursor()
			: base(Color.Blue)
		{
		}

		public override void Dispose()
		{
			base.Dispose();
			if (base.SimpleProfileFigure != null)
			{
				base.SimpleProfileFigure.ValueChanged -= Figure_ValueChanged;
			}
		}

		public override void Initialize(ISimpleProfileHeightFigure figure, SimpleProfileLineCursorType type)
		{
			base.Initialize(figure, type);
			base.SimpleProfileFigure.ValueChanged += Figure_ValueChanged;
			HeightOnD3 = GetCursorOnD3(base.SimpleProfileFigure);
		}

		private void Figure_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			double cursorOnD = GetCursorOnD3(base.SimpleProfileFigure);
			HeightOnD3 = cursorOnD;
		}

		private static double GetCursorOnD3(ISimpleProfileHeightFigure line)
		{
			// With no figure the result is double.MinValue, and with no section data it is NaN.
			// Because NaN never equals itself, each ValueChanged that occurs without section data
			// raises the event again.
			if (line == null)
			{
				return double.MinValue;
			}
			double y = line.Y;
			return line.SectionData?.YCalib.CalcOriginalValueD(y) ?? double.NaN;
		}
	}
}
