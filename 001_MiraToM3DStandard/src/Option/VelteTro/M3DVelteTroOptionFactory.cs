/*
 * Extends the base factory for the circularity and sphericity option, with each override first
 * building the object through the base class. The result list swaps the standard circularity
 * column for the option's version and adds a sphericity column right after it.
 * ExtendVelteTroSetupHelper configures the profile chart and the extended profile tool set.
 */
using System.Collections.Generic;

using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Profile.Extend;
using MiraTo.M3DApp.Profile.Extend.VelteTro;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;

namespace MiraTo.M3DStandard.Option.VelteTro
{
    internal class M3DVelteTroOptionFactory : M3DOptionFactory
    {
        public M3DVelteTroOptionFactory(IM3DFactory _baseFactory)
            : base(_baseFactory)
        {
        }

        public override IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, ICommandSet _commands, DocumentManager _documentManager, WindowController _windowController, ApplicationSetting _setting)
        {
            // The cast requires the base factory to return a MeasurementResultListController.
            var result = (MeasurementResultListController)base.CreateResultListController(_document, _commands, _documentManager, _windowController, _setting);

            var cols = new List<IDisplayMeasurementColumn>();
            cols.AddRange(result.DisplayMeasurementColumns);

            // Finds the first standard circularity column; only that one is replaced.
            int profileCirculalityIndex = -1;
            for (int ii = 0; ii < cols.Count; ii++)
            {
                if (cols[ii] is ProfileCirculalityColumn)
                {
                    profileCirculalityIndex = ii;
                    break;
                }
            }
            // The replacement wraps a new ProfileCirculalityColumn rather than the removed
            // instance, and sphericity follows it, so base columns [A, circularity, B] become [A,
            // option circularity, sphericity, B].
            cols.RemoveAt(profileCirculalityIndex);
            cols.Insert(profileCirculalityIndex, new ExtendVelteTroCirculalityColumn(new ProfileCirculalityColumn()));
            cols.Insert(profileCirculalityIndex + 1, new ExtendVelteTroSphericityColumn());

            result.DisplayMeasurementColumns = cols.ToArray();

            return result;
        }

        public override IProfileChartControl CreateProfileChartControl(ProfileChartCommandSet _commands)
        {
            var control = base.CreateProfileChartControl(_commands);

            ExtendVelteTroSetupHelper.SetupProfileChartControl(control, _commands);

            return control;
        }

        public override ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document, ExtendProfileCommandSet extendCommands,
            ProfileChartOperator chartOperator, ExtendProfileMouseOperation extendOperation, MeasurementController measurementController, IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
        {
            var ret = base.CreateExtendProfileToolSet(document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation);

            // Unlike the chart setup, the tool set helper also receives the document, the
            // operators, the measurement controller, the chart control, the setting and the result
            // selection.
            ExtendVelteTroSetupHelper.SetupExtendProfileToolSet(ret, document, extendCommands, chartOperator, extendOperation, measurementController, profileChartControl, setting, selectResultOperation);

            return ret;
        }
    }
}
