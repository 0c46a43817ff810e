using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 断面に吸着する点: setting X moves the point to the nearest profile sample (its X and
	/// height); a new section data moves it onto the new profile.
	/// </summary>
	public class SimpleProfileSnappingPoint : SimpleProfileFigure, ISimpleProfilePoint
	{
		private PointD point = PointD.NaN;

		public PointD Point
		{
			get { return point; }
			set
			{
				if (!point.Equals(value))
				{
					point = value;
					RaiseValueChanged("Point");
				}
			}
		}

		public double X
		{
			get { return point.X; }
			set { Point = Snap(value); }
		}

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			if (!double.IsNaN(point.X))
			{
				Point = Snap(point.X);
			}
		}

		public override ISimpleProfileFigure Clone()
		{
			var newObj = new SimpleProfileSnappingPoint();
			newObj.CopyValue(this);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileSnappingPoint;
			if (p != null)
			{
				base.SetSectionData(p.SectionData);
				Point = p.Point;
			}
		}

		private PointD Snap(double x)
		{
			if (SectionData == null || SectionData.Count == 0)
			{
				return new PointD(x, point.Y);
			}
			int i = SectionData.GetNearXIndex(x);
			return new PointD(SectionData.XArray[i], SectionData.YArray[i]);
		}
	}
}
