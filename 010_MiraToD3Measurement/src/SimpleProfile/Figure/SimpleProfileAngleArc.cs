using System;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 2 直線のなす角の弧. The lines cross at CenterPoint and divide the plane into four sectors;
	/// the arc is the sector that holds MeasurementPoint, from StartAngle (along Line1) to
	/// EndAngle (along Line2), directions in radians from +X. Parallel lines give NaN.
	/// </summary>
	public class SimpleProfileAngleArc : SimpleProfileFigure
	{
		private readonly SimpleProfileSnappingPoint centerPoint = new SimpleProfileSnappingPoint();
		private PointD measurementPoint;

		public SimpleProfileAngleArc(ISimpleProfileLine line1, ISimpleProfileLine line2, PointD measurementPoint)
		{
			Line1 = line1;
			Line2 = line2;
			this.measurementPoint = measurementPoint;
			Line1.ValueChanged += (s, e) => Update();
			Line2.ValueChanged += (s, e) => Update();
			Update();
		}

		public ISimpleProfileLine Line1 { get; }

		public ISimpleProfileLine Line2 { get; }

		/// <summary>2 直線の交点</summary>
		public ISimpleProfilePoint CenterPoint => centerPoint;

		/// <summary>測る側を決める点</summary>
		public PointD MeasurementPoint
		{
			get { return measurementPoint; }
			set
			{
				if (!measurementPoint.Equals(value))
				{
					measurementPoint = value;
					Update();
				}
			}
		}

		/// <summary>弧の始まりの向き (Line1 に沿う) [rad]</summary>
		public double StartAngle { get; private set; } = double.NaN;

		/// <summary>弧の終わりの向き (Line2 に沿う) [rad]</summary>
		public double EndAngle { get; private set; } = double.NaN;

		/// <summary>弧の角度 (0..π) [rad]</summary>
		public double Angle { get; private set; } = double.NaN;

		public override ISimpleProfileFigure Clone()
		{
			return new SimpleProfileAngleArc(Line1, Line2, measurementPoint);
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileAngleArc;
			if (p != null)
			{
				MeasurementPoint = p.MeasurementPoint;
			}
		}

		private void Update()
		{
			var l1 = Line1.Line;
			var l2 = Line2.Line;
			double det = l1 == null || l2 == null ? 0 : l1.A * l2.B - l2.A * l1.B;
			if (det == 0)
			{
				centerPoint.Point = PointD.NaN;
				StartAngle = EndAngle = Angle = double.NaN;
				RaiseValueChanged("Angle");
				return;
			}
			// Crossing point of A1x + B1y + C1 = 0 and A2x + B2y + C2 = 0.
			var c = new PointD((l1.B * l2.C - l2.B * l1.C) / det, (l2.A * l1.C - l1.A * l2.C) / det);
			centerPoint.Point = c;
			// Directions along the lines, turned toward the measurement point: the point is
			// c + a*d1 + b*d2, and the signs of a and b pick the sector.
			double d1x = -l1.B, d1y = l1.A, d2x = -l2.B, d2y = l2.A;
			double mx = measurementPoint.X - c.X, my = measurementPoint.Y - c.Y;
			double dd = d1x * d2y - d2x * d1y;
			double a = (mx * d2y - d2x * my) / dd;
			double b = (d1x * my - mx * d1y) / dd;
			if (a < 0) { d1x = -d1x; d1y = -d1y; }
			if (b < 0) { d2x = -d2x; d2y = -d2y; }
			StartAngle = Math.Atan2(d1y, d1x);
			EndAngle = Math.Atan2(d2y, d2x);
			double cos = (d1x * d2x + d1y * d2y) / Math.Sqrt((d1x * d1x + d1y * d1y) * (d2x * d2x + d2y * d2y));
			Angle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
			RaiseValueChanged("Angle");
		}
	}
}
