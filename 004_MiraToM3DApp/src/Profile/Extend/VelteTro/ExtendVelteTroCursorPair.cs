/*
 * Owns the two vertical lime cursor lines that bound the VelteTro measurement span on the profile
 * chart's bottom axis. Initialize adds both lines to a chart and hooks their drag events;
 * Uninitialize removes them and does nothing when the pair is not initialized. Each drag clamps
 * the moved line into the current profile's X range, which is read through the controlling tool,
 * and then raises DragCursor so the tool can recompute its preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.M3DUI.M3DChart;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	class ExtendVelteTroCursorPair
	{
		/// <summary>
		/// Source of the current profile. It is read on every clamp and reset, so a profile change
		/// takes effect without notifying this class.
		/// </summary>
		private ExtendProfileToolBase controller;

		private readonly M3DChartColorLine cursor1;
		private readonly M3DChartColorLine cursor2;

		private M3DChartControl chart;
		private bool isInitialized = false;

		/// <summary>
		/// Kept separately so that visibility set before Initialize is applied to the lines when
		/// they are added to the chart.
		/// </summary>
		private bool cursorVisible = true;

		public ExtendVelteTroCursorPair(ExtendVelteTroCirculalityTool controller)
		{
			this.controller = controller;

			cursor1 = new M3DChartColorLine();
			cursor1.Color = Color.Lime;
			cursor1.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(cursor1.Width);
			cursor2 = new M3DChartColorLine();
			cursor2.Color = Color.Lime;
			cursor2.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(cursor2.Width);
		}

		public event EventHandler DragCursor;

		public bool Visible
		{
			get
			{
				return cursorVisible;
			}
			set
			{
				cursorVisible = value;
				cursor1.Active = value;
				cursor2.Active = value;
			}
		}

		public double Cursor1Pos
		{
			get
			{
				return cursor1.Value;
			}
			set
			{
				cursor1.Value = value;
			}
		}

		public double Cursor2Pos
		{
			get
			{
				return cursor2.Value;
			}
			set
			{
				cursor2.Value = value;
			}
		}

		private ProfileResult CurrentProfileResult
		{
			get
			{
				return controller.CurrentProfileResult;
			}
		}

		public void Initialize(M3DChartControl chart)
		{
			this.chart = chart;

			// カーソル初期化
			M3DChartColorLine[] scanCursors = new M3DChartColorLine[] { cursor1, cursor2 };
			foreach (M3DChartColorLine cursor in scanCursors)
			{
				cursor.Active = cursorVisible;
				cursor.Axis = chart.Axes.Bottom;
				chart.ColorLines.Add(cursor);
				cursor.DragLine += new EventHandler(line_DragLine);
			}

			isInitialized = true;
		}

		public void Uninitialize()
		{
			// A second call, or a call without a prior Initialize, does nothing.
			if (!isInitialized)
			{
				return;
			}
			M3DChartColorLine[] scanCursors = new M3DChartColorLine[] { cursor1, cursor2 };
			foreach (M3DChartColorLine cursor in scanCursors)
			{
				cursor.Active = false;
				cursor.DragLine -= new EventHandler(line_DragLine);
				chart.ColorLines.Remove(cursor);
			}

			isInitialized = false;
		}

		public void MoveCursorToStartingPosition()
		{
			// With no profile, both cursors go to 0.
			if (CurrentProfileResult == null)
			{
				cursor1.Value = 0;
				cursor2.Value = 0;
				return;
			}

			// The cursor now at the larger X is moved to the first sample's position, and the
			// other cursor to the last sample's position.
			M3DChartColorLine xMin, xMax;
			if (cursor1.Value <= cursor2.Value)
			{
				xMin = cursor1;
				xMax = cursor2;
			}
			else
			{
				xMin = cursor2;
				xMax = cursor1;
			}
			xMax.Value = CurrentProfileResult.IndexToX(0);
			xMin.Value = CurrentProfileResult.IndexToX(CurrentProfileResult.HeightList.Length - 1);
		}

		private void line_DragLine(object sender, EventArgs e)
		{
			if (CurrentProfileResult == null)
			{
				return;
			}
			M3DChartColorLine targetCursor = (M3DChartColorLine)sender;
			// Clamping happens before DragCursor fires, so listeners always read positions inside
			// the profile.
			LimitCursorRange(targetCursor);

			if (DragCursor != null)
			{
				DragCursor.Invoke(this, e);
			}
		}

		private void LimitCursorRange(M3DChartColorLine _cursor)
		{
			// Example: if the last sample maps to X = 2.0, a line dragged to 2.3 is set back to
			// 2.0 and a line dragged to -0.1 is set to 0.
			if (_cursor.Value < 0)
			{
				_cursor.Value = 0;
			}

			double maxX = CurrentProfileResult.IndexToX(CurrentProfileResult.HeightList.Length - 1);

			if (_cursor.Value > maxX)
			{
				_cursor.Value = maxX;
			}
		}
	}
}
