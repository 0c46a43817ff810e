using System;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.D3Measurement.Radius
{
	/// <summary>半径計測の点の取り方</summary>
	public enum ProfileRadiusPoints
	{
		/// <summary>2 点の間の断面に円を当てはめる</summary>
		Points2 = 2,
		/// <summary>3 点を通る円</summary>
		Points3 = 3,
	}

	/// <summary>
	/// 断面の半径計測結果. X and height are brought to one unit (the smaller of XY and Z) and a
	/// circle is fitted: by least squares to the points between two point numbers, or through
	/// three points. Measured is false when no circle results (e.g. points on a line).
	/// </summary>
	public class RadiusResult : IMeasurementResult, IProfileBasedResult
	{
		private readonly int[] indices;
		private Circle circle;

		/// <summary>区間 (両端含む) の断面点の近似円</summary>
		public RadiusResult(int index1, int index2, ProfileResult sourceProfile)
		{
			int i1 = Math.Min(index1, index2), i2 = Math.Max(index1, index2);
			indices = Enumerable.Range(i1, i2 - i1 + 1).ToArray();
			SourceProfile = sourceProfile;
			Fit();
		}

		/// <summary>3 点を通る円</summary>
		public RadiusResult(int index1, int index2, int index3, ProfileResult sourceProfile)
		{
			indices = new[] { index1, index2, index3 };
			SourceProfile = sourceProfile;
			Fit();
		}

		public ProfileResult SourceProfile { get; }

		/// <summary>円が求まったとき true</summary>
		public bool Measured => !circle.IsEmpty && circle.Radius > 0;

		/// <summary>半径 (GetUnit の単位)</summary>
		public MeasurementValue Radius => new MeasurementValue(Measured ? circle.Radius : double.NaN, GetUnitString(SourceProfile.XYCalibration, SourceProfile.ZCalibration));

		/// <summary>中心の X (XY 単位)</summary>
		public double CenterX => Calibration.Convert(circle.Center.X, GetUnit(SourceProfile.XYCalibration, SourceProfile.ZCalibration), SourceProfile.XYCalibration.Unit);

		/// <summary>中心の高さ (Z 単位)</summary>
		public double CenterZ => Calibration.Convert(circle.Center.Y, GetUnit(SourceProfile.XYCalibration, SourceProfile.ZCalibration), SourceProfile.ZCalibration.Unit);

		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			SourceProfile.SetCalibration(newXYCalib, newZCalib);
			Fit();
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		/// <summary>半径と中心を表す単位 (XY と Z の小さい方)</summary>
		public static CalibrationUnit GetUnit(Calibration xyCalib, Calibration zCalib) => Calibration.GetAdjustedUnit(xyCalib, zCalib);

		public static string GetUnitString(Calibration xyCalib, Calibration zCalib)
		{
			CalibrationUnit unit;
			string unitString;
			Calibration.GetAdjustedUnit(xyCalib, zCalib, out unit, out unitString);
			return unitString;
		}

		private void Fit()
		{
			var p = SourceProfile;
			var unit = GetUnit(p.XYCalibration, p.ZCalibration);
			var xs = indices.Select(i => Calibration.Convert(p.IndexToX(i), p.XYCalibration.Unit, unit)).ToArray();
			var ys = indices.Select(i => Calibration.Convert(p.AveHeightList[i], p.ZCalibration.Unit, unit)).ToArray();
			circle = xs.Length < 3 ? Circle.Empty : new Circle(xs, ys);
		}
	}
}
