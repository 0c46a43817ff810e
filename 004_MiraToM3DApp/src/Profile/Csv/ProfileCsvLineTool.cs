/*
 * Lets the user derive a base height from a line fitted through two plotted points on the profile
 * chart. The first Plot anchors a sample index, which is drawn as a red square. Each cursor move
 * then rebuilds a gray preview line through the anchor and the hovered index. A second Plot at a
 * different index fits the line, evaluates it at the X midpoint and snaps the result to a height
 * level. That height is published as Value and shown as a red horizontal colour line. Initialize
 * must run before any plotting, because it creates the colour line that SetValue writes to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Csv
{
	internal class ProfileCsvLineTool : IProfileCsvOptionalBaseHeightTool
	{
		/// <summary>
		/// NaN means no base height has been chosen.
		/// </summary>
		private double value;

		/// <summary>
		/// Holds zero, one or two sample indices. Index 0 is the anchor and index 1 is the
		/// follower, which cursor moves and the second Plot overwrite.
		/// </summary>
		private List<int> plotIndexList;

		/// <summary>
		/// Line fitted through plotIndexList; null while fewer than two points exist, after a value
		/// is committed, or when fitting returns null.
		/// </summary>
		private ExtendLine line;

		/// <summary>
		/// Marks Value on the vertical axis. It is created in Initialize, and removed and disposed
		/// in Uninitialize.
		/// </summary>
		private M3DChartColorLine colorLine;

		private readonly ProfileCsvChartMouseOperation mouseOperation;

		private readonly ProfileResult profileResult;

		private readonly M3DProfileChartControl profileChartControl;

		/// <summary>
		/// Unscaled size of the anchor square; M3DApplicationScale adjusts it at draw time.
		/// </summary>
		private static readonly Size PointSize = new Size(5, 5);

		private readonly CommandComponent clearCommand;

		public event EventHandler ValueChanged;

		public double Value
		{
			get
			{
				return this.value;
			}
		}

		public ProfileCsvLineTool(M3DProfileChartControl profileChartControl, ProfileResult profileResult, ProfileCsvChartMouseOperation mouseOperation, CommandComponent clearCommand)
		{
			this.plotIndexList = new List<int>();
			this.value = double.NaN;
			this.profileChartControl = profileChartControl;
			this.profileResult = profileResult;
			this.mouseOperation = mouseOperation;
			this.clearCommand = clearCommand;
			// This subscription is made once here and is not removed by Uninitialize.
			this.clearCommand.Execute += new EventHandler(this.clearCommand_Execute);
		}

		public void Initialize()
		{
			// If Initialize is called twice without Uninitialize, the existing colour line is
			// reused instead of a second one being added.
			if (this.colorLine == null)
			{
				this.colorLine = new M3DChartColorLine();
				this.colorLine.Color = Color.Red;
				this.colorLine.Axis = this.profileChartControl.VerticalAxis;
				// Kept hidden until a value exists and not draggable, so only plotting can change
				// the displayed height.
				this.colorLine.Active = false;
				this.colorLine.AllowDrag = false;
				this.colorLine.Width = M3DApplicationScale.GetProfileChartLineDrawingWidthF(this.colorLine.Width);
				this.profileChartControl.Chart.ColorLines.Add(this.colorLine);
			}
			// Clear has to come after the colour line exists, because SetValue dereferences it.
			this.Clear();
			this.mouseOperation.Plot += this.mouseOperation_Plot;
			this.mouseOperation.CursorMove += this.mouseOperation_CursorMove;
			this.profileChartControl.Chart.M3DChartAfterDraw += this.Chart_AfterDraw;
		}

		public void Uninitialize()
		{
			this.Clear();
			this.profileChartControl.Chart.M3DChartAfterDraw -= this.Chart_AfterDraw;
			this.mouseOperation.Plot -= this.mouseOperation_Plot;
			this.mouseOperation.CursorMove -= this.mouseOperation_CursorMove;
			if (this.colorLine != null)
			{
				// The line is removed from the chart before it is disposed, so the chart never
				// holds a disposed line.
				this.profileChartControl.Chart.ColorLines.Remove(this.colorLine);
				this.colorLine.Dispose();
				this.colorLine = null;
			}
		}

		private void Clear()
		{
			this.plotIndexList.Clear();
			this.line = null;
			this.clearCommand.Enabled = false;
			// Resets Value to NaN without raising ValueChanged.
			this.SetValue(double.NaN);
		}

		private void SetValue(double newValue)
		{
			this.value = newValue;
			// NaN hides the colour line rather than positioning it at NaN.
			if (double.IsNaN(newValue))
			{
				this.colorLine.Active = false;
				return;
			}
			this.colorLine.Value = this.value;
			this.colorLine.Active = true;
		}

		private void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
		{
			// Clipping to the plot area keeps markers for off-screen samples from spilling over
			// the axes; UnClip in finally always restores it.
			g.ClipRectangle(this.profileChartControl.DisplayChartBounds);
			try
			{
				// Only the anchor gets a square; the second point appears only as an end of the
				// gray line.
				if (this.plotIndexList.Count >= 1)
				{
					int plotIndex = this.plotIndexList[0];
					Size profileChartFigureDrawingSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(ProfileCsvLineTool.PointSize);
					int width = profileChartFigureDrawingSize.Width;
					int height = profileChartFigureDrawingSize.Height;
					int halfWidth = width / 2;
					int halfHeight = height / 2;
					PointF location = new PointF((float)this.profileResult.IndexToX(plotIndex), (float)this.profileResult.AveHeightList[plotIndex]);
					Point point = this.profileChartControl.ValueToPosition(location);
					// The square is centered on the sample. For example, a scaled size of 5×5
					// gives a half size of 2, so the square starts 2 pixels left of and above the
					// point.
					g.FillRectangle(Brushes.Red, point.X - halfWidth, point.Y - halfHeight, width, height);
				}
				if (this.line != null)
				{
					// The chart's pen is restored in finally, so drawing done after this handler
					// uses the original pen.
					Steema.TeeChart.Drawing.ChartPen pen = g.Pen;
					using (Steema.TeeChart.Drawing.ChartPen chartPen = new Steema.TeeChart.Drawing.ChartPen(Color.Gray))
					{
						chartPen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(chartPen.Width);
						g.Pen = chartPen;
						try
						{
							// The fitted function is mapped to chart-space endpoints using both
							// the XY and Z calibrations.
							LineRoi lineLocationOnChart = ExtendLineTool.GetLineLocationOnChart(this.line.Func, this.profileResult.XYCalibration, this.profileResult.ZCalibration, this.profileChartControl.Chart);
							g.Line(lineLocationOnChart.Start, lineLocationOnChart.End);
						}
						finally
						{
							g.Pen = pen;
						}
					}
				}
			}
			finally
			{
				g.UnClip();
			}
			this.profileChartControl.Chart.Invalidate();
		}

		private void mouseOperation_Plot(object sender, MouseEventArgs e)
		{
			// The click pixel is mapped to a chart X and then to a sample index. Indices outside
			// AveHeightList are ignored, so clicks beyond the profile do nothing.
			PointF chartValue = this.profileChartControl.PositionToValue(e.Location);
			int index = this.profileResult.XToIndex((double)chartValue.X);
			if (0 <= index && index < this.profileResult.AveHeightList.Length)
			{
				if (this.plotIndexList.Count <= 0)
				{
					this.clearCommand.Enabled = true;
					this.plotIndexList.Add(index);
					// Starting a new pick discards any previous base height and notifies
					// listeners. The return only ends the method early; no other code would run
					// after it.
					if (!double.IsNaN(this.value))
					{
						this.SetValue(double.NaN);
						if (this.ValueChanged != null)
						{
							this.ValueChanged(this, EventArgs.Empty);
							return;
						}
					}
				}
				else if (this.plotIndexList[0] != index)
				{
					// A cursor move may already have added the follower index; in that case it is
					// overwritten rather than appended. A second click on the anchor's own index
					// is ignored.
					if (this.plotIndexList.Count == 1)
					{
						this.plotIndexList.Add(index);
					}
					else
					{
						this.plotIndexList[this.plotIndexList.Count - 1] = index;
					}
					// When fitting fails, both points are kept, so another click can retry with a
					// different follower.
					this.line = ExtendLineTool.MakeMeasureResult(this.plotIndexList, this.profileResult);
					if (this.line == null)
					{
						return;
					}
					double startX = this.profileResult.IndexToX(this.plotIndexList[0]);
					double endX = this.profileResult.IndexToX(this.plotIndexList[1]);
					if (startX > endX)
					{
						double swap = startX;
						startX = endX;
						endX = swap;
					}
					CalibrationUnit unit = ExtendLine.GetUnit(this.profileResult.XYCalibration, this.profileResult.ZCalibration);
					// Midpoint of the two sample X positions, for example startX 2.0 and endX 6.0
					// give 4.0.
					double centerX = (endX - startX) / 2.0 + startX;
					// The line function works in the unit given by ExtendLine.GetUnit, so X is
					// converted into that unit before Calc, and the height is converted back to
					// the Z unit afterwards.
					centerX = Calibration.Convert(centerX, this.profileResult.XYCalibration.Unit, unit);
					double baseHeight = this.line.Func.Calc(centerX);
					baseHeight = Calibration.Convert(baseHeight, unit, this.profileResult.ZCalibration.Unit);
					// The round trip through a height level snaps the height to a representable
					// level before it is compared or stored.
					int heightLevel = this.profileResult.YToHeight(baseHeight);
					baseHeight = this.profileResult.HeightToY(heightLevel);
					// When the snapped height equals the current Value, the points and line stay
					// and no event is raised. Otherwise they are cleared and the new value is
					// published.
					if (double.IsNaN(this.value) || this.value != baseHeight)
					{
						this.plotIndexList.Clear();
						this.line = null;
						this.SetValue(baseHeight);
						if (this.ValueChanged != null)
						{
							this.ValueChanged(this, EventArgs.Empty);
						}
					}
					// The clear command is disabled after a second plot whether or not the value
					// changed.
					this.clearCommand.Enabled = false;
				}
			}
		}

		private void mouseOperation_CursorMove(object sender, MouseEventArgs e)
		{
			// Only acts once an anchor exists. It updates the preview line but never changes
			// Value.
			if (this.plotIndexList.Count > 0)
			{
				PointF chartValue = this.profileChartControl.PositionToValue(e.Location);
				int index = this.profileResult.XToIndex((double)chartValue.X);
				if (0 <= index && index < this.profileResult.AveHeightList.Length)
				{
					if (this.plotIndexList[0] != index)
					{
						if (this.plotIndexList.Count == 1)
						{
							this.plotIndexList.Add(index);
						}
						else
						{
							this.plotIndexList[this.plotIndexList.Count - 1] = index;
						}
						this.line = ExtendLineTool.MakeMeasureResult(this.plotIndexList, this.profileResult);
					}
				}
			}
		}

		private void clearCommand_Execute(object sender, EventArgs e)
		{
			this.Clear();
		}
	}
}
