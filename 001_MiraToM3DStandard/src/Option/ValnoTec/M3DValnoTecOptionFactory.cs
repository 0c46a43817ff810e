/*
 * Extends the base factory for the abrasion loss option: each override first builds the object
 * through the base class, then adds to it. Profile mode gets a horizontal tile layout, and seven
 * abrasion loss columns go in front of the base result columns. ExtendValnoTecSetupHelper sets up
 * the chart and the extended profile tool set, and the application settings are wrapped so that
 * result CSV auto-save uses the option's own flag.
 */
using System.Collections.Generic;

using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Common.WindowLayout;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.ValnoTec;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option.ValnoTec
{
    internal class M3DValnoTecOptionFactory : M3DOptionFactory
    {
        /// <summary>
        /// Both settings objects come from the initializer, which loads them at startup and saves
        /// them at shutdown.
        /// </summary>
        private ValnoTecApplicationSettings appSettings;
        private ExtendValnoTecSettings extendProfileSettings;

        public M3DValnoTecOptionFactory(IM3DFactory _baseFactory, ValnoTecApplicationSettings _appSettings, ExtendValnoTecSettings _extendProfileSettings)
            : base(_baseFactory)
        {
            this.appSettings = _appSettings;
            this.extendProfileSettings = _extendProfileSettings;
        }

        public override WindowController CreateWindowController(DocumentManager _documentManager)
        {
            var controller = base.CreateWindowController(_documentManager);

            // In Profile mode (where the extended profile tools measure) the windows are tiled
            // horizontally, unlike the depth option.
            controller.SetWindowLayout(D3MeasurementMode.Profile, new TileHorizontallyWindowLayout());
            return controller;
        }

        public override IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, ICommandSet _commands, DocumentManager _documentManager, WindowController _windowController, ApplicationSetting _setting)
        {
            // The cast requires the base factory to return a MeasurementResultListController.
            var result = (MeasurementResultListController)base.CreateResultListController(_document, _commands, _documentManager, _windowController, _setting);

            var cols = new List<IDisplayMeasurementColumn>();
            cols.AddRange(result.DisplayMeasurementColumns);
            // Each insert goes to index 0, so the columns end up in reverse of the insert order:
            // AbrasionLoss1, AbrasionLoss2, AbrasionLoss3, average, abrasion, origin abrasion,
            // valve abrasion loss, then the base columns in their original order. A new column has
            // to be inserted at the matching point in this reversed sequence.
            cols.Insert(0, new ValveAbrasionLossColumn());
            cols.Insert(0, new OriginAbrasionColumn());
            cols.Insert(0, new AbrasionColumn());
            cols.Insert(0, new AbrasionLossAverageColumn());
            cols.Insert(0, new AbrasionLoss3Column());
            cols.Insert(0, new AbrasionLoss2Column());
            cols.Insert(0, new AbrasionLoss1Column());
            result.DisplayMeasurementColumns = cols.ToArray();

            return result;
        }

        public override IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
        {
            var control = base.CreateProfileChartControl(_commands);

            ExtendValnoTecSetupHelper.SetupProfileChartControl(control, _commands);

            return control;
        }

        public override ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document, ExtendProfileCommandSet extendCommands,
            ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation, MeasurementController measurementController, IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
        {
            var ret = base.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation);

            // Only the extended profile settings go to the helper; the application settings reach
            // the program through CreateOptionApplicationSetting.
            ExtendValnoTecSetupHelper.SetupExtendProfileToolSet(ret, document, extendCommands, chartOperator, extendOperation, profileChartControl, setting, selectResultOperation,this.extendProfileSettings);

            return ret;
        }

        protected override M3DOptionApplicationSettingDecorator CreateOptionApplicationSetting()
        {
            // Wraps the base class's setting in the decorator that replaces MeasurementResultCsv
            // and is bound to appSettings.
            return new M3DValnoTecApplicationSetting(base.CreateOptionApplicationSetting(), this.appSettings);
        }
    }
}
