/*
 * Draws a step-height result on the profile chart: dotted horizontal lines at the base and measure
 * heights, a double-headed arrow between them, and a value label. The lines span from the smallest
 * to the largest section x; the span is computed on the first draw and again whenever the
 * calibration units change. The label starts at the center, then moves with user drags, which are
 * clamped to the rectangle between the lines.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.D3Measurement.StepHigh;

namespace MiraTo.M3DApp.Profile.StepHigh {
	/// <summary>
	/// プロファイルの高さを断面毎に表示する図形
	/// </summary>
	internal class ProfileStepHighMeasurementShape : IMeasurementValueFigure {
		private StepHighResult result;
		private ProfileStepHighSectionFigureSet sections;
		private ChartSegment baseHigh;
		private ChartSegment measHigh;
		private ChartArrowLine measLine;
		/// <summary>
		/// True until the first Draw, which computes the span and places the label.
		/// </summary>
		private bool firstDraw = true;
		private CalibrationUnit drawingUnitX;
		private CalibrationUnit drawingUnitY;

		public bool Visible { get; set; } = true;
		public float Thickness { get; set; } = 1f;

		public ProfileStepHighMeasurementShape(StepHighResult _result,
			ProfileStepHighSectionFigureSet _sections) {

			result = _result;
			sections = new ProfileStepHighSectionFigureSet(_result);
			baseHigh = new ChartSegment();
			baseHigh.Style = DashStyle.Custom;
			// A dash pattern of 1 on and 2 off gives dotted lines.
			baseHigh.DashPattern = new float[] { 1f, 2f };
			measHigh = new ChartSegment();
			measHigh.Style = DashStyle.Custom;
			measHigh.DashPattern = new float[] { 1f, 2f };
			measLine = new ChartArrowLine();
			measLine.StartCapVisible = true;
			measLine.EndCapVisible = true;
			Label = new ChartLabel();
			Label.TextAlign = ContentAlignment.MiddleLeft;
			Label.DisplayEnabled = true;
			Label.LocationChanging += Label_LocationChanging;
		}
		public ChartLabel Label { get; }
		public bool IsPointed { get; set; }
		public Color Color { get; set; }
		public Color PointedColor { get; set; }

		public double BaseHigh { get; private set; }
		public double MeasHigh { get; private set; }

		public double X1 { get; private set; }
		public double X2 { get; private set; }
		private double X { get; set; }

		private CalibrationUnit XUnit {
			set {
				baseHigh.XUnit = value;
				measHigh.XUnit = value;
				measLine.XUnit = value;
			}
		}

		private CalibrationUnit YUnit {
			set {
				baseHigh.YUnit = value;
				measHigh.YUnit = value;
				measLine.YUnit = value;
			}
		}

		/// <summary>
		/// 描画する
		/// </summary>
		/// <param name="g">描画用のグラフィック環境</param>
		public void Draw(ProfileChartGraphics g) {
			if (!Visible) {
				return;
			}
			Color currentColor = IsPointed ? PointedColor : Color;
			baseHigh.Color = currentColor;
			measHigh.Color = currentColor;
			measLine.Color = currentColor;

			baseHigh.Thickness = Thickness;
			measHigh.Thickness = Thickness;
			measLine.Thickness = Thickness;

			// X1 is the smallest and X2 the largest section end; for example, base 10–20 and
			// measure 40–55 give X1=10 and X2=55. At least one section must exist, because
			// indexing an empty list throws.
			if (firstDraw
				|| (drawingUnitX != result.SourceProfile.XYCalibration.Unit)
				|| (drawingUnitY != result.SourceProfile.ZCalibration.Unit)) {

				var xList = new List<double>();
				foreach (ProfileStepHighSectionFigure sec in sections.BaseSections) {
					xList.Add(sec.X1);
					xList.Add(sec.X2);
				}
				foreach (ProfileStepHighSectionFigure sec in sections.MeasSections) {
					xList.Add(sec.X1);
					xList.Add(sec.X2);
				}
				xList.Sort();
				X1 = xList[0];
				X2 = xList[xList.Count - 1];
			}
			BaseHigh = result.BaseHeight;
			MeasHigh = result.MeasureHeight;
			var value = result.StepHigh;
			var valueString = MeasurementValueStringMaker.GetMeasurementValueString(
				value.Value);
			Label.Text = string.Format("{0}{1}", valueString, value.Unit);
			if (firstDraw) {
				// The first draw centers the label: with X1=10, X2=55 and heights 2 and 8, it
				// lands at (32.5, 5). The handler is detached so this placement bypasses the
				// clamp.
				X = (X2 - X1) / 2d + X1;
				double min = System.Math.Min(BaseHigh, MeasHigh);
				double max = System.Math.Max(BaseHigh, MeasHigh);
				Label.LocationChanging -= Label_LocationChanging;
				Label.Location = new PointD(X, (max - min) / 2d + min);
				Label.LocationChanging += Label_LocationChanging;
				Label.XUnit = result.SourceProfile.XYCalibration.Unit;
				Label.YUnit = result.SourceProfile.ZCalibration.Unit;
			}
			else {
				Label.Draw(g);
				// The arrow's x follows the label's current x, which drags can move within the
				// clamp.
				X = Label.Location.X;
			}
			drawingUnitX = result.SourceProfile.XYCalibration.Unit;
			drawingUnitY = result.SourceProfile.ZCalibration.Unit;

			XUnit = drawingUnitX;
			YUnit = drawingUnitY;

			baseHigh.Line = new LineRoiD(
				new PointD(X1, BaseHigh), new PointD(X2, BaseHigh));
			measHigh.Line = new LineRoiD(
				new PointD(X1, MeasHigh), new PointD(X2, MeasHigh));
			measLine.Line = new LineRoiD(
				new PointD(X, BaseHigh), new PointD(X, MeasHigh));

			baseHigh.Draw(g);
			measHigh.Draw(g);
			measLine.Draw(g);
			Label.Draw(g);

			firstDraw = false;
		}

		private void Label_LocationChanging(object sender,
			ChartFigureLocationChangingEventArgs e) {

			// Keeps a dragged label inside the rectangle spanning X1 to X2 and the two heights;
			// with X2=55, a drag to x=70 lands at 55.
			var loc = e.NewLocation;
			loc.X = System.Math.Min(X2, loc.X);
			loc.X = System.Math.Max(X1, loc.X);
			double min = System.Math.Min(BaseHigh, MeasHigh);
			double max = System.Math.Max(BaseHigh, MeasHigh);
			loc.Y = System.Math.Min(max, loc.Y);
			loc.Y = System.Math.Max(min, loc.Y);

			e.NewLocation = loc;
		}
	}
}
