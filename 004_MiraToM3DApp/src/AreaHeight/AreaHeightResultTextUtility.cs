/*
 * Builds the label text for an area height result: its number in brackets, e.g. 3 gives "[3]".
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Geometry;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.AreaHeight {
	internal static class AreaHeightResultTextUtility {

		public static string CreateTextString( IMeasurementResultNumbering numbering, IMeasurementResultText text ) {
			return string.Format( "[{0}]", numbering.GetNumber( text.Result ) );
		}
	}
}
