/*
 * Wires the Auto Dies option into the profile chart in two steps, keyed by the same
 * ExtendAutoDiesOptionType.Instance. SetupProfileChartControl creates the tab page, registers the
 * page's command set under that key and adds the page to the measurement controls.
 * SetupExtendProfileToolSet later looks that command set up by the same key, casts it, and builds
 * and registers the tool with it. For that lookup to find the set, call SetupProfileChartControl
 * first on the same ExtendProfileCommandSet.
 */
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.AutoDies;

namespace MiraTo.M3DApp.Profile.Extend.AutoDies
{
    /// <summary>
    /// ExtendAutoDiesSetupHelper
    /// AutoDies用Setup処理を提供
    /// </summary>
    public static class ExtendAutoDiesSetupHelper
    {
        /// <summary>
        /// ProfileToolSetに対してAutoDiesExt用のセットアップを行う
        /// </summary>
        public static void SetupProfileChartControl(IProfileChartControl chartControl, ProfileChartCommandSet commands)
        {
            IExtendProfileType optionType = ExtendAutoDiesOptionType.Instance;

            //ユーザーコントロール追加
            ExtendAutoDiesToolTabPageControl tabPage = new ExtendAutoDiesToolTabPageControl(optionType);
            // Storing the tab page's own commands under the option key lets the tool built later
            // drive the same commands the page shows.
            commands.ExtendCommands.AddOptionCommandSet(optionType, tabPage.Commands);
            chartControl.ProfileMeasurementControls.AddExtendProfileTool(tabPage);
        }

        /// <summary>
        /// ExtendProfileToolToolSetに対してAutoDiesExt用ツールを追加する
        /// </summary>
        public static void SetupExtendProfileToolSet(ExtendProfileToolSet toolSet, D3MeasurementDocument document, IProfileChartControl profileChartControl, ExtendProfileCommandSet extendCommands, ProfileChartOperator chartOperator)
        {
            // AutoDies ツールを生成して登録
            ExtendProfileToolBase extendTool = new ExtendAutoDiesTool(document, (ExtendAutoDiesCommandSet)extendCommands.GetOptionCommandSet(ExtendAutoDiesOptionType.Instance), chartOperator, profileChartControl);
            toolSet.AddTool(ExtendAutoDiesOptionType.Instance, extendTool);
        }
    }
}
