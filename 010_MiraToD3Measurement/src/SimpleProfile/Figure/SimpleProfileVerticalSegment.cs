/*
 * Holds a vertical segment figure as a SegmentD. The X, Y1 and Y2 setters rebuild the segment and
 * raise "Segment" followed by their own name. Clone and CopyValue copy only the segment.
 */
using System;

using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	public class SimpleProfileVerticalSegment : SimpleProfileFigure, ISimpleProfileSegment
	{
		private SegmentD segment = SegmentD.Empty;
		public SegmentD Segment
		{
			get { return segment; }
			// This setter is public, so callers may assign a segment whose endpoints have
			// different X values.
			set
			{
				if (!segment.Point1.Equals(value.Point1) || !segment.Point2.Equals(value.Point2))
				{
					segment = value;
					RaiseValueChanged("Segment");
				}
			}
		}
		public double X
		{
			// X is read from Point1 only, so the next Y1, Y2 or X change rebuilds both endpoints
			// at Point1's X.
			get { return Segment.Point1.X; }
			set
			{
				if (X != value)
				{
					Segment = new SegmentD(value, Y1, value, Y2);
					RaiseValueChanged("X");
				}
			}
		}
		public double Y1
		{
			get { return segment.Point1.Y; }
			set
			{
				if (Y1 != value)
				{
					Segment = new SegmentD(X, value, X, Y2);
					RaiseValueChanged("Y1");
				}
			}
		}
		public double Y2
		{
			get { return segment.Point2.Y; }
			set
			{
				if (Y2 != value)
				{
					Segment = new SegmentD(X, Y1, X, value);
					RaiseValueChanged("Y2");
				}
			}
		}

		public override ISimpleProfileFigure Clone()
		{
			return new SimpleProfileVerticalSegment() { Segment = this.Segment };
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			// A source of any other figure type is ignored, and nothing changes.
			if (src is SimpleProfileVerticalSegment)
			{
				var p = (SimpleProfileVerticalSegment)src;
				Segment = p.Segment;
			}
		}
	}
}
