/*
 * Fits a least-squares circle to the profile points that lie between the two vertical lines of a
 * horizontal section. The circle is computed again on every read of Circle. A change of the
 * section, and so of either of its lines, is raised again as a change of Circle.
 */
using System.Collections.Generic;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 区間の断面点に最小二乗で当てはめた円
	/// </summary>
	public class SimpleProfileCircleApprox : SimpleProfileFigure, ISimpleProfileCircle
	{
		public SimpleProfileCircleApprox(SimpleProfileHorizontalSection horizontalSection)
		{
			HorizontalSection = horizontalSection;
			HorizontalSection.ValueChanged += (s, e) => RaiseValueChanged("Circle");
		}

		public SimpleProfileHorizontalSection HorizontalSection { get; }

		/// <summary>区間内 (両端含む) の断面点の近似円. 点が 3 未満なら空.</summary>
		public Circle Circle
		{
			get
			{
				var sd = HorizontalSection.SectionData;
				var xs = new List<double>();
				var ys = new List<double>();
				if (sd != null)
				{
					for (int i = 0; i < sd.Count; i++)
					{
						// The X bounds are inclusive. StartXNear and EndXNear are already ordered,
						// so the lines may be in either order. For example, lines at 30 and 10
						// keep the points with 10 ≤ X ≤ 30.
						if (sd.XArray[i] >= HorizontalSection.StartXNear && sd.XArray[i] <= HorizontalSection.EndXNear)
						{
							xs.Add(sd.XArray[i]);
							ys.Add(sd.YArray[i]);
						}
					}
				}
				// Fewer than three points give an empty circle, and so does missing section data.
				return xs.Count < 3 ? Circle.Empty : new Circle(xs.ToArray(), ys.ToArray());
			}
		}

		public override void SetSectionData(SectionDataNm sectionData)
		{
			base.SetSectionData(sectionData);
			HorizontalSection.SetSectionData(sectionData);
		}

		public override ISimpleProfileFigure Clone()
		{
			var newObj = new SimpleProfileCircleApprox((SimpleProfileHorizontalSection)HorizontalSection.Clone());
			newObj.SetSectionData(SectionData);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as SimpleProfileCircleApprox;
			if (p != null)
			{
				HorizontalSection.CopyValue(p.HorizontalSection);
				base.SetSectionData(p.SectionData);
			}
		}
	}
}
