/*
 * Compares the profile with a registered base curve. UpdateValue keeps only the profile samples
 * whose X falls inside the base curve and interpolates the base at each of them. From those
 * triples it computes the areas, the deviating stretch, the largest deviation and the two area
 * polygons. It runs at construction and again on each SectionDataNmChanged of the line until
 * Dispose detaches it. Interpolate needs the base X in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Comparison
{
	/// <summary>
	/// 基準曲線との比較. The difference d = profile − base (base interpolated at each profile X)
	/// is measured where the base is defined: the deviating stretch runs from the first to the
	/// last point with d ≠ 0 (VerticalLine1/2, Width), the largest |d| gives Height between
	/// HorizontalLine1 (upper) and HorizontalLine2 (lower), and the areas where the profile
	/// lies above and below the base are UpperArea and LowerArea (trapezoids). New section data
	/// on the line are measured again.
	/// </summary>
	public class SimpleProfileComparisonResult : SimpleProfileResult
	{
		public SimpleProfileComparisonResult(SimpleProfileLine profileLine, SimpleProfileComparisonBaseCurve baseCurve) : base(profileLine)
		{
			BaseCurve = baseCurve;
			Items = new[] { Width, Height, UpperArea, LowerArea };
			Figures = new ISimpleProfileFigure[] { baseCurve, UpperAreaPolygon, LowerAreaPolygon, VerticalLine1, VerticalLine2, HorizontalLine1, HorizontalLine2, MeasurementWidthSegment, MeasurementHeightSegment };
			MeasurementFigures = new ISimpleProfileFigure[] { MeasurementWidthSegment, MeasurementHeightSegment };
			AdditionalFigures = new ISimpleProfileFigure[] { VerticalLine1, VerticalLine2, HorizontalLine1, HorizontalLine2 };
			ProfileLine.SectionDataNmChanged += ProfileLine_SectionDataNmChanged;
			UpdateValue();
		}

		public SimpleProfileComparisonBaseCurve BaseCurve { get; }

		public MeasurementItem Width { get; } = new MeasurementItem(MeasurementItemType.ProfileWidth);

		public MeasurementItem Height { get; } = new MeasurementItem(MeasurementItemType.Height);

		public MeasurementItem UpperArea { get; } = new MeasurementItem(MeasurementItemType.ProfileComparisonUpperArea);

		public MeasurementItem LowerArea { get; } = new MeasurementItem(MeasurementItemType.ProfileComparisonLowerArea);

		public SimpleProfileVerticalLine VerticalLine1 { get; } = new SimpleProfileVerticalLine();

		public SimpleProfileVerticalLine VerticalLine2 { get; } = new SimpleProfileVerticalLine();

		public SimpleProfileHorizontalLine HorizontalLine1 { get; } = new SimpleProfileHorizontalLine();

		public SimpleProfileHorizontalLine HorizontalLine2 { get; } = new SimpleProfileHorizontalLine();

		public SimpleProfileHorizontalSegment MeasurementWidthSegment { get; } = new SimpleProfileHorizontalSegment();

		public SimpleProfileVerticalSegment MeasurementHeightSegment { get; } = new SimpleProfileVerticalSegment();

		/// <summary>断面が基準より高い部分</summary>
		public SimpleProfileUpperAreaPolygon UpperAreaPolygon { get; } = new SimpleProfileUpperAreaPolygon();

		/// <summary>断面が基準より低い部分</summary>
		public SimpleProfileLowerAreaPolygon LowerAreaPolygon { get; } = new SimpleProfileLowerAreaPolygon();

		public override MeasurementItem[] Items { get; }

		public override ISimpleProfileFigure[] Figures { get; }

		public override ISimpleProfileFigure[] MeasurementFigures { get; }

		public override ISimpleProfileFigure[] Tool { get; } = new ISimpleProfileFigure[0];

		public override ISimpleProfileFigure[] AdditionalFigures { get; }

		public override PointD GetOrigin(MeasurementItem measurementItem)
		{
			if (measurementItem == Width)
			{
				return new PointD((MeasurementWidthSegment.X1 + MeasurementWidthSegment.X2) / 2, MeasurementWidthSegment.Y);
			}
			if (measurementItem == Height)
			{
				return new PointD(MeasurementHeightSegment.X, (MeasurementHeightSegment.Y1 + MeasurementHeightSegment.Y2) / 2);
			}
			return PointD.NaN;
		}

		public override ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine)
		{
			return new SimpleProfileComparisonResult(profileLine, (SimpleProfileComparisonBaseCurve)BaseCurve.Clone());
		}

		public override void Dispose()
		{
			ProfileLine.SectionDataNmChanged -= ProfileLine_SectionDataNmChanged;
		}

		private void ProfileLine_SectionDataNmChanged(object sender, EventArgs e)
		{
			UpdateValue();
		}

		private void UpdateValue()
		{
			var sd = ProfileLine.SectionDataNm;
			var bx = BaseCurve.XValues;
			var by = BaseCurve.YValues;
			var xs = new List<double>();
			var ys = new List<double>();
			var bs = new List<double>();
			// With no data, or with fewer than two base points, the lists stay empty: both areas
			// become 0, the lines, Width and Height become NaN, and the polygons are empty.
			if (sd != null && bx != null && bx.Length >= 2)
			{
				for (int i = 0; i < sd.Count; i++)
				{
					double b = Interpolate(bx, by, sd.XArray[i]);
					// Profile samples outside the base curve's X range get NaN and are left out,
					// so every measure uses only the overlap.
					if (!double.IsNaN(b))
					{
						xs.Add(sd.XArray[i]);
						ys.Add(sd.YArray[i]);
						bs.Add(b);
					}
				}
			}

			double upper = 0, lower = 0;
			for (int i = 1; i < xs.Count; i++)
			{
				double dx = Math.Abs(xs[i] - xs[i - 1]);
				// Each interval is a trapezoid of the clipped differences at its ends. Example: X
				// {0, 1}, profile {2, 0} and base {1, 1} give differences {1, −1}, so upper = (1 +
				// 0) / 2 × 1 = 0.5 and lower = (0 + 1) / 2 × 1 = 0.5.
				upper += (Math.Max(ys[i - 1] - bs[i - 1], 0) + Math.Max(ys[i] - bs[i], 0)) / 2 * dx;
				lower += (Math.Max(bs[i - 1] - ys[i - 1], 0) + Math.Max(bs[i] - ys[i], 0)) / 2 * dx;
			}
			UpperArea.Value = upper;
			LowerArea.Value = lower;

			var deviating = Enumerable.Range(0, xs.Count).Where(i => ys[i] != bs[i]).ToArray();
			if (deviating.Length == 0)
			{
				VerticalLine1.X = VerticalLine2.X = double.NaN;
				HorizontalLine1.Y = HorizontalLine2.Y = double.NaN;
			}
			else
			{
				VerticalLine1.X = xs[deviating.First()];
				VerticalLine2.X = xs[deviating.Last()];
				// OrderByDescending is stable, so when several samples share the largest |d| the
				// first of them is taken.
				int k = deviating.OrderByDescending(i => Math.Abs(ys[i] - bs[i])).First();
				// The upper and lower lines take the larger and the smaller of profile and base at
				// that sample, so Height is not negative.
				HorizontalLine1.Y = Math.Max(ys[k], bs[k]);
				HorizontalLine2.Y = Math.Min(ys[k], bs[k]);
			}
			// Width uses Abs, so it does not depend on which way the profile X run.
			Width.Value = Math.Abs(VerticalLine2.X - VerticalLine1.X);
			Height.Value = HorizontalLine1.Y - HorizontalLine2.Y;

			// Each polygon runs forward along the clipped profile and back along the base, which
			// closes it. Example: X {0, 1, 2}, profile {2, 0, 3} and base {1, 1, 1} give upper X
			// {0, 1, 2, 2, 1, 0} and Y {2, 1, 3, 1, 1, 1}.
			var back = Enumerable.Range(0, xs.Count).Reverse();
			UpperAreaPolygon.SetValues(xs.Concat(back.Select(i => xs[i])).ToArray(), ys.Select((y, i) => Math.Max(y, bs[i])).Concat(back.Select(i => bs[i])).ToArray());
			LowerAreaPolygon.SetValues(xs.Concat(back.Select(i => xs[i])).ToArray(), ys.Select((y, i) => Math.Min(y, bs[i])).Concat(back.Select(i => bs[i])).ToArray());
		}

		/// <summary>基準曲線の x での値 (直線補間, 範囲外は NaN). X は昇順とする.</summary>
		private static double Interpolate(double[] x, double[] y, double at)
		{
			// An X outside the base range gives NaN, which also keeps j within 1 to Length − 1
			// below.
			if (at < x[0] || at > x[x.Length - 1])
			{
				return double.NaN;
			}
			int j = Array.BinarySearch(x, at);
			if (j >= 0)
			{
				return y[j];
			}
			// ~j is the index of the first base X greater than at. Example: X {0, 10}, Y {0, 5}
			// and at = 4 give j = 1, t = 0.4 and the value 2.
			j = ~j;
			double t = (at - x[j - 1]) / (x[j] - x[j - 1]);
			return y[j - 1] + t * (y[j] - y[j - 1]);
		}
	}
}
