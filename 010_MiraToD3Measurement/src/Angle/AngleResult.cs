using System;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.D3Measurement.Angle
{
	/// <summary>角度計測の点の取り方</summary>
	public enum ProfileAnglePoints
	{
		/// <summary>2 点: 線と水平線</summary>
		Points2 = 2,
		/// <summary>3 点: 頂点を共有する 2 線</summary>
		Points3 = 3,
		/// <summary>4 点: 2 本の線</summary>
		Points4 = 4,
	}

	/// <summary>
	/// 断面の角度計測結果: the angle (degrees, 0..180) between two lines given in one common unit
	/// on both axes (see MakeNormalizedLine).
	/// </summary>
	public class AngleResult : IMeasurementResult, IProfileBasedResult
	{
		public AngleResult(LineRoiD normalizedLine1, LineRoiD normalizedLine2, ProfileResult sourceProfile)
		{
			Line1 = normalizedLine1;
			Line2 = normalizedLine2;
			SourceProfile = sourceProfile;
		}

		/// <summary>線１ (GetUnit の単位)</summary>
		public LineRoiD Line1 { get; private set; }

		/// <summary>線２ (GetUnit の単位)</summary>
		public LineRoiD Line2 { get; private set; }

		public ProfileResult SourceProfile { get; }

		/// <summary>2 線のなす角 [°]</summary>
		public MeasurementValue Angle => new MeasurementValue(LineRoiD.GetAngle(Line1, Line2) * 180 / Math.PI, GetAngleUnitString());

		/// <summary>線を新しい共通単位に移し、断面のキャリブレーションを変える</summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			var oldUnit = GetUnit(SourceProfile.XYCalibration, SourceProfile.ZCalibration);
			var newUnit = GetUnit(newXYCalib, newZCalib);
			Func<PointD, PointD> convert = p => new PointD(Calibration.Convert(p.X, oldUnit, newUnit), Calibration.Convert(p.Y, oldUnit, newUnit));
			Line1 = new LineRoiD(convert(Line1.Start), convert(Line1.End));
			Line2 = new LineRoiD(convert(Line2.Start), convert(Line2.End));
			SourceProfile.SetCalibration(newXYCalib, newZCalib);
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		/// <summary>
		/// 断面のグラフ上の線 (X は XY 単位, 高さは Z 単位) を共通の単位の線にする
		/// </summary>
		public static LineRoiD MakeNormalizedLine(LineRoiD line, ProfileResult profile)
		{
			var unit = GetUnit(profile.XYCalibration, profile.ZCalibration);
			Func<PointD, PointD> convert = p => new PointD(
				Calibration.Convert(p.X, profile.XYCalibration.Unit, unit),
				Calibration.Convert(p.Y, profile.ZCalibration.Unit, unit));
			return new LineRoiD(convert(line.Start), convert(line.End));
		}

		/// <summary>線を表す共通の単位 (XY と Z の小さい方)</summary>
		public static CalibrationUnit GetUnit(Calibration xyCalib, Calibration zCalib) => Calibration.GetAdjustedUnit(xyCalib, zCalib);

		public static string GetAngleUnitString() => "°";
	}
}
