/*
 * Provides two line figures in the form Ax + By + C = 0. One passes through two point figures; the
 * other is fitted by least squares to the profile points between the vertical lines of a
 * horizontal section. Both compute Line again on each read, raise changes of their inputs again as
 * a change of Line, and pass section data down to those inputs.
 */
using System.Linq;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>直線の図形</summary>
	public interface ISimpleProfileLine : ISimpleProfileFigure
	{
		/// <summary>直線 (Ax + By + C = 0). 決まらないときは null.</summary>
		Line Line { get; }
	}

	/// <summary>
	/// 2 点を通る直線
	/// </summary>
	public class SimpleProfileLine2Points : SimpleProfileFigure, ISimpleProfileLine
	{
		public SimpleProfileLine2Points(ISimpleProfilePoint point1, ISimpleProfilePoint point2)
		{
			Point1 = point1;
			Point2 = point2;
			Point1.ValueChanged += (s, e) => RaiseValueChanged("Line");
			Point2.ValueChanged += (s, e) => RaiseValueChanged("Line");
		}

		public ISimpleProfilePoint Point1 { get; }

		public ISimpleProfilePoint Point2 { get; }

		/// <summary>2 点が同じなら null</summary>
		public Line Line => Point1.Point.Equals(Point2.Point) ? null : new Line(Point1.Point, Point2.Point);

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			Point1.SetSectionData(sectionData);
			Point2.SetSectionData(sectionData);
		}

		public override ISimpleProfileFigure Clone()
		{
			// The points are cloned, so the copy does not move with this line's points.
			var newObj = new SimpleProfileLine2Points((ISimpleProfilePoint)Point1.Clone(), (ISimpleProfilePoint)Point2.Clone());
			newObj.SetSectionData(SectionData);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileLine2Points;
			if (p != null)
			{
				Point1.CopyValue(p.Point1);
				Point2.CopyValue(p.Point2);
			}
		}
	}

	/// <summary>
	/// 区間の断面点の最小二乗直線 (y = ax + b)
	/// </summary>
	public class SimpleProfileLineApprox : SimpleProfileFigure, ISimpleProfileLine
	{
		public SimpleProfileLineApprox(SimpleProfileHorizontalSection horizontalSection)
		{
			HorizontalSection = horizontalSection;
			HorizontalSection.ValueChanged += (s, e) => RaiseValueChanged("Line");
		}

		public SimpleProfileHorizontalSection HorizontalSection { get; }

		/// <summary>区間内 (両端含む) の点が 2 未満か X が一つなら null</summary>
		public Line Line
		{
			get
			{
				var sd = HorizontalSection.SectionData;
				if (sd == null)
				{
					return null;
				}
				// Collects the indices of the points whose X lies inside the section, with both
				// ends included.
				var idx = Enumerable.Range(0, sd.Count).Where(i => sd.XArray[i] >= HorizontalSection.StartXNear && sd.XArray[i] <= HorizontalSection.EndXNear).ToArray();
				if (idx.Length < 2)
				{
					return null;
				}
				double mx = idx.Average(i => sd.XArray[i]), my = idx.Average(i => sd.YArray[i]);
				double sxx = idx.Sum(i => (sd.XArray[i] - mx) * (sd.XArray[i] - mx));
				double sxy = idx.Sum(i => (sd.XArray[i] - mx) * (sd.YArray[i] - my));
				// When all X values are equal the points run vertically, which y = ax + b cannot
				// express, so null is returned.
				if (sxx == 0)
				{
					return null;
				}
				double a = sxy / sxx;
				// The slope a goes into A and B is -1, so the line is ax - y + (my - a·mx) = 0.
				// For example, the points (0,1), (1,3) and (2,5) give mx 1, my 3, sxx 2 and sxy 4,
				// so a = 2, C = 1 and the line is y = 2x + 1.
				return new Line { A = a, B = -1, C = my - a * mx };
			}
		}

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			HorizontalSection.SetSectionData(sectionData);
		}

		public override ISimpleProfileFigure Clone()
		{
			var newObj = new SimpleProfileLineApprox((SimpleProfileHorizontalSection)HorizontalSection.Clone());
			newObj.SetSectionData(SectionData);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileLineApprox;
			if (p != null)
			{
				// Only the section is copied, and it carries both the section data and the two
				// line positions.
				HorizontalSection.CopyValue(p.HorizontalSection);
			}
		}
	}
}
