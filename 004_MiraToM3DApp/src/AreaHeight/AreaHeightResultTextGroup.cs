/*
 * Text group for area height results that always reports its selected result as unclipped.
 */
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.AreaHeight {
	internal class AreaHeightResultTextGroup<T>:MeasurementResultTextGroup<T, AreaHeightResult>
		where T : IMeasurementResultText, new() {

		public override bool SelectedResultUnclip {
			get {
				return true;
			}
		}
	}
}
