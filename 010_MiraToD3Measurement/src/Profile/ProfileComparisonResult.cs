using System;

namespace MiraTo.D3Measurement.Profile
{
	/// <summary>
	/// 断面と比較プロファイルの比較 (縦カーソルの間). The comparison profile is read at each X of
	/// the profile less ComparisonProfileShiftX (nearest point; points outside it are skipped).
	/// Height is the largest difference, between MeasurementHeightY1 (profile) and
	/// MeasurementHeightY2 (comparison) at that point; UpperArea and LowerArea are the areas where
	/// the profile lies above and below the comparison (trapezoids, in the smaller unit of XY
	/// and Z, squared).
	/// </summary>
	public class ProfileComparisonResult
	{
		internal ProfileComparisonResult(ProfileResult profile)
		{
			var comparison = profile.ComparisonProfile;
			var unit = Calibration.GetAdjustedUnit(profile.XYCalibration, profile.ZCalibration);
			int i1 = Math.Min(profile.ProfileLine.VerticalCursor1, profile.ProfileLine.VerticalCursor2);
			int i2 = Math.Max(profile.ProfileLine.VerticalCursor1, profile.ProfileLine.VerticalCursor2);

			double maxDiff = -1, upper = 0, lower = 0;
			double prevX = double.NaN, prevD = 0;
			MeasurementHeightY1 = MeasurementHeightY2 = double.NaN;
			for (int i = i1; i <= i2; i++)
			{
				int j = comparison.XToIndex(profile.IndexToX(i) - profile.ComparisonProfileShiftX);
				if (!comparison.IsValidIndex(j))
				{
					prevX = double.NaN;
					continue;
				}
				double y = profile.AveHeightList[i];
				double yc = Calibration.Convert(comparison.AveHeightList[j], comparison.ZCalibration.Unit, profile.ZCalibration.Unit);
				if (Math.Abs(y - yc) > maxDiff)
				{
					maxDiff = Math.Abs(y - yc);
					MeasurementHeightY1 = y;
					MeasurementHeightY2 = yc;
				}
				double x = Calibration.Convert(profile.IndexToX(i), profile.XYCalibration.Unit, unit);
				double d = Calibration.Convert(y - yc, profile.ZCalibration.Unit, unit);
				if (!double.IsNaN(prevX))
				{
					upper += (Math.Max(prevD, 0) + Math.Max(d, 0)) / 2 * Math.Abs(x - prevX);
					lower += (Math.Max(-prevD, 0) + Math.Max(-d, 0)) / 2 * Math.Abs(x - prevX);
				}
				prevX = x;
				prevD = d;
			}

			Height = new MeasurementValue(Math.Abs(MeasurementHeightY1 - MeasurementHeightY2), profile.ZCalibration.UnitString);
			Width = profile.Width;
			string areaUnit = ProfileResult.GetAreaUnitString(profile.XYCalibration, profile.ZCalibration);
			UpperArea = new MeasurementValue(upper, areaUnit);
			LowerArea = new MeasurementValue(lower, areaUnit);
		}

		/// <summary>差が最大の点の断面の高さ (Z 単位)</summary>
		public double MeasurementHeightY1 { get; }

		/// <summary>差が最大の点の比較プロファイルの高さ (Z 単位)</summary>
		public double MeasurementHeightY2 { get; }

		/// <summary>最大の差</summary>
		public MeasurementValue Height { get; }

		/// <summary>カーソル間の幅</summary>
		public MeasurementValue Width { get; }

		/// <summary>断面が比較プロファイルより高い部分の面積</summary>
		public MeasurementValue UpperArea { get; }

		/// <summary>断面が比較プロファイルより低い部分の面積</summary>
		public MeasurementValue LowerArea { get; }
	}
}
