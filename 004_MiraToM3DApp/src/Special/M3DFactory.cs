/*
 * Supplies the application's forms, controllers and view operations through an overridable
 * factory, plus a static holder that makes one chosen factory reachable from anywhere. Initialize
 * must run before Instance is read, because Instance returns null until then. M3DFactoryBase gives
 * the default for every member: most just construct a form or controller, and a few also read
 * settings from AppProperties.M3DConfig and wire viewer operation devices. Two of them,
 * CreateMainForm and CreateWindowController, throw on the base class, so any factory that needs
 * them has to override them. The nested preview factory calls back into its parent through the
 * interface, so a subclass's overrides also shape the preview forms it builds.
 */
using System;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Edit;
using MiraTo.M3DApp.Edit.Smoothing;
using MiraTo.M3DApp.Edit.LevelCorrection;
using MiraTo.M3DApp.Edit.HeightDistortionCorrection;
using MiraTo.M3DApp.Edit.NoiseCut;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.D3View.OperationDevice;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Profile.Extend;
using System.Windows.Forms;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MeasurementResultListColumn = MiraTo.M3DApp.Common.MeasurementResultListColumn;

namespace MiraTo.M3DApp.Special
{
    /// <summary>
    /// Holds the factory the rest of the application reads through Instance. It does not create one
    /// itself.
    /// </summary>
    public static class M3DFactory
    {
        /// <summary>
        /// Null until Initialize is called. Each later call replaces the stored factory.
        /// </summary>
        private static IM3DFactory instance = null;

        /// <summary>
        /// There is no null check, so passing null clears the holder, and readers of Instance then
        /// get null.
        /// </summary>
        public static void Initialize(IM3DFactory factory)
        {
            instance = factory;
        }

        public static IM3DFactory Instance { get => instance; }
    }

