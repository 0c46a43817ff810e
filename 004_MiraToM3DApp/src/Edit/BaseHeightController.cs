/*
 * Runs a modal dialog in which the user picks a raw base height, which is then returned through
 * ResultHeight. Do fills the form with an editing copy of the document data, builds a table from
 * trackbar positions to heights, and places a yellow cutter plane in the 3D view. The trackbar,
 * the spin box and a rectangle drawn in the 2D view can each set the height. Their handlers keep
 * the other control, the height caption and the cutter in step. The handlers read form, cutter,
 * rectOperation and trackHeights, which are all set inside Do, so Do must run first.
 */
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DApp.D3View;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.ViewerModel;
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using MiraTo.M3DApp.Common.ControlOperation;

namespace MiraTo.M3DApp.Edit
{
    class BaseHeightController
    {
		readonly D3MeasurementDocument document;
		BaseHeightForm form = null;
		D2D3RectangleOperation rectOperation = null;
		D3Cutter cutter;
		/// <summary>
		/// Alpha the cutter had when it was created. MoveCutter restores it when the height comes
		/// back inside the visible range after being hidden with alpha 0.
		/// </summary>
		double cutterAlpha;
		/// <summary>
		/// True while a rectangle selection sets the height, so the change handlers leave that
		/// rectangle selected instead of calling Unselect.
		/// </summary>
		bool keepSelection = false;
		/// <summary>
		/// Raw height for each trackbar position, filled by Do. TrackToHeight reads it by index.
		/// </summary>
		int[] trackHeights;
		/// <summary>
		/// Stays int.MinValue until a dialog ends with OK, and is set back to it after any other
		/// result.
		/// </summary>
		int resultHeight = int.MinValue;

		public BaseHeightController(D3MeasurementDocument _document)
		{
			this.document = _document;
		}

		public int ResultHeight { get { return this.resultHeight; } }

		/// <summary>
		/// Lower end of the selectable heights: the smaller of HeightData.MinValue and the clipping
		/// MinZ, so the clipping range always fits inside it.
		/// </summary>
		private int HeightRangeMin
		{
			get
			{ 
				return Math.Min(HeightData.MinValue, this.document.Data.ApplicationData.ClippingData.MinZ);
			}
		}

		/// <summary>
		/// Upper end of the selectable heights: the larger of 65535 and the clipping MaxZ.
		/// </summary>
		private int HeightRangeMax
		{
			get
			{
				return Math.Max(65535, this.document.Data.ApplicationData.ClippingData.MaxZ);
			}
		}

