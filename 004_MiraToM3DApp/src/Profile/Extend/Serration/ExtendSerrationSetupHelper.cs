/*
 * Wires the serration option into the profile chart in two steps, both keyed by the single
 * ExtendSerrationOptionType instance. SetupProfileChartControl creates the tool tab page,
 * registers its commands under that key and adds the page to the measurement controls.
 * SetupExtendProfileToolSet later fetches those commands by the same key, casts them to
 * ExtendSerrationCommandSet and builds the serration tool with them.
 */
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.Serration;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーションのコントロールの初期化を行うクラスです。
    /// </summary>
    public static class ExtendSerrationSetupHelper
    {
        public static void SetupProfileChartControl(IProfileChartControl chartControl, ProfileChartCommandSet commands)
        {

            // 拡張プロファイルの準備をする
            var type = ExtendSerrationOptionType.Instance;
            var extendSerrationToolPage = new ExtendSerrationToolTabPageControl(type);
            commands.ExtendCommands.AddOptionCommandSet(type, extendSerrationToolPage.Commands);
            chartControl.ProfileMeasurementControls.AddExtendProfileTool(extendSerrationToolPage);
        }
        public static void SetupExtendProfileToolSet(ExtendProfileToolSet toolSet, ResultCollection results, ExtendProfileCommandSet extendCommands, ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation, IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
        {
            // The cast relies on the command set that SetupProfileChartControl registered under
            // this same key.
            ExtendProfileToolBase serrationTool = new ExtendSerrationTool((ExtendSerrationCommandSet)extendCommands.GetOptionCommandSet(ExtendSerrationOptionType.Instance), chartOperator, extendOperation, profileChartControl, setting, selectResultOperation, results);
            toolSet.AddTool(ExtendSerrationOptionType.Instance, serrationTool);
        }
    }
}