    /// <summary>
    /// Default factory. Every member is virtual, so a derived factory can replace a single product
    /// and keep the rest.
    /// </summary>
    public class M3DFactoryBase : IM3DFactory
    {
        /// <summary>
        /// Throws NotSupportedException on the base class. Callers need a derived factory that
        /// overrides it.
        /// </summary>
        public virtual M3DUI.IMainForm CreateMainForm()
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Throws NotSupportedException just like CreateMainForm, so it must also be overridden
        /// before use.
        /// </summary>
        public virtual WindowController CreateWindowController(DocumentManager _documentManager)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Builds the fixed set of result-list columns and hands them, together with the other
        /// parts, to a new MeasurementResultListController.
        /// </summary>
        public virtual IMeasurementResultListController CreateResultListController(D3MeasurementDocument _document, M3DUI.ICommandSet _commands,
            DocumentManager _documentManager, WindowController _windowController, ApplicationSetting _setting)
        {
            // Columns are added in a fixed sequence, and ToArray passes them on in that same
            // sequence. To insert or reorder a column, edit this list.
            var columnList = new System.Collections.Generic.List<MeasurementResultListColumn.IDisplayMeasurementColumn>();
            columnList.Add(new MeasurementResultListColumn.ProfileHeightColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileWidth1Column());
            columnList.Add(new MeasurementResultListColumn.ProfileWidth2Column());
            columnList.Add(new MeasurementResultListColumn.ProfileAreaColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileComparisonUpperAreaColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileComparisonLowerAreaColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileDiagonalLengthColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileSurfaceLengthColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileRoughnessRaColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileRoughnessRzColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileRoughnessRzjisColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileRoughnessCutoffColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileSlopeColumn());
            // This is the only column constructed with the application settings.
            columnList.Add(new MeasurementResultListColumn.ProfileAngleColumn(_setting));
            columnList.Add(new MeasurementResultListColumn.ProfileRadiusColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileCirculalityColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileXColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileYColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileZColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileDistanceSimpleColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileDistanceHorizontalColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileDistanceVerticalColumn());
            columnList.Add(new MeasurementResultListColumn.ProfileStepHighColumn());
            columnList.Add(new MeasurementResultListColumn.HeightColumn());
            columnList.Add(new MeasurementResultListColumn.XColumn());
            columnList.Add(new MeasurementResultListColumn.YColumn());
            columnList.Add(new MeasurementResultListColumn.CenterHeightColumn());
            columnList.Add(new MeasurementResultListColumn.CenterXColumn());
            columnList.Add(new MeasurementResultListColumn.CenterYColumn());
            columnList.Add(new MeasurementResultListColumn.AreaColumn());
            columnList.Add(new MeasurementResultListColumn.VolumeColumn());
            columnList.Add(new MeasurementResultListColumn.SurfaceAreaColumn());
            columnList.Add(new MeasurementResultListColumn.HeightMaxColumn());
            columnList.Add(new MeasurementResultListColumn.HeightMinColumn());
            columnList.Add(new MeasurementResultListColumn.HeightMeanColumn());
            columnList.Add(new MeasurementResultListColumn.HeightMedianColumn());
            columnList.Add(new MeasurementResultListColumn.HeightStandardDeviationColumn());
            columnList.Add(new MeasurementResultListColumn.RadiusColumn());
            columnList.Add(new MeasurementResultListColumn.BasePointColumn());
            columnList.Add(new MeasurementResultListColumn.RelativePositionXColumn());
            columnList.Add(new MeasurementResultListColumn.RelativePositionYColumn());

            // The flag is read from the global config on each call. A controller built after the
            // config changes gets the new value.
            var isEnableOutputData = AppProperties.M3DConfig.OutputDataEnable;
            // It takes two command subsets from _commands and the list control from
            // _windowController. Both must already be built, or the property reads throw a
            // NullReferenceException.
            return new MeasurementResultListController(_document, _commands.ResultListCommands,
                _commands.ProfileChartCommands, _windowController.ResultListControl, _windowController, _setting, columnList.ToArray(), isEnableOutputData);
        }
        public virtual M3DUI.Profile.IProfileChartControl CreateProfileChartControl(M3DUI.Profile.ProfileChartCommandSet _commands)
        {
            // Returns a new control on every call.
            return new M3DUI.Profile.ProfileChartControl();
        }
        /// <summary>
        /// Creates a 3D view operation with the operation setting from the config. It then obtains
        /// an input device for the same control from the device manager and attaches it before
        /// returning.
        /// </summary>
        public virtual ID3ViewOperation CreateD3ViewOperation(D3ViewerControl _d3Control)
        {
            var d3ViewOperation = new D3ViewOperation(_d3Control, AppProperties.M3DConfig.D3ViewerControlOperationSetting);
            var operationDevice = D3ViewOperationDeviceManager.CreateD3ViewOperationDevice(_d3Control);
            d3ViewOperation.SetOperationDevice(operationDevice, true);

            return d3ViewOperation;
        }
        /// <summary>
        /// Does the same work as CreateD3ViewOperation, but takes and returns the interface types.
        /// PreviewFormFactory uses it to equip preview forms.
        /// </summary>
        public virtual ID3ViewerControlOperation CreateD3ViewerControlOperation(ID3ViewerControl control)
        {
            var controlOperation = new D3ViewerControlOperation(control, AppProperties.M3DConfig.D3ViewerControlOperationSetting);
            // The cast requires the control to be a D3ViewerControl. Any other ID3ViewerControl
            // implementation throws an InvalidCastException here.
            var operationDevice = D3ViewOperationDeviceManager.CreateD3ViewOperationDevice((D3ViewerControl)control);
            controlOperation.SetOperationDevice(operationDevice, true);
            return controlOperation;
        }

        public virtual D2MagnifyOperation CreateD2MagnifyOperation(M3DUI.D2View.D2ViewerCtrl _control)
        {
            // Uses the 2D operation setting, not the 3D one used by the two methods above.
            return new D2MagnifyOperation(_control, AppProperties.M3DConfig.D2ViewerControlOperationSetting);
        }

        public virtual M3DUI.IPaletteSet CreatePaletteSet(M3DUI.IMainForm mainForm)
        {
            // mainForm must be the concrete MainForm, or the cast throws an InvalidCastException.
            return new M3DUI.PaletteSet((M3DUI.MainForm)mainForm);
        }

        public virtual ApplicationState CreateApplicationState()
        {
            return new ApplicationState();
        }

        public virtual ApplicationSetting CreateApplicationSetting()
        {
            return new ApplicationSetting();
        }

