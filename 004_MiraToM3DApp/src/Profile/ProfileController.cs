/*
 * Coordinates profile measurement across a 3D view and a 2D view, sending each request to a
 * D3ProfileController or a D2ProfileController according to the document form's mode. The
 * constructor builds the shared pieces: renderers, chart, cursor and result-model controllers, and
 * both sub-controllers. Initialize must then run to subscribe to settings, command and result
 * events, and Dispose removes most of those subscriptions. Toggle commands write to
 * appSetting.Profile, and Profile_PropertyChanged pushes the new values to the shown
 * sub-controllers. In the combined mode, the 3D slicer and the 2D profile line stay in step.
 * ExcelReportProfileItemMaker builds the Excel report item, including the chart image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.D3;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DApp.Profile.D2;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DApp.Common.ExcelReport;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイル測定のメインのコントロールクラス
    /// </summary>
    public partial class ProfileController
        : IProfileController
        , IMainMeasureController
    {
        /// <summary>
        /// Pairs a 3D and a 2D checked command, either of which may be null, so they act as one
        /// toggle. Checking either one mirrors the state onto the other and raises this object's
        /// single Execute. Its mode is only set in Initialize.
        /// </summary>
        class ComplexedCheckCommandComponent
        {
            public ComplexedCheckCommandComponent(CheckedCommandComponent d3Command, CheckedCommandComponent d2Commend)
            {
                this.D3Command = d3Command;
                this.D2Command = d2Commend;
            }

            public CheckedCommandComponent D3Command { get; }

            public CheckedCommandComponent D2Command { get; }

            private D3DocumentFormMode DocumentFormMode { get; set; }

            /// <summary>
            /// Prefers the command of the 2D view when the mode shows 2D, otherwise the 3D one, and
            /// falls back to the other when the preferred one is null. Example:
            /// horizontalCursorVisibleCommand has a null D2Command, so in a 2D-showing mode this
            /// returns D3Command.Checked.
            /// </summary>
            public bool Checked
            {
                get { return D3DocumentFormModeExtend.IsShowD2(this.DocumentFormMode) ? (this.D2Command?.Checked ?? this.D3Command.Checked) :
                        (this.D3Command?.Checked ?? this.D2Command.Checked);
                }
            }

            public event EventHandler Execute;

            /// <summary>
            /// Sets the starting state and subscribes only to the commands whose view the mode
            /// shows. Checked is assigned before the handler is attached, so any Execute raised by
            /// that assignment does not reach Command_Execute.
            /// </summary>
            public void Initialize(D3DocumentFormMode documentFormMode, bool isChecked)
            {
                DocumentFormMode = documentFormMode;
                if (D3DocumentFormModeExtend.IsShowD2(DocumentFormMode) && D2Command != null)
                {
                    D2Command.Checked = isChecked;
                    D2Command.Execute += Command_Execute;
                }
                if (D3DocumentFormModeExtend.IsShowD3(DocumentFormMode) && D3Command != null)
                {
                    D3Command.Checked = isChecked;
                    D3Command.Execute += Command_Execute;
                }
            }

            /// <summary>
            /// Uses the same mode and null tests as Initialize, so it removes exactly the handlers
            /// Initialize added; DocumentFormMode is only written in Initialize, so the two stay
            /// matched.
            /// </summary>
            public void Uninitialize()
            {
                if (D3DocumentFormModeExtend.IsShowD2(DocumentFormMode) && D2Command != null) { D2Command.Execute -= this.Command_Execute; }
                if (D3DocumentFormModeExtend.IsShowD3(DocumentFormMode) && D3Command != null) { D3Command.Execute -= this.Command_Execute; }
            }

            /// <summary>
            /// Mirrors the sender's new state onto the partner command. The partner's handler is
            /// detached during the assignment so that, if setting Checked raised Execute, control
            /// would not bounce back here; finally re-attaches it even if the assignment throws.
            /// </summary>
            private void Command_Execute(object sender, EventArgs e)
            {
                var isChecked = ((CheckedCommandComponent)sender).Checked;
                if (sender == D2Command)
                {
                    if (D3DocumentFormModeExtend.IsShowD3(DocumentFormMode) && D3Command != null)
                    {
                        D3Command.Execute -= this.Command_Execute;
                        try
                        {
                            D3Command.Checked = isChecked;
                        }
                        finally
                        {
                            D3Command.Execute += this.Command_Execute;
                        }
                    }
                }
                else if (D3DocumentFormModeExtend.IsShowD2(DocumentFormMode) && D2Command != null)
                {
                    D2Command.Execute -= this.Command_Execute;
                    try
                    {
                        D2Command.Checked = isChecked;
                    }
                    finally
                    {
                        D2Command.Execute += this.Command_Execute;
                    }
                }
                // Raised once per user toggle, after both commands agree, so listeners read a
                // consistent Checked.
                Execute?.Invoke(this, EventArgs.Empty);
            }
        }

        readonly FileCommandSet fileCommands;
        readonly ProfileState appState;
        readonly ApplicationSetting appSetting;

        readonly IMeasurementResultListController resultCtrler;

        D3MeasurementDocument document;
        IDocumentForm documentForm;
        ProfileChartController chartController;

        /// <summary>
        /// Wraps both view renderers; this class opens its SuspendRender scope around each batch of
        /// model or setting changes.
        /// </summary>
        ComplexedViewerControlRenderer renderer;
        D3ViewerControlRenderer d3Renderer;
        D2ViewerControlRenderer d2Renderer;

        ProfileLineCursorController profileLineCursorController;

        protected IDocumentForm DocumentForm { get { return documentForm; } }

        ProfileResultModelController profileResultModelController;

        D2ProfileController d2Controller;
        protected D2ProfileController D2Controller { get { return this.d2Controller; } }

        D3ProfileController d3Controller;
        protected D3ProfileController D3Controller { get { return this.d3Controller; } }

        ComplexedCheckCommandComponent labelVisibleCommand;
        /// <summary>
        /// Returns the 2D or 3D member of the pair, using the same mode test as the pair's Checked
        /// getter.
        /// </summary>
        protected CheckedCommandComponent LabelVisibleCommand
        {
            get { return D3DocumentFormModeExtend.IsShowD2(documentForm.Mode) ? labelVisibleCommand.D2Command : labelVisibleCommand.D3Command; }
        }

        ComplexedCheckCommandComponent pointHeightLabelVisibleCommand;
        protected CheckedCommandComponent PointHeightLabelVisibleCommand
        {
            get { return D3DocumentFormModeExtend.IsShowD2(documentForm.Mode) ? pointHeightLabelVisibleCommand.D2Command : pointHeightLabelVisibleCommand.D3Command; }
        }

        ComplexedCheckCommandComponent verticalCursorVisibleCommand;
        CommandComponent profileLineLocationCommand;
        ComplexedCheckCommandComponent horizontalCursorVisibleCommand;

        public ProfileChartController ChartController { get { return this.chartController; } }

        /// <summary>
        /// Construction order matters: the cursor controller is passed to the chart controller, and
        /// the renderers, chart controller and result model controller are passed to the
        /// sub-controllers, so each one is built before its users. Settings events are not
        /// subscribed here but in Initialize.
        /// </summary>
        public ProfileController(
            D3MeasurementDocument _document,
            ICommandSet _commands,
            IDocumentForm _documentForm,
            WindowController _windowController,
            IMeasurementResultListController _resultCtrler,
            MiraTo.M3DApp.Common.MeasurementResult.ResultCountManager _resultCountManager,
            MeasurementController _measurementController,
            ID3ProfileControl _d3Palette,
            ID2ProfileControl _d2Palette,
            ProfileState _appState,
            ApplicationSetting _appSetting,
            MiraTo.M3DApp.Common.MeasurementResult.MeasurementResultDrawingData _measurementResultDrawing,
            MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet)
        {
            this.document = _document;
            this.documentForm = _documentForm;
            this.appState = _appState;
            this.appSetting = _appSetting;

            // A single slope-correction controller, built from the chart settings, is shared by
            // both sub-controllers.
            var cleary = new CorrectSlopeController(_appSetting.ProfileChart);

            this.profileLineCursorController = new ProfileLineCursorController(_windowController.ProfileChartControl.ChartControls);

            chartController = CreateChartController(_document, _commands, _measurementController, _resultCtrler, _resultCountManager, _windowController, profileLineCursorController, _appState, _appSetting, _measurementResultDrawing);

            this.d3Renderer = new D3ViewerControlRenderer(documentForm.D3ViewerControl);
            this.d2Renderer = new D2ViewerControlRenderer(documentForm.D2ViewerControl);
            this.renderer = new ComplexedViewerControlRenderer(_documentForm, d3Renderer, d2Renderer);

            profileResultModelController = new ProfileResultModelController(_documentForm, _document, profileLineCursorController);

            this.d3Controller = new D3ProfileController(
                _document, _commands.D3ProfileCommands, _commands.ProfileChartCommands, _commands.ProfileCommands, _commands.ResultListCommands, _documentForm,
                d3Renderer, chartController, cleary, _resultCtrler, profileLineCursorController, _resultCountManager, _d3Palette, _appState, _appSetting, _d3ResultTextSet);

            this.d2Controller = new D2ProfileController(
                _document, _commands.D2ProfileCommands, _commands.ProfileChartCommands, _commands.ProfileCommands, _commands.ResultListCommands, _documentForm,
                d2Renderer, _windowController, chartController, cleary, _resultCtrler, profileResultModelController.D2ModelDrawer, profileLineCursorController, _resultCountManager, _d2Palette, _appState, _appSetting, _d2ResultTextSet);

            // These write to d3Controller and profileResultModelController, so they must follow
            // the creation of both; they give the views their starting colours and widths.
            UpdateDrawingSetting();
            UpdateCursorSetting();

            fileCommands = _commands.FileCommands;
            profileLineLocationCommand = _commands.ProfileCommands.ProfileLineLocationCommand;
            this.resultCtrler = _resultCtrler;

            labelVisibleCommand = new ComplexedCheckCommandComponent(_commands.D3ProfileCommands.LabelVisibleCommand, _commands.D2ProfileCommands.LabelVisibleCommand);
            pointHeightLabelVisibleCommand = new ComplexedCheckCommandComponent(_commands.D3ProfileCommands.PointHeightLabelVisibleCommand, _commands.D2ProfileCommands.PointHeightLabelVisibleCommand);
            verticalCursorVisibleCommand = new ComplexedCheckCommandComponent(_commands.D3ProfileCommands.VerticalCursorVisibleCommand, _commands.D2ProfileCommands.VerticalCursorVisibleCommand);
            // The horizontal cursor exists only in the 3D command set; the pair's null checks let
            // it run with no 2D partner.
            horizontalCursorVisibleCommand = new ComplexedCheckCommandComponent(_commands.D3ProfileCommands.HorizontalCursorVisibleCommand, null);

            labelVisibleCommand.Execute += LabelVisibleCommand_Execute;
            pointHeightLabelVisibleCommand.Execute += PointHeightLabelVisibleCommand_Execute;
            verticalCursorVisibleCommand.Execute += VerticalCursorVisibleCommand_Execute;
            horizontalCursorVisibleCommand.Execute += HorizontalCursorVisibleCommand_Execute;

            d3Controller.SettingCommandExecute += SettingCommand_Execute;
            d2Controller.SettingCommandExecute += SettingCommand_Execute;
        }

        /// <summary>
        /// Virtual hook that lets a subclass supply another chart controller. It is called from
        /// this constructor, so it runs before a subclass constructor body and cannot rely on
        /// fields that body sets.
        /// </summary>
        protected virtual ProfileChartController CreateChartController(D3MeasurementDocument _document, ICommandSet _commands, MeasurementController _measurementController, IMeasurementResultListController _resultCtrler, ResultCountManager _resultCountManager, WindowController _windowController, ProfileLineCursorController _profileLineCursorController, ProfileState _appState, ApplicationSetting _appSetting, MeasurementResultDrawingData _measurementResultDrawing)
        {
            return new ProfileChartController(_document, _commands, _measurementController, _resultCtrler, _resultCountManager, _windowController, _profileLineCursorController, _appState, _appSetting, _measurementResultDrawing);
        }

        /// <summary>
        /// インスタンスを破棄します。
        /// </summary>
        public void Dispose()
        {
            // Removes the subscriptions Initialize made to settings, the Excel command and the
            // result collection.
            this.appSetting.D3D2Profile.PropertyChanged -= D3D2Profile_PropertyChanged;
            this.appSetting.ProfileCursor.PropertyChanged -= ProfileCursor_PropertyChanged;
            this.appSetting.Profile.PropertyChanged -= Profile_PropertyChanged;
            fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;
            document.Results.Added -= Results_Added;
            document.Results.Removed -= Results_Removed;
            document.Results.SelectChanged -= Results_SelectChanged;

            // The pair's own listener is removed before the pair detaches from its underlying
            // commands.
            if (labelVisibleCommand != null)
            {
                labelVisibleCommand.Execute -= LabelVisibleCommand_Execute;
                labelVisibleCommand.Uninitialize();
            }
            if (pointHeightLabelVisibleCommand != null)
            {
                pointHeightLabelVisibleCommand.Execute -= PointHeightLabelVisibleCommand_Execute;
                pointHeightLabelVisibleCommand.Uninitialize();
            }
            if (verticalCursorVisibleCommand != null)
            {
                verticalCursorVisibleCommand.Execute -= VerticalCursorVisibleCommand_Execute;
                verticalCursorVisibleCommand = null;
            }
            if (horizontalCursorVisibleCommand != null)
            {
                horizontalCursorVisibleCommand.Execute -= HorizontalCursorVisibleCommand_Execute;
                horizontalCursorVisibleCommand = null;
            }

            // The settings-dialog handlers are removed before the sub-controllers are disposed and
            // their fields cleared.
            this.d3Controller.SettingCommandExecute -= SettingCommand_Execute;
            this.d2Controller.SettingCommandExecute -= SettingCommand_Execute;

            // Sub-controllers are disposed before the shared result-model, cursor and chart
            // controllers they were given at construction.
            d3Controller?.Dispose();
            d3Controller = null;

            d2Controller?.Dispose();
            d2Controller = null;

            profileResultModelController?.Dispose();
            profileResultModelController = null;

            profileLineCursorController?.Dispose();
            profileLineCursorController = null;

            chartController?.Dispose();
            chartController = null;
        }

        /// <summary>
        /// Stays false until Initialize has finished; Profile_PropertyChanged checks it before
        /// changing the cursor controller. During Initialize the cursor flags are set directly just
        /// before the cursor controller's own Initialize.
        /// </summary>
        bool initialized = false;

        /// <summary>
        /// Reads the settings, subscribes to changes, pushes label visibility to the shown
        /// sub-controllers, starts the paired commands and the result listeners, then initializes
        /// the sub-controllers in a mode-dependent order.
        /// </summary>
        public virtual void Initialize(IControllerInitializeParameter param)
        {
            // Captured once and pushed only to the sub-controllers whose view the mode shows;
            // later changes arrive through Profile_PropertyChanged.
            var mrvisible = appSetting.Profile.MeasurementResultLabelVisible;
            var phvisible = appSetting.Profile.PointHeightResultLabelVisible;

            this.appSetting.D3D2Profile.PropertyChanged += D3D2Profile_PropertyChanged;
            this.appSetting.ProfileCursor.PropertyChanged += ProfileCursor_PropertyChanged;
            this.appSetting.Profile.PropertyChanged += Profile_PropertyChanged;

            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                d3Controller.LabelVisible = mrvisible;
                d3Controller.PointHeightLabelVisible = phvisible;
            }
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                d2Controller.LabelVisible = mrvisible;
                d2Controller.PointHeightLabelVisible = phvisible;
            }

            fileCommands.ExportToExcelCommand.Execute += ExportToExcelCommand_Execute;
            profileLineLocationCommand.Execute += ProfileLineLocationCommand_Execute;

            // The pairs are started with the form's current mode; the pair's Uninitialize relies
            // on this same mode when Dispose runs.
            pointHeightLabelVisibleCommand.Initialize(documentForm.Mode, appSetting.Profile.PointHeightResultLabelVisible);
            labelVisibleCommand.Initialize(documentForm.Mode, appSetting.Profile.MeasurementResultLabelVisible);
            verticalCursorVisibleCommand.Initialize(documentForm.Mode, appSetting.Profile.ProfileLineVerticalCursorVisible);
            horizontalCursorVisibleCommand.Initialize(documentForm.Mode, appSetting.Profile.ProfileLineHorizontalCursorVisible);

            document.Results.Added += Results_Added;
            document.Results.Removed += Results_Removed;
            document.Results.SelectChanged += Results_SelectChanged;

            this.profileResultModelController.Initialize();

            // Cursor enable flags are set before the cursor controller's Initialize, so it starts
            // with the saved visibility.
            profileLineCursorController.VerticalEnabled = appSetting.Profile.ProfileLineVerticalCursorVisible;
            profileLineCursorController.HorizontalEnabled = appSetting.Profile.ProfileLineHorizontalCursorVisible;
            this.profileLineCursorController.Initialize();

            // Combined mode: 2D is initialized first, and 3D then takes the 2D current result so
            // both views start on the same profile. Parallel lines show only while the 2D line
            // mode is Vertical. The sync handlers are attached after both initializations, so
            // events raised during them do not reach these handlers.
            if (D3DocumentFormModeExtend.IsShowD3AndD2(documentForm.Mode))
            {
                d2Controller.Initialize(param);
                d3Controller.Initialize(param, true);
                d3Controller.SetCurrentResult(d2Controller.CurrentResult);
                profileResultModelController.ParallelLines = D2Controller.LineMode == D2ProfileController.ProfileLineMode.Vertical;
                d2Controller.LineModeChanged += new EventHandler(D2Controller_LineModeChanged);
                d2Controller.CurrentResultChanged += new EventHandler(D2Controller_CurrentProfileResultChanged);
                d3Controller.SlicerMoving += new EventHandler<MD3EventArgs<ProfileLineRoi>>(D3Controller_SlicerMoving);
                d3Controller.SlicerMoved += new EventHandler<MD3EventArgs<ProfileLineRoi>>(D3Controller_SlicerMoved);
            }
            else if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                profileResultModelController.ParallelLines = D2Controller.LineMode == D2ProfileController.ProfileLineMode.Vertical;
                d2Controller.LineModeChanged += new EventHandler(D2Controller_LineModeChanged);
                this.d2Controller.Initialize(param);
            }
            else if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                profileResultModelController.ParallelLines = false;
                this.d3Controller.Initialize(param, false);
            }
            // Set even when the mode shows neither view, in which case no sub-controller was
            // initialized.
            initialized = true;
        }

        /// <summary>
        /// When both views are shown, the 2D controller takes priority; the same 2D-then-3D choice
        /// is used by the condition, line-position and measure methods below.
        /// </summary>
        public void InitializeChartView()
        {
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                d2Controller.InitializeChartView();
            }
            else if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                d3Controller.InitializeChartView();
            }
        }

        /// <summary>
        /// Returns null when the mode shows neither view.
        /// </summary>
        public IMeasurementCondition GetMeasurementCondition()
        {
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                return d2Controller.GetMeasurementCondition();
            }
            else if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                return d3Controller.GetMeasurementCondition();
            }
            else
            {
                return null;
            }
        }

        public void RestoreMeasurementCondition(IMeasurementCondition condition, MeasurementConditionRestoreArgs args)
        {
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                d2Controller.RestoreMeasurementCondition(condition, args);
            }
            else if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                d3Controller.RestoreMeasurementCondition(condition, args);
            }
        }

        /// <summary>
        /// Shows or hides the drawn profile results to match the document's flag, inside one
        /// suspended render.
        /// </summary>
        public void UpdateProfileLine()
        {
            using (renderer.SuspendRender())
            {
                profileResultModelController.ProfileResultVisible = document.ProfileLineVisible;
            }
        }

        /// <summary>
        /// プロファイル線を非表示します。
        /// </summary>
        public void HideProfileLine()
        {
            using (renderer.SuspendRender())
            {
                profileResultModelController.ProfileResultVisible = false;
            }
        }

        /// <summary>
        /// After the line is placed, visibility is refreshed so the drawn line follows
        /// document.ProfileLineVisible.
        /// </summary>
        public void SetProfileLinePosition(Point pt1, Point pt2, bool fixedDirection)
        {
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                d2Controller.SetProfileLinePosition(pt1, pt2, fixedDirection);
            }
            else if(D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                d3Controller.SetProfileLinePosition(pt1, pt2, fixedDirection);
            }
            UpdateProfileLine();
        }

        /// <summary>
        /// Unlike SetProfileLinePosition, this does not call UpdateProfileLine afterwards; it
        /// returns null when no view is shown.
        /// </summary>
        public ProfileResult MeasureProfile(Point pt1, Point pt2, bool fixedDirection)
        {
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                return d2Controller.MeasureProfile(pt1, pt2, fixedDirection);
            }
            else if(D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                return d3Controller.MeasureProfile(pt1, pt2, fixedDirection);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 輪郭測定線が移動したときに実行する処理です。
        /// </summary>
        private void D2Controller_CurrentProfileResultChanged(object sender, EventArgs e)
        {
            // Subscribed only in the combined mode; keeps the 3D view on the same result as the 2D
            // view.
            d3Controller.SetCurrentResult(d2Controller.CurrentResult);
        }

        /// <summary>
        /// Parallel lines are shown only while the 2D profile line is vertical, as set in Initialize.
        /// </summary>
        private void D2Controller_LineModeChanged(object sender, EventArgs e)
        {
            using (renderer.SuspendRender())
            {
                profileResultModelController.ParallelLines = D2Controller.LineMode == D2ProfileController.ProfileLineMode.Vertical;
            }
        }

        /// <summary>
        /// While the 3D slicer is dragged, the 2D line follows it and the result is copied to 3D
        /// directly. The 2D change handler is detached for the duration so SetCurrentResult is not
        /// called a second time through it. Removing a new EventHandler works because delegates
        /// compare equal by target and method.
        /// </summary>
        private void D3Controller_SlicerMoving(object sender, MD3EventArgs<ProfileLineRoi> e)
        {
            d2Controller.CurrentResultChanged -= new EventHandler(D2Controller_CurrentProfileResultChanged);

            try
            {
                var lineRoi = e.Data;
                d2Controller.MoveProfileLine(lineRoi);
                d3Controller.SetCurrentResult(d2Controller.CurrentResult);
            }
            finally
            {
                d2Controller.CurrentResultChanged += new EventHandler(D2Controller_CurrentProfileResultChanged);
            }
        }

        /// <summary>
        /// On release, the 2D line is placed with the slicer's start, end and fixed-direction flag,
        /// instead of the incremental MoveProfileLine used while dragging.
        /// </summary>
        private void D3Controller_SlicerMoved(object sender, MD3EventArgs<ProfileLineRoi> e)
        {
            d2Controller.CurrentResultChanged -= new EventHandler(D2Controller_CurrentProfileResultChanged);

            try
            {
                var lineRoi = e.Data;
                d2Controller.SetProfileLinePosition(lineRoi.Start, lineRoi.End, lineRoi.FixedDirection);
                d3Controller.SetCurrentResult(d2Controller.CurrentResult);
            }
            finally
            {
                d2Controller.CurrentResultChanged += new EventHandler(D2Controller_CurrentProfileResultChanged);
            }
        }

        private void PointHeightLabelVisibleCommand_Execute(object sender, EventArgs e)
        {
            // The sender is the pair itself, so Checked reads the command of the shown view.
            // Writing the setting is all this does; Profile_PropertyChanged applies it to the
            // sub-controllers.
            var visible = ((ComplexedCheckCommandComponent)sender).Checked;
            appSetting.Profile.PointHeightResultLabelVisible = visible;
        }

        /// <summary>
        /// 計測ラベルの表示ボタンが押された場合に実行する処理です。
        /// </summary>
        private void LabelVisibleCommand_Execute(object sender, EventArgs e)
        {
            var visible = ((ComplexedCheckCommandComponent)sender).Checked;
            appSetting.Profile.MeasurementResultLabelVisible = visible;
        }

        private void VerticalCursorVisibleCommand_Execute(object sender, EventArgs e)
        {
            using (renderer.SuspendRender())
            {
                // The setting write runs inside a suspended render, so redraws caused by the
                // resulting cursor change in Profile_PropertyChanged are batched when the event is
                // raised synchronously.
                var visible = ((ComplexedCheckCommandComponent)sender).Checked;
                appSetting.Profile.ProfileLineVerticalCursorVisible = visible;
            }
        }

        private void HorizontalCursorVisibleCommand_Execute(object sender, EventArgs e)
        {
            using (renderer.SuspendRender())
            {
                var visible = ((ComplexedCheckCommandComponent)sender).Checked;
                appSetting.Profile.ProfileLineHorizontalCursorVisible = visible;
            }
        }

        /// <summary>
        /// One event may name several properties, so each is tested on its own. Label flags go only
        /// to the sub-controllers whose view is shown, and cursor flags are applied only once
        /// Initialize has completed.
        /// </summary>
        private void Profile_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            if (e.ContainsPropertyName("MeasurementResultLabelVisible"))
            {
                var visible = appSetting.Profile.MeasurementResultLabelVisible;
                if(D3DocumentFormModeExtend.IsShowD3(documentForm.Mode)) { d3Controller.LabelVisible = visible; }
                if(D3DocumentFormModeExtend.IsShowD2(documentForm.Mode)) { d2Controller.LabelVisible = visible; }
            }
            if (e.ContainsPropertyName("PointHeightResultLabelVisible"))
            {
                var visible = appSetting.Profile.PointHeightResultLabelVisible;
                if(D3DocumentFormModeExtend.IsShowD3(documentForm.Mode)) { d3Controller.PointHeightLabelVisible = visible; }
                if(D3DocumentFormModeExtend.IsShowD2(documentForm.Mode)) { d2Controller.PointHeightLabelVisible = visible; }
            }
            if (e.ContainsPropertyName("ProfileLineVerticalCursorVisible") && initialized)
            {
                profileLineCursorController.VerticalEnabled = appSetting.Profile.ProfileLineVerticalCursorVisible;
            }
            if (e.ContainsPropertyName("ProfileLineHorizontalCursorVisible") && initialized)
            {
                profileLineCursorController.HorizontalEnabled = appSetting.Profile.ProfileLineHorizontalCursorVisible;
            }
        }

        private void D3D2Profile_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            // Any change to the 3D/2D profile settings reapplies every drawing value, whichever
            // property changed.
            using (renderer.SuspendRender())
            {
                UpdateDrawingSetting();
            }
        }

        private void ProfileCursor_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            using (renderer.SuspendRender())
            {
                UpdateCursorSetting();
            }
        }

        /// <summary>
        /// Slicer alpha and colour are both assigned before UpdateSlicer, so the slicer is
        /// refreshed once with the pair of values.
        /// </summary>
        private void UpdateDrawingSetting()
        {
            var setting = appSetting.D3D2Profile;
            d3Controller.SlicerAlpha = setting.SlicerAlpha;
            d3Controller.SlicerColor = setting.SlicerColor;
            d3Controller.UpdateSlicer();

            profileResultModelController.ProfileResultLineColor = setting.LineColor;
            profileResultModelController.ProfileResultLineWidth = setting.LineWidth;
            profileResultModelController.SelectedProfileResultLineColor = setting.SelectedLineColor;
            profileResultModelController.DirectProfileColor = setting.ProfileColor;
            profileResultModelController.AngleLineColor = setting.AngleColor;
            profileResultModelController.AngleLineWidth = setting.AngleWidth;
            profileResultModelController.RadiusLineColor = setting.RadiusColor;
            profileResultModelController.RadiusLineWidth = setting.RadiusWidth;
            profileResultModelController.WidthLineColor = setting.WidthLineColor;
            profileResultModelController.WidthLineWidth = setting.WidthLineWidth;
            profileResultModelController.StepHighLineColor = setting.StepHighColor;
            profileResultModelController.StepHighLineWidth = setting.StepHighWidth;
        }

        /// <summary>
        /// Copies the cursor colours into the result-model controller; called from the constructor
        /// and on every cursor-setting change.
        /// </summary>
        private void UpdateCursorSetting()
        {
            var setting = appSetting.ProfileCursor;
            profileResultModelController.Width1Color = setting.Width1Color;
            profileResultModelController.Width2Color = setting.Width2Color;
            profileResultModelController.StepHighBaseColor = setting.StepHighBaseColor;
            profileResultModelController.StepHighMeasureColor = setting.StepHighMeasureColor;
        }

        /// <summary>
        /// Both sub-controllers' settings commands open the same setup on the shared settings;
        /// changes written to D3D2Profile reach the views through D3D2Profile_PropertyChanged.
        /// </summary>
        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            var ctrler = new D3D2ProfileSettingCtrler();
            ctrler.DoSetup(this.appSetting.D3D2Profile, this.appSetting.MeasurementResultLabel, this.renderer);
        }

        /// <summary>
        /// Takes the 2D display result when 2D is shown, otherwise the 3D one. The D3 figure list
        /// is passed as null, and both sub-controllers' result texts are passed whatever the mode.
        /// A false return makes ExportToExcelCommand_Execute show a failure message.
        /// </summary>
        public bool ExportToExcel()
        {
            // EXCELレポートサムネイル画像
            IExcelReportD3Figure[] D3Figures = null;

            // EXCELレポート要求
            var result = D3DocumentFormModeExtend.IsShowD2(documentForm.Mode) ? D2Controller.DisplayResult : D3Controller.DisplayResult;
            var itemMaker = new ExcelReportProfileItemMaker(document, documentForm,
                this.chartController, this.resultCtrler, result,
                this.d3Controller.MeasurementResultTexts, this.d2Controller.MeasurementResultTexts,
                D3Figures);

            // The writer receives the negated roughness setting from the chart settings.
            var exporter = new ExcelReportChartMeasurementExporter(
                new ExcelReportProfileResultWriter(!appSetting.ProfileChart.RoughnessEnabled));
            var invoker = new ExportExcelReportInvoker(documentForm);
            return invoker.Invoke(itemMaker, exporter);
        }

        /// <summary>
        /// 線の始点と終点を位置設定ダイアログで入力させ、その位置に線を引いて計測します。
        /// </summary>
        private void ProfileLineLocationCommand_Execute(object sender, EventArgs e)
        {
            // The dialog is bounded by the image size and is prefilled with the last profile line
            // when one exists. On OK the line is placed with fixedDirection false, and the using
            // block disposes the form on every path.
            using (var form = Special.M3DFactory.Instance.CreateProfileLineLocationSettingForm())
            {
                form.ImageSize = new Size(document.Data.ModelData.ImageWidth, document.Data.ModelData.ImageHeight);
                if (document.LastProfileLine != null)
                {
                    form.Start = document.LastProfileLine.Location.Start;
                    form.End = document.LastProfileLine.Location.End;
                }
                if (form.ShowDialog(documentForm.AsForm) == System.Windows.Forms.DialogResult.OK)
                {
                    SetProfileLinePosition(form.Start, form.End, false);
                }
            }
        }

        private void ExportToExcelCommand_Execute(object sender, EventArgs e)
        {
            if (!ExportToExcel())
            {
                MiraTo.M3DApp.Common.Forms.M3DMessageBox.Show(
                    global::MiraTo.M3DUI.Resources.MessageResource.ExportExcelReportFailed);
            }
        }

        /// <summary>
        /// リストで選択された要素が変更された場合に実行する処理です。
        /// </summary>
        private void Results_SelectChanged(object sender, EventArgs e)
        {
            // Forwards the collection's current selection to the result model inside one suspended
            // render.
            using (renderer.SuspendRender())
            {
                var target = document.Results.SelectedResult;
                profileResultModelController.Select(target);
            }
        }

        /// <summary>
        /// All removed results in one event are handled within a single suspended render.
        /// </summary>
        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            using (renderer.SuspendRender())
            {
                foreach (var result in args.Results) { profileResultModelController.Remove(result); }
            }
        }

        /// <summary>
        /// Same batching as removal: each added result gets its model within one suspended render.
        /// </summary>
        private void Results_Added(object sender, ResultCollectionEventArgs args)
        {
            using (renderer.SuspendRender())
            {
                foreach (var result in args.Results) { profileResultModelController.Add(result); }
            }
        }
    }

    /// <summary>
    /// Builds the profile Excel report item: a generic measurement item wrapped together with the
    /// profile chart image.
    /// </summary>
    class ExcelReportProfileItemMaker : IExcelReportItemMaker
    {
        D3MeasurementDocument document;
        IDocumentForm documentForm;
        IMeasurementResultListController resultListControl;
        ProfileResult currentResult;
        IMeasurementResultText[] d3MeasResultTexts;
        IMeasurementResultText[] d2MeasResultTexts;
        IExcelReportD3Figure[] d3Figures;
        ProfileChartController profileChartController;

        public ExcelReportProfileItemMaker(
            D3MeasurementDocument document,
            IDocumentForm documentForm,
            ProfileChartController profileChartController,
            IMeasurementResultListController resultListControl,
            ProfileResult currentResult,
            IMeasurementResultText[] d3MeasResultTexts,
            IMeasurementResultText[] d2MeasResultTexts,
            IExcelReportD3Figure[] d3Figures)
        {
            this.document = document;
            this.documentForm = documentForm;
            this.resultListControl = resultListControl;
            this.currentResult = currentResult;
            this.d3MeasResultTexts = d3MeasResultTexts;
            this.d2MeasResultTexts = d2MeasResultTexts;
            this.d3Figures = d3Figures;
            this.profileChartController = profileChartController;
        }

        /// <summary>
        /// Explicit interface member that forwards to the public Make, which returns the concrete
        /// item type.
        /// </summary>
        IExcelReportItem IExcelReportItemMaker.Make()
        {
            return this.Make();
        }

        /// <summary>
        /// Builds the base measurement item first and then attaches the chart image. If GetImage
        /// throws, the item already created is disposed before the bare throw re-raises the
        /// original exception with its stack trace.
        /// </summary>
        public ExcelReportChartMeasurementItem Make()
        {
            var chartMeasItem = new ExcelReportChartMeasurementItem(
                new ExcelReportMeasurementItemMaker(
                    document, documentForm, resultListControl,
                    currentResult,
                    d3MeasResultTexts, d2MeasResultTexts,
                    d3Figures
                    ).Make());
            try
            {
                chartMeasItem.ChartImage = profileChartController.GetImage();
                return chartMeasItem;
            }
            catch
            {
                chartMeasItem?.Dispose();
                throw;
            }
        }
    }
}
