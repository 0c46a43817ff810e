namespace MiraTo.D3Measurement
{
	/// <summary>
	/// 計測結果
	/// </summary>
	public interface IMeasurementResult
	{
		/// <summary>項目別の計測結果</summary>
		MeasurementItem[] Items { get; }

		/// <summary>XY・Z のキャリブレーションが変わったときに呼ばれる</summary>
		void SetCalibration(Calibration newXYCalib, Calibration newZCalib);

		/// <summary>画像の XY 座標系が変わったときに呼ばれる</summary>
		void SetXYCoordinate(ImageCoordinateData newXYCoordinate);
	}
}
