/*
 * Height-difference results that differ only in which two height figures the shared base class
 * compares: two height points, two free horizontal lines, or the highest and lowest sample in a
 * section. Each CopyMeasure rebuilds the same kind on another profile line from clones of its
 * figures. In the max-min case the two lines are not editable; the section's boundary lines form
 * the tool, and every change of the section places the lines again.
 */
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Height
{
	/// <summary>
	/// 2 点の高さの差
	/// </summary>
	public class SimpleProfile2PointsHeightResult : SimpleProfileHeightResult
	{
		/// <summary>
		/// The two points are both the editable tool and the figures shown.
		/// </summary>
		public SimpleProfile2PointsHeightResult(SimpleProfileLine profileLine, ISimpleProfileHeightPoint point1, ISimpleProfileHeightPoint point2, SimpleProfileVerticalSegment measurementSegment)
			: base(profileLine, point1, point2, measurementSegment, new ISimpleProfileFigure[] { point1, point2 }, new ISimpleProfileFigure[] { point1, point2 })
		{
		}

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			return new SimpleProfile2PointsHeightResult(profileLine, (ISimpleProfileHeightPoint)Height1.Clone(), (ISimpleProfileHeightPoint)Height2.Clone(), (SimpleProfileVerticalSegment)MeasurementSegment.Clone());
		}
	}

	/// <summary>
	/// 任意の 2 本の横線の高さの差
	/// </summary>
	public class SimpleProfileFreeHeightResult : SimpleProfileHeightResult
	{
		public SimpleProfileFreeHeightResult(SimpleProfileLine profileLine, ISimpleProfileHorizontalLine line1, ISimpleProfileHorizontalLine line2, SimpleProfileVerticalSegment measurementSegment)
			: base(profileLine, line1, line2, measurementSegment, new ISimpleProfileFigure[] { line1, line2 }, new ISimpleProfileFigure[] { line1, line2 })
		{
		}

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			return new SimpleProfileFreeHeightResult(profileLine, (ISimpleProfileHorizontalLine)Height1.Clone(), (ISimpleProfileHorizontalLine)Height2.Clone(), (SimpleProfileVerticalSegment)MeasurementSegment.Clone());
		}
	}

	/// <summary>
	/// 区間の最大高さと最小高さの差: Height1 is the highest and Height2 the lowest profile sample
	/// whose X lies within the section (ends included).
	/// </summary>
	public class SimpleProfileMaxMinHeightResult : SimpleProfileHeightResult
	{
		/// <summary>
		/// Height1 and Height2 are new horizontal lines owned by this result, and only UpdateValue
		/// sets their Y.
		/// </summary>
		public SimpleProfileMaxMinHeightResult(SimpleProfileLine profileLine, SimpleProfileHorizontalSection section, SimpleProfileVerticalSegment measurementSegment)
			: base(profileLine, new SimpleProfileHorizontalLine(), new SimpleProfileHorizontalLine(), measurementSegment,
				new ISimpleProfileFigure[] { section.Line1, section.Line2 }, new ISimpleProfileFigure[] { section.Line1, section.Line2 },
				null, MeasurementItemType.ProfileMaxMinHeight)
		{
			Section = section;
			// The section gets this line's data before subscribing and measuring, because
			// UpdateValue reads the samples from Section.SectionData.
			Section.SetSectionData(ProfileLine.SectionDataNm);
			Section.ValueChanged += (s, e) => UpdateValue();
			UpdateValue();
		}

		/// <summary>区間</summary>
		public SimpleProfileHorizontalSection Section { get; }

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			// The height lines are not cloned; the new constructor makes fresh ones and places
			// them from the cloned section.
			return new SimpleProfileMaxMinHeightResult(profileLine, (SimpleProfileHorizontalSection)Section.Clone(), (SimpleProfileVerticalSegment)MeasurementSegment.Clone());
		}

		protected override void UpdateValue()
		{
			// The base constructor measures once before Section is set; the lines are placed
			// as soon as the section is known.
			var sd = Section?.SectionData;
			if (sd != null)
			{
				// Example: X {0, 1, 2, 3}, Y {5, 7, 2, 4} and a section from 1 to 2 give heights
				// {7, 2}, so Height1 = 7 and Height2 = 2; an empty section gives NaN for both.
				var ys = Enumerable.Range(0, sd.Count).Where(i => sd.XArray[i] >= Section.StartXNear && sd.XArray[i] <= Section.EndXNear).Select(i => sd.YArray[i]).ToArray();
				((SimpleProfileHorizontalLine)Height1).Y = ys.Length == 0 ? double.NaN : ys.Max();
				((SimpleProfileHorizontalLine)Height2).Y = ys.Length == 0 ? double.NaN : ys.Min();
			}
			base.UpdateValue();
		}
	}
}
