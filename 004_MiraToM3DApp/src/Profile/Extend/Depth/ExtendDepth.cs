/*
 * Represents one depth result measured between a profile and a reference shape, and supplies a
 * circular reference shape together with its drawer. ExtendDepth keeps the measured X, profile
 * height and shape height in the unit they were measured in. SetMeasurementValue re-derives these
 * values and the depth for whatever calibrations are current, both at construction and on every
 * SetCalibration. ExtendDepthCircle feeds the base class's depth scan with candidate X positions
 * and arc heights, and chooses the upper or lower arc between BeginMeasurement and EndMeasurement.
 * ExtendDepthCircleDrawer draws such a circle by handing its circle data to a circle drawer.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DUI.Profile;

using Steema.TeeChart.Drawing;

using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.Depth
{
	/// <summary>
	/// 深さ計測で得られる結果
	/// </summary>
	internal class ExtendDepth : IExtendProfileResult
	{
		/// <summary>
		/// Copies of the source profile's calibrations at construction, used only for the first
		/// computation of positions and depth.
		/// </summary>
		private readonly Calibration srcCalibX;
		private readonly Calibration srcCalibY;
		/// <summary>
		/// Calibrations that the label point's coordinates are expressed in; replaced whenever
		/// LabelPoint is set, and compared in SetCalibration to decide whether the label must be
		/// rescaled.
		/// </summary>
		private Calibration labelCalibX;
		private Calibration labelCalibY;

		private readonly ProfileResult sourceProfile;

		/// <summary>
		/// Positions as measured, in srcUnit. They are never changed, so each recalculation
		/// converts from these originals rather than from earlier converted values.
		/// </summary>
		private readonly double srcMeasPosX, srcMeasPosY, srcMeasPosBaseY;
		private readonly CalibrationUnit srcUnit;
		/// <summary>
		/// Positions in the current unit, rewritten by SetMeasurementValue.
		/// </summary>
		private double measPosX, measPosY, measPosBaseY;
		private CalibrationUnit unit;
		private MeasurementValue depth;
		private readonly IExtendDepthData baseData;
		private bool pointed = false;
		private bool isEdited = false;

		private string name = "Depth";
		private PointF labelPoint = PointF.Empty;

		public ExtendDepth(
			ProfileResult sourceProfile, IExtendDepthData baseProfile,
			double measPosX, double measPosY, double measPosBaseY, CalibrationUnit measUnit )
		{
			this.sourceProfile = sourceProfile;
			this.baseData = baseProfile;
			this.srcCalibX = this.sourceProfile.XYCalibration.Clone();
			this.srcCalibY = this.sourceProfile.ZCalibration.Clone();
			this.labelCalibX = this.sourceProfile.XYCalibration.Clone();
			this.labelCalibY = this.sourceProfile.ZCalibration.Clone();

			this.srcMeasPosX = measPosX;
			this.srcMeasPosY = measPosY;
			this.srcMeasPosBaseY = measPosBaseY;
			this.srcUnit = measUnit;

			// Fills the current-unit positions and the depth so every property holds a value as
			// soon as the object exists.
			this.SetMeasurementValue( this.srcCalibX, this.srcCalibY );
		}

		/// <summary>
		/// 結果の名称
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// 計測元となったプロファイルデータ
		/// </summary>
		public ProfileResult SourceProfile
		{
			get
			{
				return this.sourceProfile;
			}
		}

		/// <summary>
		/// 計測で使用したベースのプロファイルデータ
		/// </summary>
		public IExtendDepthData BaseData
		{
			get
			{
				return this.baseData;
			}
		}

		/// <summary>
		///  計測された深さ
		/// </summary>
		public MeasurementValue Depth
		{
			get
			{
				return this.depth;
			}
		}

		/// <summary>
		/// 計測された場所 X座標
		/// </summary>
		public double MeasurementPosX
		{
			get
			{
				return this.measPosX;
			}
		}

		/// <summary>
		/// 計測された場所 Y座標
		/// </summary>
		public double MeasurementPosY
		{
			get
			{
				return this.measPosY;
			}
		}

		/// <summary>
		/// 計測された場所 BaseY
		/// </summary>
		public double MeasurementPosBaseY
		{
			get
			{
				return this.measPosBaseY;
			}
		}

		/// <summary>
		/// Unit of the three positions as picked by Calibration.GetAdjustedUnit; Depth can carry a
		/// different unit, taken from the Z calibration.
		/// </summary>
		public CalibrationUnit Unit
		{
			get
			{
				return this.unit;
			}
		}

		/// <summary>
		/// 他の計測位置が指し示す対象になったかどうか
		/// </summary>
		public bool Pointed
		{
			get
			{
				return this.pointed;
			}
			set
			{
				this.pointed = value;
			}
		}

		#region IExtendResult メンバ

		public PointF LabelPoint
		{
			get
			{
				return this.labelPoint;
			}
			set
			{
				// Only a real change marks the result edited, but the label calibrations below are
				// refreshed on every assignment, so the new point is taken to be in the profile's
				// current calibration.
				if ( this.labelPoint != value ) {
					this.isEdited = true;
				}
				this.labelPoint = value;
				this.labelCalibX = this.sourceProfile.XYCalibration.Clone();
				this.labelCalibY = this.sourceProfile.ZCalibration.Clone();
			}
		}
		public bool IsXmlSerializable
		{
			get
			{
				return false;
			}
		}
		public bool IsEdited
		{
			get
			{
				return this.isEdited;
			}
		}

		#endregion

		#region IProfileBasedResult メンバ

		/// <summary>
		/// Not supported for this result; reading it throws.
		/// </summary>
		public MeasurementItem[] Items
		{
			get
			{
				throw new System.NotSupportedException();
			}
		}

		#endregion

		#region IExtendProfileResult メンバ

		/// <summary>
		/// Depth is reported in the Z calibration's unit; the XY calibration is not consulted.
		/// </summary>
		public static void GetUnit( Calibration xyCalib, Calibration zCalib, out CalibrationUnit unit, out string unitString )
		{
			unit = zCalib.Unit;
			unitString = zCalib.UnitString;
		}

		public bool IsDepended( IExtendProfileResult _result )
		{
			return false;
		}

		/// <summary>
		/// Produces no XML element, matching IsXmlSerializable being false.
		/// </summary>
		public XmlElement CreateXmlElement( XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable )
		{
			return null;
		}

		public void ResetEditFlag()
		{
			this.isEdited = false;
		}

		/// <summary>
		/// Recomputes positions and depth first, then rescales each label axis whose calibration
		/// changed, converting from the old label unit before replacing it. For example, if the new
		/// unit is 1000 times larger, a label X of 1500 becomes 1.5. Axes whose calibration is
		/// unchanged keep their coordinates.
		/// </summary>
		public void SetCalibration( Calibration newXYCalib, Calibration newZCalib )
		{
			this.SetMeasurementValue( newXYCalib, newZCalib );

			if ( !newXYCalib.Equals(this.labelCalibX) ) {
				double x = Calibration.Convert( this.labelPoint.X, this.labelCalibX.Unit, newXYCalib.Unit );
				this.labelPoint.X = (float)x;
				this.labelCalibX = newXYCalib.Clone();
			}
			if ( !newZCalib.Equals(this.labelCalibY) ) {
				double y = Calibration.Convert( this.labelPoint.Y, this.labelCalibY.Unit, newZCalib.Unit );
				this.labelPoint.Y = (float)y;
				this.labelCalibY = newZCalib.Clone();
			}

			// Passes the same calibrations on to the source profile, whose calibrations the
			// LabelPoint setter copies.
			this.sourceProfile.SetCalibration( newXYCalib, newZCalib );
		}

		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
			//XY座標分活動なし
		}

		#endregion

		private void SetMeasurementValue( Calibration xCalib, Calibration yCalib )
		{
			string unitString;
			// The position unit comes from both calibrations together; when it matches srcUnit,
			// the originals are copied without conversion.
			Calibration.GetAdjustedUnit( xCalib, yCalib, out this.unit, out unitString );
			if ( this.unit == this.srcUnit ) {
				this.measPosX = this.srcMeasPosX;
				this.measPosY = this.srcMeasPosY;
				this.measPosBaseY = this.srcMeasPosBaseY;
			}
			else {
				this.measPosX = Calibration.Convert( this.srcMeasPosX, this.srcUnit, this.unit );
				this.measPosY = Calibration.Convert( this.srcMeasPosY, this.srcUnit, this.unit );
				this.measPosBaseY = Calibration.Convert( this.srcMeasPosBaseY, this.srcUnit, this.unit );
			}

			CalibrationUnit unit;
			string unitString1;
			GetUnit( xCalib, yCalib, out unit, out unitString1 );

			// Depth is shape height minus profile height. Both calls in
			// ExtendDepthDataBase.MeasureDepth pass the profile height as measPosY and the shape
			// height as measPosBaseY. So a profile at 2.0 under a shape at 5.0 gives 3.0, and a
			// profile above the shape gives a negative depth. The difference is converted from the
			// position unit into the Z unit when the two differ.
			double val = this.measPosBaseY - this.measPosY;
			if ( unit != this.unit ) {
				val = Calibration.Convert( val, this.unit, unit );
			}
			this.depth = new MeasurementValue( val, unitString1 );
		}
	}

	/// <summary>
	/// 円形
	/// </summary>
	internal class ExtendDepthCircle : ExtendDepthDataBase
	{
		private ExtendCircleData circle;

		/// <summary>
		/// Used by Clone to wrap an already copied circle.
		/// </summary>
		private ExtendDepthCircle( ExtendCircleData circle )
		{
			this.circle = circle;
		}

		public ExtendDepthCircle( double radius, PointD center, CalibrationUnit unit )
		{
			this.circle = new ExtendCircleData( radius, center, unit );
		}

		/// <summary>
		/// X and Y share the circle's single unit, so ConvertUnit hands both target units to the
		/// circle data.
		/// </summary>
		public override CalibrationUnit XUnit
		{
			get
			{
				return this.circle.Unit;
			}
		}
		public override CalibrationUnit YUnit
		{
			get
			{
				return this.circle.Unit;
			}
		}
		public override void ConvertUnit( CalibrationUnit xUnit, CalibrationUnit yUnit )
		{
			this.circle.ConvertUnit( xUnit, yUnit );
		}
		public override IExtendData Clone()
		{
			return new ExtendDepthCircle( (ExtendCircleData)this.circle.Clone() );
		}

		/// <summary>
		/// Returns every sample X of the section, plus each point where the line through two
		/// neighbouring samples crosses the circle strictly inside that segment. This lets the
		/// depth scan evaluate the exact places where profile and arc meet; for samples at 0, 1, 2
		/// and a crossing at 0.4, the list is 0, 0.4, 1, 2. Crossings within one segment are added
		/// in the order GetIntersection returns them, and MeasureDepth sorts the list afterwards.
		/// </summary>
		protected override List<double> GetMeasureX( ExtendSectionData measSectionData )
		{
			List<double> list = new List<double>();
			for ( int i = 0; i < measSectionData.Length - 1; i++ ) {
				double x1 = measSectionData.IndexToX( i );
				double y1 = measSectionData.IndexToY( i );
				double x2 = measSectionData.IndexToX( i + 1 );
				double y2 = measSectionData.IndexToY( i + 1 );

				list.Add( x1 );
				PointD[] ips = new LinearFunctionD( new PointD( x1, y1 ), new PointD( x2, y2 ) ).GetIntersection( this.Center, this.Radius );
				if ( ips != null ) {
					foreach ( PointD ip in ips ) {
						if ( ip.X > x1 && ip.X < x2 ) {
							list.Add( ip.X );
						}
					}
				}
			}
			list.Add( measSectionData.IndexToX( measSectionData.Length - 1 ) );
			return list;
		}

		/// <summary>
		/// Returns NaN where the circle has no point at x, which the depth scan treats as outside
		/// the shape. Otherwise it returns the highest of the returned heights on the upper arc and
		/// the lowest on the lower arc.
		/// </summary>
		protected override double XToY( double x )
		{
			double[] yArray = this.circle.XToY( x );
			if ( yArray == null || yArray.Length == 0 ) {
				return double.NaN;
			}
			double y = yArray[0];
			if ( measUpper ) {
				for ( int i = 1; i < yArray.Length; i++ ) {
					y = Math.Max( y, yArray[i] );
				}
			}
			else {
				for ( int i = 1; i < yArray.Length; i++ ) {
					y = Math.Min( y, yArray[i] );
				}
			}
			return y;
		}

		#region プロパティ

		public ExtendCircleData Circle
		{
			get
			{
				return this.circle;
			}
		}

		private PointD Center
		{
			get
			{
				return this.circle.Center;
			}
		}

		private double Radius
		{
			get
			{
				return this.circle.Radius;
			}
		}
		#endregion

		#region 計測時の作業
		/// <summary>
		/// Which arc XToY uses; only meaningful between BeginMeasurement and EndMeasurement, which
		/// MeasureDepth wraps around the scan.
		/// </summary>
		private bool measUpper = false;
		protected override void BeginMeasurement( ExtendSectionData measSectionData )
		{
			base.BeginMeasurement( measSectionData );

			//円が山谷どっち方向か調べておく
			double x1 = this.Center.X - this.Radius;
			double x2 = this.Center.X + this.Radius;
			double averageY = 0;
			int num = 0;
			for ( int i = 0; i < measSectionData.Length; i++ ) {
				double x = measSectionData.IndexToX( i );
				if ( x > x2 ) {
					break;
				}
				if ( x >= x1 ) {
					averageY += measSectionData.IndexToY( i );
					num++;
				}
			}
			averageY = averageY / num;
			// A profile at or above the centre selects the upper arc: with centre Y 10 and an
			// average of 12, XToY takes the larger height.
			measUpper = averageY >= this.circle.Center.Y;
		}
		protected override void EndMeasurement()
		{
			base.EndMeasurement();
			// Returns to the lower-arc default once measuring is done.
			this.measUpper = false;
		}
		#endregion
	}

	/// <summary>
	/// 円形の描画
	/// </summary>
	internal class ExtendDepthCircleDrawer : IExtendDepthDataDrawer
	{
		private ExtendCircleDataDrawer drawer = new ExtendCircleDataDrawer();

		public bool IsDrawObject( IExtendDepthData data )
		{
			return data is ExtendDepthCircle;
		}

		/// <summary>
		/// Casts without checking, so call it only for data that IsDrawObject accepted.
		/// </summary>
		public void Draw( ChartControlSet chartControl, Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, ChartPen pen, IExtendDepthData baseData )
		{
			ExtendDepthCircle circle = (ExtendDepthCircle)baseData;
			this.drawer.Draw( chartControl, g, xUnit, yUnit, circle.Circle );
		}
	}
}
