/*
 * Base class for reference shapes used in depth measurement; it turns a profile into a list of
 * depth results. MeasureDepth samples the profile's averaged heights into section data and brings
 * section and shape to the smallest of the four units involved. It then asks the subclass for
 * candidate X positions through GetMeasureX, and brackets the scan with BeginMeasurement and
 * EndMeasurement so subclasses can prepare state that XToY reads. The private scan runs twice with
 * profile and shape in swapped roles: once for stretches where the profile lies below the shape,
 * once for where it lies above. Each stretch yields one ExtendDepth at its deepest point, sorted
 * by X.
 */
using System;
using System.Collections.Generic;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend.Component;

namespace MiraTo.M3DApp.Profile.Extend.Depth
{
	/// <summary>
	/// 深さ計測で使用されるデータ抽象クラス
	/// </summary>
	internal abstract class ExtendDepthDataBase : IExtendDepthData
	{
		public abstract CalibrationUnit XUnit { get; }
		public abstract CalibrationUnit YUnit { get; }
		public abstract void ConvertUnit( CalibrationUnit xUnit, CalibrationUnit yUnit );
		public abstract IExtendData Clone();
		/// <summary>
		/// 計測に伴う断面データをもらい計測に使用する位置(X座標)を返す
		/// </summary>
		protected abstract List<double> GetMeasureX( ExtendSectionData measSectionData );
		/// <summary>
		/// 指定されたX座標上のY座標を返す
		/// </summary>
		protected abstract double XToY( double x );


		public ExtendDepth[] MeasureDepth( ProfileResult profile )
		{
			double[] xArray = new double[profile.AveHeightList.Length];
			double[] yArray = new double[profile.AveHeightList.Length];
			Array.Copy( profile.AveHeightList, yArray, yArray.Length );
			for ( int i = 0; i < xArray.Length; i++ ) {
				xArray[i] = profile.IndexToX( i );
			}

			ExtendSectionData sectionData = new ExtendSectionData( xArray, yArray, profile.XYCalibration.Unit, profile.ZCalibration.Unit );
			CalibrationUnit desUnit = profile.XYCalibration.Unit;
			// Smallest of the profile's XY and Z units and the shape's X and Y units; section and
			// shape are both converted to it, so every comparison uses one unit.
			desUnit = Calibration.GetSmallerUnit( desUnit, profile.ZCalibration.Unit );
			desUnit = Calibration.GetSmallerUnit( desUnit, this.XUnit );
			desUnit = Calibration.GetSmallerUnit( desUnit, this.YUnit );
			sectionData.ConvertUnit( desUnit, desUnit );
			// A clone is converted when units differ, leaving this instance untouched; the results
			// still name this instance as their base data.
			ExtendDepthDataBase data = this;
			if ( this.XUnit != desUnit || this.YUnit != desUnit ) {
				data = (ExtendDepthDataBase)this.Clone();
				data.ConvertUnit( desUnit, desUnit );
			}

			List<double> xList = data.GetMeasureX( sectionData );
			// GetMeasureX need not return X in order, and the scan requires ascending X.
			xList.Sort();
			double[] xArray2 = xList.ToArray();

			data.BeginMeasurement( sectionData );  //データが変更されたり計測に使うデータの特定範囲が変更されても最初に与えた計測断面データとサイズが同じなら影響は受けない
			try {
				// Wrapping the section as an ExtendDepthDataBase lets profile and shape be passed
				// to the scan in either role.
				ExtendDepthSectionData measSectionData = new ExtendDepthSectionData( sectionData ); //一応コピー 上記理由により最初に作れば作り直さなくて良い(たぶん)
				DepthMeasurementValue[] minus = MeasureDepth( measSectionData, data, xArray2 );
				// Roles swapped: finds stretches where the shape lies below the profile.
				DepthMeasurementValue[] plus = MeasureDepth( data, measSectionData, xArray2 );
				List<ExtendDepth> sortList = new List<ExtendDepth>();
				foreach ( DepthMeasurementValue t in minus ) {
					sortList.Add( new ExtendDepth( profile, this, t.X, t.MeasY, t.BaseY, desUnit ) );
				}
				foreach ( DepthMeasurementValue t in plus ) {
					// Heights are swapped back, so each result keeps the profile height as its
					// measured Y and the shape height as its base Y.
					sortList.Add( new ExtendDepth( profile, this, t.X, t.BaseY, t.MeasY, desUnit ) );
				}
				sortList.Sort( (ExtendDepth a, ExtendDepth b) => { return a.MeasurementPosX.CompareTo( b.MeasurementPosX ); } );
				return sortList.ToArray();
			}
			finally {
				// Runs even if the scan throws, so per-measurement state such as the circle's arc
				// choice is reset.
				data.EndMeasurement();
			}
		}

