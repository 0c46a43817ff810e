/*
 * Defines an X interval of the profile between two vertical line figures, which may be in either
 * order. A change of either line is raised again with the name Line1 or Line2. Section data is
 * passed down to both lines, and cloning clones the lines.
 */
using System;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 2 本の縦線で挟んだ断面の区間
	/// </summary>
	public class SimpleProfileHorizontalSection : SimpleProfileFigure
	{
		public SimpleProfileHorizontalSection(ISimpleProfileVerticalLine line1, ISimpleProfileVerticalLine line2)
		{
			Line1 = line1;
			Line2 = line2;
			Line1.ValueChanged += Line_ValueChanged;
			Line2.ValueChanged += Line_ValueChanged;
		}

		public ISimpleProfileVerticalLine Line1 { get; }

		public ISimpleProfileVerticalLine Line2 { get; }

		/// <summary>区間の左端 (小さい方の X)</summary>
		public double StartXNear => Math.Min(Line1.X, Line2.X);

		/// <summary>区間の右端 (大きい方の X)</summary>
		public double EndXNear => Math.Max(Line1.X, Line2.X);

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			Line1.SetSectionData(sectionData);
			Line2.SetSectionData(sectionData);
		}

		public override ISimpleProfileFigure Clone()
		{
			var newObj = new SimpleProfileHorizontalSection((ISimpleProfileVerticalLine)Line1.Clone(), (ISimpleProfileVerticalLine)Line2.Clone());
			newObj.SetSectionData(SectionData);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileHorizontalSection;
			if (p != null)
			{
				// Grouping the copy makes the changes from both lines come out as one ValueChanged
				// once EndUpdate runs, carrying the distinct names Line1 and Line2. The finally
				// block keeps the update stack balanced if a copy throws.
				var token = BeginUpdate();
				try
				{
					base.SetSectionData(p.SectionData);
					Line1.CopyValue(p.Line1);
					Line2.CopyValue(p.Line2);
				}
				finally
				{
					EndUpdate(token);
				}
			}
		}

		private void Line_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
		{
			RaiseValueChanged(sender == Line1 ? "Line1" : "Line2");
		}
	}
}
