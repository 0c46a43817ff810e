namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 計測結果. (The project's own ExtendCircle implements only the two members below, so the
	/// item list stays on the results that have one.)
	/// </summary>
	public interface IMeasurementResult
	{
		/// <summary>XY・Z のキャリブレーションが変わったときに呼ばれる</summary>
		void SetCalibration(Calibration newXYCalib, Calibration newZCalib);

		/// <summary>画像の XY 座標系が変わったときに呼ばれる</summary>
		void SetXYCoordinate(ImageCoordinateData newXYCoordinate);
	}
}
