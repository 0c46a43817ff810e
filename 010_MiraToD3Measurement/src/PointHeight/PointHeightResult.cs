/*
 * Keeps one raw height and its pixel position and works out the shown values only when read:
 * Value, LocationX and LocationY each pass the stored raw numbers through the calibrations and
 * coordinate system held at that moment. SetCalibration and SetXYCoordinate just replace those
 * references, so the next read follows them. Clone passes cloned calibrations and a cloned
 * coordinate system to the copy.
 */
using System.Drawing;

namespace MiraTo.D3Measurement.PointHeight
{
	/// <summary>
	/// 点高さ計測結果: the calibrated height of one image point and its position in the XY
	/// coordinate system.
	/// </summary>
	public class PointHeightResult : IMeasurementResult
	{
		/// <summary>
		/// Raw height as measured; it is never changed, and only gCalib turns it into a value.
		/// </summary>
		private readonly int height;
		private Calibration gCalib;
		private Calibration xyCalib;
		/// <summary>
		/// May be null; LocationX and LocationY then use the pixel position as it is, with no
		/// origin shift or Y flip.
		/// </summary>
		private ImageCoordinateData xyCoordinate;

		/// <param name="height">生の高さ</param>
		/// <param name="location">画像上の位置</param>
		/// <param name="gCalib">高さのキャリブレーション</param>
		/// <param name="xyCalib">XY のキャリブレーション</param>
		/// <param name="xyCoordinate">XY 座標系</param>
		public PointHeightResult(int height, Point location, Calibration gCalib, Calibration xyCalib, ImageCoordinateData xyCoordinate)
		{
			this.height = height;
			Location = location;
			this.gCalib = gCalib;
			this.xyCalib = xyCalib;
			this.xyCoordinate = xyCoordinate;
		}

		/// <summary>画像上の位置</summary>
		public Point Location { get; }

		/// <summary>高さ</summary>
		public MeasurementValue Value => new MeasurementValue(gCalib.GetCalibValue(height), gCalib.UnitString);

		/// <summary>座標系での X</summary>
		public MeasurementValue LocationX => new MeasurementValue(xyCalib.GetCalibValue(xyCoordinate == null ? Location.X : xyCoordinate.GetCoordinateXValue(Location.X)), xyCalib.UnitString);

		/// <summary>座標系での Y</summary>
		public MeasurementValue LocationY => new MeasurementValue(xyCalib.GetCalibValue(xyCoordinate == null ? Location.Y : xyCoordinate.GetCoordinateYValue(Location.Y)), xyCalib.UnitString);

		/// <summary>
		/// Nothing is recomputed here. Note the order: the first argument is the XY calibration and
		/// the second, the Z one, goes to gCalib.
		/// </summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			xyCalib = newXYCalib;
			gCalib = newZCalib;
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
			xyCoordinate = newXYCoordinate;
		}

		public PointHeightResult Clone()
		{
			// A null coordinate system stays null through ?.Clone, but gCalib and xyCalib are
			// cloned with no null check, so both must be set.
			return new PointHeightResult(height, Location, gCalib.Clone(), xyCalib.Clone(), (ImageCoordinateData)xyCoordinate?.Clone());
		}

		/// <summary>
		/// Static so a caller can label a column from the calibrations alone, without a result.
		/// </summary>
		public static string GetPointHeightUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetLocationUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString;
	}
}