		/// <summary>
		/// Shows the dialog and returns its result. numberOfDecimalDigits sets the spin box
		/// decimals and the "F" format used for the calibrated captions.
		/// </summary>
		public DialogResult Do(Int32 numberOfDecimalDigits)
		{
			var form = this.form = M3DFactory.Instance.CreateBaseHeightForm();

			try
			{
				form.ResetBaseHeightCommand.Execute += this.ResetBaseHeightCommand_Execute;

				Cursor.Current = Cursors.WaitCursor;

				ID3ViewerControlOperation d3Operation = null;

				try
				{
					var d2Control = form.D2Control;
					var d3Control = form.D3Control;

					var heightRangeMin = this.HeightRangeMin;
					var heightRangeMax = this.HeightRangeMax;
					var heightRangeMinValue = this.document.GCalibration.GetCalibValue(heightRangeMin);
					var heightRangeMaxValue = this.document.GCalibration.GetCalibValue(heightRangeMax);
					
					// With Maximum equal to the range width, entry i works out to heightRangeMin +
					// i. The long cast keeps (max - min) * i from overflowing int: a width of
					// 65535 times an i near 65535 is about 4.3e9, which is above int.MaxValue.
					form.BaseHeightTrackCommand.Maximum = (heightRangeMax - heightRangeMin);
					var maxTrack = (int)form.BaseHeightTrackCommand.Maximum;
					trackHeights = new int[maxTrack + 1];
					for (var i = 0; i <= maxTrack; i++)
					{
						trackHeights[i] = (int)((long)(heightRangeMax - heightRangeMin) * i / (long)maxTrack) + heightRangeMin;
					}
					
					form.BaseHeightSpinCommand.SetCoefficient(this.document.GCalibration.Slope, this.document.GCalibration.Intercept);
					form.BaseHeightSpinCommand.Maximum = heightRangeMax;
					form.BaseHeightSpinCommand.Minimum = heightRangeMin;
					form.BaseHeightSpinCommand.Increment = 1;
					form.BaseHeightSpinCommand.DecimalPlaces = numberOfDecimalDigits;

					form.BaseHeightTrackCommand.Execute += this.BaseHeightTrackCommand_Execute;
					form.BaseHeightSpinCommand.Execute += this.BaseHeightSpinCommand_Execute;

					// The view works on a copy made by EdittingUtility.CreateEdittingData, which
					// is disposed when this block ends. The FormClosing handler below clears it
					// from the form before that happens.
					using (var d3data = EdittingUtility.CreateEdittingData(this.document.Data))
					{
						d3data.ApplicationData.ClippingData.Copy(this.document.Data.ApplicationData.ClippingData);
						form.SetData(d3data);
						D3ViewController.ShowDefault(form.D3Control);

						var cal = this.document.GCalibration;
						var captionForm = "F" + numberOfDecimalDigits;
						// Captions for the fixed 65535 and HeightData.MinValue ends show the
						// calibrated value with the raw height in parentheses. captionMaxZ and
						// captionMinZ show only the calibrated ends of the selectable range.
						var captionMaxHeight = string.Format("{0}[{1}] ({2})", this.document.GCalibration.GetCalibValue(65535).ToString(captionForm), cal.UnitString, 65535);
						var captionMinHeight = string.Format("{0}[{1}] ({2})", this.document.GCalibration.GetCalibValue(HeightData.MinValue).ToString(captionForm), cal.UnitString, HeightData.MinValue);
						string captionMaxZ = string.Format("{0}[{1}]", heightRangeMaxValue.ToString(captionForm), cal.UnitString);
						string captionMinZ = string.Format("{0}[{1}]", heightRangeMinValue.ToString(captionForm), cal.UnitString);
						form.InitializeCaption(captionMaxZ, heightRangeMax, captionMinZ, heightRangeMin, captionMaxHeight, captionMinHeight, cal.UnitString);

						rectOperation = new D2D3RectangleOperation(d2Control, d3Control);
						rectOperation.Selected += this.rectOperation_Selected;
						d2Control.SetOperation(rectOperation);

						d3Operation = M3DFactory.Instance.CreateD3ViewerControlOperation(form.D3Control);
						d3Control.SetOperation(d3Operation);

						// The cutter is a yellow plane drawn at the base height. Its starting
						// alpha is saved so it can be hidden with alpha 0 and shown again later.
						cutter = new D3Cutter(d3Control.Renderer, d3data);
						cutter.Color = Color.Yellow;
						cutter.DrawOnModelZ = false;
						cutterAlpha = cutter.Alpha;

						// Hidden from the start when its height lies outside the clipping MinZ to
						// MaxZ range.
						if (cutter.Height < this.document.Data.ApplicationData.ClippingData.MinZ || cutter.Height > this.document.Data.ApplicationData.ClippingData.MaxZ)
							cutter.Alpha = 0d;

						d3Control.Renderer.FrontModels.Add(cutter);

						// Starts at the raw height whose calibrated value is 0, clamped into the
						// selectable range.
						var height = cal.CalcOriginalValue(0);
						height = Math.Min(height, heightRangeMax);
						height = Math.Max(height, heightRangeMin);
						HeightToTrack(height);
						SetHeightCaptionToForm(height);

						Cursor.Current = Cursors.Default;
						form.FormClosing += (object sender, FormClosingEventArgs e) => { form.SetData(null); };
						var result = form.ShowDialog();
						// On OK the height is read back from the trackbar position through
						// trackHeights.
						if (result == DialogResult.OK)
							this.resultHeight = this.TrackToHeight();
						else
							this.resultHeight = int.MinValue;
						return result;
					}
				}
				finally
				{
					// This inner finally disposes the view operations whether the dialog returned
					// or threw. The outer finally detaches the command handlers and disposes the
					// form.
					if (rectOperation != null)
					{
						rectOperation.Selected -= this.rectOperation_Selected;
						rectOperation.Dispose();
						rectOperation = null;
					}

					if (d3Operation != null)
					{
						d3Operation.Dispose();
						d3Operation = null;
					}

					Cursor.Current = Cursors.Default;
				}
			}
			finally
			{
				form.BaseHeightTrackCommand.Execute -= this.BaseHeightTrackCommand_Execute;
				form.BaseHeightSpinCommand.Execute -= this.BaseHeightSpinCommand_Execute;
				form.ResetBaseHeightCommand.Execute -= this.ResetBaseHeightCommand_Execute;

				if (form != null)
					form.Dispose();
			}
		}

		/// <summary>
		/// Sets the height to the mean raw height inside the integer bounding box of the selected
		/// path, not inside the path's own shape. Rows run from Top up to but excluding Bottom, and
		/// columns likewise. A 2 by 3 box averages 6 samples, and an empty box gives height 0. The
		/// sum is a long so that many large samples cannot overflow it.
		/// </summary>
		private void rectOperation_Selected(GraphicsPath obj)
		{
			if (obj == null)
				return;

			var data = form.D3Control.D3ViewerData;
			var bounds = obj.GetBounds();

			long heightSum = 0;
			var heightCount = 0;
			for (var y = (int)bounds.Top; y < (int)bounds.Bottom; y++)
			{
				for (var x = (int)bounds.Left; x < (int)bounds.Right; x++)
				{
					heightSum += data.GetHeight(x, y);
					heightCount++;
				}
			}

			int height = 0;
			if (heightCount > 0)
				height = (int)(heightSum / heightCount);

			// keepSelection makes any change handler raised by HeightToTrack skip Unselect, so the
			// rectangle just drawn stays selected.
			keepSelection = true;
			try
			{
				this.HeightToTrack(height);
			}
			finally
			{
				keepSelection = false;
			}
		}

