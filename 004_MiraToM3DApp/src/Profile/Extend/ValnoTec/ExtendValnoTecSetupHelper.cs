/*
 * Registers the ValnoTec extension with the profile chart in two steps. SetupProfileChartControl
 * builds the tab page for the shared option-type key, registers the page's command set under that
 * key and adds the page to the chart's measurement controls. SetupExtendProfileToolSet then looks
 * that command set up by the same key. It builds the tool around it and adds two drawers, one for
 * VSI and one for valve abrasion-loss results, both sharing a figure manager with the tool.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;

namespace MiraTo.M3DApp.Profile.Extend.ValnoTec
{

	/// <summary>
	/// Wires the ValnoTec extension into the profile chart: tab page, command set, tool and drawers.
	/// </summary>
	public static class ExtendValnoTecSetupHelper
	{

		public static void SetupProfileChartControl(IProfileChartControl chartControl,ProfileChartCommandSet commands)
		{
			// The singleton key links the command set registered here to the lookup in
			// SetupExtendProfileToolSet; a different instance would not be found there.
			IExtendProfileType extendValnoTecOptionType = ExtendValnoTecOptionType.Instance;
			ExtendValnoTecToolTabPageControl extentValnoTecToolControl =
				new ExtendValnoTecToolTabPageControl(extendValnoTecOptionType);
			// The tab page owns its command set; registering it under the key is what lets the
			// tool find it later.
			commands.ExtendCommands.AddOptionCommandSet(extendValnoTecOptionType, extentValnoTecToolControl.Commands);
			chartControl.ProfileMeasurementControls.AddExtendProfileTool(extentValnoTecToolControl);
		}

		/// <summary>
		/// Must run after SetupProfileChartControl, because the command set is looked up and cast
		/// to ExtendValnoTecCommandSet.
		/// </summary>
		public static void SetupExtendProfileToolSet(
			ExtendProfileToolSet toolSet,
			D3MeasurementDocument document,
			ExtendProfileCommandSet extendCommands,
			ProfileChartOperator chartOperator,
			ExtendProfileMouseOperation extendOperation,
			IProfileChartControl profileChartControl,
			ExtendProfileSetting setting,
			ExtendProfileSelectResultOperation selectResultOperation,
			ExtendValnoTecSettings ownSettings)
		{
			// One figure manager is passed to the tool and to both drawers, so all three work on
			// the same figure collection. The tool's constructor also sorts it.
			ExtendProfileMeasurementFigureManager figureManager = new ExtendProfileMeasurementFigureManager();
            ExtendProfileToolBase extendValnoTecTool =
				new ExtendValnoTecTool(document, (ExtendValnoTecCommandSet)extendCommands.GetOptionCommandSet(ExtendValnoTecOptionType.Instance),
				                    extendOperation, selectResultOperation, chartOperator, profileChartControl,
									figureManager, ownSettings);

			IExtendProfileDrawer extendValnoTecDrawer =
				new ExtendVsiAbrasionLossDrawer(figureManager, setting, profileChartControl.ChartControls);
			toolSet.AddDrawer(extendValnoTecDrawer);

			// The variable is reused for the second drawer; each drawer is added to the tool set
			// as soon as it is built.
			extendValnoTecDrawer = new ExtendValveAbrasionLossDrawer(figureManager, setting, profileChartControl.ChartControls);
			toolSet.AddDrawer(extendValnoTecDrawer);

			// The tool is registered under the same singleton key that was used for the command
			// set.
			toolSet.AddTool(ExtendValnoTecOptionType.Instance, extendValnoTecTool);
		}
	}
}
