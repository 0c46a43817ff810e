/*
 * Vertical cursor that tracks a vertical-line figure along a profile section. It derives the
 * line's position as a fraction of the calibrated section length, and the matching pixel point by
 * interpolating between the section's first and last image points. On the figure's ValueChanged,
 * it recomputes both values. It then raises PositionRatioChanged and then LocationOnImageChanged,
 * each only if that value changed.
 */
using System;
using System.Drawing;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure
{
	internal class SimpleProfileLineVerticalCursor : SimpleProfileLineCursor<ISimpleProfileVerticalLine>
	{
		private Point prevLocationOnImage = Point.Empty;

		private double prevPositionRatio = double.MinValue;

		public event EventHandler LocationOnImageChanged;

		public event EventHandler PositionRatioChanged;

		public Point LocationOnImage
		{
			get
			{
				// As with the ratio, reading recomputes the point and records it as last seen
				// without raising the event.
				Point cursorOnImage = GetCursorOnImage(base.SimpleProfileFigure);
				prevLocationOnImage = cursorOnImage;
				return cursorOnImage;
			}
			private set
			{
				// The last-seen point starts at Point.Empty, so a cursor that starts at (0,0)
				// raises no event in Initialize.
				if (!(value == prevLocationOnImage))
				{
					prevLocationOnImage = value;
					LocationOnImageChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public double PositionRatio
		{
			get
			{
				double positionRatio = GetPositionRatio(base.SimpleProfileFigure);
				prevPositionRatio = positionRatio;
				return positionRatio;
			}
			private set
			{
				if (value != prevPositionRatio)
				{
					prevPositionRatio = value;
					PositionRatioChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public LineRoiF DrawingRoi { get; set; }

		public SimpleProfileLineVerticalCursor()
			: base(Color.Lime)
		{
		}

		public override void Dispose()
		{
			base.Dispose();
			if (base.SimpleProfileFigure != null)
			{
				base.SimpleProfileFigure.ValueChanged -= Line_ValueChanged;
			}
		}

		public override void Initialize(ISimpleProfileVerticalLine figure, SimpleProfileLineCursorType type)
		{
			base.Initialize(figure, type);
			base.SimpleProfileFigure.ValueChanged += Line_ValueChanged;
			LocationOnImage = GetCursorOnImage(base.SimpleProfileFigure);
			PositionRatio = GetPositionRatio(base.SimpleProfileFigure);
		}

		private void Line_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			PositionRatio = GetPositionRatio(base.SimpleProfileFigure);
			LocationOnImage = GetCursorOnImage(base.SimpleProfileFigure);
		}

		private static Point GetCursorOnImage(ISimpleProfileVerticalLine line)
		{
			if (line == null)
			{
				return Point.Empty;
			}
			SectionDataNm sectionData = line.SectionData;
			// First and Last throw InvalidOperationException if XOnImage or YOnImage is empty.
			int startX = sectionData.XOnImage.First();
			int startY = sectionData.YOnImage.First();
			int endX = sectionData.XOnImage.Last();
			int endY = sectionData.YOnImage.Last();
			double positionRatio = GetPositionRatio(line);
			int deltaX = endX - startX;
			int deltaY = endY - startY;
			// For example, start (10,20), end (110,40) and ratio 0.25 give (35,25). Math.Round
			// rounds midpoints to even by default, so 12.5 becomes 12.
			double cursorX = deltaX * positionRatio + startX;
			double cursorY = deltaY * positionRatio + startY;
			int x = (int)Math.Round(cursorX);
			int y = (int)Math.Round(cursorY);
			return new Point(x, y);
		}

		private static double GetPositionRatio(ISimpleProfileVerticalLine line)
		{
			if (line == null)
			{
				return double.MinValue;
			}
			SectionDataNm sectionData = line.SectionData;
			// The section length comes from (Count − 1) sample steps scaled by SlantRatio and
			// calibrated. For example, Count 101 and SlantRatio 1 pass 100. If that calibrates to
			// 50 and X is 25, the ratio is 0.5. A zero or negative length gives 0 instead of a
			// division.
			double calibValue = sectionData.XCalib.GetCalibValue((sectionData.Count - 1) * sectionData.SlantRatio);
			if (calibValue <= 0.0)
			{
				return 0.0;
			}
			return line.X / calibValue;
		}
	}
}
