/*
 * Wires the step-measurement extension into the profile chart in two steps.
 * SetupProfileChartControl builds the extension's tab page, seeds its averaging commands from the
 * saved settings, and registers its command set under the ExtendSyteVexOptionType singleton.
 * SetupExtendProfileToolSet then adds a depth drawer and an ExtendSyteVexTool. The tool is built
 * on the command set found under that same key, so that command set must already be registered in
 * the ExtendProfileCommandSet passed in.
 */
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Profile.Extend.SyteVex;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// 段差拡張を組み込むための機能を提供します。
    /// </summary>
    public static class ExtendSyteVexSetupHelper
    {
        /// <summary>
        /// 指定したオブジェクトに段差拡張を組み込みます。
        /// </summary>
        /// <param name="chartControl">プロファイルチャートの制御を行うクラス</param>
        /// <param name="commands">チャート表示に使用するコマンドセット。</param>
        /// <param name="ownSettings">独自設定。</param>
        public static void SetupProfileChartControl(IProfileChartControl chartControl,
            ProfileChartCommandSet commands,
            ExtendSyteVexSettings ownSettings)
        {
            // The singleton is the shared key; the tab page, the command registration and the tool
            // all use this same instance.
            IExtendProfileType extendType = ExtendSyteVexOptionType.Instance;

            // 段差計測用のタブを作成するクラスを取得する。
            ExtendSyteVexToolTabPageControl tabPage = new ExtendSyteVexToolTabPageControl(extendType);
            // The cast requires that the tab page builds an ExtendSyteVexCommandSet; any other
            // command set type throws an InvalidCastException here.
            ExtendSyteVexCommandSet extentCommands = (ExtendSyteVexCommandSet)tabPage.Commands;
            // Copies the saved line count and pitch into the averaging commands, so the tab opens
            // with the stored values.
            extentCommands.AverageCommands.LineValueCommand.Value = ownSettings.AverageBasisProfileLineCount;
            extentCommands.AverageCommands.PitchValueCommand.Value = ownSettings.AverageBasisProfilePitch;
            // Registered under the singleton so that SetupExtendProfileToolSet can look it up
            // again with GetOptionCommandSet.
            commands.ExtendCommands.AddOptionCommandSet(extendType, extentCommands);

            chartControl.ProfileMeasurementControls.AddExtendProfileTool(tabPage);
        }

        /// <summary>
        /// 指定したフィルタユニットに段差計測用のフィルタを追加します。
        /// </summary>
        /// <param name="toolSet">ツールセットを受け取るオブジェクト。</param>
        /// <param name="document">測定結果のドキュメント。</param>
        /// <param name="extendCommands">拡張で使用するコマンドのセット。</param>
        /// <param name="chartOperator">プロファイルチャートの操作を行うためのオブジェクト。</param>
        /// <param name="extendOperation">プロファイル拡張クラスの操作を行うためのオブジェクト。</param>
        /// <param name="measurementController">搬送制御を行うオブジェクト。</param>
        /// <param name="profileChartControl">プロファイルチャートのコントロールを行うオブジェクト。</param>
        /// <param name="setting">プロファイルチャートに関する共通設定。</param>
        /// <param name="selectResultOperation">選択中の結果を表示するためのクラス。</param>
        /// <param name="comparisonBaseSectionDataFolder">比較段差計測の位置情報を保存するルートフォルダです。</param>
        /// <param name="ownSettings">独自設定。</param>
        public static void SetupExtendProfileToolSet(ExtendProfileToolSet toolSet,
            D3MeasurementDocument document,
            ExtendProfileCommandSet extendCommands,
            ProfileChartOperator chartOperator,
            ExtendProfileMouseOperation extendOperation,
            MeasurementController measurementController,
            IProfileChartControl profileChartControl,
            ExtendProfileSetting setting,
            ExtendProfileSelectResultOperation selectResultOperation,
            string comparisonBaseSectionDataFolder,
            ExtendSyteVexSettings ownSettings)
        {
            // ツールセットにドロワを追加する
            IExtendProfileDrawer mm3Drawer = new Extend.Depth.ExtendDepthDrawer(document, setting, profileChartControl.ChartControls);
            // The drawer is added before the tool and is not tied to any one measuring method.
            toolSet.AddDrawer(mm3Drawer);

            //高低
            ExtendProfileToolBase solarTool = new ExtendSyteVexTool(document,
                (ExtendSyteVexCommandSet)extendCommands.GetOptionCommandSet(ExtendSyteVexOptionType.Instance),
                chartOperator,
                extendOperation,
                measurementController,
                profileChartControl,
                setting,
                selectResultOperation,
                new Comparison.ExtendSyteVexComparisonSectionDataList(new Comparison.ExtendSyteVexComparisonSectionDataPersister(comparisonBaseSectionDataFolder)),
                ownSettings);
            // The tool's comparison list is backed by a persister rooted at
            // comparisonBaseSectionDataFolder. The command set cast above throws
            // InvalidCastException if the entry under the key is not an ExtendSyteVexCommandSet.
            // The tool is registered under the same key its commands were fetched with.
            toolSet.AddTool(ExtendSyteVexOptionType.Instance, solarTool);
        }
    }
}
