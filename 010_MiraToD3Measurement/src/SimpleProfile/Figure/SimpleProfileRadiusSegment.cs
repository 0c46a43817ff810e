/*
 * Draws a radius of a circle figure as a segment from the center along a stored direction. The
 * segment follows the circle when it moves or resizes, but keeps its angle. The measurement point
 * only sets that direction at the moment it is assigned. The constructors take a direction, a
 * point, or both.
 */
using System;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 半径の線分: from the circle's center to its circumference in MeasurementDirection (radians,
	/// 0 = +X, π/2 = +Y). Setting MeasurementPoint turns the direction toward that point.
	/// </summary>
	public class SimpleProfileRadiusSegment : SimpleProfileFigure, ISimpleProfileSegment
	{
		private PointD measurementPoint;
		private double measurementDirection;

		public SimpleProfileRadiusSegment(ISimpleProfileCircle circle, double measurementDirection)
		{
			Circle = circle;
			this.measurementDirection = measurementDirection;
			var c = circle.Circle;
			// Starts the point on the circumference in the given direction. For example, center
			// (0, 0), radius 2 and direction π/2 give about (0, 2).
			this.measurementPoint = new PointD(c.Center.X + c.Radius * Math.Cos(measurementDirection), c.Center.Y + c.Radius * Math.Sin(measurementDirection));
			Circle.ValueChanged += (s, e) => RaiseValueChanged("Segment");
		}

		public SimpleProfileRadiusSegment(ISimpleProfileCircle circle, PointD measurementPoint)
			: this(circle, GetDirection(circle.Circle, measurementPoint))
		{
			// Replaces the circumference point set by the chained constructor with the given
			// point, whose direction was already derived from it.
			this.measurementPoint = measurementPoint;
		}

		public SimpleProfileRadiusSegment(ISimpleProfileCircle circle, PointD measurementPoint, double measurementDirection)
			: this(circle, measurementDirection)
		{
			this.measurementPoint = measurementPoint;
		}

		public ISimpleProfileCircle Circle { get; }

		/// <summary>測定位置 (ラベルを引き出す点)</summary>
		public PointD MeasurementPoint
		{
			get { return measurementPoint; }
			set
			{
				if (!measurementPoint.Equals(value))
				{
					measurementPoint = value;
					// The direction is measured against the circle as it is now, so later changes
					// to the circle keep this angle rather than the point.
					measurementDirection = GetDirection(Circle.Circle, value);
					RaiseValueChanged("MeasurementPoint", "MeasurementDirection", "Segment");
				}
			}
		}

		/// <summary>測定方向 [rad]</summary>
		public double MeasurementDirection => measurementDirection;

		/// <summary>中心から円周までの線分 (円が空なら空)</summary>
		public SegmentD Segment
		{
			get
			{
				var c = Circle.Circle;
				if (c.IsEmpty)
				{
					return SegmentD.Empty;
				}
				return new SegmentD(c.Center, new PointD(c.Center.X + c.Radius * Math.Cos(measurementDirection), c.Center.Y + c.Radius * Math.Sin(measurementDirection)));
			}
		}

		public override ISimpleProfileFigure Clone()
		{
			// The copy shares the same circle figure instead of cloning it.
			return new SimpleProfileRadiusSegment(Circle, measurementPoint, measurementDirection);
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileRadiusSegment;
			if (p != null)
			{
				// The fields are written directly, so the direction is copied rather than
				// recomputed against this circle. The event is raised even when nothing changed.
				measurementPoint = p.measurementPoint;
				measurementDirection = p.measurementDirection;
				RaiseValueChanged("MeasurementPoint", "MeasurementDirection", "Segment");
			}
		}

		/// <summary>中心から点への向き [0, 2π)</summary>
		private static double GetDirection(Circle circle, PointD point)
		{
			var a = Math.Atan2(point.Y - circle.Center.Y, point.X - circle.Center.X);
			// Atan2 can return negative angles; these are shifted by 2π, so -π/2 becomes 3π/2.
			return a < 0 ? a + 2 * Math.PI : a;
		}
	}
}
