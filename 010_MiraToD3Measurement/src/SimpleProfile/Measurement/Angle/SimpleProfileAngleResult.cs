/*
 * Computes an angle between two profile lines built from editable figures. The base constructor
 * gives both lines the line's section data and builds the arc between them at the measurement
 * point. It then copies the arc's Angle into the item whenever the arc changes. The subclasses
 * only choose the two lines and the editable tool figures: two points with the horizontal through
 * the first, three points meeting at the second, four points as two pairs, or two approximated
 * lines. CopyMeasure rebuilds the same kind on another profile line from cloned figures and keeps
 * the current measurement point.
 */
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Angle
{
	/// <summary>
	/// 角度計測結果: the angle (radians) of the arc between two lines, on the side of the
	/// measurement point. NaN when the lines are parallel.
	/// </summary>
	public abstract class SimpleProfileAngleResult : SimpleProfileResult
	{
		protected SimpleProfileAngleResult(SimpleProfileLine profileLine, ISimpleProfileLine line1, ISimpleProfileLine line2, PointD measurementPoint, ISimpleProfileFigure[] tool)
			: base(profileLine)
		{
			Line1 = line1;
			Line2 = line2;
			line1.SetSectionData(ProfileLine.SectionDataNm);
			line2.SetSectionData(ProfileLine.SectionDataNm);
			MeasurementArc = new SimpleProfileAngleArc(line1, line2, measurementPoint);
			MeasurementArc.ValueChanged += Arc_ValueChanged;
			Items = new[] { Angle };
			// Tool is what can be edited: the given figures plus the arc. Figures adds both lines,
			// and Distinct drops any figure that appears twice.
			Tool = tool.Concat(new ISimpleProfileFigure[] { MeasurementArc }).ToArray();
			Figures = tool.Concat(new ISimpleProfileFigure[] { line1, line2, MeasurementArc }).Distinct().ToArray();
			MeasurementFigures = new ISimpleProfileFigure[] { MeasurementArc };
			// This is set after subscribing, so the item holds the arc's angle from the start and
			// follows every later change of the arc.
			Angle.Value = MeasurementArc.Angle;
		}

		/// <summary>角度 [rad]</summary>
		public MeasurementItem Angle { get; } = new MeasurementItem(MeasurementItemType.ProfileAngle);

		public ISimpleProfileLine Line1 { get; }

		public ISimpleProfileLine Line2 { get; }

		/// <summary>測った角の弧</summary>
		public SimpleProfileAngleArc MeasurementArc { get; }

		public override MeasurementItem[] Items { get; }

		public override ISimpleProfileFigure[] Figures { get; }

		public override ISimpleProfileFigure[] MeasurementFigures { get; }

		public override ISimpleProfileFigure[] Tool { get; }

		public override ISimpleProfileFigure[] AdditionalFigures { get; } = new ISimpleProfileFigure[0];

		public override PointD GetOrigin(MeasurementItem measurementItem)
		{
			// Only the Angle item has a label position, at the arc's measurement point; any other
			// item gets NaN.
			return measurementItem == Angle ? MeasurementArc.MeasurementPoint : PointD.NaN;
		}

		public override void Dispose()
		{
			MeasurementArc.ValueChanged -= Arc_ValueChanged;
		}

		private void Arc_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			Angle.Value = MeasurementArc.Angle;
		}
	}

	/// <summary>2 点を通る線と、1 点目を通る水平線の角度</summary>
	public class SimpleProfile2PointAngleResult : SimpleProfileAngleResult
	{
		/// <summary>
		/// Both lines depend on point1, so moving it changes both; only the two points are
		/// editable.
		/// </summary>
		public SimpleProfile2PointAngleResult(SimpleProfileLine profileLine, ISimpleProfilePoint point1, ISimpleProfilePoint point2, PointD measurementPoint)
			: base(profileLine, new SimpleProfileLine2Points(point1, point2), new HorizontalLineThroughPoint(point1), measurementPoint, new ISimpleProfileFigure[] { point1, point2 })
		{
			Point1 = point1;
			Point2 = point2;
		}

		public ISimpleProfilePoint Point1 { get; }

		public ISimpleProfilePoint Point2 { get; }

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			return new SimpleProfile2PointAngleResult(profileLine, (ISimpleProfilePoint)Point1.Clone(), (ISimpleProfilePoint)Point2.Clone(), MeasurementArc.MeasurementPoint);
		}

		/// <summary>点を通る水平線</summary>
		private class HorizontalLineThroughPoint : SimpleProfileFigure, ISimpleProfileLine
		{
			private readonly ISimpleProfilePoint point;

			public HorizontalLineThroughPoint(ISimpleProfilePoint point)
			{
				this.point = point;
				// Raising ValueChanged on each change of the point lets figures that watch this
				// line see every move of the point.
				point.ValueChanged += (s, e) => RaiseValueChanged("Line");
			}

			/// <summary>
			/// The line is built fresh on each read from the point's current Y, so it keeps no
			/// state of its own.
			/// </summary>
			public Line Line => new Line { A = 0, B = -1, C = point.Point.Y };

			public override ISimpleProfileFigure Clone()
			{
				// The copy shares the same point object rather than a clone, so both lines follow
				// the same point.
				return new HorizontalLineThroughPoint(point);
			}

			public override void CopyValue(ISimpleProfileFigure src)
			{
				// The source must be a HorizontalLineThroughPoint, or the cast throws; the copy is
				// written into the shared point.
				point.CopyValue(((HorizontalLineThroughPoint)src).point);
			}
		}
	}

	/// <summary>頂点 (2 点目) から 1 点目と 3 点目へ引いた 2 線の角度</summary>
	public class SimpleProfile3PointAngleResult : SimpleProfileAngleResult
	{
		/// <summary>
		/// Both lines start at point2, the vertex, so the angle opens at point2 toward point1 and
		/// point3.
		/// </summary>
		public SimpleProfile3PointAngleResult(SimpleProfileLine profileLine, ISimpleProfilePoint point1, ISimpleProfilePoint point2, ISimpleProfilePoint point3, PointD measurementPoint)
			: base(profileLine, new SimpleProfileLine2Points(point2, point1), new SimpleProfileLine2Points(point2, point3), measurementPoint, new ISimpleProfileFigure[] { point1, point2, point3 })
		{
			Point1 = point1;
			Point2 = point2;
			Point3 = point3;
		}

		public ISimpleProfilePoint Point1 { get; }

		public ISimpleProfilePoint Point2 { get; }

		public ISimpleProfilePoint Point3 { get; }

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			return new SimpleProfile3PointAngleResult(profileLine, (ISimpleProfilePoint)Point1.Clone(), (ISimpleProfilePoint)Point2.Clone(), (ISimpleProfilePoint)Point3.Clone(), MeasurementArc.MeasurementPoint);
		}
	}

	/// <summary>1-2 点目の線と 3-4 点目の線の角度</summary>
	public class SimpleProfile4PointAngleResult : SimpleProfileAngleResult
	{
		public SimpleProfile4PointAngleResult(SimpleProfileLine profileLine, ISimpleProfilePoint point1, ISimpleProfilePoint point2, ISimpleProfilePoint point3, ISimpleProfilePoint point4, PointD measurementPoint)
			: base(profileLine, new SimpleProfileLine2Points(point1, point2), new SimpleProfileLine2Points(point3, point4), measurementPoint, new ISimpleProfileFigure[] { point1, point2, point3, point4 })
		{
			Points = new[] { point1, point2, point3, point4 };
		}

		public ISimpleProfilePoint[] Points { get; }

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			// The points are cloned in order, so p[0] to p[3] take the same places in the new
			// lines.
			var p = Points.Select(x => (ISimpleProfilePoint)x.Clone()).ToArray();
			return new SimpleProfile4PointAngleResult(profileLine, p[0], p[1], p[2], p[3], MeasurementArc.MeasurementPoint);
		}
	}

	/// <summary>2 区間の近似直線の角度</summary>
	public class SimpleProfileApproxLineAngleResult : SimpleProfileAngleResult
	{
		/// <summary>
		/// The tool holds each approximated line's section boundary lines, so those boundaries are
		/// what can be edited; the lines themselves are not in the tool.
		/// </summary>
		public SimpleProfileApproxLineAngleResult(SimpleProfileLine profileLine, SimpleProfileLineApprox line1, SimpleProfileLineApprox line2, PointD measurementPoint)
			: base(profileLine, line1, line2, measurementPoint, new ISimpleProfileFigure[] { line1.HorizontalSection.Line1, line1.HorizontalSection.Line2, line2.HorizontalSection.Line1, line2.HorizontalSection.Line2 })
		{
		}

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			// The casts hold because Line1 and Line2 are the approximated lines passed to this
			// constructor.
			return new SimpleProfileApproxLineAngleResult(profileLine, (SimpleProfileLineApprox)Line1.Clone(), (SimpleProfileLineApprox)Line2.Clone(), MeasurementArc.MeasurementPoint);
		}
	}
}
