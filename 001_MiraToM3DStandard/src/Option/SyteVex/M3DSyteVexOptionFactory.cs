/*
 * Extends the base factory for the depth option: each override first builds the object through the
 * base class, then adds to it. Profile mode gets a vertical tile layout and the result list gains
 * a depth column at its end. ExtendSyteVexSetupHelper configures the profile chart and the
 * extended profile tool set with the shared settings object, and for the tool set also with the
 * folder for comparison base sections.
 */
using System.Collections.Generic;

using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Common.WindowLayout;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.SyteVex;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option.SyteVex
{
    internal class M3DSyteVexOptionFactory : M3DOptionFactory
    {
        /// <summary>
        /// Settings shared with the initializer, which loads them at construction and saves them at
        /// shutdown.
        /// </summary>
        private readonly ExtendSyteVexSettings ownSettings;
        private readonly string comparisonBaseSectionDataFolder;
        public M3DSyteVexOptionFactory(IM3DFactory _baseFactory, ExtendSyteVexSettings ownSettings, string comparisonBaseSectionDataFolder)
            : base(_baseFactory)
        {
            this.ownSettings = ownSettings;
            this.comparisonBaseSectionDataFolder = comparisonBaseSectionDataFolder;
        }

        public override WindowController CreateWindowController(DocumentManager _documentManager)
        {
            var controller = base.CreateWindowController(_documentManager);

            // In Profile mode (where the extended profile tools measure) the windows are tiled vertically. Other modes keep the base layout.
            controller.SetWindowLayout(D3MeasurementMode.Profile, new TileVerticallyLayout());
            return controller;
        }

        public override IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, ICommandSet _commands, DocumentManager _documentManager, WindowController _windowController, ApplicationSetting _setting)
        {
            // The cast requires the base factory to return a MeasurementResultListController; any
            // other implementation makes it throw InvalidCastException.
            var result = (MeasurementResultListController)base.CreateResultListController(_document, _commands, _documentManager, _windowController, _setting);

            // The columns are copied into a list and assigned back as a new array, so base columns
            // [A, B] become [A, B, depth column].
            var cols = new List<IDisplayMeasurementColumn>();
            cols.AddRange(result.DisplayMeasurementColumns);
            cols.Add(new ExtendSyteVexExtendDepthColumn());
            result.DisplayMeasurementColumns = cols.ToArray();

            return result;
        }

        public override IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
        {
            var control = base.CreateProfileChartControl(_commands);

            // Runs after the base class has created the control, so the helper adds to whatever
            // the base configured.
            ExtendSyteVexSetupHelper.SetupProfileChartControl(control, _commands,ownSettings);

            return control;
        }

        public override ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document, ExtendProfileCommandSet extendCommands,
            ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation, MeasurementController measurementController, IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
        {
            var ret = base.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation);

            // Besides the base arguments, the helper receives the comparison base section folder
            // and the settings, both of which the initializer created before this factory.
            ExtendSyteVexSetupHelper.SetupExtendProfileToolSet(ret, document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation, comparisonBaseSectionDataFolder, ownSettings);

            return ret;
        }
    }
}