		/// <summary>
		/// 計測時の作業
		/// </summary>
		/// <param name="measSectionData"></param>
		protected virtual void BeginMeasurement( ExtendSectionData measSectionData )
		{

		}

		/// <summary>
		/// 計測時の作業
		/// </summary>
		protected virtual void EndMeasurement()
		{

		}

		/// <summary>
		/// Scans xList in order. It skips leading points until both heights exist and the first
		/// data lies below the second, then tracks the largest gap in that stretch, records it when
		/// the first data reaches the second again, and starts over. With gaps (second minus first)
		/// of -1, 2, 3, -0.5, 1, it records depth 3 at the third point and depth 1 at the last,
		/// because an open stretch is recorded at the end. Once the first stretch has begun, a NaN
		/// height ends the scan.
		/// </summary>
		private static DepthMeasurementValue[] MeasureDepth( ExtendDepthDataBase measSectionData, ExtendDepthDataBase baseProfileData, double[] xList )
		{
			List<DepthMeasurementValue> measurements = new List<DepthMeasurementValue>();

			// 計測データが基準データより小さくなるところを見つける
			int xIndex = -1;
			double max = double.NaN;
			double maxX = double.NaN;
			double maxMeasY = double.NaN;
			double maxBaseY = double.NaN;
			for ( int i = 0; i < xList.Length; i++ ) {
				double x = xList[i];
				double measY = measSectionData.XToY( x );
				double baseY = baseProfileData.XToY( x );
				if ( !double.IsNaN( measY ) && !double.IsNaN( baseY ) ) {
					if ( measY < baseY ) {
						xIndex = i;
						maxX = x;
						maxMeasY = measY;
						maxBaseY = baseY;
						max = baseY - measY;
						break;
					}
				}
			}

			if ( xIndex < 0 ) {
				// 存在しない
				return measurements.ToArray();
			}

			xIndex++;
			for ( ; xIndex < xList.Length; xIndex++ ) {
				double x = xList[xIndex];
				double measY = measSectionData.XToY( x );
				double baseY = baseProfileData.XToY( x );

				if ( double.IsNaN( measY ) || double.IsNaN( baseY ) ) {
					break;
				}

				if ( measY >= baseY ) {
					if ( !double.IsNaN( max ) ) {
						// 計測データが基準データ以上になったら記録し次からまた検索
						measurements.Add( new DepthMeasurementValue( maxX, maxMeasY, maxBaseY ) );
						max = double.NaN;
					}
				}
				else {
					double val = baseY - measY;
					if ( double.IsNaN( max ) || val > max ) {
						max = val;
						maxX = x;
						maxMeasY = measY;
						maxBaseY = baseY;
					}
				}
			}

			if ( !double.IsNaN( max ) ) {
				measurements.Add( new DepthMeasurementValue( maxX, maxMeasY, maxBaseY ) );
			}

			return measurements.ToArray();
		}

		/// <summary>
		/// Deepest point of one stretch: its X and the heights of the first and second data passed
		/// to the scan.
		/// </summary>
		protected class DepthMeasurementValue
		{
			private double x;
			private double measY;
			private double baseY;

			public DepthMeasurementValue( double x, double measY, double baseY )
			{
				this.x = x;
				this.measY = measY;
				this.baseY = baseY;
			}

			public double X
			{
				get
				{
					return this.x;
				}
			}

			public double MeasY
			{
				get
				{
					return this.measY;
				}
			}

			public double BaseY
			{
				get
				{
					return this.baseY;
				}
			}
		}
	}
}
