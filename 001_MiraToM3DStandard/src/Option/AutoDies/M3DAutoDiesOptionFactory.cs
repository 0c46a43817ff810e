/*
 * Factory decorator for AutoDies. It lets the wrapped factory build each profile chart control and
 * extend-profile tool set, then hands the built object to ExtendAutoDiesSetupHelper for extra
 * setup before returning it. Every other creation call falls through to M3DOptionFactory, which
 * forwards it unchanged.
 */
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.AutoDies;

namespace MiraTo.M3DStandard.Option.AutoDies
{
    /// <summary>
    /// 自動金型解析向けのIM3DFactory
    /// </summary>
    internal class M3DAutoDiesOptionFactory : M3DOptionFactory
    {
        /// <summary>
        /// Takes the factory to decorate; all forwarding of the creation calls not overridden here
        /// is done by M3DOptionFactory.
        /// </summary>
        public M3DAutoDiesOptionFactory(IM3DFactory _baseFactory)
            : base(_baseFactory)
        {
        }

        /// <summary>
        /// プロファイル用チャートの生成
        /// </summary>
        /// <param name="_commands">プロファイル用コマンドセット</param>
        /// <returns>プロファイル用チャート</returns>
        public override IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
        {
            // The chart is built first and configured afterwards, so the helper works on a
            // finished control with the same command set the chart was created from.
            var control =  base.CreateProfileChartControl(_commands);
            ExtendAutoDiesSetupHelper.SetupProfileChartControl(control, _commands);
            return control;
        }

        /// <summary>
        /// プロファイル拡張機能を形成するツールたちを生成する。
        /// </summary>
        /// <param name="document">測定データ</param>
        /// <param name="extendCommands"></param>
        /// <param name="chartOperator"></param>
        /// <param name="extendOperation"></param>
        /// <param name="measurementController"></param>
        /// <param name="profileChartControl"></param>
        /// <param name="setting"></param>
        /// <param name="selectResultOperation"></param>
        /// <returns></returns>
        public override ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document,
                                                                        ExtendProfileCommandSet extendCommands,
                                                                        ProfileChartOperator chartOperator,
                                                                        ExtendProfileMouseOperation extendOperation,
                                                                        MeasurementController measurementController,
                                                                        IProfileChartControl profileChartControl,
                                                                        ExtendProfileSetting setting,
                                                                        ExtendProfileSelectResultOperation selectResultOperation)
        {
            var toolset = base.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation);
            // The helper receives only the document, chart control, commands and chart operator;
            // the other arguments reach the wrapped factory alone.
            ExtendAutoDiesSetupHelper.SetupExtendProfileToolSet(toolset, document, profileChartControl, extendCommands, chartOperator);
            return toolset;
        }
    }
}