        /// <summary>
        /// Passes every argument straight to the tool set's constructor, without checks or changes.
        /// </summary>
        public virtual ExtendProfileToolSet CreateExtendProfileToolSet(D3MeasurementDocument document,
            M3DUI.Profile.Extend.ExtendProfileCommandSet extendCommands, ProfileChartOperator chartOperator,
            ExtendProfileMouseOperation extendOperation, MeasurementController measurementController,
            M3DUI.Profile.IProfileChartControl profileChartControl, ExtendProfileSetting setting, ExtendProfileSelectResultOperation selectResultOperation)
        {
            return new ExtendProfileToolSet(document, extendCommands, chartOperator,
                extendOperation, measurementController, profileChartControl, setting, selectResultOperation);
        }
        public virtual M3DUI.Edit.ISmoothingForm CreateSmoothingForm()
        {
            return new M3DUI.Edit.SmoothingForm();
        }

        public virtual ISmootingController CreateSmoothingController()
        {
            // The default smoothing controller is the real-data variant. Level, distortion and
            // noise-cut below follow the same pattern.
            return new SmoothingRealDataController();
        }
        public virtual M3DUI.Edit.ILevelCorrectionForm CreateLevelCorrectionForm()
        {
            return new M3DUI.Edit.LevelCorrectionForm();
        }

        public virtual ILevelCorrectionController CreateLevelCorrectionController()
        {
            return new LevelCorrectionRealDataController();
        }
        public virtual M3DUI.Edit.IHeightDistortionCorrectionForm CreateHeightDistortionCorrectionForm()
        {
            return new M3DUI.Edit.HeightDistortionCorrectionForm();
        }

        public virtual IHeightDistortionCorrectionController CreateHeightDistortionCorrectionController()
        {
            return new HeightDistortionCorrectionRealDataController();
        }

        public virtual M3DUI.Edit.INoiseCutForm CreateNoiseCutForm()
        {
            // Each noise-cut form gets its own newly created 3D viewer control. No operation is
            // attached to that control here.
            return new M3DUI.Edit.NoiseCutForm(new D3ViewerControl());
        }

        public virtual INoiseCutController CreateNoiseCutController()
        {
            // The noise-cut controller is created with false as its only constructor argument.
            return new NoiseCutRealDataController(false);
        }
        public virtual DataEditFormController CreateDataEditFormController(Form form, Form mainForm, DataEditDialogSettings dataEditSettings)
        {
            return new DataEditFormController(form, mainForm, dataEditSettings);
        }
        public virtual M3DUI.IDocumentForm CreateDocumentForm()
        {
            // Each document form is created together with its own new view.
            return new M3DUI.DocumentForm(new M3DUI.DocumentFormView());
        }
        public virtual M3DUI.AboutForm CreateAboutForm()
        {
            return new M3DUI.AboutForm();
        }
        public virtual M3DUI.InformationForm CreateInformationForm()
        {
            return new M3DUI.InformationForm();
        }
        public virtual M3DUI.Profile.D3D2ProfileSettingForm CreateD3D2ProfileSettingForm()
        {
            return new M3DUI.Profile.D3D2ProfileSettingForm();
        }
        public virtual M3DUI.Profile.ProfileChartSettingForm CreateProfileChartSettingForm()
        {
            // The extend-profile mode and comparison-profile values are taken from the config when
            // the form is created. Later config changes do not reach a form that already exists.
            return new M3DUI.Profile.ProfileChartSettingForm(AppProperties.M3DConfig.ProfileConfig.ExtendProfileMode, AppProperties.M3DConfig.ProfileConfig.ComparisonProfile);
        }
        public virtual M3DUI.Profile.ICorrectSlopeForm CreateCorrectSlopeForm()
        {
            return new M3DUI.Profile.CorrectSlopeForm();
        }
        public virtual M3DUI.IProgressForm CreateProgressForm()
        {
            return new M3DUI.ProgressForm();
        }
        public virtual M3DUI.ID3PreviewForm CreateD3PreviewForm()
        {
            // The preview form gets a fresh viewer control but no operation.
            // PreviewFormFactory.Create attaches one, so building the form directly skips that
            // step.
            return new M3DUI.D3PreviewForm(new D3ViewerControl());
        }
        public virtual M3DUI.Geometry.GeometrySettingForm CreateGeometrySettingForm()
        {
            return new M3DUI.Geometry.GeometrySettingForm();
        }

        public virtual M3DUI.PointHeight.PointHeightSettingForm CreatePointHeightSettingForm()
        {
            return new M3DUI.PointHeight.PointHeightSettingForm();
        }
        public virtual M3DUI.AreaHeight.AreaHeightSettingForm CreateAreaHeightSettingForm()
        {
            return new M3DUI.AreaHeight.AreaHeightSettingForm();
        }