		/// <summary>
		/// Sets the calibration Intercept to 0, then moves the trackbar to the raw height whose
		/// calibrated value is 0 after that change, clamped into the range.
		/// </summary>
		private void ResetBaseHeightCommand_Execute(object sender, EventArgs e)
		{
			var cal = this.document.GCalibration;
			cal.Intercept = 0;
			var height = cal.CalcOriginalValue(0);
			height = Math.Min(height, this.HeightRangeMax);
			height = Math.Max(height, this.HeightRangeMin);
			this.HeightToTrack(height);
			SetHeightCaptionToForm(height);
		}

		/// <summary>
		/// Runs when the trackbar changes. It returns at once when the height already matches the
		/// cutter. Otherwise it copies the height to the spin box with both handlers detached, so
		/// that write cannot re-enter BaseHeightSpinCommand_Execute. It then updates the caption
		/// and cutter and drops any rectangle selection.
		/// </summary>
		private void BaseHeightTrackCommand_Execute(object sender, EventArgs e)
		{
			var height = TrackToHeight();
			if (height == cutter.Height)
				return;

			form.BaseHeightTrackCommand.Execute -= this.BaseHeightTrackCommand_Execute;
			form.BaseHeightSpinCommand.Execute -= this.BaseHeightSpinCommand_Execute;
			try
			{
				form.BaseHeightSpinCommand.Value = height;
			}
			finally
			{
				form.BaseHeightTrackCommand.Execute += this.BaseHeightTrackCommand_Execute;
				form.BaseHeightSpinCommand.Execute += this.BaseHeightSpinCommand_Execute;
			}

			SetHeightCaptionToForm(height);
			MoveCutter(height);
			if (!this.keepSelection)
				rectOperation.Unselect();
		}

		private void HeightToTrack(int _height)
		{
			var trackMax = (int)this.form.BaseHeightTrackCommand.Maximum;
			// Inverse of the trackHeights table: maps the height linearly onto 0..Maximum and then
			// clamps. HeightRangeMin gives 0 and HeightRangeMax gives Maximum. The long cast keeps
			// the product from overflowing int.
			var trackValue = (int)((long)(_height - this.HeightRangeMin) * trackMax / (this.HeightRangeMax - this.HeightRangeMin));
			trackValue = (int)Math.Min(trackValue, this.form.BaseHeightTrackCommand.Maximum);
			trackValue = (int)Math.Max(trackValue, this.form.BaseHeightTrackCommand.Minimum);
			this.form.BaseHeightTrackCommand.Value = trackValue;
		}

		private int TrackToHeight()
		{
			return this.trackHeights[(int)this.form.BaseHeightTrackCommand.Value];
		}

		/// <summary>
		/// Runs when the spin box changes. It takes the same steps as the trackbar handler, but
		/// moves the trackbar through HeightToTrack.
		/// </summary>
		private void BaseHeightSpinCommand_Execute(object sender, EventArgs e)
		{
			var height = form.BaseHeightSpinCommand.Value;
			if (height == cutter.Height)
				return;

			form.BaseHeightTrackCommand.Execute -= this.BaseHeightTrackCommand_Execute;
			form.BaseHeightSpinCommand.Execute -= this.BaseHeightSpinCommand_Execute;
			try
			{
				this.HeightToTrack(height);
			}
			finally
			{
				form.BaseHeightTrackCommand.Execute += this.BaseHeightTrackCommand_Execute;
				form.BaseHeightSpinCommand.Execute += this.BaseHeightSpinCommand_Execute;
			}

			SetHeightCaptionToForm(height);
			MoveCutter(height);
			if (!this.keepSelection)
				rectOperation.Unselect();
		}

		private void SetHeightCaptionToForm(int _height)
		{
			form.SetHeightCaption(string.Format("({0})", _height));
		}

		/// <summary>
		/// Shows the cutter only when the height lies in the visible Z range: the clipping
		/// MinZ..MaxZ when Z clipping is on, otherwise the whole selectable range. Outside that
		/// range its alpha is 0. The 3D control is rendered afterwards.
		/// </summary>
		private void MoveCutter(int height)
		{
			int maxHeight, minHeight;
			if (this.document.Data.ApplicationData.ClippingData.ClipZ)
			{
				maxHeight = this.document.Data.ApplicationData.ClippingData.MaxZ;
				minHeight = this.document.Data.ApplicationData.ClippingData.MinZ;
			}
			else
			{
				maxHeight = this.HeightRangeMax;
				minHeight = this.HeightRangeMin;
			}

			cutter.Height = height;
			if (height < minHeight || height > maxHeight)
				cutter.Alpha = 0;
			else
				cutter.Alpha = cutterAlpha;

			form.D3Control.Render();
		}	
	}
}
