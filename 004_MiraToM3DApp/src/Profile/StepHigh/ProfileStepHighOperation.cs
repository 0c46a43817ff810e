/*
 * Mouse handler for the step-height chart mode. It forwards mouse events to a
 * MeasurementValueFigureOperation only while CanOperateFigure holds. It also manages a vertical
 * cursor that follows the mouse, colored with StepHighAreas' next section color.
 * followCursorActive records whether that cursor may be shown, while followCursor.Active is what
 * the chart actually shows; MouseMove and MouseEnter turn the first into the second. Initialize
 * adds the cursor and subscribes to StepHighAreas events, Uninitialize undoes both, and Dispose
 * calls Uninitialize when needed before disposing the cursor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.StepHigh
{
	internal class ProfileStepHighOperation : IChartMouseOperation, IMouseOperation, IControlOperation, IDisposable
	{
		private ChartControlSet chartControl;

		private StepHighAreas stepHighAreas;

		private MeasurementValueFigureOperation figureOperation;

		private M3DChartCursor followCursor;

		private bool followCursorActive;

		private bool initialized;

		/// <summary>
		/// True once all areas are placed, or before any line is placed. False while areas are only
		/// partly set, so figure operations are blocked mid-placement.
		/// </summary>
		private bool CanOperateFigure
		{
			get
			{
				if (stepHighAreas.Scene == StepHighMeasurementScene.Measured)
				{
					return true;
				}
				if (!stepHighAreas.IsMeasuring)
				{
					return true;
				}
				return false;
			}
		}

		private bool IsMeasured => stepHighAreas.Scene == StepHighMeasurementScene.Measured;

		public event MouseEventHandler MouseButtonUp;

		public ProfileStepHighOperation(ChartControlSet _chartControl, ChartFigureManager _figureManager, StepHighAreas _stepHighAreas)
		{
			chartControl = _chartControl;
			figureOperation = new MeasurementValueFigureOperation(_chartControl, _figureManager);
			stepHighAreas = _stepHighAreas;
			// Created inactive here; it is added to the chart only in Initialize.
			followCursor = new M3DChartCursor();
			followCursor.Style = M3DChartCursor.CursorStyle.Vertical;
			followCursor.Width = chartControl.FollowLine.Width;
			followCursor.FollowMouse = true;
			followCursor.Active = false;
		}

		public void Dispose()
		{
			if (initialized)
			{
				Uninitialize();
			}
			if (followCursor != null)
			{
				chartControl.Chart.ChartCursors.Remove(followCursor);
				followCursor.Dispose();
				followCursor = null;
			}
		}

		public void Initialize()
		{
			if (!initialized)
			{
				followCursor.FollowMouse = true;
				followCursorActive = true;
				followCursor.Active = false;
				// The color previews the section that the next placed lines will form.
				followCursor.Color = stepHighAreas.GetNextColor();
				chartControl.Chart.ChartCursors.Add(followCursor);
				figureOperation.Initialize();
				stepHighAreas.ConfigChanged += StepHighAreas_ConfigChanged;
				stepHighAreas.BeginDragLine += StepHighAreas_BeginDragLine;
				stepHighAreas.EndDragLine += StepHighAreas_EndDragLine;
				stepHighAreas.ColorChanged += StepHighAreas_ColorChanged;
				initialized = true;
			}
		}

		public void Uninitialize()
		{
			if (initialized)
			{
				chartControl.Chart.ChartCursors.Remove(followCursor);
				figureOperation.Uninitialize();
				stepHighAreas.ConfigChanged -= StepHighAreas_ConfigChanged;
				stepHighAreas.BeginDragLine -= StepHighAreas_BeginDragLine;
				stepHighAreas.EndDragLine -= StepHighAreas_EndDragLine;
				stepHighAreas.ColorChanged -= StepHighAreas_ColorChanged;
				initialized = false;
			}
		}

		public void MouseDown(object _sender, MouseEventArgs _e)
		{
			if (CanOperateFigure)
			{
				figureOperation.MouseDown(_sender, _e);
				// The preview stays off once measurement is complete or when the press started a
				// figure operation; otherwise MouseMove turns it on.
				followCursorActive = !IsMeasured && !figureOperation.IsOperating;
				if (!followCursorActive)
				{
					if (followCursor.Active)
					{
						followCursor.Active = false;
						chartControl.Chart.BeginRedraw();
					}
				}
				else
				{
					_ = followCursor.Active;
				}
			}
		}

		public void MouseUp(object _sender, MouseEventArgs _e)
		{
			if (CanOperateFigure)
			{
				// Read before forwarding so the state at the moment of release decides the
				// outcome.
				bool isOperating = figureOperation.IsOperating;
				figureOperation.MouseUp(_sender, _e);
				if (isOperating)
				{
					// A release that finished a figure operation is consumed here; MouseButtonUp
					// fires only for other releases.
					followCursorActive = !IsMeasured;
					return;
				}
			}
			if (this.MouseButtonUp != null)
			{
				this.MouseButtonUp(this, _e);
			}
		}

		public void MouseMove(object _sender, MouseEventArgs _e)
		{
			if (CanOperateFigure)
			{
				figureOperation.MouseMove(_sender, _e);
			}
			// The preview is shown on the first move after it becomes allowed, not at the moment
			// it becomes allowed.
			if (followCursorActive && !followCursor.Active)
			{
				followCursor.Active = true;
			}
		}

		/// <summary>
		/// This overload only lets the figure operation choose the mouse pointer; the follow cursor
		/// is untouched.
		/// </summary>
		public void MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
		{
			if (CanOperateFigure)
			{
				figureOperation.MouseMove(_sender, _e, ref _cursor);
			}
		}

		public void MouseWheel(object _sender, MouseEventArgs _e)
		{
			if (CanOperateFigure)
			{
				figureOperation.MouseWheel(_sender, _e);
			}
		}

		public void MouseEnter(object _sender, EventArgs _e)
		{
			// Restores the allowed state when the pointer returns. MouseLeave hides the cursor
			// without changing followCursorActive.
			followCursor.Active = followCursorActive;
			if (CanOperateFigure)
			{
				figureOperation.MouseEnter(_sender, _e);
			}
		}

		public void MouseLeave(object _sender, EventArgs _e)
		{
			followCursor.Active = false;
			if (CanOperateFigure)
			{
				figureOperation.MouseLeave(_sender, _e);
			}
		}

		/// <summary>
		/// Once the last area is placed, a visible preview is switched off and stops following the
		/// mouse. While areas remain, the preview is re-enabled and recolored if it is hidden or
		/// its color no longer matches the next section color.
		/// </summary>
		private void StepHighAreas_ConfigChanged(object sender, EventArgs e)
		{
			if (IsMeasured)
			{
				if (followCursor.Active)
				{
					using (chartControl.Chart.BeginUpdate())
					{
						followCursor.Active = false;
						followCursorActive = false;
						followCursor.FollowMouse = false;
						chartControl.Chart.BeginRedraw();
						return;
					}
				}
			}
			else if (!followCursor.Active || followCursor.Color != stepHighAreas.GetNextColor())
			{
				using (chartControl.Chart.BeginUpdate())
				{
					followCursor.FollowMouse = true;
					followCursorActive = true;
					followCursor.Color = stepHighAreas.GetNextColor();
					chartControl.Chart.BeginRedraw();
				}
			}
		}

		/// <summary>
		/// After a drag, the preview is allowed again only if measurement is not complete.
		/// </summary>
		private void StepHighAreas_EndDragLine(object sender, EventArgs e)
		{
			followCursorActive = !IsMeasured;
		}

		/// <summary>
		/// Hides the preview at once and keeps it disallowed for the whole drag.
		/// </summary>
		private void StepHighAreas_BeginDragLine(object sender, EventArgs e)
		{
			followCursor.Active = false;
			followCursorActive = false;
		}

		/// <summary>
		/// Keeps the preview color in step with SetColor on the areas.
		/// </summary>
		private void StepHighAreas_ColorChanged(object sender, EventArgs e)
		{
			followCursor.Color = stepHighAreas.GetNextColor();
		}
	}
}
