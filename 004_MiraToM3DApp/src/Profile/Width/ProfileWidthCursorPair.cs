/*
 * Holds one pair of vertical chart cursors that mark a span on the profile's x axis, and remembers
 * their last fixed positions, width and unit. AdjustCursor restores the fixed positions onto a
 * newly set profile, converting units and clamping to the profile's x range, or lays down default
 * positions when no width is fixed. FixStatus records the live positions back. Dragging a cursor
 * clamps it and raises DragCursor, which the owning controller handles by rebuilding its result;
 * the pair reads the current profile and line-changing flag from that controller.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DUI;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;

namespace MiraTo.M3DApp.Profile.Width {

	/// <summary>
	/// A NaN Width makes AdjustCursor fall back to the default placement.
	/// </summary>
	class ProfileWidthCursorStatus {
		public double Cursor1Pos = double.NaN, Cursor2Pos = double.NaN, Width = double.NaN;
		public CalibrationUnit Unit;

	}

	class ProfileWidthCursorPair {
		ProfileWidthCursorStatus fixedStatus = new ProfileWidthCursorStatus();

		readonly int pairNo;
		readonly ProfileWidthController controller;
		readonly M3DChartColorLine cursor1, cursor2;
		ChartControlSet chart;
		bool isInitialized;

		public event EventHandler DragCursor;

		public ProfileWidthCursorPair(int _pairNo, ProfileWidthController _controller, M3DChartColorLine _cursor1, M3DChartColorLine _cursor2) {
			this.pairNo = _pairNo;
			this.controller = _controller;
			this.cursor1 = _cursor1;
			this.cursor2 = _cursor2;
		}

		/// <summary>
		/// The getter reads cursor1 only; the setter keeps both cursors alike.
		/// </summary>
		public bool Visible {
			get { return this.cursor1.Active; }
			set {
				this.cursor1.Active = value;
				this.cursor2.Active = value;
			}
		}
		public double Cursor1Pos {
			get { return this.cursor1.Value; }
			set { this.cursor1.Value = value; }
		}
		public double Cursor2Pos {
			get { return this.cursor2.Value; }
			set { this.cursor2.Value = value; }
		}
		/// <summary>
		/// Unsigned distance: cursors at 30 and 10 give 20.
		/// </summary>
		public double ProfileWidth {
			get { return Math.Abs(Cursor1Pos - Cursor2Pos); }
		}

		public ProfileWidthCursorStatus Status {
			get { return fixedStatus; }
		}
		public Color Color {
			get { return this.cursor1.Color; }
			set {
				this.cursor1.Color = value;
				this.cursor2.Color = value;
			}
		}

		ProfileResult CurrentProfileResult {
			get { return controller.CurrentProfileResult; }
		}

		bool ProfileLineChanging {
			get { return controller.ProfileLineChanging; }
		}

		/// <summary>
		/// The cursors are added to the chart hidden and bound to the bottom axis; the controller
		/// makes them visible afterwards. The fixed status is seeded from the saved values passed
		/// in.
		/// </summary>
		public void Initialize(ChartControlSet _chart, double cursor1Pos, double cursor2Pos, double profileWidth, CalibrationUnit unit) {
			this.chart = _chart;

			this.fixedStatus.Cursor1Pos = cursor1Pos;
			this.fixedStatus.Cursor2Pos = cursor2Pos;
			this.fixedStatus.Width = profileWidth;
			this.fixedStatus.Unit = unit;

			foreach (var cursor in new M3DChartColorLine[] { cursor1, cursor2 }) {
				cursor.Active = false;
				cursor.Axis = this.chart.Chart.Axes.Bottom;
				this.chart.Chart.ColorLines.Add(cursor);
				cursor.DragLine += line_DragLine;
			}

			this.isInitialized = true;
		}
		/// <summary>
		/// Guarded, so a call without a preceding Initialize does nothing.
		/// </summary>
		public void Uninitialize() {
			if (!isInitialized) return;

			foreach (var cursor in new M3DChartColorLine[] { cursor1, cursor2 }) {
				cursor.Active = false;
				cursor.DragLine -= line_DragLine;
				chart.Chart.ColorLines.Remove(cursor);
			}

			this.isInitialized = false;
		}

		/// <summary>
		/// With no profile, or while the line is changing and no width is fixed, both cursors go to
		/// 0.
		/// </summary>
		public void AdjustCursor() {
			if (CurrentProfileResult == null || (ProfileLineChanging && double.IsNaN(fixedStatus.Width))) {
				cursor1.Value = 0;
				cursor2.Value = 0;
				return;
			}

			var endPos = CurrentProfileResult.IndexToX(CurrentProfileResult.HeightList.Length - 1);
			// Left and right roles are taken from the values before they are overwritten below.
			M3DChartColorLine cursorL, cursorR;
			if (this.cursor1.Value <= this.cursor2.Value) {
				cursorL = this.cursor1;
				cursorR = this.cursor2;
			}
			else {
				cursorL = this.cursor2;
				cursorR = this.cursor1;
			}

			if (!double.IsNaN(this.fixedStatus.Width)) {
				this.cursor1.Value = Calibration.Convert(this.fixedStatus.Cursor1Pos, this.fixedStatus.Unit, this.CurrentProfileResult.XYCalibration.Unit);
				LimitCursorRange(this.cursor1);
				this.cursor2.Value = Calibration.Convert(this.fixedStatus.Cursor2Pos, this.fixedStatus.Unit, this.CurrentProfileResult.XYCalibration.Unit);
				LimitCursorRange(this.cursor2);

				double width = Calibration.Convert(this.fixedStatus.Width, this.fixedStatus.Unit, this.CurrentProfileResult.XYCalibration.Unit);
				// If clamping shrank the span below the fixed width, the right cursor is pushed to
				// left plus width, capped at the end, and the left is pulled back. Example: end
				// 100, width 30, cursor1 as the left cursor at 90, cursor2 at 120 clamped to 100;
				// right becomes min(100, 120) = 100, left becomes max(0, 70) = 70.
				if (Math.Abs(this.cursor1.Value - this.cursor2.Value) < width) {
					cursorR.Value = Math.Min(endPos, cursorL.Value + width);
					cursorL.Value = Math.Max(0, cursorR.Value - width);
				}
			}
			else {
				// Default placement divides the x range into fifths. With endPos 100, pair 1 gets
				// 20 and 40 and pair 2 gets 60 and 80.
				double interval = endPos / 5;
				switch (this.pairNo) {
					case 1:
						cursorL.Value = interval;
						cursorR.Value = cursorL.Value + interval;
						break;
					case 2:
						cursorR.Value = endPos - interval;
						cursorL.Value = cursorR.Value - interval;
						break;
				}
			}
		}

		/// <summary>
		/// The width is stored as an absolute distance in the profile's XY unit, so AdjustCursor
		/// can convert it for a profile with another unit.
		/// </summary>
		public void FixStatus() {
			this.fixedStatus.Cursor1Pos = this.cursor1.Value;
			this.fixedStatus.Cursor2Pos = this.cursor2.Value;
			this.fixedStatus.Width = Math.Abs(this.fixedStatus.Cursor1Pos - this.fixedStatus.Cursor2Pos);
			this.fixedStatus.Unit = this.CurrentProfileResult.XYCalibration.Unit;
		}

		/// <summary>
		/// Draws a horizontal segment between the cursors at the average profile height of the
		/// span; if averaging throws, a height of 0 is used.
		/// </summary>
		public void DrawChart(Graphics3D g) {
			if (this.CurrentProfileResult == null || (!this.cursor1.Active && !this.cursor2.Active)) return;

			double avgHeight = 0;
			try {
				avgHeight = ProfileMeasurer.GetAverageHeight(CurrentProfileResult.XToIndex(this.cursor1.Value), CurrentProfileResult.XToIndex(this.cursor2.Value), CurrentProfileResult);
			}
			catch {
			}
			var chartG = new ProfileChartGraphics(this.chart, g);
			chartG.XAxisUnit = CurrentProfileResult.XYCalibration.Unit;
			chartG.YAxisUnit = CurrentProfileResult.ZCalibration.Unit;

			var segment = new ChartSegment() { Color = this.cursor1.Color, Thickness = this.cursor1.Width };
			var line = new LineRoiD(new PointD(cursor1.Value, avgHeight), new PointD(cursor2.Value, avgHeight));
			segment.Line = line;
			segment.XUnit = this.CurrentProfileResult.XYCalibration.Unit;
			segment.YUnit = this.CurrentProfileResult.ZCalibration.Unit;
			segment.Draw(chartG);
		}

		/// <summary>
		/// Ignored without a profile; otherwise the dragged cursor is clamped to the range from 0
		/// to the last x before listeners are told.
		/// </summary>
		void line_DragLine(object sender, EventArgs e) {
			if (this.CurrentProfileResult == null)
				return;
			var thisCursor = (M3DChartColorLine)sender;
			LimitCursorRange(thisCursor);

			if (this.DragCursor != null)
				this.DragCursor(this, e);
		}
		void LimitCursorRange(M3DChartColorLine _cursor) {
			if (_cursor.Value < 0)
				_cursor.Value = 0;
			double endPos = this.CurrentProfileResult.IndexToX(this.CurrentProfileResult.HeightList.Length - 1);
			if (_cursor.Value > endPos)
				_cursor.Value = endPos;

		}

	}

}