        public virtual M3DUI.PointHeightEx.Circle.CircleSettingForm CreateCircleSettingForm()
        {
            return new M3DUI.PointHeightEx.Circle.CircleSettingForm();
        }
        public virtual M3DUI.PointHeightEx.LineIntersection.LineIntersectionSettingForm CreateLineIntersectionSettingForm()
        {
            return new M3DUI.PointHeightEx.LineIntersection.LineIntersectionSettingForm();
        }
        public virtual M3DUI.PointHeightEx.RelativePoint.RelativePointSettingForm CreateRelativePointSettingForm()
        {
            return new M3DUI.PointHeightEx.RelativePoint.RelativePointSettingForm();
        }
        public virtual M3DUI.INumberSettingForm CreateNumberSettingForm()
        {
            return new M3DUI.NumberSettingForm();
        }
        public virtual M3DUI.ZCorrectionForm CreateZCorrectionForm()
        {
            return new M3DUI.ZCorrectionForm();
        }
        public virtual M3DUI.Edit.BaseHeightForm CreateBaseHeightForm()
        {
            // Like the noise-cut and preview forms, the base-height form receives a new viewer
            // control of its own.
            return new M3DUI.Edit.BaseHeightForm(new D3ViewerControl());
        }
        public virtual M3DUI.Edit.XYOriginForm CreateXYOriginForm()
        {
            // The XY-origin form also gets its own new viewer control, created at this point.
            return new M3DUI.Edit.XYOriginForm(new D3ViewerControl());
        }
        public virtual M3DUI.CSVSavingSettingForm CreateCSVSavingSettingForm()
        {
            return new M3DUI.CSVSavingSettingForm();
        }
        public virtual M3DUI.TransferApplicationSettingForm CreateTransferApplicationSettingForm()
        {
            return new M3DUI.TransferApplicationSettingForm();
        }
        public virtual M3DUI.Profile.ProfileLineLocationSettingForm CreateProfileLineLocationSettingForm()
        {
            return new M3DUI.Profile.ProfileLineLocationSettingForm();
        }
        public virtual M3DUI.Profile.ProfileCsvSettingForm CreateProfileCsvSettingForm()
        {
            return new M3DUI.Profile.ProfileCsvSettingForm();
        }
        public virtual M3DUI.Profile.ProfileCsvBaseHeightSettingForm CreateProfileCsvBaseHeightSettingForm()
        {
            return new M3DUI.Profile.ProfileCsvBaseHeightSettingForm();
        }
        public virtual M3DUI.Profile.XYClippingSettingForm CreateXYClippingSettingForm()
        {
            return new M3DUI.Profile.XYClippingSettingForm();
        }

        public virtual IPreviewFormFactory CreatePreviewFormFactory()
        {
            // Passes this factory, so a subclass's overrides of the preview form and the control
            // operation take effect inside the created preview factory.
            return new PreviewFormFactory(this);
        }

        public virtual M3DUI.ResultListSettingForm CreateResultListSettingForm()
        {
            return new M3DUI.ResultListSettingForm();
        }

        public virtual M3DUI.D3View.AngleRegistrationForm CreateAngleRegistrationForm()
        {
            return new M3DUI.D3View.AngleRegistrationForm();
        }

        public virtual M3DUI.ApplicationScaleForm CreateApplicationScaleForm()
        {
            return new M3DUI.ApplicationScaleForm();
        }

        public virtual M3DUI.ColorSelectForm CreateColorSelectForm()
        {
            return new M3DUI.ColorSelectForm();
        }

        /// <summary>
        /// Builds preview forms that are ready to use, with an operation already attached to their
        /// viewer control, by delegating each step to the parent factory.
        /// </summary>
        private class PreviewFormFactory : IPreviewFormFactory
        {
            /// <summary>
            /// Kept as the interface type, so the parent's virtual overrides are what get called.
            /// </summary>
            IM3DFactory parentFactory;
            public PreviewFormFactory(IM3DFactory parentFactory)
            {
                this.parentFactory = parentFactory;
            }

            /// <summary>
            /// The steps must run in this order: the operation is built from the form's own viewer
            /// control, so the form has to exist first. The operation is then set on that control
            /// before the form is returned.
            /// </summary>
            public M3DUI.ID3PreviewForm Create()
            {
                var _Form = parentFactory.CreateD3PreviewForm();

                var controlOperation = parentFactory.CreateD3ViewerControlOperation(_Form.D3ViewerControl);
                _Form.D3ViewerControl.SetOperation(controlOperation);

                return _Form;
            }
        }
    }
}
