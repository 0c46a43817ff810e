using System.Drawing;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.SurfaceRoughness
{
	/// <summary>
	/// Surface-roughness result flag for the 3D view: placed at the centre of the ROI's outer
	/// rectangle and captioned with the bracketed result number, like the 2D label.
	/// </summary>
	internal sealed class SurfaceRoughnessResultD3Flag : MeasurementResultD3Flag<SurfaceRoughnessResult>
	{
		public override void DefaultLocation()
		{
			Rectangle bounds = this.Result.Roi.OuterRectangle;
			this.Flag.Position = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
		}

		public override void UpdateText()
		{
			this.Text = string.Format("[{0}]", base.Numbering.GetNumber(this.Result));
		}
	}
}
