/*
 * Factory decorator for RenviTro that adds serration features on top of what the wrapped factory
 * builds. Each override calls through M3DOptionFactory first and then changes the returned object.
 * The window controller gets a layout for one measurement mode, and the result list gets four
 * serration columns after the Rzjis column. The profile chart and extend-profile tool set get
 * serration setup from ExtendSerrationSetupHelper. The class also contributes a setting decorator
 * to the chain that CreateApplicationSetting wraps.
 */
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.Serration;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.WindowLayout;

namespace MiraTo.M3DStandard.Option.RenviTro
{
    /// <summary>
    /// オプション向けのIM3DFactory
    /// </summary>
    internal class M3DRenviTroOptionFactory : M3DOptionFactory
    {
        /// <summary>
        /// Takes the factory to decorate; creation calls not overridden here are forwarded by
        /// M3DOptionFactory.
        /// </summary>
        public M3DRenviTroOptionFactory(IM3DFactory _baseFactory)
            : base(_baseFactory)
        {
        }
        public override WindowController CreateWindowController(DocumentManager _documentManager)
        {
            var controller = base.CreateWindowController(_documentManager);

            // Only the SurfaceRoughness mode is given the horizontal tile layout. Other modes keep the
            // layout from the base controller.
            controller.SetWindowLayout(D3MeasurementMode.SurfaceRoughness
                , new TileHorizontallyWindowLayout());

            return controller;
        }

        /// <summary>
        /// 測定結果一覧コントローラ生成。
        /// </summary>
        /// <param name="_document">測定データ</param>
        /// <param name="_commands">コマンド集合</param>
        /// <param name="_documentManager">ドキュメントマネージャ</param>
        /// <param name="_windowController">ウインドウ制御。</param>
        /// <param name="_setting">アプリケーションの設定</param>
        /// <returns>測定結果リストコントローラ</returns>
        public override IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document,
                                                                                          ICommandSet _commands,
                                                                                          DocumentManager _documentManager,
                                                                                          WindowController _windowController,
                                                                                          ApplicationSetting _setting)
        {
            // The cast throws InvalidCastException if the wrapped factory returns any other
            // IMeasurementResultListController implementation.
            var controller = (MeasurementResultListController)base.CreateResultListController(_document, _commands,
                _documentManager, _windowController, _setting);

            // The columns are copied into a list so that new ones can be inserted in the middle.
            var oldColumns = new System.Collections.Generic.List<IDisplayMeasurementColumn>();
            oldColumns.AddRange(controller.DisplayMeasurementColumns);

            // Stays -1 when no ProfileRoughnessRzjisColumn is present.
            int index = -1;

            for (int i = 0; i < oldColumns.Count; i++)
            {
                // Only the first Rzjis column decides the position; the loop stops there.
                if (oldColumns[i] is ProfileRoughnessRzjisColumn)
                {
                    index = i;
                    break;
                }
            }

            // With columns A, Rzjis, B the index is 1, so the serration columns land at 2 to 5: A,
            // Rzjis, Width, DepthMin, DepthMax, DepthAvg, B; with no Rzjis column they start at
            // position 0.
            var newIndex = index + 1;
            oldColumns.Insert(newIndex++, new SerrationWidthColumn());
            oldColumns.Insert(newIndex++, new SerrationDepthMinColumn());
            oldColumns.Insert(newIndex++, new SerrationDepthMaxColumn());
            oldColumns.Insert(newIndex++, new SerrationDepthAvgColumn());

            // A new array is assigned back because editing the list alone would not change the
            // controller's columns.
            controller.DisplayMeasurementColumns = oldColumns.ToArray();

            return controller;
        }

        /// <summary>
        /// プロファイル用チャートの生成
        /// </summary>
        /// <param name="_commands">プロファイル用コマンドセット</param>
        /// <returns>プロファイル用チャート</returns>
        public override IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
        {
            var control = base.CreateProfileChartControl(_commands);
            // Same build-then-configure order as the AutoDies factory, here with the serration
            // helper.
            ExtendSerrationSetupHelper.SetupProfileChartControl(control, _commands);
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
            var toolset = base.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, 
                measurementController, profileChartControl, setting, selectResultOperation);
            // The helper gets the document's Results rather than the document, together with the
            // mouse operation, setting and select-result operation the base call received.
            ExtendSerrationSetupHelper.SetupExtendProfileToolSet(toolset, document.Results, extendCommands, chartOperator,
                extendOperation ,profileChartControl, setting, selectResultOperation);
            return toolset;
        }

        /// <summary>
        /// オプション拡張アプリケーション設定
        /// </summary>
        /// <returns>オプション拡張アプリケーション設定</returns>
        protected override M3DOptionApplicationSettingDecorator CreateOptionApplicationSetting()
        {
            // The RenviTro setting wraps whatever decorator the inner factories return, which may be
            // null.
            return new M3DRenviTroApplicationSetting(
                    base.CreateOptionApplicationSetting());
        }
    }
}
