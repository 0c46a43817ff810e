/*
 * Draws an ExtendAngle on the profile chart as an arc centred where its two lines cross, plus a
 * text label showing the angle value. The caller sets CurrentProfileResult first. DrawResult then
 * skips angles from other profiles and picks the pen colour. DrawArc converts everything to pixel
 * positions and places the label, computing and storing a default label position on the first
 * draw.
 */
using System;
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Resources;
using Logging;


namespace MiraTo.M3DApp.Profile.Extend.Angle {
	/// <summary>
	/// <see cref="ExtendAngle"/> (任意点と任意点との角度)の描画を実行するクラス。
	/// </summary>
	internal class ExtendAngleDrawer : IExtendProfileDrawer {
		/// <summary>
		/// Must be set before DrawResult, because DrawArc reads its calibrations for every
		/// conversion.
		/// </summary>
		private ProfileResult currentProfileResult; //今表示しているプロファイル。呼出し前に指示しておく。

		private readonly D3MeasurementDocument document;
		private readonly M3DProfileChartControl chartControl;
		private readonly ExtendProfileSetting setting;

		#region コンストラクタ

		public ExtendAngleDrawer(D3MeasurementDocument _document, ExtendProfileSetting _setting, M3DChartControl _chartControl) {
			currentProfileResult = null;
			document = _document;
			setting = _setting;
			chartControl = new M3DProfileChartControl(_chartControl);
		}
		#endregion

		/// <summary>現在のプロファイル。</summary>
		public ProfileResult CurrentProfileResult {
			set { currentProfileResult = value; }
		}

		/// <summary>指定された計測結果を描画する。</summary>
		/// <param name="result"></param>
		/// <param name="g"></param>
		/// <returns>描画を行なった場合はtrue、扱わない計測結果の場合はfalse。</returns>
		public bool DrawResult(Graphics3D g, IMeasurementResult result) {
			ExtendAngle extendAngle = result as ExtendAngle;
			if (extendAngle == null) {
				return false;
			}

			//いま表示中のプロファイルから作られた計測結果でなければ描画はしない。
			if (!extendAngle.SourceProfile.IsSameProfileLine(currentProfileResult)) {
				// Returns true because the result is of this drawer's type, even though nothing is
				// drawn.
				return true;
			}

			ChartPen oldPen = g.Pen;
			// The temporary pen takes only the old colour; the finally block restores the caller's
			// pen before the using block disposes this one.
			using (ChartPen pen = new ChartPen(oldPen.Color)) {
				pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(setting.Angle.Width);
				pen.Style = setting.Angle.Style;
				g.Pen = pen;
				try {
					// Selection takes precedence over pointer hover, which takes precedence over
					// the normal colour.
					if (Object.ReferenceEquals(extendAngle, document.Results.SelectedResult)) {
						g.Pen.Color = setting.SelectedColor;
					} else if (extendAngle.Pointed) {
						g.Pen.Color = setting.PointedColor;
					} else {
						g.Pen.Color = setting.Angle.Color;
					}
					this.DrawArc(g, extendAngle);
				} finally {
					g.Pen = oldPen;
				}
			}
			return true;
		}

