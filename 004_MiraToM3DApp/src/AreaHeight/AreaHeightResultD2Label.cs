/*
 * Label shown in the 2D view for an area height result. It is placed at the result's center, and
 * its text is the result's bracketed number.
 */
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;

namespace MiraTo.M3DApp.AreaHeight {
	internal sealed class AreaHeightResultD2Label : MeasurementResultD2Label<MeasurementResultD2LabelModel, AreaHeightResult> {
		public override void DefaultLocation() {
			System.Drawing.Point pt = this.Result.Center;
			this.D2LabelModel.D2Model.Location = pt;
		}
		public override void UpdateText() {
			this.Text = AreaHeightResultTextUtility.CreateTextString(base.Numbering, this);
		}
	}
}
