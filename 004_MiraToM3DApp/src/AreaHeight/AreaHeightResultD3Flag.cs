/*
 * Flag shown in the 3D view for an area height result. It is placed at the result's center and
 * labelled with its bracketed number.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;

namespace MiraTo.M3DApp.AreaHeight {
	internal sealed class AreaHeightResultD3Flag : MiraTo.M3DApp.Common.MeasurementResult.MeasurementResultD3Flag<AreaHeightResult> {
		public override void DefaultLocation() {
			System.Drawing.Point pt = this.Result.Center;
			this.Flag.Position = pt;
		}
		public override void UpdateText() {
			this.Text = AreaHeightResultTextUtility.CreateTextString(base.Numbering, this);
		}
	}
}
