/*
 * A filter reports which data it edits, runs on height and brightness data with an untyped
 * parameter, and judges its untyped result.
 */
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.OptoCombFilter
{
	internal interface IOptoCombFilter
	{
		bool IsEditHeightData { get; }
		bool IsEditLightData { get; }

		object Do(BinFormatHeightData heightData,
				  BinFormatBrightnessData lightData,
				  object parameter);

		bool JudgeResult(object result);
	}
}
