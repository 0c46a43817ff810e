/*
 * Holds a horizontal segment figure as a SegmentD whose two endpoints are built with one shared Y.
 * The X1, X2 and Y setters rebuild the whole segment, which raises "Segment", and then raise their
 * own name. SetValue replaces all three values at once. Clone and CopyValue carry only the segment
 * over.
 */
using System;

using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	public class SimpleProfileHorizontalSegment : SimpleProfileFigure, ISimpleProfileSegment
	{
		private SegmentD segment = SegmentD.Empty;
		public SegmentD Segment
		{
			get { return segment; }
			private set
			{
				// Endpoints are compared, so assigning an equal segment raises no notice.
				if (!segment.Point1.Equals(value.Point1) || !segment.Point2.Equals(value.Point2))
				{
					segment = value;
					RaiseValueChanged("Segment");
				}
			}
		}
		public double X1
		{
			get { return Segment.Point1.X; }
			set
			{
				if (X1 != value)
				{
					Segment = new SegmentD(value, Y, X2, Y);
					RaiseValueChanged("X1");
				}
			}
		}
		public double X2
		{
			get { return Segment.Point2.X; }
			set
			{
				if (X2 != value)
				{
					Segment = new SegmentD(X1, Y, value, Y);
					RaiseValueChanged("X2");
				}
			}
		}
		public double Y
		{
			get { return segment.Point1.Y; }
			set
			{
				if (Y != value)
				{
					Segment = new SegmentD(X1, value, X2, value);
					RaiseValueChanged("Y");
				}
			}
		}
		/// <summary>
		/// The segment is set once, and a per-property notice is raised only for the values that
		/// changed. For example, moving x1 from 0 to 5 with x2 and y unchanged raises "Segment" and
		/// then "X1".
		/// </summary>
		public void SetValue(double x1, double x2, double y)
		{
			var oldX1 = X1;
			var oldX2 = X2;
			var oldY = Y;
			var newValue = new SegmentD(x1, y, x2, y);
			Segment = newValue;
			if (oldX1 != X1) RaiseValueChanged("X1");
			if (oldX2 != X2) RaiseValueChanged("X2");
			if (oldY != Y) RaiseValueChanged("Y");
		}

		public override ISimpleProfileFigure Clone()
		{
			// The object initializer can use the private Segment setter because it runs inside
			// this class.
			return new SimpleProfileHorizontalSegment() { Segment = this.Segment };
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			if (src is SimpleProfileHorizontalSegment)
			{
				var p = (SimpleProfileHorizontalSegment)src;
				Segment = p.Segment;
			}
		}
	}
}
