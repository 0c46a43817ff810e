namespace MiraTo.D3Measurement.Geometry
{
	/// <summary>
	/// 形状解析の結果: area, surface area and volume of a region and its center, held in nm
	/// (nm², nm³) like every MeasurementItem.
	/// </summary>
	public class GeometryResult : IMeasurementResult
	{
		public GeometryResult(double area, double surfaceArea, double volume, double centerX, double centerY)
		{
			Area.Value = area;
			SurfaceArea.Value = surfaceArea;
			Volume.Value = volume;
			CenterX.Value = centerX;
			CenterY.Value = centerY;
		}

		/// <summary>面積 [nm²]</summary>
		public MeasurementItem Area { get; } = new MeasurementItem(MeasurementItemType.GeometryArea);

		/// <summary>表面積 [nm²]</summary>
		public MeasurementItem SurfaceArea { get; } = new MeasurementItem(MeasurementItemType.GeometrySurfaceArea);

		/// <summary>体積 [nm³]</summary>
		public MeasurementItem Volume { get; } = new MeasurementItem(MeasurementItemType.GeometryVolume);

		/// <summary>重心 X [nm]</summary>
		public MeasurementItem CenterX { get; } = new MeasurementItem(MeasurementItemType.GeometryCenterX);

		/// <summary>重心 Y [nm]</summary>
		public MeasurementItem CenterY { get; } = new MeasurementItem(MeasurementItemType.GeometryCenterY);

		/// <summary>値は nm で持つのでキャリブレーションに依らない</summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		public static string GetAreaUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString + "²";

		public static string GetSurfaceUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString + "²";

		public static string GetVolumeUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString + "³";

		public static string GetCenterUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString;
	}
}
