using System;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.D3Measurement.StepHigh
{
	/// <summary>段差計測の区間の数</summary>
	public enum StepHighAreasMode
	{
		/// <summary>基準区間 1 つ (結果)</summary>
		OneArea,
		/// <summary>基準区間と測定区間 (画面)</summary>
		Areas2,
		/// <summary>基準区間 2 つと測定区間 (画面)</summary>
		Areas3,
	}

	/// <summary>段差計測の区間を置いていく段階</summary>
	public enum StepHighMeasurementScene
	{
		Areas2Base,
		Areas2Measure,
		Areas3Base1,
		Areas3Base2,
		Areas3Measure,
		Measured,
	}

	/// <summary>
	/// 断面の段差計測結果. Each area is a point-number range of the source profile (ends in either
	/// order). The base height is the mean height of the base area, or, with two base areas, the
	/// height at the measured area's center on the line through the two base means at their
	/// centers. The step is the measured area's mean height minus the base height.
	/// </summary>
	public class StepHighResult : IMeasurementResult, IProfileBasedResult
	{
		/// <summary>基準区間 1 つ</summary>
		public StepHighResult(int baseLeft, int baseRight, int measureLeft, int measureRight, ProfileResult sourceProfile)
		{
			Mode = StepHighAreasMode.OneArea;
			BaseIndices = new[] { baseLeft, baseRight };
			MeasureIndices = new[] { measureLeft, measureRight };
			SourceProfile = sourceProfile;
		}

		/// <summary>基準区間 2 つ</summary>
		public StepHighResult(int base1Left, int base1Right, int base2Left, int base2Right, int measureLeft, int measureRight, ProfileResult sourceProfile)
		{
			Mode = StepHighAreasMode.Areas3;
			BaseIndices = new[] { base1Left, base1Right, base2Left, base2Right };
			MeasureIndices = new[] { measureLeft, measureRight };
			SourceProfile = sourceProfile;
		}

		public StepHighAreasMode Mode { get; }

		/// <summary>基準区間 {左, 右[, 左, 右]}</summary>
		public int[] BaseIndices { get; }

		/// <summary>測定区間 {左, 右}</summary>
		public int[] MeasureIndices { get; }

		public ProfileResult SourceProfile { get; }

		/// <summary>測定区間の平均高さ (Z 単位)</summary>
		public double MeasureHeight => GetAverageHeight(MeasureIndices[0], MeasureIndices[1], SourceProfile);

		/// <summary>測定区間での基準高さ (Z 単位)</summary>
		public double BaseHeight
		{
			get
			{
				double base1 = GetAverageHeight(BaseIndices[0], BaseIndices[1], SourceProfile);
				if (Mode == StepHighAreasMode.OneArea)
				{
					return base1;
				}
				double base2 = GetAverageHeight(BaseIndices[2], BaseIndices[3], SourceProfile);
				double c1 = (BaseIndices[0] + BaseIndices[1]) / 2.0;
				double c2 = (BaseIndices[2] + BaseIndices[3]) / 2.0;
				double cm = (MeasureIndices[0] + MeasureIndices[1]) / 2.0;
				return c1 == c2 ? (base1 + base2) / 2 : base1 + (base2 - base1) * (cm - c1) / (c2 - c1);
			}
		}

		/// <summary>段差</summary>
		public MeasurementValue StepHigh => new MeasurementValue(MeasureHeight - BaseHeight, GetUnitString(SourceProfile.XYCalibration, SourceProfile.ZCalibration));

		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			SourceProfile.SetCalibration(newXYCalib, newZCalib);
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		/// <summary>区間 (両端含む) の平均高さ</summary>
		public static double GetAverageHeight(int index1, int index2, ProfileResult profile)
		{
			return ProfileMeasurer.GetAverageHeight(index1, index2, profile);
		}

		public static string GetUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;
	}
}
