/*
 * Vertical lines whose X snaps to the X of the nearest profile sample; the second class also
 * carries the profile point at that X and moves it with the line.
 */
namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 断面の点に吸着する縦線: X is moved to the nearest profile sample.
	/// </summary>
	public class SimpleProfileSnappingVerticalLine : SimpleProfileVerticalLine
	{
		public override double X
		{
			get { return base.X; }
			set { base.X = Snap(value); }
		}

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			if (!double.IsNaN(X))
			{
				// Reassigning X runs the snapping setter again against the new data; the base
				// setter raises ValueChanged only if the snapped X differs.
				X = X;
			}
		}

		private double Snap(double x)
		{
			if (SectionData == null || SectionData.Count == 0 || double.IsNaN(x))
			{
				return x;
			}
			return SectionData.XArray[SectionData.GetNearXIndex(x)];
		}
	}

	/// <summary>
	/// 断面に吸着する縦線と、その位置の断面上の点
	/// </summary>
	public class SimpleProfileSnappingVerticalLinePoint : SimpleProfileSnappingVerticalLine
	{
		private readonly SimpleProfileSnappingPoint point = new SimpleProfileSnappingPoint();

		public SimpleProfileSnappingVerticalLinePoint()
		{
			ValueChanged += (s, e) => point.X = X;
		}

		/// <summary>縦線の位置の断面上の点</summary>
		public ISimpleProfilePoint Point => point;

		public override void SetSectionData(SectionDataNm sectionData)
		{
			// The point takes the new data first, so when snapping the line raises ValueChanged,
			// the point snaps against the same data.
			point.SetSectionData(sectionData);
			base.SetSectionData(sectionData);
		}
	}
}
