/*
 * Runs either a two-point or a three-point circle measurement, chosen by the method command. It
 * forwards that sub-measure's events and turns each circle result into a labelled measurement
 * event. Initialize creates the sub-measure for the selected method, hooks its events, passes it
 * the profile line and starts it. It also subscribes to the method command, so choosing another
 * method rebuilds everything. A static helper picks where on the circle the radius is shown: it
 * tests fixed candidate points inside the visible area, then scans across it, and finally falls
 * back to the display centre.
 */
using System;
using System.Drawing;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;
using MiraTo.D2Model;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DUI.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Circle {
	internal class SimpleProfileCircleMeasure : ISimpleProfileMeasure {
		#region Variables

		private SimpleProfileLine profileLine;

		#endregion

		public SimpleProfileCircleMeasure(SimpleProfileCircleCommandSet commands, ChartControlSet chart,
			SimpleProfileDrawingFigureCollection drawingFigures,
			SimpleProfileFigureBuilder builder, SimpleProfileFigureEditorCollection editors) {

			Commands = commands;
			Chart = chart;
			Builder = builder;
			DrawingFigures = drawingFigures;
			Editors = editors;
		}

		public event EventHandler Measuring;
		public event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

		public SimpleProfileLine ProfileLine {
			get => profileLine;
			set {
				profileLine = value;
				// Forwarded to the active sub-measure when there is one.
				if(CurrentMeasure != null) {
					CurrentMeasure.ProfileLine = profileLine;
				}
			}
		}

		private SimpleProfileCircleCommandSet Commands { get; }
		private SimpleProfileDrawingFigureCollection DrawingFigures { get; }
		private SimpleProfileFigureBuilder Builder { get; }
		private SimpleProfileFigureEditorCollection Editors { get; }
		private ChartControlSet Chart { get; }
		private ISimpleProfileCircleMeasure CurrentMeasure { get; set; }

		public void Initialize() {
			// The selected method decides which sub-measure is created; the hook-up that follows
			// is the same for both.
			switch (Commands.MethodCommand.SelectedValue) {
				case SimpleProfileCircleMethodIndex.Point2:
					CurrentMeasure = new SimpleProfile2PointsCircleMeasure(Chart, DrawingFigures, Builder, Editors);
					break;
				case SimpleProfileCircleMethodIndex.Point3:
					CurrentMeasure = new SimpleProfile3PointsCircleMeasure(Chart, DrawingFigures, Builder, Editors);
					break;
			}

			CurrentMeasure.Measuring += CurrentMeasure_Measuring;
			CurrentMeasure.Measured += CurrentMeasure_Measured;
			// ProfileLine is set before Initialize so that the first builders are created with it.
			CurrentMeasure.ProfileLine = ProfileLine;
			CurrentMeasure.Initialize();

			// Subscribed here and removed in Uninitialize, so the Uninitialize/Initialize pair in
			// MethodCommand_Execute leaves exactly one subscription.
			Commands.MethodCommand.Execute += MethodCommand_Execute;
		}
		public void Uninitialize() {
			if (CurrentMeasure != null) {
				CurrentMeasure.Measuring -= CurrentMeasure_Measuring;
				CurrentMeasure.Measured -= CurrentMeasure_Measured;
				CurrentMeasure.Uninitialize();
				CurrentMeasure = null;
			}
			// Repaints the chart after teardown so that removed figures disappear.
			Chart.Chart.Invalidate();

			Commands.MethodCommand.Execute -= MethodCommand_Execute;
		}

		private void CurrentMeasure_Measuring(object sender, EventArgs e) {
			Measuring?.Invoke(this, e);
		}
		/// <summary>
		/// Maps the radius segment's direction, in radians, to a label alignment. The exact angles
		/// 0, π/2, π and 3π/2 get MiddleRight, TopCenter, MiddleLeft and BottomCenter, and the open
		/// ranges between them get the corner alignments. Any other value, such as -π/2 or an angle
		/// above 3π/2, gets BottomRight.
		/// </summary>
		private void CurrentMeasure_Measured(object sender, MD3EventArgs<SimpleProfileCircleResult> e) {
			var result = e.Data;

			ContentAlignment textAlignment;
			var measurementDirection = result.MeasurementRadiusSegment.MeasurementDirection;
			// Example: a direction of π/4 falls in (0, π/2) and gives TopRight.
			if(measurementDirection == 0d) {
				textAlignment = ContentAlignment.MiddleRight;
			} else if(measurementDirection > 0d && measurementDirection < Math.PI / 2) {
				textAlignment = ContentAlignment.TopRight;
			} else if(measurementDirection == Math.PI/2) {
				textAlignment = ContentAlignment.TopCenter;
			} else if(measurementDirection > Math.PI/2 && measurementDirection < Math.PI) {
				textAlignment = ContentAlignment.TopLeft;
			} else if (measurementDirection == Math.PI) {
				textAlignment = ContentAlignment.MiddleLeft;
			} else if (measurementDirection > Math.PI && measurementDirection < Math.PI * 3 / 2) {
				textAlignment = ContentAlignment.BottomLeft;
			} else if (measurementDirection == Math.PI * 3 / 2) {
				textAlignment = ContentAlignment.BottomCenter;
			} else {
				textAlignment = ContentAlignment.BottomRight;
			}

			// The label shows result.Radius as its value.
			var resultLabel = new SimpleProfileResultLabel(result, result.Radius, textAlignment);

			Measured?.Invoke(this, new SimpleProfileMeasuredEventArgs(result, resultLabel));
		}

		/// <summary>
		/// Restarts the current sub-measure without replacing it and without touching the method
		/// command subscription.
		/// </summary>
		public void Reset() {
			CurrentMeasure?.Uninitialize();
			CurrentMeasure?.Initialize();
		}

		private void MethodCommand_Execute(object sender, EventArgs e) {
			Uninitialize();
			Initialize();
		}
	}

	/// <summary>
	/// Picks the angle, or failing that a fallback point, at which a circle's radius segment is
	/// drawn so that it lies in the visible chart area.
	/// </summary>
	internal static class SimpleProfileRadiusMeasurementPointDecider {
		public static SimpleProfileRadiusSegment DecideRadiusMeasurementPoint(ISimpleProfileCircle circle, SimpleProfileChartMouseEventArgs e) {
			var displayBoundLeft = e.DisplayBoundsValue.Left;
			var displayBoundRight = e.DisplayBoundsValue.Right;
			var displayBoundTop = e.DisplayBoundsValue.Top;
			var displayBoundBottom = e.DisplayBoundsValue.Bottom;

			// The display bounds are in the chart's X and Y units; converting them to nanometres
			// puts them in the same space as the circle.
			var boundLeft = Calibration.Convert(displayBoundLeft, e.XUnit, CalibrationUnit.Nanometer);
			var boundRight = Calibration.Convert(displayBoundRight, e.XUnit, CalibrationUnit.Nanometer);
			var boundTop = Calibration.Convert(displayBoundTop, e.YUnit, CalibrationUnit.Nanometer);
			var boundBottom = Calibration.Convert(displayBoundBottom, e.YUnit, CalibrationUnit.Nanometer);

			var displayBoundsNm = new RectangleD(boundLeft, boundTop, boundRight - boundLeft, boundBottom - boundTop);

			var radius = circle.Circle.Radius;
			var center = circle.Circle.Center;
			// Square around the circle: a centre of (10, 20) with radius 5 gives (5, 15, 10, 10),
			// whose right edge is 15.
			var circleBoundsNm = new RectangleD(center.X - radius, center.Y - radius, radius * 2, radius * 2);

			SimpleProfileRadiusSegment radiusSegment = null;

			// オーバーレイ範囲と当たり判定範囲に重なる部分が存在する場合
			if (displayBoundsNm.IntersectsWith(circleBoundsNm)) {
				// The four extreme points are tried in this order: right (angle 0), left (π), the
				// Bottom edge (π/2) and the Top edge (-π/2). The first one inside the visible area
				// wins. For the example square, the right probe is (15, 20).
				var measurementPoint = new PointD(circleBoundsNm.Right, center.Y);
				// オーバーレイ範囲が当たり判定範囲内に内包する場合
				if (displayBoundsNm.Contains(measurementPoint)) {
					// 当たり判定範囲の右端における接線から求める
					radiusSegment = new SimpleProfileRadiusSegment(circle, 0);

				} else {
					measurementPoint = new PointD(circleBoundsNm.Left, center.Y);
					if (displayBoundsNm.Contains(measurementPoint)) {
						// 当たり判定範囲の左端における接線から求める
						radiusSegment = new SimpleProfileRadiusSegment(circle, Math.PI);

					} else {
						measurementPoint = new PointD(center.X, circleBoundsNm.Bottom);
						if (displayBoundsNm.Contains(measurementPoint)) {
							// 当たり判定範囲の下端における接線から求める
							radiusSegment = new SimpleProfileRadiusSegment(circle, Math.PI / 2);

						} else {
							measurementPoint = new PointD(center.X, circleBoundsNm.Top);
							if (displayBoundsNm.Contains(measurementPoint)) {
								// 当たり判定範囲の上端における接線から求める
								radiusSegment = new SimpleProfileRadiusSegment(circle, -Math.PI / 2);

							} else {
								// No extreme point is visible, so x positions are scanned from
								// right to left in steps of about one pixel.
								var chartLeft = e.DisplayChartBounds.Left;
								var chartRight = e.DisplayChartBounds.Right - chartLeft;
								// Nanometres per pixel, since chartRight is the chart's pixel
								// width: a 1000 nm wide view over a 500 px chart gives steps of 2
								// nm.
								var errorRangeNm = displayBoundsNm.Width / chartRight;

								// 当たり判定範囲のうち、オーバーレイ範囲の右端の最大値もしくはオーバーレイ範囲の右端より小さい最大値にあたる位置を求める。
								var chartBoundsPix = e.DisplayChartBounds;
								// Shrinks the pixel bounds by 5 px on each side, so a chosen point
								// never sits on the chart's very edge.
								chartBoundsPix.Inflate(-5, -5);
								var radius2 = radius * radius;
								// Returns the angle from the centre to a circle point at xNm whose
								// pixel position lies in the shrunken chart. The point at center.Y
								// + diff is tried before the one at center.Y - diff, and NaN means
								// neither qualifies.
								Func<double, double> getAngle = (xNm) => {
									var xRadius = xNm - center.X;
									var xRadius2 = xRadius * xRadius;
									if (xRadius2 >= radius2) {
										return double.NaN;
									}
									// Half-chord at xNm: with centre x 0, radius 5 and x 3, diff
									// is 4, so the y values probed are center.Y + 4 and then
									// center.Y - 4. An x at or beyond the radius is rejected
									// above.
									var diff = Math.Sqrt(radius2 - xRadius2);
									var xCal = Calibration.Convert(xNm, CalibrationUnit.Nanometer, e.XUnit);
									var xPos = e.CalcXPosValue(xCal);
									var yCal = Calibration.Convert(center.Y + diff, CalibrationUnit.Nanometer, e.YUnit);
									var yPos = e.CalcYPosValue(yCal);
									if (chartBoundsPix.Contains(new Point(xPos, yPos))) {
										return Geometrical.CalculateAngle(center, new PointD(xNm, center.Y + diff));
									}
									yCal = Calibration.Convert(center.Y - diff, CalibrationUnit.Nanometer, e.YUnit);
									yPos = e.CalcYPosValue(yCal);
									if (chartBoundsPix.Contains(new Point(xPos, yPos))) {
										return Geometrical.CalculateAngle(center, new PointD(xNm, center.Y - diff));
									}
									return double.NaN;
								};
								// The scan starts at the rightmost x that is both visible and
								// within the circle's box.
								var xNm2 = Math.Min(boundRight, circleBoundsNm.Right);
								var calcAngle = getAngle(xNm2);
								if (!double.IsNaN(calcAngle)) {
									radiusSegment = new SimpleProfileRadiusSegment(circle, calcAngle);
								} else {
									var xNmMin = Math.Max(boundLeft, circleBoundsNm.Left);
									var xNmMax = xNm2 - errorRangeNm;
									// Steps left by errorRangeNm while staying above the left
									// limit, and uses the first x that has a visible circle point.
									while (xNmMax > xNmMin) {
										calcAngle = getAngle(xNmMax);
										if (!double.IsNaN(calcAngle)) {
											radiusSegment = new SimpleProfileRadiusSegment(circle, calcAngle);
											break;
										}
										xNmMax -= errorRangeNm;
									}
									// The left limit itself is tried last, because the loop stops
									// before reaching it.
									if (radiusSegment == null) {
										calcAngle = getAngle(xNmMin);
										if (!double.IsNaN(calcAngle)) {
											radiusSegment = new SimpleProfileRadiusSegment(circle, calcAngle);
										}
									}
								}
							}
						}
					}
				}
			}

			// If no angle was found, or the circle's box misses the visible area, the segment is
			// built from the circle and the centre of the visible area instead.
			if (radiusSegment == null) {
				var centerXNm = displayBoundsNm.Width / 2d + displayBoundsNm.X;
				var centerYNm = displayBoundsNm.Height / 2d + displayBoundsNm.Y;
				radiusSegment = new SimpleProfileRadiusSegment(circle, new PointD(centerXNm, centerYNm));
			}

			return radiusSegment;
		}
	}
}
