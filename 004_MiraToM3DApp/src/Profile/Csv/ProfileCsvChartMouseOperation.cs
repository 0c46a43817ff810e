/*
 * Routes each chart mouse event through two handlers in priority order. The magnify/edit operation
 * sees the event first, and the plotting operation gets it only when magnify reports it unhandled.
 * Plot and CursorMove from the plotting side are raised again with this object as sender, so tools
 * subscribe here instead of to the inner operation. When a magnify drag begins or ends, the chart
 * is only repainted. The forwarding subscriptions are made in Initialize, so no events reach
 * listeners before it runs, and Uninitialize removes them.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.Csv
{
	internal class ProfileCsvChartMouseOperation : IMouseOperation, IControlOperation
	{
		private ChartPlottingOperation plottingOperation;

		private MagnifyEdittingOperation magnifyOperation;

		private M3DChartControl chartControl;

		public event EventHandler<MouseEventArgs> Plot;

		public event EventHandler<MouseEventArgs> CursorMove;

		public ProfileCsvChartMouseOperation(M3DChartControl chartControl, M3DChartCursor followCursor, ProfileChartOperator chartOperator, CheckedCommandComponent originalRatioCommand)
		{
			this.chartControl = chartControl;
			// Only the plotting operation gets the follow cursor; the magnify operation gets the
			// chart operator and the original-ratio command instead.
			this.plottingOperation = new ChartPlottingOperation(chartControl, followCursor);
			this.magnifyOperation = new MagnifyEdittingOperation(chartOperator, chartControl, originalRatioCommand);
		}

		public void MouseDown(object _sender, MouseEventArgs _e)
		{
			bool handled = this.magnifyOperation.MouseDown(_sender, _e);
			if (!handled)
			{
				this.plottingOperation.MouseDown(_sender, _e);
			}
		}

		public void MouseUp(object _sender, MouseEventArgs _e)
		{
			bool handled = this.magnifyOperation.MouseUp(_sender, _e);
			if (!handled)
			{
				this.plottingOperation.MouseUp(_sender, _e);
			}
		}

		public void MouseMove(object _sender, MouseEventArgs _e)
		{
			// Starting from the current cursor means the finally block writes nothing back when
			// the magnify handler leaves the cursor unchanged.
			Cursor cursor = Cursor.Current;
			try
			{
				// The magnify handler may swap in a different cursor through the ref argument,
				// even when it returns false and plotting handles the move.
				bool handled = this.magnifyOperation.MouseMove(_sender, _e, ref cursor);
				if (!handled)
				{
					this.plottingOperation.MouseMove(_sender, _e);
				}
			}
			finally
			{
				// This runs in finally, so a cursor chosen before an exception is still applied.
				// Both the immediate Cursor.Current and the control's own Cursor are set, so the
				// shape holds for later moves over the chart. The inequality checks skip redundant
				// assignments.
				if (Cursor.Current != cursor)
				{
					Cursor.Current = cursor;
				}
				Control control = this.chartControl;
				if (control.Cursor != cursor)
				{
					control.Cursor = cursor;
				}
			}
		}

		public void MouseWheel(object _sender, MouseEventArgs _e)
		{
			bool handled = this.magnifyOperation.MouseWheel(_sender, _e);
			if (!handled)
			{
				this.plottingOperation.MouseWheel(_sender, _e);
			}
		}

		public void MouseEnter(object _sender, EventArgs _e)
		{
			bool handled = this.magnifyOperation.MouseEnter(_sender, _e);
			if (!handled)
			{
				this.plottingOperation.MouseEnter(_sender, _e);
			}
		}

		public void MouseLeave(object _sender, EventArgs _e)
		{
			bool handled = this.magnifyOperation.MouseLeave(_sender, _e);
			if (!handled)
			{
				this.plottingOperation.MouseLeave(_sender, _e);
			}
		}

		public void Initialize()
		{
			this.plottingOperation.Initialize();
			this.magnifyOperation.Initialize();
			this.plottingOperation.Plot += this.plottingOperation_Plot;
			// Removing a freshly created delegate in Uninitialize works because delegate equality
			// compares target and method, not instance.
			this.plottingOperation.CursorMove += new EventHandler<MouseEventArgs>(this.plottingOperation_CursorMove);
			this.magnifyOperation.BeginDrag += new EventHandler(this.magnifyOperation_BeginDrag);
			this.magnifyOperation.EndDrag += new EventHandler(this.magnifyOperation_EndDrag);
		}

		public void Uninitialize()
		{
			this.plottingOperation.Uninitialize();
			this.magnifyOperation.Uninitialize();
			this.plottingOperation.Plot -= this.plottingOperation_Plot;
			this.plottingOperation.CursorMove -= new EventHandler<MouseEventArgs>(this.plottingOperation_CursorMove);
			this.magnifyOperation.BeginDrag -= new EventHandler(this.magnifyOperation_BeginDrag);
			this.magnifyOperation.EndDrag -= new EventHandler(this.magnifyOperation_EndDrag);
		}

		private void magnifyOperation_EndDrag(object sender, EventArgs e)
		{
			// Repainting at drag end clears whatever the drag left drawn on the chart.
			this.chartControl.Invalidate();
		}

		private void magnifyOperation_BeginDrag(object sender, EventArgs e)
		{
			this.chartControl.Invalidate();
		}

		private void plottingOperation_Plot(object sender, MouseEventArgs e)
		{
			if (this.Plot != null)
			{
				// The inner operation's sender is replaced with this object; the mouse arguments
				// pass through unchanged.
				this.Plot(this, e);
			}
		}

		private void plottingOperation_CursorMove(object sender, MouseEventArgs e)
		{
			if (this.CursorMove != null)
			{
				this.CursorMove(this, e);
			}
		}
	}
}
