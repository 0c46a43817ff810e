/*
 * Builds the label text for a point-height result as its number in brackets followed by the
 * formatted height; for example, number 3 gives "[3]" followed by the value string.
 */
using MiraTo.M3DApp.Common;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.PointHeightEx
{
	static class PointHeightExResultTextUtility
	{
		public static string CreateTextString(IMeasurementResultNumbering numbering, IPointHeightExResult result)
		{
			D3Measurement.MeasurementValue value = result.PointHeight.Value;
			return string.Format(
				"[{0}]{1}",
				numbering.GetNumber(result),
				MeasurementValueStringMaker.GetPointHeightString(value));
		}
	}
}