		/// <summary>角度の円弧とラベルを描画する。</summary>
		/// <param name="_g"><see cref="Graphics3D"/></param>
		/// <param name="_angle">描画する角度。</param>
		private void DrawArc(Graphics3D _g, ExtendAngle _angle) {
			Calibration xyCalib = currentProfileResult.XYCalibration;
			Calibration zCalib = currentProfileResult.ZCalibration;
			try {
				//直線１と２の交差位置を求める。
				LineRoi lineDrawRange1;
				LineRoi lineDrawRange2;
				lineDrawRange1 = ExtendLineTool.GetLineLocationOnChart(_angle.Line1.Func, xyCalib, zCalib, chartControl.Chart);
				lineDrawRange2 = ExtendLineTool.GetLineLocationOnChart(_angle.Line2.Func, xyCalib, zCalib, chartControl.Chart);

				//ＵＩ用にデータを計算
				PointF pCenter = LineRoiF.GetIntersection(lineDrawRange1, lineDrawRange2);
				Point pP1 = chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(_angle.Point1, xyCalib, zCalib));
				Point pP2 = chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(_angle.Point2, xyCalib, zCalib));
				LineRoiF dipRoi1 = new LineRoiF(pCenter, pP1);
				LineRoiF dipRoi2 = new LineRoiF(pCenter, pP2);
				float dAngle1 = this.GetLineAngle(dipRoi1);
				float dAngle2 = this.GetLineAngle(dipRoi2);
				double dStart;
				// When the two ray angles differ by less than π, the arc starts at the smaller
				// one, so 1.0 and 2.0 start at 1.0. Otherwise, as with 0.2 and 6.0, it starts at
				// the larger one, so the sweep crosses angle 0.
				if (Math.Abs(dAngle1 - dAngle2) < Math.PI) {
					dStart = Math.Min(dAngle1, dAngle2);
				} else {
					dStart = Math.Max(dAngle1, dAngle2);
				}
				double dSweep = LineRoiF.GetAngle(dipRoi1, dipRoi2);
				PointF drawedLabelPos = ExtendProfileUtility.MakeAdjustedPoint(_angle.LabelPoint, xyCalib, zCalib);
				Point labelPosition = chartControl.ValueToPosition(drawedLabelPos);

				// The label direction is the start angle plus half the measured angle value, not
				// half the pixel sweep.
				float aveAngle = (float)(dStart + _angle.Angle.Value / 2);
				if (_angle.LabelPoint == PointF.Empty) {
					//ラベルの位置を計算してみる
					labelPosition = new Point((int)Math.Round(pCenter.X + _angle.ArcRadius * Math.Cos(aveAngle)),
						(int)Math.Round(pCenter.Y + _angle.ArcRadius * Math.Sin(aveAngle)));
					// Stored through the setter, so this first default placement also marks the
					// result as edited.
					_angle.LabelPoint = chartControl.PositionToValue(labelPosition);
					_angle.LabelPoint = ExtendProfileUtility.MakeNormalizedPoint(_angle.LabelPoint, xyCalib, zCalib);
				} else {
					// Once a label is placed, the arc radius follows it: centre (100,100) and
					// label (130,140) give a radius of 50.
					_angle.ArcRadius = (int)Math.Sqrt(Math.Pow(pCenter.X - labelPosition.X, 2) + Math.Pow(pCenter.Y - labelPosition.Y, 2));
				}

				// The bounding box is the square centre±radius, and both angles are converted from
				// radians to degrees.
				_g.Arc((int)pCenter.X - _angle.ArcRadius, (int)pCenter.Y - _angle.ArcRadius, (int)pCenter.X + _angle.ArcRadius,
					(int)pCenter.Y + _angle.ArcRadius, (float)MathUtility.RadianToDegree(dStart), (float)MathUtility.RadianToDegree(dSweep));
				//テキスト

				String angleText;
				if (setting.AngleDisplayType == ValueDisplayType.Rad) {
					angleText = ExtendProfileUtility.GetAngleMeasurementString(_angle.Angle);
				}
				else {
					angleText = MathUtility.GetDegMinSecString(_angle.Angle.Value, ExtendProfileMessageResource.DegMinSecFormat);
				}
				ProfileUtility.TextOut(_g, angleText, labelPosition, M3DApplicationScale.ScaleFont(setting.LabelFont));    // 角度の文字を後置き(線で埋まらないように)
			} catch (Exception e) {
				// Any failure is logged, and drawing of this angle stops without rethrowing.
				TraceLog.WriteExceptionInfo(e);
			}
		}

		/// <summary>LineRoiから、X軸と直線の成す角を計算する。</summary>
		private float GetLineAngle(LineRoiF _line) {
			double ang = LineRoiF.GetAngle(new LineRoiF(0, 0, 1, 0), _line); //Ｘ軸単位ベクトルと_lineとの角度

			// Rays whose Y component is not positive get 2π minus the angle, so the two
			// half-planes map to different ranges; a ray with Y exactly 0 also takes this branch.
			if (_line.Vector.Y <= 0) {	//Ｙ項が画面の上方向を0として横向きに描いたＸ軸になす角を求めている．
				ang = 2 * Math.PI - ang;
			}
			return (float)ang;
		}
	}
} // end of namespace MiraTo.M3DApp.Profile.Extend.Angle
