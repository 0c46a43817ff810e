/*
 * Keeps raw height statistics for one ROI measurement together with a Z calibration, and turns
 * each statistic into a MeasurementValue only when it is read. SetCalibration swaps the Z
 * calibration, which changes every later reading without altering the stored numbers. XY
 * calibration and XY coordinates are ignored. Center derives a label point from the ROI and the
 * clipping area.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Measurement.AreaHeight
{
	/// <summary>
	/// 領域の高さ計測結果. The statistics are kept on the raw heights and calibrated with the
	/// current Z calibration when read.
	/// </summary>
	public class AreaHeightResult : IMeasurementResult
	{
		/// <summary>
		/// These are readonly, so repeated calibration changes always start again from the same raw
		/// numbers.
		/// </summary>
		private readonly double max, min, mean, median, standardDeviation;
		/// <summary>
		/// Held by reference, not copied, so changes made elsewhere to the passed object show up in
		/// the values read here.
		/// </summary>
		private Calibration zCalib;

		internal AreaHeightResult(double max, double min, double mean, double median, double standardDeviation, Calibration zCalib, IRoi roi, Rectangle clippingArea)
		{
			this.max = max;
			this.min = min;
			this.mean = mean;
			this.median = median;
			this.standardDeviation = standardDeviation;
			this.zCalib = zCalib;
			Roi = roi;
			ClippingArea = clippingArea;
		}

		/// <summary>計測した ROI</summary>
		public IRoi Roi { get; }

		/// <summary>計測したときの XY クリッピング領域 (画像全体のときは画像の矩形)</summary>
		public Rectangle ClippingArea { get; }

		/// <summary>
		/// 計測領域の中心: the centre of the ROI's outer rectangle cut to the clipping area, where
		/// the result label is placed.
		/// </summary>
		public Point Center
		{
			get
			{
				Rectangle area = Roi.OuterRectangle;
				// The cut is applied only when the areas overlap. A ROI lying wholly outside keeps
				// its full outer rectangle, and an empty ClippingArea means no cut. Example: outer
				// (0,0,100,100) and clip (50,0,200,200) give (50,0,50,100), so the centre is
				// (75,50).
				if (!ClippingArea.IsEmpty && area.IntersectsWith(ClippingArea))
				{
					area.Intersect(ClippingArea);
				}
				// Integer division truncates, so Left 10 with Width 5 gives 12.
				return new Point(area.Left + area.Width / 2, area.Top + area.Height / 2);
			}
		}

		/// <summary>
		/// Slope and intercept are applied, e.g. raw 100 with slope 0.5 and intercept -10 gives 40.
		/// </summary>
		public MeasurementValue Max => Value(zCalib.GetCalibValue(max));

		public MeasurementValue Min => Value(zCalib.GetCalibValue(min));

		public MeasurementValue Mean => Value(zCalib.GetCalibValue(mean));

		public MeasurementValue Median => Value(zCalib.GetCalibValue(median));

		/// <summary>標準偏差 (母集団)</summary>
		public MeasurementValue StandardDeviation => Value(Math.Abs(zCalib.Slope) * standardDeviation);

		/// <summary>
		/// newXYCalib is ignored; only the Z calibration is kept.
		/// </summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			zCalib = newZCalib;
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}

		/// <summary>
		/// The clone gets its own ROI copy (a null ROI stays null) but shares the same Calibration
		/// object.
		/// </summary>
		public AreaHeightResult Clone()
		{
			return new AreaHeightResult(max, min, mean, median, standardDeviation, zCalib, Roi?.Clone(), ClippingArea);
		}

		/// <summary>
		/// All five helpers return the Z unit string and ignore xyCalib, matching the unit each
		/// getter reports.
		/// </summary>
		public static string GetMaxUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetMinUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetMeanUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetMedianUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetStandardDeviationUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		/// <summary>
		/// StandardDeviation scales by |Slope| with no intercept, since a shift leaves spread
		/// unchanged: raw 4 with slope -0.5 reads 2.
		/// </summary>
		private MeasurementValue Value(double v)
		{
			return new MeasurementValue(v, zCalib.UnitString);
		}
	}
}
