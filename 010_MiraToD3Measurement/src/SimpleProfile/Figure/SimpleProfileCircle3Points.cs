/*
 * Builds the circle that passes through three point figures. The circle is computed again from the
 * points' current positions each time Circle is read. A change to any of the three points is
 * reported as a change of Circle, and section data is passed on to the points.
 */
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 3 点を通る円
	/// </summary>
	public class SimpleProfileCircle3Points : SimpleProfileFigure, ISimpleProfileCircle
	{
		public SimpleProfileCircle3Points(ISimpleProfilePoint point1, ISimpleProfilePoint point2, ISimpleProfilePoint point3)
		{
			Point1 = point1;
			Point2 = point2;
			Point3 = point3;
			foreach (var p in new[] { point1, point2, point3 })
			{
				p.ValueChanged += (s, e) => RaiseValueChanged("Circle");
			}
		}

		public ISimpleProfilePoint Point1 { get; }

		public ISimpleProfilePoint Point2 { get; }

		public ISimpleProfilePoint Point3 { get; }

		/// <summary>3 点の外接円 (一直線上なら空)</summary>
		public Circle Circle => new Circle(new[] { Point1.Point, Point2.Point, Point3.Point });

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			Point1.SetSectionData(sectionData);
			Point2.SetSectionData(sectionData);
			Point3.SetSectionData(sectionData);
		}

		public override ISimpleProfileFigure Clone()
		{
			// The points are cloned too, so the copy moves independently of this circle.
			var newObj = new SimpleProfileCircle3Points((ISimpleProfilePoint)Point1.Clone(), (ISimpleProfilePoint)Point2.Clone(), (ISimpleProfilePoint)Point3.Clone());
			newObj.SetSectionData(SectionData);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileCircle3Points;
			if (p != null)
			{
				Point1.CopyValue(p.Point1);
				Point2.CopyValue(p.Point2);
				Point3.CopyValue(p.Point3);
				// Calls the base method, so only this figure's own section data is replaced and it
				// is not pushed to the points again.
				base.SetSectionData(p.SectionData);
			}
		}
	}
}
