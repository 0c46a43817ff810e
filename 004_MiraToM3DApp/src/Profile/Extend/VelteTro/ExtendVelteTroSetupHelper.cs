/*
 * Registers the VelteTro extension with the profile chart's commands, tool views, drawers and
 * tools, all keyed by the single ExtendVelteTroOptionType instance.
 */
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.VelteTro;

namespace MiraTo.M3DApp.Profile.Extend.VelteTro
{
	public static class ExtendVelteTroSetupHelper
	{
		/// <summary>
		/// Builds the VelteTro tool tab page, adds its commands to the extended command set under
		/// the option key, and adds the page to the measurement controls.
		/// </summary>
		public static void SetupProfileChartControl(IProfileChartControl chartControl, ProfileChartCommandSet commands)
		{
			IExtendProfileType extendProfileType = ExtendVelteTroOptionType.Instance;

			ExtendVelteTroToolTabPageControl extendDrarizoMpToolBar = new ExtendVelteTroToolTabPageControl(
				extendProfileType
			);

			// コマンドを組み立てる。
			commands.ExtendCommands.AddOptionCommandSet(extendProfileType, extendDrarizoMpToolBar.Commands);

			// 測定ツールビューを組み立てる。
			chartControl.ProfileMeasurementControls.AddExtendProfileTool(extendDrarizoMpToolBar);
		}

		public static void SetupExtendProfileToolSet(ExtendProfileToolSet toolSet, D3MeasurementDocument document, ExtendProfileCommandSet extendCommands, ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation, MeasurementController measurementController, IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
		{
			toolSet.AddDrawer(new ExtendVelteTroCirculalityDrawer(document, setting, profileChartControl.ChartControls));

			// The cast expects an ExtendVelteTroCommandSet registered under the same key, so
			// SetupProfileChartControl has to run before this method.
			ExtendProfileToolBase extendMpTool = new ExtendVelteTroTool(document, measurementController, 
				(ExtendVelteTroCommandSet)extendCommands.GetOptionCommandSet(ExtendVelteTroOptionType.Instance), chartOperator, extendOperation, profileChartControl, setting, selectResultOperation);
			toolSet.AddTool(ExtendVelteTroOptionType.Instance, extendMpTool);
		}
	}
}
