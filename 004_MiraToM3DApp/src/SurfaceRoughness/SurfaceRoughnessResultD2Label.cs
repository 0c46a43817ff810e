using System.Drawing;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.SurfaceRoughness
{
	/// <summary>
	/// Surface-roughness result label for the 2D view: placed at the centre of the ROI's outer
	/// rectangle and captioned with the bracketed result number.
	/// </summary>
	internal sealed class SurfaceRoughnessResultD2Label : MeasurementResultD2Label<MeasurementResultD2LabelModel, SurfaceRoughnessResult>
	{
		public override void DefaultLocation()
		{
			Rectangle bounds = this.Result.Roi.OuterRectangle;
			this.D2LabelModel.D2Model.Location = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
		}

		public override void UpdateText()
		{
			this.Text = string.Format("[{0}]", base.Numbering.GetNumber(this.Result));
		}
	}
}
