/*
 * Holds a horizontal line at height Y. When WithinSectionData is set, every height assigned to it
 * is clamped into the section data's MinY..MaxY range. With no section data, or empty section
 * data, the height is kept as given.
 */
using System;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 横線 (高さ). With WithinSectionData the height is kept within the profile's height range.
	/// </summary>
	public class SimpleProfileHorizontalLine : SimpleProfileFigure, ISimpleProfileHorizontalLine
	{
		private double y = double.NaN;

		/// <summary>高さを断面データの範囲に収めるとき true</summary>
		public bool WithinSectionData { get; set; }

		public double Y
		{
			get { return y; }
			set
			{
				// The value is clamped before the comparison, so a value that clamps to the
				// current height raises nothing. For example, with a range of 10..50 and a current
				// height of 50, setting 70 leaves 50 and raises no event.
				var v = Clip(value);
				if (!y.Equals(v))
				{
					y = v;
					RaiseValueChanged("Y");
				}
			}
		}

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			if (!double.IsNaN(y))
			{
				// Assigns the current height again so it is clamped into the new data's range.
				Y = y;
			}
		}

		public override ISimpleProfileFigure Clone()
		{
			var newObj = (SimpleProfileHorizontalLine)Activator.CreateInstance(GetType(), true);
			newObj.CopyValue(this);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileHorizontalLine;
			if (p != null)
			{
				WithinSectionData = p.WithinSectionData;
				base.SetSectionData(p.SectionData);
				Y = p.Y;
			}
		}

		private double Clip(double value)
		{
			if (!WithinSectionData || SectionData == null || SectionData.Count == 0)
			{
				return value;
			}
			return Math.Max(SectionData.MinY, Math.Min(SectionData.MaxY, value));
		}
	}
}
