/*
 * Connects a slicer operation to the 3D viewer and either measures the profile itself or hands
 * slicer movement to a linked 2D view. The constructor only builds the slicer operation and
 * registers this view's text group; Initialize attaches the operation and subscribes handlers, and
 * Uninitialize removes them in reverse order. The linked flag fixed at Initialize decides which
 * handlers exist: standalone mode measures with D2ProfileController at the slicer line and drives
 * the chart, palette and result list, while linked mode raises slicer events and waits for
 * SetCurrentResult. The chart, palette and report all read DisplayResult, which prefers the
 * selected list entry over currentResult.
 */
using System;
using System.Drawing;
using System.Linq;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.D2;
using MiraTo.M3DApp.Profile.ProfileLineCursors;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.D3
{
    /// <summary>
    /// 3D ビューのプロファイル計測 (断面スライサー) を制御します。3D だけを表示しているときは
    /// スライサーの位置で計測してチャートとパレットに出し、結果リストへ追加します。2D と並べて
    /// 表示しているときは計測を 2D 側に任せ、スライサーの移動を SlicerMoving / SlicerMoved で
    /// 知らせ、2D 側の結果を SetCurrentResult で受け取ります。
    /// </summary>
    public class D3ProfileController : IDisposable
    {
        private D3MeasurementDocument document;
        private readonly D3ProfileCommandSet commands;
        private readonly ProfileChartCommandSet chartCommands;
        private readonly ProfileCommandSet profileCommands;
        private readonly ResultListCommandSet resultListCommands;
        private readonly IDocumentForm documentForm;
        private readonly D3ViewerControlRenderer renderer;
        private readonly ProfileChartController chartController;
        private readonly CorrectSlopeController correctSlope;
        private readonly IMeasurementResultListController resultCtrler;
        private readonly ResultCountManager resultCountManager;
        private readonly ID3ProfileControl palette;
        private readonly ApplicationSetting appSetting;
        private readonly MeasurementResultTextCollection resultTexts;
        private readonly ProfileResultTextGroup<ProfileResultD3Flag> textGroup;
        private readonly MeasurementResultTextRenderer resultTextRenderer;

        /// <summary>
        /// Built in the constructor but attached to the viewer only by Initialize; Dispose disposes
        /// it and sets it to null, so the controller cannot be used after disposal.
        /// </summary>
        private D3ProfileOperation operation;
        /// <summary>
        /// The result at the slicer line, either measured here or received from the 2D view. It is
        /// null when the slicer is empty. After it is added to the result list it is replaced by a
        /// clone, so it is no longer the same object as the list entry.
        /// </summary>
        private ProfileResult currentResult;
        /// <summary>
        /// Set by the memory command. Restore only checks it for null and then measures at the
        /// restored slicer line; it never displays this stored result directly.
        /// </summary>
        private ProfileResult memorizedResult;
        /// <summary>
        /// Fixed by Initialize and read again by Uninitialize, so both must see the same mode or
        /// handlers will be left subscribed or removed twice.
        /// </summary>
        private bool linkedWithD2;
        /// <summary>
        /// True only between the end of Initialize and the start of Uninitialize;
        /// Results_SelectChanged ignores selection changes outside that window.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Staged values: the setters only store them, and UpdateSlicer copies both to the
        /// operation and redraws.
        /// </summary>
        private int slicerAlpha;
        private Color slicerColor;

        internal D3ProfileController(
            D3MeasurementDocument _document,
            D3ProfileCommandSet _commands,
            ProfileChartCommandSet _chartCommands,
            ProfileCommandSet _profileCommands,
            ResultListCommandSet _resultListCommands,
            IDocumentForm _documentForm,
            D3ViewerControlRenderer _renderer,
            ProfileChartController _chartController,
            CorrectSlopeController _correctSlope,
            IMeasurementResultListController _resultCtrler,
            ProfileLineCursorController _profileLineCursors,
            ResultCountManager _resultCountManager,
            ID3ProfileControl _palette,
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

            // The operation shares the document's result collection and the text operation from
            // the result text set, so slicer marks and labels draw over the same results the list
            // shows.
            this.operation = new D3ProfileOperation(documentForm.D3ViewerControl, renderer, document.Results, _resultTextSet.Operation, _profileLineCursors);
            this.resultTexts = _resultTextSet.Texts;
            this.resultTextRenderer = _resultTextSet.Renderer;
            // Each controller registers its own group in the text collection;
            // MeasurementResultTexts and LabelVisible work only through this group instance.
            this.textGroup = new ProfileResultTextGroup<ProfileResultD3Flag>();
            this.resultTexts.AddTextGroup(textGroup);
        }

        public void Dispose()
        {
            // Clearing the public events first means no subscriber hears from a controller that is
            // being torn down.
            SettingCommandExecute = null;
            SlicerMoving = null;
            SlicerMoved = null;
            operation?.Dispose();
            operation = null;
            document = null;
        }

        /// <summary>設定コマンドが実行された。</summary>
        public event EventHandler SettingCommandExecute;

        /// <summary>スライサーがドラッグされている。</summary>
        public event EventHandler<MD3EventArgs<ProfileLineRoi>> SlicerMoving;

        /// <summary>スライサーのドラッグが終わった。</summary>
        public event EventHandler<MD3EventArgs<ProfileLineRoi>> SlicerMoved;

        /// <summary>パレットとレポートに出す結果: 選択中のプロファイル結果、なければ現在の結果</summary>
        public ProfileResult DisplayResult
        {
            // When the selection is not a ProfileResult (for example a point height result), the
            // cast gives null and currentResult is used instead.
            get { return (document.Results.SelectedResult as ProfileResult) ?? currentResult; }
        }

        /// <summary>この 3D ビューのプロファイル結果のフラグ</summary>
        public IMeasurementResultText[] MeasurementResultTexts
        {
            // Builds a new array on each call, filtered to the texts whose group is this
            // controller's group.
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
                // Changes every text group the collection holds for PointHeightResult, not only
                // this controller's own group.
                foreach (var group in resultTexts.GetTextGroups(typeof(PointHeightResult)))
                {
                    group.Enabled = value;
                }
            }
        }

        /// <summary>スライサーの不透明度 (UpdateSlicer で反映)</summary>
        public int SlicerAlpha
        {
            set { slicerAlpha = value; }
        }

        /// <summary>スライサーの色 (UpdateSlicer で反映)</summary>
        public Color SlicerColor
        {
            set { slicerColor = value; }
        }

        /// <summary>スライサーに不透明度と色を渡して描き直します。</summary>
        public void UpdateSlicer()
        {
            operation.SlicerAlpha = slicerAlpha;
            operation.SlicerColor = slicerColor;
            // A redraw is needed because the operation only holds the new values until the viewer
            // renders again.
            renderer.Render();
        }

        /// <param name="linkedWithD2">2D と並べて表示しているか (計測は 2D 側が行います)</param>
        public void Initialize(IControllerInitializeParameter param, bool linkedWithD2)
        {
            this.linkedWithD2 = linkedWithD2;

            // The mark flag is copied before the operation is attached, so the first render
            // already matches the command's checked state.
            operation.ProfileMark = commands.ShowProfileMarkCommand.Checked;
            // The viewer initializes the operation (the slicer becomes active) when it is set.
            documentForm.D3ViewerControl.SetOperation(operation);
            resultTextRenderer.Initialize(renderer);

            // Handlers are subscribed only after SetOperation, so the viewer's own setup of the
            // slicer raises no move or drop events here.
            operation.MovedSlicer += Operation_MovedSlicer;
            operation.DroppedSlicer += Operation_DroppedSlicer;
            commands.ShowProfileMarkCommand.Execute += ShowProfileMarkCommand_Execute;
            commands.MemoryCommand.Execute += MemoryCommand_Execute;
            commands.RestoreCommand.Execute += RestoreCommand_Execute;
            commands.SettingCommand.Execute += SettingCommand_Execute;

            // Only standalone mode owns the result list, rotate commands, cutoff and chart; in
            // linked mode the 2D controller handles them.
            if (!linkedWithD2)
            {
                resultCtrler.Initilize(D3MeasurementMode.Profile);
                profileCommands.ProfileLineHorizontalCommand.Execute += ProfileLineHorizontalCommand_Execute;
                profileCommands.ProfileLineVerticalCommand.Execute += ProfileLineVerticalCommand_Execute;
                resultListCommands.AddCommand.Execute += AddCommand_Execute;
                chartCommands.CutoffCommand.Execute += CutoffCommand_Execute;
                document.Results.SelectChanged += Results_SelectChanged;
                profileCommands.Visible = true;
                chartController.Initialize();
            chartController.ProfileHistoryDisplayChanged += ChartController_ProfileHistoryDisplayChanged;

                // Measure stores each non-null result's line with SetLastProfileLine, so reopening
                // the view measures at the same place again.
                if (document.LastProfileLine != null)
                {
                    operation.SetSlicerLocation(document.LastProfileLine.Location);
                }
                // The first measurement initializes the chart axes. With an empty slicer it gives
                // a null result, and the chart and palette show only the selection, if there is
                // one.
                Measure(true);
            }
            initialized = true;
        }

        public void Uninitialize()
        {
            // Cleared first so a selection change raised during teardown is ignored.
            initialized = false;
            if (!linkedWithD2)
            {
                document.Results.SelectChanged -= Results_SelectChanged;
                chartCommands.CutoffCommand.Execute -= CutoffCommand_Execute;
                resultListCommands.AddCommand.Execute -= AddCommand_Execute;
                profileCommands.ProfileLineVerticalCommand.Execute -= ProfileLineVerticalCommand_Execute;
                profileCommands.ProfileLineHorizontalCommand.Execute -= ProfileLineHorizontalCommand_Execute;
                profileCommands.Visible = false;
                chartController.ProfileHistoryDisplayChanged -= ChartController_ProfileHistoryDisplayChanged;
            chartController.Uninitialize();
                resultCtrler.Uninitialize();
            }
            commands.SettingCommand.Execute -= SettingCommand_Execute;
            commands.RestoreCommand.Execute -= RestoreCommand_Execute;
            commands.MemoryCommand.Execute -= MemoryCommand_Execute;
            commands.ShowProfileMarkCommand.Execute -= ShowProfileMarkCommand_Execute;
            operation.DroppedSlicer -= Operation_DroppedSlicer;
            operation.MovedSlicer -= Operation_MovedSlicer;

            resultTextRenderer.Uninitialize();
            // The operation is detached last, after all of its events are unsubscribed; it is not
            // disposed, which only Dispose does.
            documentForm.D3ViewerControl.SetOperation(null);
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
        /// 2D 側で計測された結果を受け取り、スライサーをその線に合わせます。
        /// </summary>
        public void SetCurrentResult(ProfileResult result)
        {
            // With null the slicer stays where it is and only the palette is refreshed; the chart
            // belongs to the 2D side and is not touched here.
            currentResult = result;
            if (result != null)
            {
                operation.SetSlicerLocation(result.ProfileLine.Location);
            }
            ShowResult(DisplayResult);
            renderer.Render();
        }

        /// <summary>
        /// スライサーを指定の線に置いて計測し、チャートを更新します。スライサーを動かしたときと同じく、結果の選択は外れます。
        /// </summary>
        public void SetProfileLinePosition(Point pt1, Point pt2, bool fixedDirection)
        {
            // The selection is cleared first so that DisplayResult falls back to the new
            // measurement, as it does for a slicer drag.
            document.Results.SelectedResult = null;
            operation.SetSlicerLocation(new ProfileLineRoi(pt1, pt2, fixedDirection));
            Measure(true);
        }

        /// <summary>
        /// 指定の線で計測した結果を返します。表示は変えません。
        /// </summary>
        public ProfileResult MeasureProfile(Point pt1, Point pt2, bool fixedDirection)
        {
            var roi = new ProfileLineRoi(pt1, pt2, fixedDirection);
            // The same line is passed both as the profile line and as the only entry of the line
            // array. Neither currentResult nor LastProfileLine changes.
            return D2ProfileController.Measure(document, roi, new[] { roi }, correctSlope, chartCommands.CutoffCommand.SelectedValue);
        }

        /// <summary>
        /// スライサーの位置で計測し直し、チャートとパレットに出します。
        /// </summary>
        private void Measure(bool initializeAxes)
        {
            var roi = operation.SlicerLocation;
            // An empty slicer gives null instead of a measurement; LastProfileLine then keeps its
            // old value.
            currentResult = roi.IsEmpty ? null :
                D2ProfileController.Measure(document, roi, new[] { roi }, correctSlope, chartCommands.CutoffCommand.SelectedValue);
            if (currentResult != null)
            {
                document.SetLastProfileLine(currentResult.ProfileLine);
            }
            // Callers that cleared the selection get the new result here. The cutoff command does
            // not clear it, so while a list entry is selected the chart shows that entry even
            // though currentResult was remeasured.
            var shown = DisplayResult;
            D2ProfileController.ShowChart(chartController, chartCommands, document, shown, initializeAxes);
            ShowResult(shown);
        }

        private void ShowResult(ProfileResult result)
        {
            // Read from the settings on every call, so a change to roughness visibility takes
            // effect at the next display.
            palette.RoughnessVisible = appSetting.ProfileChart.RoughnessEnabled;
            palette.ShowProfileResult(D2ProfileController.GetValueText(result));
        }

        private void RotateLine(bool horizontal)
        {
            var roi = operation.SlicerLocation;
            if (roi.IsEmpty)
            {
                return;
            }
            var size = document.Data.ModelData.ImageSize;
            // The bounds hold inclusive pixel indices: a 640×480 image gives Rectangle(0, 0, 639,
            // 479), so the rotated line stays on the last valid row and column.
            var bounds = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
            var line = horizontal ? ProfileUtility.RotateToHorizontal(roi.Line, bounds) : ProfileUtility.RotateToVertical(roi.Line, bounds);
            // Going through SetProfileLinePosition clears the selection and refits the axes, and
            // FixedDirection is carried over from the current line.
            SetProfileLinePosition(line.Start, line.End, roi.FixedDirection);
        }

        #region event handlers

        private void ChartController_ProfileHistoryDisplayChanged(object sender, EventArgs e)
        {
            // Only redraws the chart; the axes are kept (false) and no measurement is made.
            D2ProfileController.ShowChart(chartController, chartCommands, document, DisplayResult, false);
        }

        private void Operation_MovedSlicer(object sender, EventArgs e)
        {
            if (linkedWithD2)
            {
                // In linked mode nothing is measured here; the 2D side measures and calls
                // SetCurrentResult back.
                SlicerMoving?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(operation.SlicerLocation));
                return;
            }
            document.Results.SelectedResult = null;
            // The flag is raised only while the drag remeasures, and finally resets it even if
            // Measure throws. Drags keep the axes (false); the drop refits them.
            chartController.ProfileLineChanging = true;
            try
            {
                Measure(false);
            }
            finally
            {
                chartController.ProfileLineChanging = false;
            }
        }

        private void Operation_DroppedSlicer(object sender, EventArgs e)
        {
            if (linkedWithD2)
            {
                SlicerMoved?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(operation.SlicerLocation));
                return;
            }
            Measure(true);
        }

        private void ShowProfileMarkCommand_Execute(object sender, EventArgs e)
        {
            operation.ProfileMark = commands.ShowProfileMarkCommand.Checked;
            renderer.Render();
        }

        /// <summary>スライサーの位置と、チャートで計測中のものを覚えます。</summary>
        private void MemoryCommand_Execute(object sender, EventArgs e)
        {
            // The operation stores its own slicer line, and the chart stores its current profile;
            // all three parts are restored together by RestoreCommand_Execute.
            operation.FixSlicerLocation();
            memorizedResult = currentResult;
            chartController.MemoryCurrentProfile();
        }

        /// <summary>覚えたスライサーの位置と計測に戻します。</summary>
        private void RestoreCommand_Execute(object sender, EventArgs e)
        {
            operation.RestoreSlicerLocation();
            if (linkedWithD2)
            {
                // The restored line is reported as a finished move, so the 2D side measures it as
                // it would after a drop.
                SlicerMoved?.Invoke(this, new MD3EventArgs<ProfileLineRoi>(operation.SlicerLocation));
            }
            else if (memorizedResult != null)
            {
                Measure(true);
            }
            // The chart's stored profile is restored in both modes, after the slicer and any
            // remeasurement.
            chartController.ResotreProfile();
        }

        private void SettingCommand_Execute(object sender, EventArgs e)
        {
            SettingCommandExecute?.Invoke(this, e);
        }

        private void ProfileLineHorizontalCommand_Execute(object sender, EventArgs e)
        {
            RotateLine(true);
        }

        private void ProfileLineVerticalCommand_Execute(object sender, EventArgs e)
        {
            RotateLine(false);
        }

        private void AddCommand_Execute(object sender, EventArgs e)
        {
            // Adding works only in the Basic chart mode and only when a result exists.
            if (currentResult == null || chartCommands.ModeCommand.SelectedValue != ProfileChartModeIndex.Basic)
            {
                return;
            }
            if (!resultCountManager.CanAddProfileResult)
            {
                M3DMessageBox.Show(ResultCountManager.MaximumProfileDataReachedMessage, MessageResource.MessageTitle);
                return;
            }
            // When Add returns false, nothing is selected and currentResult is kept as it is. On
            // success the new entry is selected before currentResult becomes a clone, so the list
            // keeps the original object.
            if (document.Results.Add(currentResult))
            {
                document.Results.SelectedResult = currentResult;
                currentResult = currentResult.Clone();
            }
        }

        private void CutoffCommand_Execute(object sender, EventArgs e)
        {
            Measure(false);
        }

        private void Results_SelectChanged(object sender, EventArgs e)
        {
            if (!initialized)
            {
                return;
            }
            // A non-profile selection leaves the slicer in place, and DisplayResult then falls
            // back to currentResult.
            var selected = document.Results.SelectedResult as ProfileResult;
            if (selected != null)
            {
                operation.SetSlicerLocation(selected.ProfileLine.Location);
            }
            var shown = DisplayResult;
            D2ProfileController.ShowChart(chartController, chartCommands, document, shown, true);
            ShowResult(shown);
        }

        #endregion
    }
}
