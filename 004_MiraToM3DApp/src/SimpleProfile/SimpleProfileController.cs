/*
 * Coordinates the simple profile measurement mode. The constructor builds a profile line
 * controller, a chart controller, a slope-correction controller and a measurement director, all
 * sharing the document, the chart drawing data and the label collection. Initialize hooks command,
 * document, director and line-controller events and enables commands; Uninitialize undoes that and
 * keeps the current line and chart bounds for the next Initialize. The current profile line is the
 * central shared state. Line creation, selection, edit-mode changes, result removal and cancel all
 * resample it through RebuildSectionDataNm, then assign it through CurrentProfileLine, which
 * pushes it to the line controller and the chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.M3DUI;
using MiraTo.M3DUI.SimpleProfile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.SimpleProfile.ProfileChart;
using MiraTo.M3DApp.SimpleProfile.ProfileLine;
using MiraTo.M3DApp.SimpleProfile.Measurement;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.ProfileLine.Figure;
using MiraTo.M3DApp;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Profile;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement.SimpleProfile.Measurement;

namespace MiraTo.M3DApp.SimpleProfile
{
    /// <summary>
    /// プロファイル測定コントローラ
    /// </summary>
    public class SimpleProfileController : IProfileController, IMainMeasureController, IController, IDisposable
    {
        /// <summary>
        /// Adapts the 3D profile line mark to the Excel report figure interface. Size reports half
        /// of ProfileMarkSize, and setting Size writes double the width back, never below 8. For
        /// example, a width of 10 gives a mark size of 20, and a width of 3 gives 6, which is
        /// raised to 8.
        /// </summary>
        private class ExcelReportFigureProfileLineEdge : IExcelReportD3Figure
        {
            private ProfileLine.D3.D3SimpleProfileLineOperation operation;
            /// <summary>
            /// Holds the mark size saved by Memory. It stays null until Memory runs, so Restore
            /// does nothing before that.
            /// </summary>
            private int? memory = null;

            public ExcelReportFigureProfileLineEdge(ProfileLine.D3.D3SimpleProfileLineOperation operation)
            {
                this.operation = operation;
            }

            public Size Size
            {
                // Integer division rounds odd sizes down. A mark size of 16 gives 8x8, and 15
                // gives 7x7.
                get { return new Size(operation.ProfileMarkSize / 2, operation.ProfileMarkSize / 2); }
                set
                {
                    // Only the width is read, so a non-square Size sets the mark from its width
                    // alone.
                    int s = value.Width * 2;
                    s = Math.Max(s, 8); // 小さくなりすぎることを防ぐ
                    operation.ProfileMarkSize = s;
                }
            }
            /// <summary>
            /// Saves the current mark size so that Restore can put it back after Size has been
            /// changed.
            /// </summary>
            public void Memory()
            {
                memory = operation.ProfileMarkSize;
            }

            public void Restore()
            {
                // Memory is not cleared here, so each later Restore call writes the same saved
                // size again.
                if (memory != null)
                {
                    operation.ProfileMarkSize = (int)memory;
                }
            }
        }

        /// <summary>
        /// Supplies the cursor and line colors. While initialized, its PropertyChanged event
        /// recolors every existing cursor.
        /// </summary>
        private SimpleProfileChartSetting chartSetting;
        private SimpleProfileDisplaySetting displaySetting;
        private MeasurementResultLabelSetting measurementResultLabelSetting;

        private SimpleProfileChartController chartController;
        private SimpleProfileLineController profileLineController;
        private SimpleProfileCorrectSlopeController correctSlopeController;
        /// <summary>
        /// Runs the measurements and owns the drawing figures used to build cursors. It receives
        /// every simple profile result added to or removed from the document.
        /// </summary>
        private SimpleProfileMeasurementDirector measurementDirector;
        /// <summary>
        /// Built over document.Results. UpdateChartProfileLine reads its Lines to draw the history.
        /// </summary>
        private SimpleProfileLineCollection profileLines;
        /// <summary>
        /// The same instance is given to the measurement director. This class adds labels when a
        /// measurement finishes, removes them when their result is removed, and clones them when a
        /// line is fixed.
        /// </summary>
        private SimpleProfileResultLabelCollection labels;

        private D3MeasurementDocument document;
        private IDocumentForm documentForm;
        private SimpleProfileCommandSet commands;
        private ISimpleProfileControl palette;
        private ChartControlSet chart;
        private IMeasurementResultListController resultController;
        private MeasurementResultString measurementResultString;
        /// <summary>
        /// Backing field of CurrentProfileLine. UpdateChartProfileLine reads this field directly,
        /// and every write goes through the property setter.
        /// </summary>
        private SimpleProfileLine currentProfileLine;
        /// <summary>
        /// Snapshot of the current line taken when editing starts. A cancel copies it back. It is
        /// null outside an edit.
        /// </summary>
        private SimpleProfileLine srcEditingProfileLine;

        /// <summary>
        /// Shared with the chart controller and the measurement director. This class fills it in
        /// UpdateChartProfileLine and clears it when no line exists or on Uninitialize.
        /// </summary>
        private SimpleProfileChartDrawingData chartDrawingData;

        /// <summary>
        /// Chart display range saved by Uninitialize when a current line exists. Initialize puts it
        /// back after redrawing the chart.
        /// </summary>
        private RectangleD? chartDisplayNmBounds;

        /// <summary>
        /// 初期化済みか？初期化中にResultsのContainsが発生するので、初期化中はRemoveイベントを無視する。
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// When false, ExportToExcel passes a null result writer to the exporter.
        /// </summary>
        public bool OutputCurrentResultToExcelReport { get; set; } = true;

        /// <summary>
        /// Only the Added and Removed subscriptions are made here. They therefore stay active
        /// across Initialize and Uninitialize until Dispose, so the director and labels track
        /// results even while this mode is inactive.
        /// </summary>
        public SimpleProfileController(
            D3MeasurementDocument document,
            IDocumentForm documentForm,
            IMeasurementResultListController resultController,
            SimpleProfileCommandSet commands,
            ISimpleProfileControl palette,
            ChartControlSet chartControl,
            SimpleProfileDisplaySetting displaySetting,
            SimpleProfileChartSetting chartSetting,
            MeasurementResultLabelSetting measurementResultLabelSetting,
            MeasurementResultTextSet d3ResultTextSet,
            MeasurementResultTextSet d2ResultTextSet,
            MeasurementResultString measurementResultString,
            MeasurementItemFilter measurementItemFilter,
            SimpleProfileState simpleProfileState)

        {
            this.document = document;
			this.documentForm = documentForm;
            this.commands = commands;
            this.palette = palette;
            this.resultController = resultController;
            this.chart = chartControl;
            this.measurementResultString = measurementResultString;
            this.displaySetting = displaySetting;
            this.chartSetting = chartSetting;
            this.measurementResultLabelSetting = measurementResultLabelSetting;

            // The line collection is built over the document's results before the line controller,
            // which receives it.
            this.profileLines = new SimpleProfileLineCollection(this.document.Results);

            this.profileLineController = new SimpleProfileLineController(
                this.document,
                this.documentForm,
                displaySetting,
                d3ResultTextSet,
                d2ResultTextSet,
                this.profileLines);

            this.chartDrawingData = new SimpleProfileChartDrawingData();
            this.chartController = new SimpleProfileChartController(
                chartControl,
                this.document,
                this.chartDrawingData,
                this.commands.ChartMagnificationCommands,
                this.chartSetting);

            this.correctSlopeController = new SimpleProfileCorrectSlopeController();

            // Created before the director so that the director and this class work on the same
            // label collection.
            labels = new SimpleProfileResultLabelCollection();
            this.measurementDirector = new SimpleProfileMeasurementDirector(
                this.commands.HeightCommands,
                this.commands.StepHighCommands,
                this.commands.AngleCommands,
                this.commands.RoughnessCommands,
                this.commands.ComparisonCommands,
                this.commands.CircleCommands,
                chartControl,
                this.chartSetting,
                measurementResultString,
                measurementItemFilter,
                this.chartDrawingData,
                this.profileLineController,
                simpleProfileState,
                labels);

            // 結果の追加と削除を監視
            this.document.Results.Added += Results_Added;
            this.document.Results.Removed += Results_Removed;
        }

        /// <summary>
        /// Calls Uninitialize even if Initialize never ran. Removing a handler that was never added
        /// has no effect in C#, so the unsubscriptions there are harmless in that case.
        /// </summary>
        public void Dispose()
        {
            document.Results.Added -= Results_Added;
            document.Results.Removed -= Results_Removed;
            Uninitialize();
        }

        # region プロパティ

        /// <summary>
        /// The line controller and the chart are updated only when a different line is assigned.
        /// The correction and fix command states are refreshed on every assignment, so assigning
        /// the same line again still updates them.
        /// </summary>
        public SimpleProfileLine CurrentProfileLine
        {
            get { return currentProfileLine; }
            private set
            {
                if (value != currentProfileLine)
                {
                    currentProfileLine = value;
                    profileLineController.SetCurrentProfileLine(currentProfileLine);
                    UpdateChartProfileLine();
                }

                UpdateCorrectSlopeEnabled();
                commands.FixProfileLineCommand.Enabled = CurrentProfileLineHasMeasurementResult;
            }
        }

        /// <summary>
        /// Scans every document result and compares each simple profile result's line with the
        /// current line using ==. Returns false when there is no current line or no match.
        /// </summary>
        private bool CurrentProfileLineHasMeasurementResult
        {
            get
            {
                if (CurrentProfileLine == null) { return false; }

                foreach (object r in document.Results)
                {
                    if (r is ISimpleProfileResult && CurrentProfileLine == ((ISimpleProfileResult)r).ProfileLine) { return true; }
                }
                return false;
            }
        }

        #endregion

        #region IController メンバー

        /// <summary>
        /// Sets initialized first, so the result handlers triggered during the rest of this method
        /// run their full logic. Command handlers are subscribed only after the command states are
        /// set, so those settings do not run this class's handlers.
        /// </summary>
        public void Initialize(IControllerInitializeParameter param)
        {
            initialized = true;

            // プロファイルラインの状態を、コマンドから指定されたモードに合わせる。
            if (CurrentProfileLine != null)
            {
                // When the stored edit mode is Horizontal or Vertical but the current line, for
                // example one taken from a selected result, is not in that orientation, the
                // command falls back to Free so the line is left as it is.
                switch (commands.LineEditModeCommand.SelectedValue)
                {
                    case SimpleProfileLineEditModeIndex.Horizontal:
                        if (!CurrentProfileLine.Location.IsHorizontal)
                        {
                            commands.LineEditModeCommand.SelectedValue = SimpleProfileLineEditModeIndex.Free;
                        }
                        break;
                    case SimpleProfileLineEditModeIndex.Vertical:
                        if (!CurrentProfileLine.Location.IsVertical)
                        {
                            commands.LineEditModeCommand.SelectedValue = SimpleProfileLineEditModeIndex.Free;
                        }
                        break;
                }
            }

            // モードを設定
            switch (commands.LineEditModeCommand.SelectedValue)
            {
                // Maps the command's index value to the line controller's edit mode. A value not
                // listed leaves LineEditMode unchanged.
                case SimpleProfileLineEditModeIndex.Free: profileLineController.LineEditMode = SimpleProfileLineEditMode.Free; break;
                case SimpleProfileLineEditModeIndex.Horizontal: profileLineController.LineEditMode = SimpleProfileLineEditMode.Horizontal; break;
                case SimpleProfileLineEditModeIndex.Vertical: profileLineController.LineEditMode = SimpleProfileLineEditMode.Vertical; break;
            }

            commands.ShowVerticalCursorCommand.Checked = displaySetting.VerticalCursorVisible;
            commands.ShowHorizontalCursorCommand.Checked = displaySetting.HorizontalCursorVisible;

            commands.LineEditModeCommand.Enabled = true;
            commands.LineCountCommand.Enabled = true;
            commands.ShowVerticalCursorCommand.Enabled = true;
            // Enabled only when the form shows 3D, matching SetProfileLineCursors, which builds
            // horizontal cursors only in that mode.
            commands.ShowHorizontalCursorCommand.Enabled = documentForm.Mode.IsShowD3();

            commands.LineEditModeCommand.Execute += LineEditModeCommand_Execute;
            commands.LineCountCommand.Execute += LineCountCommand_Execute;
            commands.ShowVerticalCursorCommand.Execute += ShowVerticalCursorCommand_Execute;
            commands.ShowHorizontalCursorCommand.Execute += ShowHorizontalCursorCommand_Execute;
            commands.ShowMeasureFigureCommand.Execute += ShowMeasureFigureCommand_Execute;
            commands.ShowHistoryCommand.Execute += ShowHistoryCommand_Execute;
            commands.ApplyCorrectCommand.Execute += ApplyCorrectCommand_Execute;
            commands.CorrectSlopeCommand.Execute += CorrectSlopeCommand_Execute;
            commands.MeasurementModeCommand.Execute += ModeCommand_Execute;
            commands.ExportToExcelCommand.Execute += ExportToExcelCommand_Execute;
            commands.ApplyGraphRangeCommand.Execute += ApplyGraphRangeCommand_Execute;
            commands.FixProfileLineCommand.Execute += FixProfileLineCommand_Execute;

            commands.ShowHistoryCommand.Enabled = true;
            commands.ShowMeasureFigureCommand.Enabled = true;
            commands.ChartMagnificationCommands.SetEnabled(true);
            // Vertical magnification stays disabled while the original-ratio option is checked.
            commands.ChartMagnificationCommands.VerticalMagnificationCommand.Enabled = !commands.ChartMagnificationCommands.OriginalRatioCommand.Checked;
            commands.GraphSettingCommand.Enabled = true;
            commands.FixProfileLineCommand.Enabled = CurrentProfileLineHasMeasurementResult;
            commands.FixProfileLineCommand.Visible = true;

            UpdateCorrectSlopeEnabled();

            document.CalibrationChanged += Document_CalibrationChanged;
            document.Data.ModelData.HeightData.Change += HeightData_Change;
            document.Results.SelectChanged += Results_SelectChanged;

            profileLineController.Initialize();
            chartController.Initialize();

            // Units come from the XY and Z calibrations and are set before the director's
            // Initialize. Document_CalibrationChanged keeps them current afterwards.
            measurementDirector.XUnit = this.document.Calibration.Unit;
            measurementDirector.YUnit = this.document.GCalibration.Unit;
            measurementDirector.MeasurementMode = commands.MeasurementModeCommand.SelectedValue;
            palette.SetMeasurementMode(measurementDirector.MeasurementMode);
            measurementDirector.MeasurementFigureVisible = commands.ShowMeasureFigureCommand.Checked;
            measurementDirector.Initialize();
            measurementDirector.Measured += MeasurementDirector_Measured;
            measurementDirector.Measuring += MeasurementDirector_Measuring;
            measurementDirector.MeasurementFigureSelected += MeasurementDirector_MeasurementFigureSelected;
            measurementDirector.DrawingFigures.Changed += DrawingFigures_Changed;

            chartSetting.PropertyChanged += ChartSetting_PropertyChanged;
            measurementResultLabelSetting.PropertyChanged += MeasurementResultLabelSetting_PropertyChanged;

            resultController.Initilize(D3MeasurementMode.Profile);

            Results_SelectChanged(null, EventArgs.Empty); // 画面キャーレットを表示するため、イベントを発生させる

            // A line that already has results keeps its stored section data. Only a line without
            // results is resampled, and a null line is ignored inside RebuildSectionDataNm.
            if (!CurrentProfileLineHasMeasurementResult)
            {
                RebuildSectionDataNm(CurrentProfileLine, commands.ApplyCorrectCommand.Checked);
            }
            // 現在のラインを更新する
            // DisplayNmBoundsが変更されるので、RebuildSectionDataの後でDisplayNmBoundsを復元する
            profileLineController.SetCurrentProfileLine(CurrentProfileLine);
            profileLineController.BeforeLineCreatingStart += ProfileLineController_BeforeLineCreatingStart;
            profileLineController.BeforeLineEditingStart += ProfileLineController_BeforeLineEditingStart;
            profileLineController.BeforeLineEditingEnd += ProfileLineController_BeforeLineEditingEnd;
            profileLineController.AfterLineEditingEnd += ProfileLineController_AfterLineEditingEnd;
            profileLineController.LineOperating += ProfileLineController_LineOperating;
            profileLineController.BeforeLineOperatingCancel += ProfileLineController_BeforeLineOperatingCancel;
            profileLineController.BeforeLineSelecting += ProfileLineController_BeforeLineSelecting;

            // With no current line, a default line is set up. Otherwise the chart is redrawn first
            // and the saved display range is applied after it, so the redraw does not override the
            // restored range.
            if (CurrentProfileLine == null)
            {
                profileLineController.SetupDefaultProfileLine();
            }
            else
            {
                UpdateChartProfileLine();
                if (chartDisplayNmBounds.HasValue)
                {
                    chartController.DisplayNmBounds = chartDisplayNmBounds.Value;
                }
            }
        }

        /// <summary>
        /// Saves the chart display range only when a line exists. It then reverses every
        /// subscription and enablement made by Initialize. The currentProfileLine field is kept, so
        /// the next Initialize can restore the same line.
        /// </summary>
        public void Uninitialize()
        {
            initialized = false;

            if (CurrentProfileLine != null)
            {
                chartDisplayNmBounds = chartController.DisplayNmBounds;
            }

            commands.LineEditModeCommand.Execute -= LineEditModeCommand_Execute;
            commands.LineCountCommand.Execute -= LineCountCommand_Execute;
            commands.ShowVerticalCursorCommand.Execute -= ShowVerticalCursorCommand_Execute;
            commands.ShowHorizontalCursorCommand.Execute -= ShowHorizontalCursorCommand_Execute;
            commands.ShowMeasureFigureCommand.Execute -= ShowMeasureFigureCommand_Execute;
            commands.ShowHistoryCommand.Execute -= ShowHistoryCommand_Execute;
            commands.ApplyCorrectCommand.Execute -= ApplyCorrectCommand_Execute;
            commands.CorrectSlopeCommand.Execute -= CorrectSlopeCommand_Execute;
            commands.MeasurementModeCommand.Execute -= ModeCommand_Execute;
            commands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;
            commands.ApplyGraphRangeCommand.Execute -= ApplyGraphRangeCommand_Execute;
            commands.FixProfileLineCommand.Execute -= FixProfileLineCommand_Execute;

            commands.LineEditModeCommand.Enabled = false;
            commands.LineCountCommand.Enabled = false;
            commands.ShowVerticalCursorCommand.Enabled = false;
            commands.ShowHorizontalCursorCommand.Enabled = false;
            commands.ShowHistoryCommand.Enabled = false;
            commands.ShowMeasureFigureCommand.Enabled = false;
            commands.ChartMagnificationCommands.SetEnabled(false);
            // These two are re-enabled by Initialize through UpdateCorrectSlopeEnabled only when a
            // current line exists.
            commands.CorrectSlopeCommand.Enabled = false;
            commands.ApplyCorrectCommand.Enabled = false;
            commands.GraphSettingCommand.Enabled = false;
            // The fix command is hidden here, while Initialize both shows it and sets its enabled
            // state.
            commands.FixProfileLineCommand.Visible = false;

            document.CalibrationChanged -= Document_CalibrationChanged;
            document.Data.ModelData.HeightData.Change -= HeightData_Change;
            document.Results.SelectChanged -= Results_SelectChanged;

            measurementDirector.Measured -= MeasurementDirector_Measured;
            measurementDirector.Measuring -= MeasurementDirector_Measuring;
            measurementDirector.MeasurementFigureSelected -= MeasurementDirector_MeasurementFigureSelected;
            measurementDirector.DrawingFigures.Changed -= DrawingFigures_Changed;

            profileLineController.BeforeLineCreatingStart -= ProfileLineController_BeforeLineCreatingStart;
            profileLineController.BeforeLineEditingStart -= ProfileLineController_BeforeLineEditingStart;
            profileLineController.BeforeLineEditingEnd -= ProfileLineController_BeforeLineEditingEnd;
            profileLineController.AfterLineEditingEnd -= ProfileLineController_AfterLineEditingEnd;
            profileLineController.LineOperating -= ProfileLineController_LineOperating;
            profileLineController.BeforeLineOperatingCancel -= ProfileLineController_BeforeLineOperatingCancel;
            profileLineController.BeforeLineSelecting -= ProfileLineController_BeforeLineSelecting;

            chartSetting.PropertyChanged -= ChartSetting_PropertyChanged;
            measurementResultLabelSetting.PropertyChanged -= MeasurementResultLabelSetting_PropertyChanged;

            // Only the line controller's line is cleared. This class keeps its own current line
            // for the next Initialize.
            profileLineController.SetCurrentProfileLine(null);

            profileLineController.Uninitialize();
            chartController.Uninitialize();
            measurementDirector.Uninitialize();

            resultController.Uninitialize();
            // Clearing the shared drawing data last leaves the chart with no profile lines while
            // the mode is inactive.
            chartDrawingData.Clear();
        }

        #endregion

        #region IProfileController メンバー

        /// <summary>
        /// Clears the selection, builds a new line between the two points and samples it before
        /// assigning it. The setter's chart update therefore sees the sampled data.
        /// </summary>
        public void SetProfileLinePosition(Point pt1, Point pt2, bool fixedDirection)
        {
            var location = new ProfileLineRoi(pt1, pt2, fixedDirection);
            document.Results.SelectedResult = null;

            var profileLine = new SimpleProfileLine() { Location = location };
            RebuildSectionDataNm(profileLine, commands.ApplyCorrectCommand.Checked);
            CurrentProfileLine = profileLine;
        }

        public void UpdateProfileLine()
        {
        }

        public void HideProfileLine()
        {
        }

        public void InitializeChartView()
        {
        }

        /// <summary>
        /// The 3D mark adapter is passed only when the form shows 3D, and a null array otherwise.
        /// The selected result is null when nothing, or a non-simple-profile result, is selected.
        /// Returns the invoker's result.
        /// </summary>
        public bool ExportToExcel()
        {
            IExcelReportD3Figure[] d3Figures = null;
            if (documentForm.Mode.IsShowD3())
            {
                d3Figures = new IExcelReportD3Figure[] {
                    new ExcelReportFigureProfileLineEdge(profileLineController.D3Operation)
                };
            }

            var result = document.Results.SelectedResult as ISimpleProfileResult;
            var itemMaker = new ExcelReportSimpleProfileItemMaker(
                document,
                documentForm,
                chartController,
                resultController,
                result,
                profileLineController.D3ResultTexts,
                profileLineController.D2ResultTexts,
                d3Figures);

            var resultWriter = OutputCurrentResultToExcelReport ? new ExcelReportSimpleProfileResultWriter(measurementResultString) : null;
            var exporter = new ExcelReportChartMeasurementExporter(resultWriter);
            var invoker = new ExportExcelReportInvoker(documentForm);

            bool exported = invoker.Invoke(itemMaker, exporter);

            // The profile line is redrawn whether or not the export succeeded.
            profileLineController.DrawProfileLine();

            return exported;
        }

        #endregion

        /// <summary>
        /// キャリブレーションが変更された時の処理
        /// </summary>
        /// <param name="sender"> 未使用 </param>
        /// <param name="e"> 変更後のキャリブレーション </param>
        private void Document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            // Copies the new XY and Z units to the director and repaints the chart.
            measurementDirector.XUnit = e.NewXYCalibration.Unit;
            measurementDirector.YUnit = e.NewZCalibration.Unit;
            chart.Chart.Invalidate();
        }

        /// <summary>
        /// Any height data change resamples the current line with the current correction setting.
        /// </summary>
        private void HeightData_Change(object sender, EventArgs e)
        {
            if (CurrentProfileLine != null)
            {
                RebuildSectionDataNm(CurrentProfileLine, commands.ApplyCorrectCommand.Checked);
            }
        }

        /// <summary>
        /// モードコマンドの実行時の処理
        /// </summary>
        /// <param name="sender"> 未使用 </param>
        /// <param name="e"> 未使用 </param>
        private void ModeCommand_Execute(object sender, EventArgs e)
        {
            // The director and the palette take the newly selected measurement mode. If there is
            // no line to measure on, a default one is set up.
            measurementDirector.MeasurementMode = commands.MeasurementModeCommand.SelectedValue;
            palette.SetMeasurementMode(measurementDirector.MeasurementMode);

            if (CurrentProfileLine == null)
            {
                profileLineController.SetupDefaultProfileLine();
            }
        }

        /// <summary>
        /// Clears the selection as a measurement begins.
        /// </summary>
        private void MeasurementDirector_Measuring(object sender, EventArgs e)
        {
            document.Results.SelectedResult = null;
        }

        private void MeasurementDirector_Measured(object sender, SimpleProfileMeasuredEventArgs e)
        {
            // Locks the measured line's direction before the result is stored.
            e.Result.ProfileLine.LockDirection();
            // Labels are added before the result. Adding the result then raises Added, which
            // forwards it to the director, and selecting it raises SelectChanged, which rebuilds
            // the cursors and makes its line current.
            foreach (var label in e.Labels)
            {
                labels.Add(label);
            }
            document.Results.Add(e.Result);
            document.Results.SelectedResult = e.Result;
        }

        private void MeasurementDirector_MeasurementFigureSelected(object sender, MD3EventArgs<ISimpleProfileResult> e)
        {
            // Clicking a measurement figure selects the result that owns it.
            document.Results.SelectedResult = e.Data;
        }

        private void DrawingFigures_Changed(object sender, EventArgs e)
        {
            SetProfileLineCursors();
        }

        /// <summary>
        /// Vertical cursors are built when their display setting is on. Horizontal cursors are
        /// built only when their setting is on and the form shows 3D. A null array is passed for a
        /// hidden kind.
        /// </summary>
        private void SetProfileLineCursors()
        {
            var selectedResult = document.Results.SelectedResult as ISimpleProfileResult;
            var vCursors = displaySetting.VerticalCursorVisible ? CreateCursors<SimpleProfileLineVerticalCursor, ISimpleProfileVerticalLine>(selectedResult) : null;
            var hCursors = displaySetting.HorizontalCursorVisible && documentForm.Mode.IsShowD3() ? CreateCursors<SimpleProfileLineHorizontalCursor, ISimpleProfileHeightFigure>(selectedResult) : null;

            profileLineController.SetCursors(vCursors, hCursors);
        }

        /// <summary>
        /// Collects cursors of type T for figures of type TFig from four sources: the selected
        /// result's figures and tool figures, which are deduplicated together and marked Fixed; the
        /// director's drawing figures, also Fixed; its guide figures, marked Guide; and its
        /// additional figures, marked Additional. Distinct applies within each group only, so a
        /// figure present in two groups gives two cursors.
        /// </summary>
        private T[] CreateCursors<T, TFig>(ISimpleProfileResult selectedResult) where T : ISimpleProfileLineCursor<TFig>, new() where TFig : ISimpleProfileFigure
        {
            var ret = new List<T>();
            if (selectedResult != null)
            {
                var fixedCursors = new List<TFig>();
                // Where followed by Cast keeps only figures of type TFig, so other figure kinds
                // never become cursors.
                fixedCursors.AddRange(selectedResult.Figures.Where(fig => fig is TFig).Cast<TFig>());
                fixedCursors.AddRange(selectedResult.Tool.Where(fig => fig is TFig).Cast<TFig>());
                ret.AddRange(fixedCursors.Distinct().Select(f =>
                {
                    var c = new T();
                    c.Initialize(f, SimpleProfileLineCursorType.Fixed);
                    return c;
                }));
            }

            var drawingCursors = measurementDirector.DrawingFigures.Figures.Where(fig => fig is TFig);
            ret.AddRange(drawingCursors.Distinct().Select(f =>
            {
                var c = new T();
                c.Initialize((TFig)f, SimpleProfileLineCursorType.Fixed);
                return c;
            }));

            var guideCursors = measurementDirector.DrawingFigures.GuideFigures.Where(fig => fig is TFig);
            ret.AddRange(guideCursors.Distinct().Select(f =>
            {
                var c = new T();
                c.Initialize((TFig)f, SimpleProfileLineCursorType.Guide);
                return c;
            }));

            var additionalCursors = measurementDirector.DrawingFigures.AdditionalFigures.Where(fig => fig is TFig);
            ret.AddRange(additionalCursors.Distinct().Select(f =>
            {
                var c = new T();
                c.Initialize((TFig)f, SimpleProfileLineCursorType.Additional);
                return c;
            }));

            // Colors are assigned after every cursor is created. SetCursorColor reads each
            // cursor's Type and figure, which Initialize has just set.
            ret.ForEach(c => SetCursorColor(c));

            return ret.ToArray();
        }

        /// <summary>
        /// An Additional cursor always takes the additional line color whatever its figure.
        /// Otherwise the checks run in order, so a step-high figure that is also a vertical line or
        /// height figure gets the step-high color. A figure matching no check keeps its existing
        /// color.
        /// </summary>
        private void SetCursorColor(ISimpleProfileLineCursor cursor)
        {
            if (cursor.Type == SimpleProfileLineCursorType.Additional)
            {
                cursor.Color = chartSetting.AdditionalLineColor;
                return;
            }
            var fig = cursor.SimpleProfileFigure;
            if (fig is ISimpleProfileStepHighBaseFigure || fig is ISimpleProfileStepHighBaseHorizontalCursorFigure)
            {
                cursor.Color = chartSetting.StepHighBaseSectionColor;
            }
            else if (fig is ISimpleProfileStepHighMeasFigure || fig is ISimpleProfileStepHighMeasHorizontalCursorFigure)
            {
                cursor.Color = chartSetting.StepHighMeasSectionColor;
            }
            else if (fig is ISimpleProfileVerticalLine)
            {
                cursor.Color = chartSetting.VerticalLineColor;
            }
            else if (fig is ISimpleProfileHeightFigure)
            {
                cursor.Color = chartSetting.HorizontalLineColor;
            }
        }

        /// <summary>
        /// Label and director cleanup runs for every removed simple profile result, even while the
        /// mode is not initialized. The current-line replacement and the chart update run only when
        /// initialized.
        /// </summary>
        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            foreach (var result in args.Results)
            {
                if (result is ISimpleProfileResult)
                {
                    ISimpleProfileResult simple = (ISimpleProfileResult)result;
                    foreach (var label in labels.Find(simple))
                    {
                        labels.Remove(label);
                    }
                    measurementDirector.RemoveResult(simple);
                }
            }

            if (!initialized)
            {
                // 初期化中になにかが削除されても無視する
                return;
            }

            // For example, with two results on the current line, removing one leaves the other, so
            // the line stays current. Removing both triggers the replacement.
            if (CurrentProfileLine != null
                && args.Results.Any(r => (r as ISimpleProfileResult)?.ProfileLine == CurrentProfileLine)
                && !document.Results.ToArray().Any(r => (r as ISimpleProfileResult)?.ProfileLine == CurrentProfileLine))
            {
                //　最後のプロファイルラインだった場合は削除せずにフリーモードに切り替える
                // 削除した結果の中に今編集しているプロファイルがあり、且つ、現在存在するResultsの中に該当する結果がない場合は空白のプロファイルを作成する
                var rgn = CurrentProfileLine.Location;

                // Only the start and end of the old location are reused. The replacement is a new
                // line object, so the setter sees a change and passes it to the line controller
                // and the chart.
                rgn = SimpleProfileLineUtility.CreateProfileLineRoi(rgn.Start, rgn.End, false);
                var line = new SimpleProfileLine { Location = rgn };
                RebuildSectionDataNm(line, commands.ApplyCorrectCommand.Checked);
                CurrentProfileLine = line;
            }

            // In the history view the removed results' lines must disappear from the chart, so it
            // is redrawn.
            if (commands.ShowHistoryCommand.Checked)
            {
                UpdateChartProfileLine();
            }

        }

        /// <summary>
        /// Every added simple profile result goes to the director. The chart is redrawn only when
        /// initialized and the history view is on.
        /// </summary>
        private void Results_Added(object sender, ResultCollectionEventArgs args)
        {
            foreach (var result in args.Results)
            {
                if (result is ISimpleProfileResult)
                {
                    measurementDirector.AddResult((ISimpleProfileResult)result);
                }
            }

            if (initialized)
            {
                if (commands.ShowHistoryCommand.Checked)
                {
                    UpdateChartProfileLine();
                }
            }
        }

        /// <summary>
        /// With a simple profile result selected, its line becomes current and the setter redraws
        /// the chart if the line changed. With no selection the current line is kept. The director
        /// receives the selection, or null, last.
        /// </summary>
        private void Results_SelectChanged(object sender, EventArgs e)
        {
            var prevProfileLine = CurrentProfileLine;
            var selectedResult = document.Results.SelectedResult as ISimpleProfileResult;
            if (selectedResult != null)
            {
                // Cursors are rebuilt before the line changes. They depend only on the selected
                // result and the director's figures.
                SetProfileLineCursors();
                var pl = ((ISimpleProfileResult)selectedResult).ProfileLine;
                CurrentProfileLine = pl;
            }
            else
            {
                SetProfileLineCursors();
                if (commands.ShowHistoryCommand.Checked)
                {
                    if (prevProfileLine != CurrentProfileLine)
                    {
                        UpdateChartProfileLine();
                    }
                }
            }

            measurementDirector.SelectedResult = selectedResult;
        }

        #region コマンドの処理

        /// <summary>
        /// エディットモードコマンドの実行時の処理
        /// </summary>
        /// <param name="sender"> 未使用 </param>
        /// <param name="e"> 未使用 </param>
        private void LineEditModeCommand_Execute(object sender, EventArgs e)
        {
            // Defaults to Free if the command holds a value not listed.
            SimpleProfileLineEditMode lineEditMode = SimpleProfileLineEditMode.Free;
            switch (commands.LineEditModeCommand.SelectedValue)
            {
                case SimpleProfileLineEditModeIndex.Free: lineEditMode = SimpleProfileLineEditMode.Free; break;
                case SimpleProfileLineEditModeIndex.Horizontal: lineEditMode = SimpleProfileLineEditMode.Horizontal; break;
                case SimpleProfileLineEditModeIndex.Vertical: lineEditMode = SimpleProfileLineEditMode.Vertical; break;
            }

            profileLineController.LineEditMode = lineEditMode;
            // Switching to Horizontal or Vertical turns a non-matching current line into that
            // orientation within the image bounds. Free mode leaves the line alone.
            if (lineEditMode != SimpleProfileLineEditMode.Free && CurrentProfileLine != null)
            {
                var location = CurrentProfileLine.Location;
                switch (lineEditMode)
                {
                    case SimpleProfileLineEditMode.Horizontal:
                        if (!location.IsHorizontal)
                        {
                            // The bounds are inclusive pixel indices. A 640x480 image gives the
                            // rectangle (0, 0, 639, 479).
                            var size = document.Data.ModelData.ImageSize;
                            LineRoi rounded = ProfileUtility.RotateToHorizontal(
                                location.Line, 
                                new Rectangle(0, 0, size.Width - 1, size.Height - 1));
                            location.Start = rounded.Start;
                            location.End = rounded.End;
                        }
                        break;
                    case SimpleProfileLineEditMode.Vertical:
                        if (!location.IsVertical)
                        {
                            var size = document.Data.ModelData.ImageSize;
                            var rounded = ProfileUtility.RotateToVertical(location.Line, new Rectangle(0, 0, size.Width - 1, size.Height - 1));
                            location.Start = rounded.Start;
                            location.End = rounded.End;
                        }
                        break;
                }

                // If the rotated location differs from the current one, the selection is cleared
                // and a new, resampled line built from it becomes current.
                if (!CurrentProfileLine.Location.Equals(location))
                {
                    document.Results.SelectedResult = null;

                    var profileLine = new SimpleProfileLine() { Location = location };
                    RebuildSectionDataNm(profileLine, commands.ApplyCorrectCommand.Checked);
                    CurrentProfileLine = profileLine;
                }
            }
        }

        private void LineCountCommand_Execute(object sender, EventArgs e)
        {
            // The number of parallel lines changes how many sections are sampled, so the current
            // line is resampled.
            if (CurrentProfileLine != null)
            {
                RebuildSectionDataNm(CurrentProfileLine, commands.ApplyCorrectCommand.Checked);
            }
        }

        private void ShowHorizontalCursorCommand_Execute(object sender, EventArgs e)
        {
            // The choice is stored in the display setting and the cursors are rebuilt, because
            // SetProfileLineCursors reads that setting.
            displaySetting.HorizontalCursorVisible = commands.ShowHorizontalCursorCommand.Checked;
            SetProfileLineCursors();
        }

        private void ShowVerticalCursorCommand_Execute(object sender, EventArgs e)
        {
            displaySetting.VerticalCursorVisible = commands.ShowVerticalCursorCommand.Checked;
            SetProfileLineCursors();
        }

        #endregion

        #region プロファイルラインの処理

        private void ProfileLineController_BeforeLineCreatingStart(object sender, MD3EventArgs<ProfileLineRoi> e)
        {
            // Clears the selection and makes a new sampled line from the ROI being created the
            // current line.
            document.Results.SelectedResult = null;
            var profileLine = new SimpleProfileLine() { Location = e.Data };
            RebuildSectionDataNm(profileLine, commands.ApplyCorrectCommand.Checked);
            CurrentProfileLine = profileLine;
        }

        private void ProfileLineController_BeforeLineEditingStart(object sender, EventArgs e)
        {
            // Requires a current line. The clone is taken before BeginEdit so that a cancel can
            // restore the state from before the edit.
            srcEditingProfileLine = CurrentProfileLine.Clone();
            CurrentProfileLine.BeginEdit();
        }

        private void ProfileLineController_BeforeLineEditingEnd(object sender, EventArgs e)
        {
            // Dropping the snapshot means a later cancel has nothing to copy back.
            srcEditingProfileLine = null;
            CurrentProfileLine.EndEdit();
        }

        private void ProfileLineController_AfterLineEditingEnd(object sender, EventArgs e)
        {
            chart.Chart.Invalidate();
        }

        private void ProfileLineController_LineOperating(object sender, EventArgs e)
        {
            // Chart line updates are suspended while resampling. The finally block resumes them
            // and forces one update, so updates resume even if resampling throws.
            chartController.SuspendUpdateChartLine();
            try
            {
                RebuildSectionDataNm(CurrentProfileLine, commands.ApplyCorrectCommand.Checked);
            }
            finally
            {
                chartController.ResumeUpdateChartLine();
                chartController.UpdateChartLine();
            }

        }

        private void ProfileLineController_BeforeLineOperatingCancel(object sender, EventArgs e)
        {
            // When an edit is in progress, the line first gets back its state from before the
            // edit.
            if (srcEditingProfileLine != null)
            {
                CurrentProfileLine.Copy(srcEditingProfileLine);
                srcEditingProfileLine = null;
                CurrentProfileLine.EndEdit();
            }

            // Then the selection and the current line are cleared. RebuildSectionDataNm returns at
            // once for null. The explicit line controller and chart updates run even when the
            // current line was already null and the setter skipped them. With no line,
            // UpdateChartProfileLine clears the drawing data.
            document.Results.SelectedResult = null;
            CurrentProfileLine = null;
            RebuildSectionDataNm(null, commands.ApplyCorrectCommand.Checked);
            profileLineController.SetCurrentProfileLine(CurrentProfileLine);
            UpdateChartProfileLine();
        }

        private void ProfileLineController_BeforeLineSelecting(object sender, MD3EventArgs<ProfileLineRoi> e)
        {
            // If several results share the location, the one latest in collection order is taken.
            // For example, results R1 then R2 at the same location give R2's line. With no match,
            // or a result not of type SimpleProfileResult, the line is null and the current line
            // is cleared.
            var result = document.Results
                .ToArray()
                .Where(r => (r as ISimpleProfileResult)?.ProfileLine.Location.Equals(e.Data) == true)
                .LastOrDefault() as SimpleProfileResult; // 同じ位置にプロファイルが登録されているならば最新のものを取得

            document.Results.SelectedResult = null;

            var line = result?.ProfileLine;
            RebuildSectionDataNm(line, commands.ApplyCorrectCommand.Checked);
            CurrentProfileLine = line;
        }

        /// <summary>
        /// プロファイルラインの断面データの再構築
        /// </summary>
        /// <param name="profileLine"> プロファイルライン </param>
        /// <param name="correct"> 傾き補正するか？ </param>
        private void RebuildSectionDataNm(SimpleProfileLine profileLine, bool correct)
        {
            // With no line there is nothing to sample, so nothing is stored.
            if (profileLine == null)
            {
                return;
            }

            // For a count of 3, indexes 0, 1 and 2 each get their parallel ROI from
            // GetMultiLineRoi, sampled from the height data into a three-entry SectionData array.
            // A count of 0 or less gives an empty array.
            var lineCount = (int)commands.LineCountCommand.Value;
            var sectionDatas = new List<SectionData>();
            for (int n = 0; n < lineCount; n++)
            {
                var lineRoi = ProfileUtility.GetMultiLineRoi(lineCount, profileLine.Location, n);
                var sectionData = document.Data.ModelData.HeightData.GetSectionData(lineRoi.Start, lineRoi.End);
                sectionDatas.Add(sectionData);
            }
            profileLine.SectionData = sectionDatas.ToArray();

            IFunction correctFunction = null;
            // The correction function is built only when correction is requested. Otherwise null
            // is passed to SectionDataNm.Create.
            if (correct)
            {
                correctFunction = CreateCorrectFunction(profileLine);
            }

            // The scaled data combines the line location, the raw sections, the XY and Z
            // calibrations and the optional correction.
            var sectionDataNm = SectionDataNm.Create(profileLine.Location, profileLine.SectionData, document.Calibration, document.GCalibration, correctFunction);
            profileLine.SectionDataNm = sectionDataNm;
        }

        private void FixProfileLineCommand_Execute(object sender, EventArgs e)
        {
            // Requires a current line. The command is enabled only when
            // CurrentProfileLineHasMeasurementResult is true.
            document.Results.SelectedResult = null;

            // ドキュメントのコレクションのインデックスずれをしないように、列挙し終わってからAdd()を呼ぶ
            var currentProfileLine = CurrentProfileLine;
            // Each result on the current line is copied onto a clone of the line, and its labels
            // are recreated for the copy. The originals stay attached to the original line.
            var cloneProfileLine = currentProfileLine.Clone();
            var cloneMeasurement = new List<ISimpleProfileResult>();
            var cloneLabel = new List<SimpleProfileResultLabel>();
            foreach (var r in document.Results)
            {
                var p = r as ISimpleProfileResult;
                if (p?.ProfileLine == currentProfileLine)
                {
                    var cloned = p.CopyMeasure(cloneProfileLine);
                    cloneMeasurement.Add(cloned);
                    foreach (var label in labels.Find(p))
                    {
                        cloneLabel.Add(label.CreateWithSameConfiguration(cloned));
                    }
                }
            }

            // The clone becomes current before the copies are added. Labels go in before the
            // results, and the last copy is selected, which keeps the clone current through
            // SelectChanged.
            CurrentProfileLine = cloneProfileLine;
            if (cloneMeasurement.Any())
            {
                labels.AddRange(cloneLabel);
                document.Results.AddRange(cloneMeasurement.ToArray());
                document.Results.SelectedResult = cloneMeasurement.Last();
            }
        }

        private void ApplyCorrectCommand_Execute(object sender, EventArgs e)
        {
            // Toggling the correction resamples the current line with or without the correction
            // function.
            RebuildSectionDataNm(CurrentProfileLine, commands.ApplyCorrectCommand.Checked);
        }

        private void CorrectSlopeCommand_Execute(object sender, EventArgs e)
        {
            if (CurrentProfileLine == null)
            {
                return;
            }

            // Setup is given an uncorrected sampling of a temporary line at the current location,
            // so the current line's own data is not touched.
            var src = new SimpleProfileLine();
            src.Location = CurrentProfileLine.Location;
            RebuildSectionDataNm(src, false);

            // Only when setup returns true and the correction is on is the current line resampled
            // with the new function.
            if (correctSlopeController.DoSetup(src, document.Calibration, document.GCalibration))
            {
                if (commands.ApplyCorrectCommand.Checked)
                {
                    RebuildSectionDataNm(CurrentProfileLine, commands.ApplyCorrectCommand.Checked);
                }
            }
        }

        private void UpdateCorrectSlopeEnabled()
        {
            // Both correction commands are enabled exactly when a current line exists.
            bool enabled = CurrentProfileLine != null;
            commands.ApplyCorrectCommand.Enabled = enabled;
            commands.CorrectSlopeCommand.Enabled = enabled;
        }

        /// <summary>
        /// Samples one section along the line, not the parallel set. Its start and end are adjusted
        /// by AdjustStartEnd and clipped into the pixel range. With a width of 640, an X of 700
        /// becomes 639 and -5 becomes 0. The slope controller builds the function from that section
        /// and the Z calibration.
        /// </summary>
        private IFunction CreateCorrectFunction(SimpleProfileLine profileLine)
        {
            int imageWidth = document.Data.ModelData.HeightData.ImageWidth;
            int imageHeight = document.Data.ModelData.HeightData.ImageHeight;
            var rgn = profileLine.Location;
            ProfileUtility.AdjustStartEnd(ref rgn);
            var start = rgn.Start;
            var end = rgn.End;

            start.X = MathUtility.ClipValue(0, imageWidth - 1, start.X);
            start.Y = MathUtility.ClipValue(0, imageHeight - 1, start.Y);
            end.X = MathUtility.ClipValue(0, imageWidth - 1, end.X);
            end.Y = MathUtility.ClipValue(0, imageHeight - 1, end.Y);
            var sectionData = document.Data.ModelData.HeightData.GetSectionData(start, end);
            var func = correctSlopeController.GetFunction(sectionData, document.GCalibration);

            return func;
        }

        #endregion

        private void ExportToExcelCommand_Execute(object sender, EventArgs e)
        {
            // A failed export shows the failure message.
            if (!ExportToExcel())
            {
                M3DMessageBox.Show(MiraTo.M3DUI.Resources.MessageResource.ExportExcelReportFailed);
            }
        }

        private void ApplyGraphRangeCommand_Execute(object sender, EventArgs e)
        {
            // Applies the graph range through the chart controller.
            chartController.ApplyGraphRange();
        }

        private void ShowMeasureFigureCommand_Execute(object sender, EventArgs e)
        {
            // Shows or hides the measurement figures according to the command's checked state.
            measurementDirector.MeasurementFigureVisible = commands.ShowMeasureFigureCommand.Checked;
        }

        private void ShowHistoryCommand_Execute(object sender, EventArgs e)
        {
            // Turning the history view on or off redraws the chart in the matching style.
            UpdateChartProfileLine();
        }

        private void UpdateChartProfileLine()
        {
            // With no current line, the chart drawing data is emptied.
            if (CurrentProfileLine == null)
            {
                chartDrawingData.Clear();
                return;
            }

            // チャートの更新を１行１行処理すると重くなるので、処理まとめて最後に更新する
            if (commands.ShowHistoryCommand.Checked)
            {
                var selectedResult = document.Results.SelectedResult as ISimpleProfileResult;
                var selectedProfileLine = selectedResult?.ProfileLine;
                var selectedLabelColor = measurementResultLabelSetting.SelectedBackColor;
                var normalLabelColor = measurementResultLabelSetting.BackColor;
                // The current line is drawn as the target. It is marked as included, and given the
                // selected label color, only if it belongs to the line collection. Every other
                // line is drawn as history, colored as selected if it is the selected result's
                // line and normal otherwise. For example, with lines A, B and C, current B and C
                // selected, B gets the selected color, A normal and C selected.
                var lines = new List<SimpleProfileLine>(profileLines.Lines);
                var includeTargetLine = lines.Contains(currentProfileLine);
                var targetLine = new SimpleProfileChartDrawingLine(currentProfileLine, includeTargetLine);
                if (includeTargetLine)
                {
                    targetLine.LineNumberLabelBackgroundColor = selectedLabelColor;
                }
                // The current line is removed from the list so it is not drawn again as history.
                lines.Remove(currentProfileLine);
                var historyLines = lines.Select(l => new SimpleProfileChartDrawingLine(l, true)
                {
                    LineNumberLabelBackgroundColor = (l == selectedProfileLine ? selectedLabelColor : normalLabelColor)
                });

                chartDrawingData.SetProfilieLines(targetLine, historyLines.ToArray());
            }
            else
            {
                // Without history, only the current line is drawn, not marked as included and with
                // no label color set.
                var line = new SimpleProfileChartDrawingLine(CurrentProfileLine, false);
                chartDrawingData.SetProfilieLine(line);
            }
        }

        /// <summary>
        /// Any chart setting change recolors every existing cursor. The finally block ensures
        /// EndUpdateCursorColor runs even if recoloring throws.
        /// </summary>
        private void ChartSetting_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            profileLineController.BeginUpdateCursorColor();
            try
            {
                foreach (var cursor in profileLineController.VerticalCursors)
                {
                    SetCursorColor(cursor);
                }
                foreach (var cursor in profileLineController.HorizontalCursors)
                {
                    SetCursorColor(cursor);
                }
            }
            finally
            {
                profileLineController.EndUpdateCursorColor();
            }
        }

        private void MeasurementResultLabelSetting_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            // Only the two label background colors matter, and only in the history view, because
            // the single-line view sets no label background color.
            if (e.ContainsPropertyName(nameof(MeasurementResultLabelSetting.BackColor)) ||
                e.ContainsPropertyName(nameof(MeasurementResultLabelSetting.SelectedBackColor)))
            {
                if (commands.ShowHistoryCommand.Checked)
                {
                    UpdateChartProfileLine();
                }
            }
        }
    }
}
