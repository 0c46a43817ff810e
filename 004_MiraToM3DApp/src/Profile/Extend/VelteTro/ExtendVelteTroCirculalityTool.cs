/*
 * Measures circularity on the profile chart between two draggable vertical cursors and draws a
 * preview circle for the span they enclose. A cursor drag, a change of profile line or switching
 * the cursors on recomputes the preview through MeasureApproximateCircle into the shared guidData,
 * which DrawChart renders in the guide color. MeasureCirculality takes the committed measurement
 * from the same cursor positions, returns a circle together with its circularity result, and also
 * refreshes guidData. Initialize attaches the cursors to the chart; Uninitialize detaches them and
 * clears the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Profile.Extend.Circle;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DApp.M3DProperties;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	class ExtendVelteTroCirculalityTool : ExtendProfileToolBase
	{
		#region Variables & Properties

		private readonly D3MeasurementDocument document;
		private readonly ProfileChartOperator chartOperator;
		private readonly ChartControlSet chartControl;
		private readonly ExtendProfileSetting setting;

		private ProfileResult currentProfileResult;
		public override ProfileResult CurrentProfileResult
		{
			get
			{
				return currentProfileResult;
			}
			set
			{
				currentProfileResult = value;

				// While the tool is inactive only the profile is stored; Initialize later places
				// the cursors and builds the preview.
				if(Active)
				{
					cursor.MoveCursorToStartingPosition();
					MeasureApproximateCircle(guidData);
				}
			}
		}

		public bool CursorVisible
		{
			get
			{
				return cursor.Visible;
			}
			set
			{
				// Assigning the current value again does nothing, so there is no needless
				// recalculation or repaint.
				if(cursor.Visible == value)
				{
					return;
				}
				cursor.Visible = value;
				if(Active)
				{
					if(cursor.Visible)
					{
						// The preview is rebuilt only when the cursors appear; while they are
						// hidden DrawChart skips the preview anyway.
						MeasureApproximateCircle(guidData);
					}
					chartOperator.Invalidate();
				}
			}
		}

		private readonly ExtendVelteTroCursorPair cursor;
		/// <summary>
		/// Preview circle shared by MeasureApproximateCircle, MeasureCirculality, Uninitialize and
		/// DrawChart; IsEmpty tells DrawChart whether there is anything to draw.
		/// </summary>
		private ApproximateCircleData guidData = new ApproximateCircleData();

		#endregion

		public ExtendVelteTroCirculalityTool(D3MeasurementDocument _document, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, ChartControlSet _chartControl, ExtendProfileSetting _setting, ExtendProfileSelectResultOperation _selectResultOperation)
		{
			this.document = _document;
			this.chartOperator = _chartOperator;
			this.chartControl = _chartControl;
			this.setting = _setting;
			// The cursor pair receives this tool so it can read CurrentProfileResult when it
			// positions and clamps the lines.
			this.cursor = new ExtendVelteTroCursorPair(this);

			// The label and shape editing operations are created and registered with the mouse
			// operation once per tool, here rather than in Initialize.
			ExtendVelteTroCirculalityLabelEdittingOperation labelEdittingOperation = new ExtendVelteTroCirculalityLabelEdittingOperation(_document, _chartOperator, _chartControl, _selectResultOperation);
			_extendOperation.AddLabelEdittingOperation(labelEdittingOperation);

			ExtendVelteTroCirculalityEdittingOperation edittingOperation = new ExtendVelteTroCirculalityEdittingOperation(_document, _chartOperator, _chartControl, _selectResultOperation);
			_extendOperation.AddEdittingOperation(edittingOperation);
		}

		#region Methods

		public override void Initialize()
		{
			base.Initialize();

			// カーソル初期化
			cursor.Initialize(chartControl.Chart);
			cursor.MoveCursorToStartingPosition();
			cursor.DragCursor += new EventHandler(cursor_DragCursor);

			MeasureApproximateCircle(guidData);
		}

		public override void Uninitialize()
		{
			// The drag handler is detached before the cursors are removed, so no preview
			// recalculation runs during teardown.
			cursor.DragCursor -= new EventHandler(cursor_DragCursor);
			cursor.Uninitialize();

			// 近似円を消去する。
			guidData.IsEmpty = true;

			base.Uninitialize();

			// Repaint so that the cleared preview disappears from the chart.
			chartOperator.Invalidate();
		}

		/// <summary>
		/// Returns null, creating no result, in three cases: the cursors are hidden, both cursors
		/// fall on the same sample index, or the measurement yields no circle. The last two cases
		/// also clear the preview.
		/// </summary>
		public ExtendVelteTroCirculalityDataSet MeasureCirculality()
		{
			if (!cursor.Visible)
			{
				return null;
			}
			int indexStart = currentProfileResult.XToIndex(cursor.Cursor1Pos);
			int indexEnd = currentProfileResult.XToIndex(cursor.Cursor2Pos);

			// Example: if XToIndex maps both cursor positions to index 120, they enclose no span
			// and nothing is measured.
			if (indexStart == indexEnd)
			{
				guidData.IsEmpty = true;
				return null;
			}
			ExtendCircle circle = ExtendCircleMeasurement.MeasureCirculality2Points(indexStart, indexEnd, currentProfileResult);
			if (circle == null)
			{
				guidData.IsEmpty = true;
				return null;
			}
			
			// Default label positions are computed with the scaled label font, then copied to the
			// circularity result and to the radius circle below.
			ExtendCircleUtility.SetDefaultLabelPosition(chartControl, M3DApplicationScale.ScaleFont(setting.LabelFont), circle);

			ExtendVelteTroCirculality circulality = new ExtendVelteTroCirculality(circle.Radius.Value, circle.InsideRadius, circle.OutsideRadius, circle.Center, circle.SourceProfile);
			circulality.LabelPoint = circle.CirculalityLabelPoint;
			// A fresh ExtendCircle is built for the radius part and keeps only the radius, center,
			// source profile and radius label point of the measured circle.
			ExtendVelteTroCirculalityDataSet circulalityDataSet = new ExtendVelteTroCirculalityDataSet(
				new ExtendCircle(circle.Radius.Value, circle.Center, circle.SourceProfile){RadiusLabelPoint = circle.RadiusLabelPoint}, circulality);

			// ガイドも作っておく
			guidData.Radius = circulalityDataSet.Circle.Radius.Value;
			guidData.Center = circulalityDataSet.Circle.Center;
			guidData.Unit = circulalityDataSet.Circle.Unit;
			guidData.IsEmpty = false;

			return circulalityDataSet;
		}

		public override void DrawChart(Graphics3D _g)
		{
			if (!Active)
			{
				return;
			}
			if (CurrentProfileResult == null)
			{
				return;
			}

			// ガイド描画
			if (cursor.Visible && !guidData.IsEmpty)
			{
				// The guide pen replaces the pen of the shared Graphics3D and the original is
				// restored in finally, so later drawers keep their pen even if DrawCircle throws.
				ChartPen orgPen = _g.Pen;

				using (ChartPen pen = new ChartPen(setting.GuideColor))
				{
					pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(pen.Width);

					_g.Pen = pen;

					try
					{
						ProfileUtility.DrawCircle(chartControl, _g, guidData.Center, guidData.Radius, guidData.Unit, currentProfileResult.XYCalibration.Unit, currentProfileResult.ZCalibration.Unit);
					}
					finally
					{
						_g.Pen = orgPen;
					}
				}
			}
		}

		private void cursor_DragCursor(object sender, EventArgs e)
		{
			// The preview is recalculated inside a BeginUpdate scope, and a redraw is requested
			// before that scope closes.
			using (chartControl.Chart.BeginUpdate())
			{
				MeasureApproximateCircle(guidData);
				// 再描画
				chartControl.Chart.BeginRedraw();
			}
		}

		/// <summary>
		/// Clears data first, so every early return leaves the preview empty. Unlike
		/// MeasureCirculality, this uses MeasureCircle2Points and does not reject equal start and
		/// end indices; a null circle from the measurement also leaves the preview empty.
		/// </summary>
		private void MeasureApproximateCircle(ApproximateCircleData data)
		{
			data.IsEmpty = true;

			if (CurrentProfileResult == null)
			{
				return;
			}

			int indexStart = CurrentProfileResult.XToIndex(cursor.Cursor1Pos);
			int indexEnd = CurrentProfileResult.XToIndex(cursor.Cursor2Pos);

			ExtendCircle circle = ExtendCircleMeasurement.MeasureCircle2Points(indexStart, indexEnd, CurrentProfileResult);
			if (circle == null)
			{
				return;
			}
			
			data.IsEmpty = false;
			data.Radius = circle.Radius.Value;
			data.Center = circle.Center;
			data.Unit = circle.Unit;
		}

		private int GetProfileIndex(Point _ptMouse)
		{
			PointF pt = chartControl.PositionToValue(_ptMouse);
			return CurrentProfileResult.XToIndex(pt.X);
		}

		private PointF GetMeasurePoint(List<int> _pointIndices, int _index)
		{
			// An index past the end of the list yields PointF.Empty instead of throwing.
			if (_index < _pointIndices.Count)
			{
				return GetMeasurePoint(_pointIndices[_index]);
			}
			else
			{
				return PointF.Empty;
			}
		}

		private PointF GetMeasurePoint(int _index)
		{
			// X comes from the index-to-position mapping and Y from the averaged height at that
			// index.
			return new PointF(
				(float)CurrentProfileResult.IndexToX(_index),
				(float)CurrentProfileResult.AveHeightList[_index]
			);
		}

		private enum ResultState
		{
			None,
			Selected,
			Pointed
		}

		#endregion

		#region ApproximateCircleData

		private class ApproximateCircleData
		{
			/// <summary>
			/// Starts empty with a NaN radius, so nothing is drawn until a measurement fills it.
			/// </summary>
			public bool IsEmpty = true;
			public double Radius = double.NaN;
			public PointF Center = PointF.Empty;
			public CalibrationUnit Unit;
		}

		#endregion
	}
}
