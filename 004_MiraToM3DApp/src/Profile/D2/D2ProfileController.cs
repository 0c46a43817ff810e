/*
 * Runs 2D profile measurement between Initialize and Uninitialize, which attach and detach the
 * command, operation and result-list handlers. Line changes from the viewer operation reach the
 * private Measure. It samples one height section per line, builds a ProfileResult, keeps it as
 * currentResult and stores the line in the document. UpdateChart then shows the selected list
 * result, or else the current one, on the chart and the palette. The initialized flag keeps
 * result-list events from redrawing before setup ends or during teardown. Dispose clears outside
 * subscribers and disposes both operations.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.PointHeightEx;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 2D ビューのプロファイル計測を制御します。2D ビューで引かれたプロファイル線 (平行線のときは
    /// その全ての線) の断面から計測結果を作り、プロファイルチャートとパレットに表示し、結果リストへ
    /// 追加します。2D のコマンド (編集方向、平行線、線の本数、新しい基準線、円の中心) を操作に伝えます。
    /// </summary>
    public class D2ProfileController : IDisposable
    {
        /// <summary>
        /// プロファイル線の引き方です。
        /// </summary>
        public enum ProfileLineMode
        {
            /// <summary>1 本の線を自由に引く (非平行線)</summary>
            Normal,
            /// <summary>基準線に垂直な測定線を並べて引く (平行線)</summary>
            Vertical,
        }

        /// <summary>
        /// Set to null by Dispose, so no member may be used after disposal.
        /// </summary>
        private D3MeasurementDocument document;
        private readonly D2ProfileCommandSet commands;
        private readonly ProfileChartCommandSet chartCommands;
        private readonly ProfileCommandSet profileCommands;
        private readonly ResultListCommandSet resultListCommands;
        private readonly IDocumentForm documentForm;
        private readonly D2ViewerControlRenderer renderer;
        private readonly ProfileChartController chartController;
        private readonly CorrectSlopeController correctSlope;
        private readonly IMeasurementResultListController resultCtrler;
        private readonly ResultCountManager resultCountManager;
        private readonly ID2ProfileControl palette;
        private readonly ApplicationSetting appSetting;
        private readonly ProfileState appState;
        private readonly ProfileLineCursorController profileLineCursors;
        private readonly MeasurementResultTextCollection resultTexts;
        private readonly ProfileResultTextGroup<ProfileResultD2Label> textGroup;
        private readonly MeasurementResultTextRenderer resultTextRenderer;

        /// <summary>
        /// Shared with both operations, which draw the profile models through it.
        /// </summary>
        private readonly D2ProfileModelDrawer modelDrawer;
        /// <summary>
        /// The viewer operation while this controller is initialized; the center-of-circle
        /// operation temporarily interrupts it.
        /// </summary>
        private D2ProfileOperation operation;
        /// <summary>
        /// Built on the document results; its Enabled state follows the height-measured-point
        /// setting in ShowHeightMeasured.
        /// </summary>
        private HeightMeasurementPointSnapping snapping;
        private D2ProfileCenterOfCircleOperation centerOfCircleOperation;
        /// <summary>
        /// Result of the drawn line, or null while the line is hidden. It enters the result list
        /// only through AddCurrentResult.
        /// </summary>
        private ProfileResult currentResult;
        /// <summary>
        /// True from the end of Initialize to the start of Uninitialize; the result-list handlers
        /// redraw the chart only while it is set.
        /// </summary>
        private bool initialized;

        internal D2ProfileController(
            D3MeasurementDocument _document,
            D2ProfileCommandSet _commands,
            ProfileChartCommandSet _chartCommands,
            ProfileCommandSet _profileCommands,
            ResultListCommandSet _resultListCommands,
            IDocumentForm _documentForm,
            D2ViewerControlRenderer _renderer,
            WindowController _windowController,
            ProfileChartController _chartController,
            CorrectSlopeController _correctSlope,
            IMeasurementResultListController _resultCtrler,
            D2ProfileModelDrawer _modelDrawer,
            ProfileLineCursorController _profileLineCursors,
            ResultCountManager _resultCountManager,
            ID2ProfileControl _palette,
            ProfileState _appState,
            ApplicationSetting _appSetting,
            MeasurementResultTextSet _resultTextSet)
        {
            this.document = _document;
            this.commands = _commands;
            this.chartCommands = _chartCommands;
            this.profileCommands = _profileCommands;
            this.resultListCommands = _resultListCommands;
            this.documentForm = _documentForm;
            this.renderer = _renderer;
            this.chartController = _chartController;
            this.correctSlope = _correctSlope;
            this.resultCtrler = _resultCtrler;
            this.resultCountManager = _resultCountManager;
            this.palette = _palette;
            this.appSetting = _appSetting;
            this.appState = _appState;
            this.profileLineCursors = _profileLineCursors;
            this.modelDrawer = _modelDrawer;

            // The snapping is created first because the operation takes it as an argument.
            this.snapping = new HeightMeasurementPointSnapping(documentForm.D2ViewerControl, renderer, document.Results);
            this.operation = new D2ProfileOperation(document, documentForm.D2ViewerControl, renderer, document.Results,
                _resultTextSet.Operation, snapping, _profileLineCursors, _modelDrawer);
            this.centerOfCircleOperation = new D2ProfileCenterOfCircleOperation(document, documentForm.D2ViewerControl, renderer, _modelDrawer);

            this.resultTexts = _resultTextSet.Texts;
            this.resultTextRenderer = _resultTextSet.Renderer;
            // The group is registered in the shared text collection so MeasurementResultTexts can
            // pick out this view's labels by group.
            this.textGroup = new ProfileResultTextGroup<ProfileResultD2Label>();
            this.resultTexts.AddTextGroup(textGroup);
        }

        public void Dispose()
        {
            // Clearing the event fields drops every outside handler, so they are not kept alive or
            // called after disposal.
            SettingCommandExecute = null;
            CurrentResultChanged = null;
            LineModeChanged = null;

            operation?.Dispose();
            operation = null;
            centerOfCircleOperation?.Dispose();
            centerOfCircleOperation = null;
            document = null;
        }

        /// <summary>設定コマンドが実行された。</summary>
        public event EventHandler SettingCommandExecute;

        /// <summary>現在の計測結果 (プロファイル線) が変わった。</summary>
        public event EventHandler CurrentResultChanged;

        /// <summary>線の引き方が変わった。</summary>
        public event EventHandler LineModeChanged;

        /// <summary>平行線コマンドの状態から決まる線の引き方</summary>
        public ProfileLineMode LineMode
        {
            // Derived on each read from the parallel-lines command, so it cannot go out of step
            // with the toolbar.
            get { return commands.ParallelLinesCommand.Checked ? ProfileLineMode.Vertical : ProfileLineMode.Normal; }
        }

        /// <summary>2D ビューの現在の計測結果</summary>
        public ProfileResult CurrentResult
        {
            get { return currentResult; }
        }

        /// <summary>パレットとレポートに出す結果: 選択中のプロファイル結果、なければ現在の結果</summary>
        public ProfileResult DisplayResult
        {
            // A selected result of another type gives null from the cast, so the current result is
            // shown instead.
            get { return (document.Results.SelectedResult as ProfileResult) ?? currentResult; }
        }

        /// <summary>この 2D ビューのプロファイル結果のラベル</summary>
        public IMeasurementResultText[] MeasurementResultTexts
        {
            // Keeps only the texts whose group is this controller's group, in the collection's
            // order.
            get { return resultTexts.Texts.Where(t => resultTexts.GetTextGroup(t) == textGroup).ToArray(); }
        }

        public bool LabelVisible
        {
            get { return textGroup.Enabled; }
            set { textGroup.Enabled = value; }
        }

        /// <summary>高さ計測 (点の高さ) の結果のラベルを、このビューに表示するかどうか</summary>
        public bool PointHeightLabelVisible
        {
            set
            {
                // Applies the value to every group registered for PointHeightResult.
                foreach (var group in resultTexts.GetTextGroups(typeof(PointHeightResult)))
                {
                    group.Enabled = value;
                }
            }
        }

        public void Initialize(IControllerInitializeParameter param)
        {
            resultCtrler.Initilize(D3MeasurementMode.Profile);

            // The operation's mode, parallel state and auto-add flag are copied from the commands
            // before it is attached to the viewer.
            operation.Parallel = LineMode == ProfileLineMode.Vertical;
            operation.Mode = ToEditMode(commands.EditModeCommand.SelectedValue);
            operation.AutoAdd = resultListCommands.AutoAddCommand.Checked;
            // The two-point line setting is kept in the state, so it comes back with the next start.
            commands.LineThroughTwoPointsCommand.Checked = appState.LineThroughTwoPoints;
            operation.LineThroughTwoPoints = appState.LineThroughTwoPoints;
            snapping.Initialize();
            modelDrawer.DirectProfileVisible = commands.VisibleDirectProfileCommand.Checked;
            commands.HeightMeasuredPointVisibleCommand.Checked = appSetting.Profile.HeightMeasuredPointVisible;
            commands.HeightMeasuredFigureVisibleCommand.Checked = appSetting.Profile.HeightMeasuredFigureVisible;
            // Applied after both commands are synced from the settings, so the drawers and
            // snapping match the checked state.
            ShowHeightMeasured(appSetting.Profile.HeightMeasuredPointVisible, appSetting.Profile.HeightMeasuredFigureVisible);
            // The viewer initializes the operation when it is set, and uninitializes it when it is replaced.
            documentForm.D2ViewerControl.SetOperation(operation);
            // The line count goes to the active line operation, which exists from here on.
            operation.LineCount = (int)commands.LineCountCommand.Value;
            resultTextRenderer.Initialize(renderer);

            // The handlers are attached only after the operation has been set up and attached to
            // the viewer.
            operation.CurrentResultChanged += Operation_CurrentResultChanged;
            operation.CurrentResultFixed += Operation_CurrentResultFixed;
            operation.SelectedResult += Operation_SelectedResult;
            operation.AddResultAuto += Operation_AddResultAuto;

            commands.EditModeCommand.Execute += EditModeCommand_Execute;
            commands.LineCountCommand.Execute += LineCountCommand_Execute;
            commands.ParallelLinesCommand.Execute += ParallelLinesCommand_Execute;
            commands.SetNewBaseLineCommand.Execute += SetNewBaseLineCommand_Execute;
            commands.CenterOfCircleCommand.Execute += CenterOfCircleCommand_Execute;
            commands.LineThroughTwoPointsCommand.Execute += LineThroughTwoPointsCommand_Execute;
            commands.SettingCommand.Execute += SettingCommand_Execute;
            commands.VisibleDirectProfileCommand.Execute += VisibleDirectProfileCommand_Execute;
            commands.HeightMeasuredPointVisibleCommand.Execute += HeightMeasuredVisibleCommand_Execute;
            commands.HeightMeasuredFigureVisibleCommand.Execute += HeightMeasuredVisibleCommand_Execute;
            profileCommands.ProfileLineHorizontalCommand.Execute += ProfileLineHorizontalCommand_Execute;
            profileCommands.ProfileLineVerticalCommand.Execute += ProfileLineVerticalCommand_Execute;
            resultListCommands.AddCommand.Execute += AddCommand_Execute;
            resultListCommands.AutoAddCommand.Execute += AutoAddCommand_Execute;
            chartCommands.CutoffCommand.Execute += CutoffCommand_Execute;
            // Result-list events keep the chart in step with removals and selection changes made
            // outside this view.
            document.Results.Removed += Results_Removed;
            document.Results.SelectChanged += Results_SelectChanged;

            profileCommands.Visible = true;
            // The new-base-line command works only for parallel lines;
            // ParallelLinesCommand_Execute keeps it in step afterwards.
            commands.SetNewBaseLineCommand.Enabled = LineMode == ProfileLineMode.Vertical;
            chartController.Initialize();
            chartController.ProfileHistoryDisplayChanged += ChartController_ProfileHistoryDisplayChanged;

            // The last line of the document is drawn again, so the chart shows it at once.
            if (document.LastProfileLine != null)
            {
                // The restored line is made visible and measured with fresh axes, so the chart
                // shows it at once.
                operation.VisibleDrawingRoi = true;
                operation.CurrentRoi = document.LastProfileLine.Location;
                Measure(true);
            }
            else
            {
                // With no stored line, the chart shows the selected profile result, or is emptied
                // when nothing is selected.
                UpdateChart(true);
            }
            // Set last, so the first chart fill above is not repeated by result-list events.
            initialized = true;
        }

        public void Uninitialize()
        {
            // Cleared first, so result-list events raised during teardown do not redraw the chart.
            initialized = false;
            // A running center-of-circle interrupt is ended while the operation is still attached,
            // which also detaches its handlers.
            if (centerOfCircleOperation.IsMeasureLineSetting)
            {
                EndCenterOfCircle();
            }
            // Handlers come off in roughly the reverse order of Initialize.
            document.Results.Removed -= Results_Removed;
            document.Results.SelectChanged -= Results_SelectChanged;
            chartCommands.CutoffCommand.Execute -= CutoffCommand_Execute;
            resultListCommands.AutoAddCommand.Execute -= AutoAddCommand_Execute;
            resultListCommands.AddCommand.Execute -= AddCommand_Execute;
            profileCommands.ProfileLineVerticalCommand.Execute -= ProfileLineVerticalCommand_Execute;
            profileCommands.ProfileLineHorizontalCommand.Execute -= ProfileLineHorizontalCommand_Execute;
            commands.SettingCommand.Execute -= SettingCommand_Execute;
            commands.VisibleDirectProfileCommand.Execute -= VisibleDirectProfileCommand_Execute;
            commands.HeightMeasuredPointVisibleCommand.Execute -= HeightMeasuredVisibleCommand_Execute;
            commands.HeightMeasuredFigureVisibleCommand.Execute -= HeightMeasuredVisibleCommand_Execute;
            // Hides the height-measured points and figures and turns snapping off when the view
            // leaves profile mode.
            ShowHeightMeasured(false, false);
            commands.LineThroughTwoPointsCommand.Execute -= LineThroughTwoPointsCommand_Execute;
            commands.CenterOfCircleCommand.Execute -= CenterOfCircleCommand_Execute;
            commands.SetNewBaseLineCommand.Execute -= SetNewBaseLineCommand_Execute;
            commands.ParallelLinesCommand.Execute -= ParallelLinesCommand_Execute;
            commands.LineCountCommand.Execute -= LineCountCommand_Execute;
            commands.EditModeCommand.Execute -= EditModeCommand_Execute;

            operation.AddResultAuto -= Operation_AddResultAuto;
            operation.SelectedResult -= Operation_SelectedResult;
            operation.CurrentResultFixed -= Operation_CurrentResultFixed;
            operation.CurrentResultChanged -= Operation_CurrentResultChanged;

            profileCommands.Visible = false;
            chartController.ProfileHistoryDisplayChanged -= ChartController_ProfileHistoryDisplayChanged;
            chartController.Uninitialize();
            resultTextRenderer.Uninitialize();
            // Detaching the operation lets the viewer uninitialize it.
            documentForm.D2ViewerControl.SetOperation(null);
            snapping.Uninitialize();
            resultCtrler.Uninitialize();
        }

        public void InitializeChartView()
        {
            chartController.InitializeChartView();
        }

        public IMeasurementCondition GetMeasurementCondition()
        {
            return chartController.GetMeasurementCondition();
        }

        public void RestoreMeasurementCondition(IMeasurementCondition condition, MeasurementConditionRestoreArgs args)
        {
            chartController.RestoreMeasurementCondition(condition, args);
        }

        /// <summary>
        /// 線を指定の位置に引いて計測し、チャートを更新します。線を動かしたときと同じく、結果の選択は外れます。
        /// </summary>
        public void SetProfileLinePosition(System.Drawing.Point pt1, System.Drawing.Point pt2, bool fixedDirection)
        {
            // Clearing the selection first makes DisplayResult return the new current result
            // rather than a selected list entry.
            document.Results.SelectedResult = null;
            operation.VisibleDrawingRoi = true;
            operation.CurrentRoi = new ProfileLineRoi(pt1, pt2, fixedDirection);
            // Axes are reset because the line may now lie anywhere in the image.
            Measure(true);
        }

        /// <summary>
        /// 3D の断面が動かされている間、線だけを移して計測し直します (軸はそのまま)。
        /// </summary>
        public void MoveProfileLine(ProfileLineRoi lineRoi)
        {
            // Unlike SetProfileLinePosition, this goes through the move handler, so axes are kept
            // and the chart sees ProfileLineChanging while it updates.
            operation.VisibleDrawingRoi = true;
            operation.CurrentRoi = lineRoi;
            // The same as a line moved in this view.
            Operation_CurrentResultChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 指定の線で計測した結果を返します。表示は変えません。
        /// </summary>
        public ProfileResult MeasureProfile(System.Drawing.Point pt1, System.Drawing.Point pt2, bool fixedDirection)
        {
            // The single ROI serves as both the location and the only section. currentResult, the
            // operation and the document's last line stay unchanged.
            var roi = new ProfileLineRoi(pt1, pt2, fixedDirection);
            return Measure(document, roi, new[] { roi }, correctSlope, chartCommands.CutoffCommand.SelectedValue);
        }

        /// <summary>
        /// プロファイル線 (平行線のときは全ての線) の断面を高さデータから取り、平均した断面を計測結果にします。
        /// 縦カーソルは線の両端から 5% 内側に、横カーソルは高さの範囲の 5% と 95% に置かれます。傾き補正が有効なら中心の断面から補正関数を求めます。
        /// </summary>
        internal static ProfileResult Measure(D3MeasurementDocument document, ProfileLineRoi location, ProfileLineRoi[] rois,
            CorrectSlopeController correctSlope, ProfileRouchnessCutoffValue cutoff)
        {
            var heightData = document.Data.ModelData.HeightData;
            // One section per ROI, in ROI order. The array must not be empty, because the first
            // and middle sections are read below.
            var sectionDatas = rois.Select(r => heightData.GetSectionData(r.Start, r.End)).ToArray();
            int vCursor1, vCursor2, hCursor1, hCursor2;
            // The cursors are placed from the index of the last sample of the first section; for
            // example, a section of 101 samples gives 100.
            ProfileUtility.GetFirstProfileCursorLocation(sectionDatas[0].Count - 1, out vCursor1, out vCursor2, out hCursor1, out hCursor2);

            var xyCalib = document.Calibration;
            var zCalib = document.GCalibration;
            IFunction correctFunction = null;
            if (document.CorrectSlope && correctSlope != null)
            {
                // The middle section sets the slope: with 3 lines it is index 1, and with 4 lines
                // it is index 2. The correction is used only when the document enables it and a
                // controller is given.
                correctFunction = correctSlope.GetFunction(sectionDatas[sectionDatas.Length / 2], zCalib);
            }
            // The profile line keeps the base location, not each parallel ROI, together with the
            // cursor positions found above.
            var profileLine = new ProfileLine(location, vCursor1, vCursor2) { HorizontalCursor1 = hCursor1, HorizontalCursor2 = hCursor2 };
            return new ProfileResult(profileLine, sectionDatas, xyCalib, zCalib,
                correctFunction, true, GetCutoffNm(cutoff, location, xyCalib));
        }

        /// <summary>
        /// カットオフ波長 [nm]: 比で指定されたときは線の長さのその割合、そうでなければ mm で指定された値です。
        /// </summary>
        internal static double GetCutoffNm(ProfileRouchnessCutoffValue cutoff, ProfileLineRoi location, Calibration xyCalib)
        {
            if (cutoff.IsRatio)
            {
                // Example: a line from (0,0) to (30,40) is 50 pixels long. If that calibrates to
                // 25 µm, it is 25000 nm, and a ratio of 0.8 gives 20000 nm.
                double dx = location.End.X - location.Start.X;
                double dy = location.End.Y - location.Start.Y;
                double length = xyCalib.GetCalibValue(Math.Sqrt(dx * dx + dy * dy));
                return Calibration.Convert(length, xyCalib.Unit, CalibrationUnit.nm) * cutoff.Value;
            }
            // A value given in mm is converted directly; for example, 0.8 mm gives 800000 nm.
            return Calibration.Convert(cutoff.Value, CalibrationUnit.mm, CalibrationUnit.nm);
        }

        /// <summary>
        /// 描いている線で計測し直し、チャートとパレットに出します。線が隠れているときはチャートを空にします。
        /// </summary>
        private void Measure(bool initializeAxes)
        {
            // With the line hidden there is no current result. UpdateChart still shows a selected
            // list result if there is one.
            if (!operation.VisibleDrawingRoi)
            {
                currentResult = null;
            }
            else
            {
                var rois = operation.CurrentRois;
                // Parallel mode gives several ROIs; otherwise, or when the operation has none, the
                // current ROI alone is measured.
                currentResult = Measure(document, operation.CurrentRoi, (rois == null || rois.Length == 0) ? new[] { operation.CurrentRoi } : rois,
                    correctSlope, chartCommands.CutoffCommand.SelectedValue);
                // The result goes back to the operation, and the line is stored in the document so
                // the next Initialize can restore it.
                operation.CurrentResult = currentResult;
                document.SetLastProfileLine(currentResult.ProfileLine);
            }
            // The chart and palette are updated before CurrentResultChanged is raised, so
            // listeners see the new state; the view is rendered last.
            UpdateChart(initializeAxes);
            CurrentResultChanged?.Invoke(this, EventArgs.Empty);
            renderer.Render();
        }

        /// <summary>
        /// 選択中のプロファイル結果があればそれを、なければ現在の結果をチャートとパレットに出します。
        /// </summary>
        private void UpdateChart(bool initializeAxes)
        {
            var shown = DisplayResult;
            ShowChart(chartController, chartCommands, document, shown, initializeAxes);
            ShowResult(shown);
        }

        /// <summary>
        /// 結果をチャートに出します。基本モードで履歴表示が入っているときは、結果リストのプロファイル
        /// (履歴) に重ねて出します。
        /// </summary>
        internal static void ShowChart(ProfileChartController chartController, ProfileChartCommandSet chartCommands, D3MeasurementDocument document, ProfileResult shown, bool initializeAxes)
        {
            // A null result becomes an empty array, so the chart is emptied unless history is
            // added below.
            var results = shown == null ? new ProfileResult[0] : new[] { shown };
            if (chartCommands.ModeCommand.SelectedValue == ProfileChartModeIndex.Basic && chartCommands.ShowHistoryCommand.Checked)
            {
                var history = new ProfileResultHistoryHelper().GetProfileHistory(document.Results);
                // The shown result is added only when it is not already in the history. Example:
                // history [A, B] with current C gives [A, B, C]; with selected B it stays [A, B].
                results = history.Contains(shown) || shown == null ? history : history.Concat(results).ToArray();
            }
            if (results.Length == 0)
            {
                // Reached when there is no shown result and no history.
                chartController.EmptyChart();
            }
            else
            {
                chartController.SetValue(results, initializeAxes, shown);
            }
        }

        private void ShowResult(ProfileResult result)
        {
            // The roughness rows follow the application setting at each update, so a settings
            // change shows on the next update.
            palette.RoughnessVisible = appSetting.ProfileChart.RoughnessEnabled;
            palette.ShowProfileResult(GetValueText(result));
        }

        /// <summary>
        /// パレットに出す結果の文字列 (結果がなければ空) を作ります。
        /// </summary>
        internal static ProfileValueText GetValueText(ProfileResult result)
        {
            // With a null result the empty text object is returned, which leaves the palette
            // fields blank.
            var text = new ProfileValueText();
            if (result != null)
            {
                text.Height = MeasurementValueStringMaker.GetMeasurementString(result.Height);
                text.HorizontalLength = MeasurementValueStringMaker.GetMeasurementString(result.Width);
                text.DiagonalLength = MeasurementValueStringMaker.GetMeasurementString(result.DiagonalLength);
                text.SurfaceLength = MeasurementValueStringMaker.GetMeasurementString(result.SurfaceLength);
                text.RoughnessRa = MeasurementValueStringMaker.GetMeasurementString(result.RoughnessRa);
                text.RoughnessRz = MeasurementValueStringMaker.GetMeasurementString(result.RoughnessRz);
                text.RoughnessRzjis = MeasurementValueStringMaker.GetMeasurementString(result.RoughnessRzjis);
            }
            return text;
        }

        /// <summary>
        /// 現在の結果を結果リストに加え、選択します。上限に達しているときは知らせて加えません。
        /// </summary>
        private void AddCurrentResult()
        {
            // Nothing happens without a current result or when the operation refuses the add.
            if (currentResult == null || !operation.CanAddResult())
            {
                return;
            }
            // At the count limit, the user is told and the result is not added.
            if (!resultCountManager.CanAddProfileResult)
            {
                M3DMessageBox.Show(ResultCountManager.MaximumProfileDataReachedMessage, MessageResource.MessageTitle);
                return;
            }
            // The result is selected only when the operation actually added it.
            if (operation.AddResult(currentResult))
            {
                document.Results.SelectedResult = currentResult;
            }
        }

        private void EndCenterOfCircle()
        {
            // The handlers are attached anew on each CenterOfCircleCommand_Execute, so they must
            // come off once per interrupt to avoid doubled calls.
            centerOfCircleOperation.Finished -= CenterOfCircleOperation_Finished;
            centerOfCircleOperation.Canceled -= CenterOfCircleOperation_Canceled;
            operation.EndInterrupt();
        }

        private static ProfileEditMode ToEditMode(EditModeIndex index)
        {
            switch (index)
            {
                case EditModeIndex.Horizontal: return ProfileEditMode.Horizontal;
                case EditModeIndex.Vertical: return ProfileEditMode.Vertical;
                // Any index other than horizontal or vertical maps to free editing.
                default: return ProfileEditMode.Free;
            }
        }

        /// <summary>
        /// 描いている線を画像の中で水平 (または垂直) に回して引き直します。
        /// </summary>
        private void RotateLine(bool horizontal)
        {
            // A hidden line is not rotated.
            if (!operation.VisibleDrawingRoi)
            {
                return;
            }
            var size = document.Data.ModelData.ImageSize;
            // The bounds end at the last pixel index; for example, a 640×480 image gives the
            // rectangle (0,0,639,479).
            var bounds = new System.Drawing.Rectangle(0, 0, size.Width - 1, size.Height - 1);
            var roi = operation.CurrentRoi;
            var line = horizontal ? ProfileUtility.RotateToHorizontal(roi.Line, bounds) : ProfileUtility.RotateToVertical(roi.Line, bounds);
            // Going through SetProfileLinePosition clears the selection and resets the axes; the
            // fixed-direction flag of the old line is kept.
            SetProfileLinePosition(line.Start, line.End, roi.FixedDirection);
        }

        #region event handlers

        private void ChartController_ProfileHistoryDisplayChanged(object sender, EventArgs e)
        {
            // Only the chart is redrawn, with axes kept; nothing is measured again.
            ShowChart(chartController, chartCommands, document, DisplayResult, false);
        }

        private void Operation_CurrentResultChanged(object sender, EventArgs e)
        {
            // A moved line drops the list selection, so the chart follows the line being drawn.
            document.Results.SelectedResult = null;
            chartController.ProfileLineChanging = true;
            try
            {
                Measure(false);
            }
            finally
            {
                // The flag is reset in finally, so it does not stay set if Measure throws.
                chartController.ProfileLineChanging = false;
            }
        }

        private void Operation_CurrentResultFixed(object sender, ResultFixedEventArgs e)
        {
            // The roughness curves are computed when the line is put down, not on every move.
            if (RoughnessCheck.IsNeeds(EventType.Fixed, operation))
            {
                // Measuring again with fresh axes recomputes the result once the line is put down.
                Measure(true);
            }
        }

        private void Operation_SelectedResult(object sender, EventArgs e)
        {
            // The operation's pick goes into the document selection, which raises
            // Results_SelectChanged and redraws the chart.
            document.Results.SelectedResult = operation.SelectedProfileResult;
        }

        private void Operation_AddResultAuto(object sender, EventArgs e)
        {
            AddCurrentResult();
        }

        private void AddCommand_Execute(object sender, EventArgs e)
        {
            // Manual adding works only in the basic chart mode.
            if (chartCommands.ModeCommand.SelectedValue != ProfileChartModeIndex.Basic)
            {
                return;
            }
            AddCurrentResult();
        }

        private void AutoAddCommand_Execute(object sender, EventArgs e)
        {
            operation.AutoAdd = resultListCommands.AutoAddCommand.Checked;
        }

        private void EditModeCommand_Execute(object sender, EventArgs e)
        {
            operation.Mode = ToEditMode(commands.EditModeCommand.SelectedValue);
        }

        private void LineCountCommand_Execute(object sender, EventArgs e)
        {
            // The new count reaches the operation even while the line is hidden; it is measured
            // again only while visible.
            operation.LineCount = (int)commands.LineCountCommand.Value;
            if (operation.VisibleDrawingRoi)
            {
                Measure(false);
            }
        }

        private void ParallelLinesCommand_Execute(object sender, EventArgs e)
        {
            // The operation mode and the base-line command both follow the new state before
            // measuring, and LineModeChanged is raised last.
            operation.Parallel = LineMode == ProfileLineMode.Vertical;
            commands.SetNewBaseLineCommand.Enabled = LineMode == ProfileLineMode.Vertical;
            Measure(true);
            LineModeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetNewBaseLineCommand_Execute(object sender, EventArgs e)
        {
            operation.NewBaseLine();
        }

        private void LineThroughTwoPointsCommand_Execute(object sender, EventArgs e)
        {
            operation.LineThroughTwoPoints = commands.LineThroughTwoPointsCommand.Checked;
            appState.LineThroughTwoPoints = commands.LineThroughTwoPointsCommand.Checked;
        }

        private void CenterOfCircleCommand_Execute(object sender, EventArgs e)
        {
            // The handlers stay attached only until Finished or Canceled calls EndCenterOfCircle.
            centerOfCircleOperation.Finished += CenterOfCircleOperation_Finished;
            centerOfCircleOperation.Canceled += CenterOfCircleOperation_Canceled;
            operation.BeginInterrupt(centerOfCircleOperation);
        }

        private void CenterOfCircleOperation_Finished(object sender, D2ProfileCenterOfCircleOperation.FinishEventArgs e)
        {
            // The interrupt is ended before the line is set, so the main operation draws and
            // measures the new line.
            EndCenterOfCircle();
            SetProfileLinePosition(e.LineRoi.Start, e.LineRoi.End, e.LineRoi.FixedDirection);
        }

        private void CenterOfCircleOperation_Canceled(object sender, EventArgs e)
        {
            EndCenterOfCircle();
        }

        private void ProfileLineHorizontalCommand_Execute(object sender, EventArgs e)
        {
            RotateLine(true);
        }

        private void ProfileLineVerticalCommand_Execute(object sender, EventArgs e)
        {
            RotateLine(false);
        }

        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            // The original event arguments are forwarded unchanged.
            SettingCommandExecute?.Invoke(this, e);
        }

        /// <summary>線上にプロファイル波形 (直接プロファイル) を描くかどうかを切り替えます。</summary>
        private void VisibleDirectProfileCommand_Execute(object sender, EventArgs e)
        {
            // The view is rendered again, because the direct profile is drawn by the model drawer
            // rather than on the chart.
            modelDrawer.DirectProfileVisible = commands.VisibleDirectProfileCommand.Checked;
            renderer.Render();
        }

        /// <summary>高さ計測の点と図形の表示を設定に残し、2D ビューに反映します。</summary>
        private void HeightMeasuredVisibleCommand_Execute(object sender, EventArgs e)
        {
            // Both flags are saved to the settings, so Initialize restores them the next time.
            appSetting.Profile.HeightMeasuredPointVisible = commands.HeightMeasuredPointVisibleCommand.Checked;
            appSetting.Profile.HeightMeasuredFigureVisible = commands.HeightMeasuredFigureVisibleCommand.Checked;
            ShowHeightMeasured(appSetting.Profile.HeightMeasuredPointVisible, appSetting.Profile.HeightMeasuredFigureVisible);
            renderer.Render();
        }

        /// <summary>
        /// 高さ計測 (点の高さと拡張点の高さ) の結果を、点高さの各モードと同じ描画で表示します。
        /// 隠れた点には線をスナップさせません。
        /// </summary>
        private void ShowHeightMeasured(bool pointVisible, bool figureVisible)
        {
            // Snapping follows point visibility, so the line cannot snap to hidden points.
            snapping.Enabled = pointVisible;
            foreach (IPointHeightExResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightExResult)))
            {
                // Extended point-height drawers are on when either part is shown. Plain
                // point-height drawers have only points, so they follow point visibility alone.
                drawer.Enabled = pointVisible || figureVisible;
                drawer.HeightMeasurementPosVisible = pointVisible;
                drawer.FigureVisible = figureVisible;
            }
            foreach (IMeasurementResultDrawer drawer in document.MeasurementResultFigureDrawers.GetDrawers(typeof(PointHeightResult)))
            {
                drawer.Enabled = pointVisible;
            }
        }

        private void CutoffCommand_Execute(object sender, EventArgs e)
        {
            // The cutoff is part of the result, so a visible line is measured again with axes
            // kept.
            if (operation.VisibleDrawingRoi)
            {
                Measure(false);
            }
        }

        private void Results_Removed(object sender, ResultCollectionEventArgs e)
        {
            // Removed profile results are also taken out of the operation, so it no longer draws
            // or selects them.
            foreach (var result in e.Results.OfType<ProfileResult>())
            {
                operation.RemoveResult(result);
            }
            if (initialized)
            {
                // Axes are kept after a removal; the chart is redrawn only while the controller is
                // initialized.
                UpdateChart(false);
            }
        }

        private void Results_SelectChanged(object sender, EventArgs e)
        {
            if (initialized)
            {
                // A new selection may have a different range, so the axes are reset.
                UpdateChart(true);
            }
        }

        #endregion
    }
}
