/*
 * Places the radius and circularity labels of an ExtendCircle, and tests whether a screen point
 * lies near the circle. SetDefaultLabelPosition moves the circularity label off the radius label
 * when their boxes overlap. Whenever a helper throws, it falls back to points offset from the
 * centre. IsNearByCircle scans a row and a column of pixels around the point and checks whether
 * the circle crosses a small disc there.
 */
using System;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Circle {
	public static class ExtendCircleUtility {
		#region メソッド

		/// <summary>半径と外周円と中心を結んだ3本の線がまたがる部分の中点を設定する。</summary>
		public static void SetDefaultLabelPosition(ChartControlSet chartControl, Font labelFont, ExtendCircle result) {
			CalibrationUnit unit = result.Unit;
			String s1 = ExtendProfileUtility.GetMeasurementString(result.Radius);
			try {
				result.RadiusLabelPoint
					= ExtendProfileUtility.GetCircleLabelDefaultPosition(chartControl, result.Center, result.Radius.Value,
					unit, result.SourceProfile, s1, labelFont);
			}
			catch (Exception) {
				// The fallback puts the label at the centre shifted by the radius in Y.
				result.RadiusLabelPoint = new PointF(result.Center.X, (float)(result.Center.Y + result.Radius.Value));
			}
			if (result.Circulality.IsEmpty) {
				// Without a circularity value, only the radius label is set.
				return;
			}
			try {
				String s2 = ExtendProfileUtility.GetMeasurementString(result.Circulality);
				PointF p1 = ExtendProfileUtility.GetCirculalityLabelDefaultPosition(chartControl, result.Center, result.OutsideRadius,
					unit, result.SourceProfile, s2, labelFont);
				SizeF p1s = ExtendProfileUtility.GetLabelDrawingSize(chartControl, s1, labelFont, result.SourceProfile, unit);
				SizeF p2s = ExtendProfileUtility.GetLabelDrawingSize(chartControl, s2, labelFont, result.SourceProfile, unit);
				// Each box runs from its label point's Y to that Y minus the label height.
				RectangleF p1Area = new RectangleF(result.RadiusLabelPoint.X, result.RadiusLabelPoint.Y - p1s.Height, p1s.Width, p1s.Height);
				RectangleF p2Area = new RectangleF(p1.X, p1.Y - p2s.Height, p2s.Width, p2s.Height);
				// On overlap only Y changes. For example, a radius label at Y 10 (height 2) and a
				// circularity label at Y 11 (height 3) give 13, or 8 if 13 exceeds the axis
				// maximum.
				if (p2Area.IntersectsWith(p1Area)) {
					// The axis limits are converted into the profile's Z unit so they can be
					// compared with label Y values.
					double yMax = Calibration.Convert(chartControl.VerticalAxis.Maximum, unit, result.SourceProfile.ZCalibration.Unit);
					double yMin = Calibration.Convert(chartControl.VerticalAxis.Minimum, unit, result.SourceProfile.ZCalibration.Unit);
					float p2y;
					if (p1.Y >= result.RadiusLabelPoint.Y) {
						p2y = result.RadiusLabelPoint.Y + p2Area.Height;
						if (p2y > yMax) {
							p2y = result.RadiusLabelPoint.Y - p1s.Height;
						}
					}
					else {
						p2y = result.RadiusLabelPoint.Y - p1s.Height;
						// Past the axis minimum, the label flips to the other side, at the radius
						// label's Y plus the circularity label's height.
						if (p2y - p2s.Height < yMin) {
							p2y = result.RadiusLabelPoint.Y + p2s.Height;
						}
					}
					result.CirculalityLabelPoint = new PointF(p1.X, p2y);
				}
				else {
					result.CirculalityLabelPoint = p1;
				}
			}
			catch (Exception) {
				// Any failure in this block places the circularity label at the centre shifted by
				// the outside radius.
				result.CirculalityLabelPoint = new PointF(result.Center.X, (float)(result.Center.Y + result.OutsideRadius));
			}
		}

		/// <summary>指定した点が円の近傍(±5ピクセル)かどうかを判断する。</summary>
		/// <returns>true:円の近傍、false:それ以外</returns>
		public static bool IsNearByCircle(ChartControlSet _chartControl, ProfileResult _profileResult, PointF _center, double _radius, Point _point, int _distance) {
			Calibration xyCalibration = _profileResult.XYCalibration;
			Calibration zCalibration = _profileResult.ZCalibration;
			CalibrationUnit adjustedUnit = Calibration.GetAdjustedUnit(xyCalibration, zCalibration);

			// Scans 11 offsets, from -5 to +5 pixels, first horizontally and then vertically.
			const int range = 5; //ピクセル
			for (int i = -range; i <= range; i++) {
				PointF tmp = _chartControl.PositionToValue(new Point(_point.X + i, _point.Y));
				PointF itmp = ExtendProfileUtility.MakeNormalizedPoint(tmp, xyCalibration, zCalibration);
				// A null result, meaning the scanned X does not meet the circle, skips this
				// offset.
				var y = MathUtility.GetYOnCircle(_center, _radius, itmp.X);
				if (y != null) {
					for (Int32 j = 0; j < y.Length; j++) {
						// Circle Y values come in the adjusted unit; each goes to the Z unit and
						// then to a pixel Y at the unconverted chart X.
						y[j] = Calibration.Convert(y[j], adjustedUnit, zCalibration.Unit);
						y[j] = _chartControl.ValueToPosition(new PointF((float)tmp.X, (float)(y[j]))).Y;
					}
					// This is the pixel Y range of a radius-5 disc around the point at this
					// column; it is sorted so the check below is a plain interval test.
					var cBound = MathUtility.GetYOnCircle(_point, range, _point.X + i);
					if (cBound[0] > cBound[1]) {
						double f = cBound[1];
						cBound[1] = cBound[0];
						cBound[0] = f;
					}
					foreach (var ix in y) {
						if (ix >= cBound[0] && ix <= cBound[1])
							return true;
					}
				}
			}
			for (int j = -range; j <= range; j++) {
				PointF tmp = _chartControl.PositionToValue(new Point(_point.X, _point.Y + j));
				PointF itmp = ExtendProfileUtility.MakeNormalizedPoint(tmp, xyCalibration, zCalibration);
				var x = MathUtility.GetXOnCircle(_center, _radius, itmp.Y);
				if (x != null) {
					for (Int32 i = 0; i < x.Length; i++) {
						x[i] = Calibration.Convert((double)x[i], adjustedUnit, xyCalibration.Unit);
						x[i] = _chartControl.ValueToPosition(new PointF((float)x[i], (float)tmp.Y)).X;
					}
					var cBound = MathUtility.GetXOnCircle(_point, range, _point.Y + j);
					if (cBound[0] > cBound[1]) {
						double f = cBound[1];
						cBound[1] = cBound[0];
						cBound[0] = f;
					}
					foreach (var ix in x) {
						if (ix >= cBound[0] && ix <= cBound[1])
							return true;
					}
				}
			}
			// Reached only when neither scan found a crossing.
			return false;
		}
		#endregion
	}
} // end of namespace MiraTo.M3DApp.Profile.Extend.Circle
