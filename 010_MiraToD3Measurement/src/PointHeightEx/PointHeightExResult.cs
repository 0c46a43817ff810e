/*
 * Measures the height at a point found from image geometry: a circle center, a line intersection,
 * or a point placed relative to another result. Each result wraps one PointHeightExPoint, which
 * keeps a fractional image position, the whole pixel whose raw height was taken, and the
 * calibrations and coordinate system it reads them through. SetCalibration and SetXYCoordinate
 * reach the point through PointHeightExResult, which forwards to the point's internal setters.
 * CircleResult keeps a second XY calibration for its radius and overrides SetCalibration to update
 * it as well.
 */
using System.Drawing;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.PointHeightEx
{
	/// <summary>
	/// 拡張点高さ計測の点: a (fractional) image position, the whole pixel whose height was
	/// measured there, and that height.
	/// </summary>
	public class PointHeightExPoint
	{
		/// <summary>
		/// Raw height taken at HeightMeasurementPosition, not at the fractional Location.
		/// </summary>
		private readonly int height;
		private Calibration gCalib;
		private Calibration xyCalib;
		/// <summary>
		/// May be null; X and Y are then measured from image (0, 0) with Y pointing down.
		/// </summary>
		private ImageCoordinateData xyCoordinate;

		public PointHeightExPoint(PointD location, int height, Point heightMeasurementPosition, Calibration gCalib, Calibration xyCalib, ImageCoordinateData xyCoordinate)
		{
			Location = location;
			this.height = height;
			HeightMeasurementPosition = heightMeasurementPosition;
			this.gCalib = gCalib;
			this.xyCalib = xyCalib;
			this.xyCoordinate = xyCoordinate;
		}

		/// <summary>画像上の位置</summary>
		public PointD Location { get; }

		/// <summary>高さを測った画素</summary>
		public Point HeightMeasurementPosition { get; }

		/// <summary>高さ</summary>
		public MeasurementValue Value => new MeasurementValue(gCalib.GetCalibValue(height), gCalib.UnitString);

		/// <summary>座標系での X (原点からの距離)</summary>
		public MeasurementValue LocationX => new MeasurementValue(xyCalib.Slope * (Location.X - (xyCoordinate?.OriginLocation.X ?? 0)), xyCalib.UnitString);

		/// <summary>座標系での Y (原点が左下なら上向き)</summary>
		public MeasurementValue LocationY
		{
			get
			{
				// Offset from the origin on the fractional position. Only Slope scales it;
				// GetCalibValue is not used. Example: Location.Y 10.5, origin Y 100 and BottomLeft
				// give dy = -89.5, flipped to 89.5, times Slope.
				double dy = Location.Y - (xyCoordinate?.OriginLocation.Y ?? 0);
				// Every origin other than TopLeft flips Y, that is BottomLeft and its aliases
				// DownLeft and XH. A null coordinate system leaves dy unflipped.
				if (xyCoordinate != null && xyCoordinate.Origin != ImageOrigin.TopLeft)
				{
					dy = -dy;
				}
				return new MeasurementValue(xyCalib.Slope * dy, xyCalib.UnitString);
			}
		}


		/// <summary>
		/// Internal, so code outside the assembly changes a point's calibrations only through the
		/// result that owns it.
		/// </summary>
		internal void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			xyCalib = newXYCalib;
			gCalib = newZCalib;
		}

		internal void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
			xyCoordinate = newXYCoordinate;
		}
	}

	/// <summary>拡張点高さ計測の結果</summary>
	public interface IPointHeightExResult : IMeasurementResult
	{
		/// <summary>高さを測った点</summary>
		PointHeightExPoint PointHeight { get; }
	}

	/// <summary>
	/// 拡張点高さ計測の結果の基本クラス
	/// </summary>
	public abstract class PointHeightExResult : IPointHeightExResult
	{
		/// <summary>
		/// The subclasses build the point inside their base() call, so the point belongs to exactly
		/// one result.
		/// </summary>
		protected PointHeightExResult(PointHeightExPoint pointHeight)
		{
			PointHeight = pointHeight;
		}

		public PointHeightExPoint PointHeight { get; }

		/// <summary>
		/// Virtual so that a subclass holding its own calibration can update it too; an override
		/// must still call base, or the point keeps the old calibrations.
		/// </summary>
		public virtual void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			PointHeight.SetCalibration(newXYCalib, newZCalib);
		}

		public virtual void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
			PointHeight.SetXYCoordinate(newXYCoordinate);
		}
	}

	/// <summary>
	/// 円の中心の高さ計測結果
	/// </summary>
	public class CircleResult : PointHeightExResult
	{
		/// <summary>
		/// A second copy of the XY calibration, used only by Radius; it must change together with
		/// the point's copy.
		/// </summary>
		private Calibration xyCalib;

		/// <param name="circle">要素点から求めた円 (画像座標)</param>
		/// <param name="pointHeight">中心の生の高さ</param>
		/// <param name="heightMeasurementPosition">高さを測った画素</param>
		/// <param name="elements">円を決めた点</param>
		public CircleResult(Circle circle, int pointHeight, Point heightMeasurementPosition, PointD[] elements, Calibration gCalib, Calibration xyCalib, ImageCoordinateData xyCoordinate)
			: base(new PointHeightExPoint(circle.Center, pointHeight, heightMeasurementPosition, gCalib, xyCalib, xyCoordinate))
		{
			// The circle stays in image coordinates. Its center has already gone into the point,
			// through the base constructor.
			Circle = circle;
			Elements = elements;
			this.xyCalib = xyCalib;
		}

		public Circle Circle { get; }

		public PointD[] Elements { get; }

		/// <summary>中心</summary>
		public PointHeightExPoint CenterPoint => PointHeight;

		/// <summary>半径 (XY 単位)</summary>
		public MeasurementValue Radius => new MeasurementValue(xyCalib.Slope * Circle.Radius, xyCalib.UnitString);

		/// <summary>
		/// Updates the point first and then the radius calibration; leaving out either line makes
		/// Radius and the point disagree. Example: Circle.Radius 12.5 px with Slope 0.2 gives 2.5
		/// in the XY unit.
		/// </summary>
		public override void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
			base.SetCalibration(newXYCalib, newZCalib);
			xyCalib = newXYCalib;
		}

		public static string GetCenterHeightUnitString(Calibration xyCalib, Calibration zCalib) => zCalib.UnitString;

		public static string GetRadiusUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString;
	}

	/// <summary>
	/// 2 線の交点の高さ計測結果
	/// </summary>
	public class LineIntersectionResult : PointHeightExResult
	{
		/// <summary>
		/// The intersection becomes the point's Location, and the two segments are kept as given.
		/// </summary>
		public LineIntersectionResult(PointD intersection, int height, Point heightMeasurementPosition, SegmentD element1, SegmentD element2,
			Calibration gCalib, Calibration xyCalib, ImageCoordinateData xyCoordinate)
			: base(new PointHeightExPoint(intersection, height, heightMeasurementPosition, gCalib, xyCalib, xyCoordinate))
		{
			Element1 = element1;
			Element2 = element2;
		}

		/// <summary>交点</summary>
		public PointHeightExPoint Intersection => PointHeight;

		public SegmentD Element1 { get; }

		public SegmentD Element2 { get; }
	}

	/// <summary>
	/// 基準の計測結果から相対位置にある点の高さ計測結果
	/// </summary>
	public class RelativePointResult : PointHeightExResult
	{
		/// <param name="baseMeasurementResult">基準の計測結果</param>
		/// <param name="relativePositionX">基準からの X (XY 単位)</param>
		/// <param name="relativePositionY">基準からの Y (XY 単位)</param>
		/// <param name="point">測った点</param>
		public RelativePointResult(IMeasurementResult baseMeasurementResult, double relativePositionX, double relativePositionY, PointHeightExPoint point)
			: base(point)
		{
			// Held by reference. This result's SetCalibration does not reach the base result; it
			// updates only its own point.
			BaseMeasurementResult = baseMeasurementResult;
			// Offsets are fixed numbers in the XY unit given at construction, and a later
			// SetCalibration does not rescale them.
			RelativePositionX = relativePositionX;
			RelativePositionY = relativePositionY;
		}

		public IMeasurementResult BaseMeasurementResult { get; }

		public double RelativePositionX { get; }

		public double RelativePositionY { get; }

		/// <summary>測った点</summary>
		public PointHeightExPoint Point => PointHeight;

		/// <summary>
		/// Static label helpers; RelativePositionX and RelativePositionY are plain doubles, so the
		/// unit comes only from these.
		/// </summary>
		public static string GetRelativePositionXUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString;

		public static string GetRelativePositionYUnitString(Calibration xyCalib, Calibration zCalib) => xyCalib.UnitString;
	}
}
