/*
 * Keeps a horizontal segment at the mean height of the profile samples inside a section. The
 * section's ValueChanged and each new section data rerun Update, which recomputes the mean and
 * moves the segment across the section.
 */
namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 区間の平均高さ: AverageHeight spans the section at the mean height of the profile samples
	/// whose X lies within the section (ends included).
	/// </summary>
	public class SimpleProfileSectionAverageHeight : SimpleProfileFigure, ISimpleProfileHeightFigure
	{
		/// <summary>
		/// Subscribes before the first Update, so later edits to the section keep the segment
		/// current.
		/// </summary>
		public SimpleProfileSectionAverageHeight(SimpleProfileHorizontalSection section, SimpleProfileHorizontalSegment averageHeight)
		{
			Section = section;
			AverageHeight = averageHeight;
			Section.ValueChanged += (s, e) => Update();
			Update();
		}

		/// <summary>区間</summary>
		public SimpleProfileHorizontalSection Section { get; }

		/// <summary>平均高さの線分</summary>
		public SimpleProfileHorizontalSegment AverageHeight { get; }

		/// <summary>平均高さ</summary>
		public double Y => AverageHeight.Y;

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			// The section gets the data before Update runs, because Update reads its samples from
			// Section.SectionData.
			Section.SetSectionData(sectionData);
			AverageHeight.SetSectionData(sectionData);
			Update();
		}

		public override ISimpleProfileFigure Clone()
		{
			var newObj = new SimpleProfileSectionAverageHeight((SimpleProfileHorizontalSection)Section.Clone(), (SimpleProfileHorizontalSegment)AverageHeight.Clone());
			newObj.SetSectionData(SectionData);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			// Only the section is copied, and SetSectionData then recomputes the segment's height;
			// a source of another type is ignored.
			var p = src as SimpleProfileSectionAverageHeight;
			if (p != null)
			{
				Section.CopyValue(p.Section);
				SetSectionData(p.SectionData);
			}
		}

		private void Update()
		{
			var sd = Section.SectionData;
			if (sd == null)
			{
				return;
			}
			double min = Section.StartXNear, max = Section.EndXNear;
			double sum = 0;
			int count = 0;
			for (int i = 0; i < sd.Count; i++)
			{
				if (sd.XArray[i] >= min && sd.XArray[i] <= max)
				{
					sum += sd.YArray[i];
					count++;
				}
			}
			// Example: X {0, 1, 2, 3}, Y {1, 3, 5, 7} and a section from 1 to 2 give (3 + 5) / 2 =
			// 4; no sample inside the section gives NaN.
			AverageHeight.SetValue(min, max, count == 0 ? double.NaN : sum / count);
			RaiseValueChanged("AverageHeight");
		}
	}
}
