/*
 * Lets the user pick a base height with a single click on the profile chart. Each Plot maps the
 * click X to a sample index and takes that sample's average height as Value, raising ValueChanged
 * only when the height differs. After each chart draw, the chosen sample is marked with a red
 * square. Initialize and Uninitialize reset Value to NaN without raising ValueChanged, and attach
 * or detach the handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Csv
{
	internal class ProfileCsvPointTool : IProfileCsvOptionalBaseHeightTool
	{
		private double value;

		/// <summary>
		/// Meaningful only while value is not NaN; drawing checks value before using this index.
		/// </summary>
		private int valueIndex;

		private static readonly Size PointSize = new Size(5, 5);

		private readonly ProfileCsvChartMouseOperation mouseOperation;

		private readonly ProfileResult profileResult;

		private readonly M3DProfileChartControl profileChartControl;

		public event EventHandler ValueChanged;

		public double Value
		{
			get
			{
				return this.value;
			}
		}

		public ProfileCsvPointTool(M3DProfileChartControl profileChartControl, ProfileResult profileResult, ProfileCsvChartMouseOperation mouseOperation)
		{
			this.value = double.NaN;
			this.profileChartControl = profileChartControl;
			this.profileResult = profileResult;
			this.mouseOperation = mouseOperation;
		}

		public void Initialize()
		{
			this.value = double.NaN;
			this.mouseOperation.Plot += this.mouseOperation_Plot;
			this.profileChartControl.Chart.M3DChartAfterDraw += this.Chart_AfterDraw;
		}

		public void Uninitialize()
		{
			this.value = double.NaN;
			this.profileChartControl.Chart.M3DChartAfterDraw -= this.Chart_AfterDraw;
			this.mouseOperation.Plot -= this.mouseOperation_Plot;
		}

		private void mouseOperation_Plot(object sender, MouseEventArgs e)
		{
			PointF chartValue = this.profileChartControl.PositionToValue(e.Location);
			int index = this.profileResult.XToIndex((double)chartValue.X);
			// Clicks that map outside the sample range are ignored, which leaves the previous pick
			// intact.
			if (0 <= index && index < this.profileResult.AveHeightList.Length)
			{
				this.valueIndex = index;
				double height = this.profileResult.AveHeightList[this.valueIndex];
				// Clicking a different sample with an equal height raises no event, but the marker
				// still moves because valueIndex has already been updated.
				if (double.IsNaN(this.value) || this.value != height)
				{
					this.value = height;
					if (this.ValueChanged != null)
					{
						this.ValueChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		private void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
		{
			// Nothing is drawn until a point has been picked.
			if (!double.IsNaN(this.value))
			{
				g.ClipRectangle(this.profileChartControl.DisplayChartBounds);
				try
				{
					Size profileChartFigureDrawingSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(ProfileCsvPointTool.PointSize);
					int width = profileChartFigureDrawingSize.Width;
					int height = profileChartFigureDrawingSize.Height;
					int halfWidth = width / 2;
					int halfHeight = height / 2;
					// The sample's chart-space X and height are turned into pixels, and the square
					// is centered on that pixel.
					PointF location = new PointF((float)this.profileResult.IndexToX(this.valueIndex), (float)this.profileResult.AveHeightList[this.valueIndex]);
					Point point = this.profileChartControl.ValueToPosition(location);
					g.FillRectangle(Brushes.Red, point.X - halfWidth, point.Y - halfHeight, width, height);
				}
				finally
				{
					g.UnClip();
				}
				this.profileChartControl.Chart.Invalidate();
			}
		}
	}
}
