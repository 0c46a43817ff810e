/*
 * Draws a circularity result as its inside and outside circles, a double-headed arrow between them
 * pointing toward the label, and the value text. Pen width and style come from the circularity
 * settings, and the colour comes from the DrawStyle. The caller's pen is restored afterwards.
 */
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Circle {
	public class ExtendCirculalityDrawer {
		#region フィールド

		readonly ChartControlSet chartControl;
		readonly ExtendProfileSetting setting;

		#endregion



		#region 列挙型

		/// <summary>描画時のスタイルを示す列挙型。</summary>
		public enum DrawStyle {
			/// <summary>通常。</summary>
			Normal,
			/// <summary>選択項目。</summary>
			Selected,
			/// <summary>マウスポインタに位置する項目。</summary>
			Pointed,
		}

		#endregion
		#region メソッド

		public ExtendCirculalityDrawer(ExtendProfileSetting _setting, ChartControlSet _chartControl) {
			setting = _setting;
			chartControl = _chartControl;
		}

		/// <summary>計算結果を描画する。</summary>
		/// <param name="g"><see cref="Graphics3D"/></param>
		/// <param name="profileResult"></param>
		/// <param name="center"></param>
		/// <param name="insideRadius"></param>
		/// <param name="outsideRadius"></param>
		/// <param name="circulality"></param>
		/// <param name="labelPoint">グラフ座標。</param>
		/// <param name="style"></param>
		public void DrawResult(Graphics3D g, ProfileResult profileResult, PointF center, double insideRadius, double outsideRadius,
			MeasurementValue circulality, PointF labelPoint, DrawStyle style) {
			ChartPen oldPen = g.Pen;
			using (ChartPen pen = new ChartPen(oldPen.Color)) {
				g.Pen = pen;
				try {
					g.Pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(setting.Circulality.Width);
					g.Pen.Style = setting.Circulality.Style;
					// Normal, and any other value, use the circularity colour.
					switch (style) {
						case DrawStyle.Selected:
							g.Pen.Color = setting.SelectedColor;
							break;
						case DrawStyle.Pointed:
							g.Pen.Color = setting.PointedColor;
							break;
						default:
							g.Pen.Color = setting.Circulality.Color;
							break;
					}

					Calibration xyCalib = profileResult.XYCalibration;
					Calibration zCalib = profileResult.ZCalibration;
					// The radii are in the unit named by the circularity value, and DrawCircle
					// receives that unit along with both axis units.
					CalibrationUnit circlityUnit = Calibration.ParseUnit(circulality.Unit);

					// 内側円
					ProfileUtility.DrawCircle(chartControl, g, center, insideRadius, circlityUnit, xyCalib.Unit, zCalib.Unit);

					// 外側円
					ProfileUtility.DrawCircle(chartControl, g, center, outsideRadius, circlityUnit, xyCalib.Unit, zCalib.Unit);

					// 矢印
					// グラフ座標を位置座標に変換する。
					double dx = labelPoint.X - center.X;
					// The arrow lies on the ray from the centre through the label, so labelPoint
					// must differ from center, or r is 0.
					double dy = labelPoint.Y - center.Y;
					double r = System.Math.Sqrt(System.Math.Pow(dx, 2) + System.Math.Pow(dy, 2));
					// Scaling the offset by radius/r lands on each circle: centre (0,0) and label
					// (3,4), with inside radius 2 and outside radius 4, give (1.2,1.6) and
					// (2.4,3.2).
					double a = insideRadius / r;
					PointF innerIntersection = new PointF((float)(center.X + dx * a), (float)(center.Y + dy * a));
					// The point is computed in graph coordinates and adjusted only afterwards for
					// the chart conversion.
					innerIntersection = ExtendProfileUtility.MakeAdjustedPoint(innerIntersection, xyCalib, zCalib);
					a = outsideRadius / r;
					PointF outerIntersection = new PointF((float)(center.X + dx * a), (float)(center.Y + dy * a));
					outerIntersection = ExtendProfileUtility.MakeAdjustedPoint(outerIntersection, xyCalib, zCalib);
					ExtendProfileUtility.DrawLine(g, chartControl.ValueToPosition(innerIntersection), chartControl.ValueToPosition(outerIntersection),
						 System.Drawing.Drawing2D.LineCap.ArrowAnchor, System.Drawing.Drawing2D.LineCap.ArrowAnchor, setting.CirculalityArrowSize);

					// テキスト
					labelPoint = ExtendProfileUtility.MakeAdjustedPoint(labelPoint, xyCalib, zCalib);
					// The label is adjusted only after the arrow calculation, which needs it in
					// the same graph coordinates as center.
					Point labelPosition = chartControl.ValueToPosition(labelPoint);
					ProfileUtility.TextOut(g, ExtendProfileUtility.GetMeasurementString(circulality), labelPosition,
						 M3DApplicationScale.ScaleFont(setting.LabelFont));
				}
				finally {
					// Restored before the using block disposes the temporary pen.
					g.Pen = oldPen;
				}
			}
		}
		#endregion
	}
} // end of namespace MiraTo.M3DApp.Profile.Extend.Circle
