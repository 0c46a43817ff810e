/*
 * Runs the area-height measurement mode. It takes a region of interest (ROI) drawn in the 2D
 * viewer, restored from saved state or taken from the selected result, analyzes it into an
 * AreaHeightResult, shows that result's Min, Max, Mean, Median and StandardDeviation in the
 * palette, and draws the region in the 2D and 3D viewers. When no region is being measured, a
 * rectangle covering the current valid bounds is analyzed instead and becomes the active result.
 * Initialize wires the viewer operations, drawers and all command, document and setting events,
 * and Uninitialize undoes this and saves the ROI back to the state. Between those calls,
 * result-collection, ROI-operation, calibration and model or clipping events keep measuringRoi,
 * measuringResult, overallAreaResult and activeResult in step. The Add command puts the active
 * result into the document's result collection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.AreaMeasurement;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.AreaHeight
{
    /// <summary>
    /// コントローラ：面積-高さ計測を管理するクラス
    /// </summary>
    public class AreaHeightController : IMainMeasureController
    {
        private D3MeasurementDocument document = null;                 // 計測データ保持クラス
        private IDocumentForm documentForm = null;                      // D3/D2ビューワ保持クラス
        private ComplexedViewerControlRenderer renderer = null;         // ビューイングコントロール表示制御
        private AreaD3ViewerControlRenderer d3Renderer = null;          // D3用表示処理
        private D2ViewerControlRenderer d2Renderer = null;              // D2用表示処理

        private readonly AreaHeightCommandSet commands = null;          // ボタンコマンド：面積-高さ計測
        private readonly ResultListCommandSet resultListCommands = null;// ボタンコマンド：リスト編集
        private readonly FileCommandSet fileCommands = null;            // ボタンコマンド：ファイル関連
        private readonly ResultCountManager resultCountManager = null;  // 計測結果個数計上管理
        private readonly IAreaHeightControl palette = null;
        private readonly IMeasurementResultListController resultController = null;
        /// <summary>
        /// Besides the label and area visibility flags, holds the ROI that Uninitialize saves and
        /// Initialize restores, so a region survives leaving and re-entering this mode.
        /// </summary>
        private readonly AreaHeightState appState = null;               // アプリケーションのセーブデータ
        private readonly ApplicationSetting appSetting = null;          // アプリケーションのセッティングデータ

        #region メンバ変数
        private D3AreaOperation d3Operation = null;                     // D3用オペレーション
        private D2AreaOperationEx d2Operation = null;                   // D2用オペレーション
        private ComplexedMeasurementResultTextRenderer resultTextRenderer = null;   // 計測結果テキスト表示処理
        private ComplexedMeasurementResultTextCollection resultText = null;         // 計測結果テキスト
        /// <summary>
        /// ModelData_Change and ApplicationData_Change treat a null value as "the overall area is
        /// the active measurement".
        /// </summary>
        private IRoi measuringRoi = null;                          // 計測中のROI(D3表示反映)
        /// <summary>
        /// Live analysis of measuringRoi. It is null while a new ROI is being drawn, after a clear
        /// or cancel, or when a selected result lies outside the valid bounds. ModelData_Change
        /// re-analyzes only when it is non-null.
        /// </summary>
        private AreaHeightResult measuringResult = null;                // 計測中の結果
        private AreaHeightResult overallAreaResult = null;              // 全体領域の結果
        /// <summary>
        /// Result shown in the palette, passed to the Excel export and added by the Add command. It
        /// is only ever assigned measuringResult, overallAreaResult or null.
        /// </summary>
        private AreaHeightResult activeResult = null;                   // 有効な計測結果
        private AreaHeightAnalyzer analyzer = null;                     // 面積-高さ計測結果アナライザ
        /// <summary>
        /// Holds the AreaHeightResult entries of document.Results, filtered by type. It is rebuilt
        /// in Initialize and kept current by the Added and Removed handlers, and
        /// resultDrawer.Results is regenerated from it after each change.
        /// </summary>
        private readonly List<AreaHeightResult> results = new List<AreaHeightResult>();     // 現時点で追加されている計測結果
        private ComplexedAreaResultDrawer resultDrawer = null;
        private D3AreaRoiDrawer d3RoiDrawer = null;
        private AreaTexturePlugin texturePlugin = null;                 // D3用描画テクスチャプラグイン
        /// <summary>
        /// Throttles re-analysis while a ROI is dragged in the 2D viewer. See the Edit case of
        /// d2Operation_RoiChanged.
        /// </summary>
        private Stopwatch roiOperatingTime = new Stopwatch();           // D3反映用のマウス操作時間
        /// <summary>
        /// Set only at the very end of Initialize and cleared first in Uninitialize, so
        /// d2Operation_RoiChanged ignores any ROI events raised while the mode is being set up or
        /// torn down.
        /// </summary>
        private bool isInitialized = false;                             // 初期化が完了しているか


        #endregion

        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <param name="_document">GDI描画ステートを含む設定情報を参照するため、</param>
        /// <param name="_commands"></param>
        /// <param name="_documentForm"></param>
        /// <param name="_resultController"></param>
        /// <param name="_resultCountManager"></param>
        /// <param name="_palette"></param>
        /// <param name="_appState"></param>
        /// <param name="_appSetting"></param>
        public AreaHeightController(
            D3MeasurementDocument _document,
            ICommandSet _commands,
            IDocumentForm _documentForm,
            IMeasurementResultListController _resultController,
            ResultCountManager _resultCountManager,
            IAreaHeightControl _palette,
            AreaHeightState _appState,
            ApplicationSetting _appSetting,
            MeasurementResultTextSet _d3ResultTextSet,
            MeasurementResultTextSet _d2ResultTextSet)
        {
            document = _document;
            // The three command sets all come from the single ICommandSet argument.
            commands = _commands.AreaHeightCommands;
            fileCommands = _commands.FileCommands;
            documentForm = _documentForm;
            resultCountManager = _resultCountManager;
            palette = _palette;
            appSetting = _appSetting;
            appState = _appState;
            resultController = _resultController;
            resultListCommands = _commands.ResultListCommands;

            // The same texture plugin is shared by the D3 renderer and the D3 result drawer below,
            // and Initialize installs it into the D3 viewer.
            texturePlugin = new AreaTexturePlugin();

            d3Renderer = new AreaD3ViewerControlRenderer(
                documentForm.D3ViewerControl, texturePlugin);

            d2Renderer = new D2ViewerControlRenderer(
                documentForm.D2ViewerControl);

            renderer = new ComplexedViewerControlRenderer(documentForm, d3Renderer, d2Renderer);

            // Each viewer operation receives the Operation part of its own result text set. The
            // Texts and Renderer parts are used further down.
            d3Operation = new D3AreaOperation(documentForm.D3ViewerControl, d3Renderer, _d3ResultTextSet.Operation);
            d2Operation = new D2AreaOperationEx(documentForm.D2ViewerControl, d2Renderer, _d2ResultTextSet.Operation);

            // These options are set once for the controller's lifetime. Initialize only hands the
            // operation to the 2D viewer when the form mode shows the 2D viewer.
            d2Operation.RoiOperationIsLeftButtonOnly = true;
            d2Operation.RoiOnValidBounds = true;

            resultText = new ComplexedMeasurementResultTextCollection(
                _d3ResultTextSet.Texts, _d2ResultTextSet.Texts,
                new AreaHeightResultTextGroup<AreaHeightResultD3Flag>(),
                new AreaHeightResultTextGroup<AreaHeightResultD2Label>());

            resultTextRenderer = new ComplexedMeasurementResultTextRenderer(_d3ResultTextSet.Renderer, _d2ResultTextSet.Renderer);

            // The analyzer reads the document's data directly. Its calibration is not set here but
            // in Initialize and in document_CalibrationChanged.
            analyzer = new AreaHeightAnalyzer(document.Data);

            d3RoiDrawer = new D3AreaRoiDrawer(documentForm.D3ViewerControl.Renderer, document.Data);

            // The D3 result drawer draws the ROI outline through d3RoiDrawer, the same object
            // Initialize adds to the D3 viewer's front models. Results and the outline therefore
            // appear through objects that are already registered with the viewer.
            resultDrawer = new ComplexedAreaResultDrawer(
                new D3AreaResultDrawer(texturePlugin, d3RoiDrawer) { Unclip = false, SelectedResultUnclip = true },
                new D2AreaResultDrawer() { Unclip = false, SelectedResultUnclip = true });                                        // 計測結果の描画
        }

        /// <summary>
        /// Disposeの登録
        /// </summary>
        public void Dispose()
        {
            // Disposes both viewer operations and detaches every handler Initialize attached
            // except d2Operation.RoiChanged, which belongs to the operation disposed here.
            d2Operation.Dispose();
            d2Operation = null;

            d3Operation.Dispose();
            d3Operation = null;

            resultListCommands.AddCommand.Execute -= new System.EventHandler(AddCommand_Execute);
            commands.LabelVisibleCommand.Execute -= new System.EventHandler(LabelVisibleCommand_Execute);
            commands.AllMeasurementAreaVisibleCommand.Execute -= new System.EventHandler(AllMeasurementAreaVisibleCommand_Execute);
            commands.SettingCommand.Execute -= new System.EventHandler(SettingCommand_Execute);
            commands.RoiCommand.Execute -= new System.EventHandler(RoiCommand_Execute);
            document.Results.Removed -= new ResultCollectionEventHandler(ResultCollection_Removed);
            document.Results.Added -= new ResultCollectionEventHandler(ResultCollection_Added);
            document.Results.SelectChanged -= new System.EventHandler(ResultCollection_SelectChanged);
            document.CalibrationChanged -= new CalibrationChangedEventHandler(document_CalibrationChanged);
            document.Data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(ModelData_Change);
            document.Data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            // After these nulls the controller cannot be used again. Any later Initialize or event
            // handler would dereference document or documentForm.
            document = null;

            documentForm = null;

            fileCommands.ExportToExcelCommand.Execute -= new System.EventHandler(ExportToExcelCommand_Execute);

            appSetting.ChangedAreaHeightSetting -= new System.EventHandler(appSetting_ChangedAreaHeightSetting);
            appSetting.Preferences.NumberOfDecimalDigitsChanged -= new System.EventHandler(preferences_NumberOfDecimalDigitsChanged);
        }

        /// <summary>
        /// 有効範囲を取得
        /// </summary>
        private System.Drawing.Rectangle ValidBounds
        {
            // The rectangle a ROI must fit inside to be measured live. It also sets the extent of
            // the overall-area analysis, so a change of form mode, 2D clipping or view bounds
            // changes both.
            get
            {
                //D2ビューワが表示されている場合
                if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
                {
                    if (documentForm.D2ViewerControl.Clipping)
                    {
                        //クリップ表示の場合は表示領域が有効範囲
                        return document.Data.ApplicationData.ViewBounds;
                    }
                    else
                    {
                        //非クリップの場合は全体が有効範囲
                        D3ViewerModelData data = document.Data.ModelData;
                        // Width and height are one less than the image size. For a 640x480 image
                        // this yields x 0, y 0, width 639, height 479.
                        return new System.Drawing.Rectangle(0, 0, data.ImageWidth - 1, data.ImageHeight - 1);
                    }
                }
                else
                {
                    //D3ビューワのみ表示の場合は表示領域が有効範囲
                    return document.Data.ApplicationData.ViewBounds;
                }
            }
        }

        #region 初期化処理

        /// <summary>
        /// 面積-高さ計測を開始
        /// </summary>
        /// <param name="param"></param>        
        public void Initialize(IControllerInitializeParameter param)
        {
            // The result list controller is switched to area-height mode before any events are
            // wired, because ResultCollection_Added and related handlers assume it is ready.
            resultController.Initilize(D3MeasurementMode.AreaHeight);

            resultText.Initialize(documentForm.Mode);
            // Label visibility comes from the saved state, and the toggle button below is set to
            // the same value so the two agree.
            resultText.TextGroupEnabled = appState.MeasurementResultLabelVisible;

            resultTextRenderer.Initialize(documentForm.Mode, d3Renderer, d2Renderer);

            // Each viewer operation is installed only for the viewers the current form mode shows.
            // Uninitialize checks the same conditions when removing them.
            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                documentForm.D3ViewerControl.SetOperation(d3Operation);
            }

            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                documentForm.D2ViewerControl.SetOperation(d2Operation);
            }

            commands.LabelVisibleCommand.Checked = appState.MeasurementResultLabelVisible;
            commands.AllMeasurementAreaVisibleCommand.Checked = appState.MeasurementResultAreaVisible;

            // All handlers attached here are detached in Uninitialize and again in Dispose.
            // Because C# delegates compare by target and method, the new EventHandler instances
            // created there match these.
            resultListCommands.AddCommand.Execute += new System.EventHandler(AddCommand_Execute);
            commands.LabelVisibleCommand.Execute += new System.EventHandler(LabelVisibleCommand_Execute);
            commands.AllMeasurementAreaVisibleCommand.Execute += new System.EventHandler(AllMeasurementAreaVisibleCommand_Execute);
            commands.SettingCommand.Execute += new System.EventHandler(SettingCommand_Execute);
            document.CalibrationChanged += new CalibrationChangedEventHandler(document_CalibrationChanged);
            document.Data.ModelData.Change += new D3ViewerModelDataChangedEventHandler(ModelData_Change);
            document.Data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            document.Results.Removed += new ResultCollectionEventHandler(ResultCollection_Removed);
            document.Results.Added += new ResultCollectionEventHandler(ResultCollection_Added);
            document.Results.SelectChanged += new System.EventHandler(ResultCollection_SelectChanged);

            appSetting.ChangedAreaHeightSetting += new System.EventHandler(appSetting_ChangedAreaHeightSetting);

            appSetting.Preferences.NumberOfDecimalDigitsChanged += new System.EventHandler(preferences_NumberOfDecimalDigitsChanged);

            fileCommands.ExportToExcelCommand.Execute += new System.EventHandler(ExportToExcelCommand_Execute);
            
            // The calibration must be set before AnalyzeOverallArea so the first overall result
            // uses the document's current Z calibration.
            analyzer.SetCalibration(document.GCalibration);
            AnalyzeOverallArea();

            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                // The RoiChanged handler is attached before the ROI is restored below. Any event
                // that AttachRoi raises is dropped by the isInitialized guard, because that flag
                // is still false here.
                d2Operation.RoiChanged += new System.EventHandler<D2AreaRoiOperationStatus>(d2Operation_RoiChanged);
            }

            // D3,D2以外の通常の座標系の計測結果
            {
                resultDrawer.DocumentFormMode = documentForm.Mode;

                if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
                {
                    // The texture plugin needs the image size before it is installed into the D3
                    // renderer.
                    texturePlugin.ImageSize = document.Data.ModelData.ImageSize;

                    documentForm.D3ViewerControl.Renderer.FrontModels.Add(d3RoiDrawer);

                    documentForm.D3ViewerControl.Renderer.SetTexturePlugin(texturePlugin);
                }

                if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
                {
                    var d2 = resultDrawer.D2Drawer;

                    d2.Enabled = true;

                    documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(d2);
                    // The 2D result drawer is sent to the back so that it sits behind the other
                    // models in the D2 model manager.
                    documentForm.D2ViewerControl.InnerControl.D2ModelManager.SendToBack(d2);
                }
            }

            // Rebuilds the local list from the document. Results added while the mode was inactive
            // did not reach the Added handler.
            results.Clear();
            foreach (IMeasurementResult r in document.Results)
            {
                if (r is AreaHeightResult)
                {
                    results.Add(r as AreaHeightResult);
                }
            }

            {
                // Restoration order: a saved ROI wins over the collection's selected result, and
                // the overall area is the fallback when neither gives a measurable region.
                var roi = appState.Roi;

                if (roi != null)
                {
                    if (document.Results.SelectedResult is AreaHeightResult)
                    {
                        // Clearing the selection raises SelectChanged, which is already
                        // subscribed. At this point measuringRoi is still null, so that handler
                        // changes nothing.
                        document.Results.SelectedResult = null;
                    }

                    var validBounds = this.ValidBounds;

                    // Rectangle.Contains requires the ROI's outer rectangle to lie wholly inside.
                    // With bounds 0,0,639,479, a ROI at 50,50 of size 20x20 is re-analyzed live,
                    // while one reaching x = 650 falls back to the overall area.
                    if (validBounds.Contains(roi.OuterRectangle))
                    {
                        measuringRoi = roi;
                        measuringResult = analyzer.Analyze(measuringRoi);
                        activeResult = measuringResult;
                        resultDrawer.Selected = new AreaResult(measuringResult);
                        DisplayAreaHeightValue(measuringResult);

                        if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
                        {
                            d2Operation.AttachRoi(measuringRoi);
                        }
                        if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
                        {
                            // The 3D view has no ROI operation, so the region's outline is drawn
                            // through a result-less DummyAreaResult carrying only the ROI.
                            d3RoiDrawer.Selected = new DummyAreaResult() { Roi = measuringRoi };
                        }
                    }
                    else
                    {
                        ActivateOverallAreaResult();
                    }
                }
                else            // ROI等未作成の場合
                {
                    var selectedResult = document.Results.SelectedResult as AreaHeightResult;

                    if (selectedResult != null)
                    {
                        // Works on a Clone of the stored ROI and result. Later edits then target
                        // the objects Clone returns, not the references held by the collection.
                        measuringRoi = selectedResult.Roi.Clone();
                        var validBounds = this.ValidBounds;
                        if (validBounds.Contains(measuringRoi.OuterRectangle))
                        {
                            measuringResult = selectedResult.Clone();
                            activeResult = measuringResult;
                            resultDrawer.Selected = new AreaResult(measuringResult);
                            DisplayAreaHeightValue(measuringResult);
                        }
                        else
                        {
                            // An out-of-bounds selected result is still highlighted using its
                            // stored values. No live measurement is created, so the palette is
                            // blanked and Add is disabled.
                            resultDrawer.Selected = new AreaResult(selectedResult);
                            DisplayAreaHeightValue(null);
                        }
                        if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
                        {
                            d2Operation.AttachRoi(measuringRoi);
                        }
                    }
                    else
                    {
                        ActivateOverallAreaResult();
                    }
                }
            }

            {
                // Each AreaHeightResult is wrapped in a new AreaResult so the drawers see the
                // IAreaResult view. The array is rebuilt rather than edited whenever the list
                // changes.
                resultDrawer.Results = results.Select(r => new AreaResult(r)).ToArray();

                resultDrawer.ResultsDrawingEnable = appState.MeasurementResultAreaVisible;

                // The ROI type combo starts from the operation's current type before its handler
                // is attached. It is enabled only when a 2D viewer exists to draw ROIs in.
                commands.RoiCommand.SelectedValue = d2Operation.RoiType;
                commands.RoiCommand.Execute += new System.EventHandler(RoiCommand_Execute);
                commands.RoiCommand.Enabled = D3DocumentFormModeExtend.IsShowD2(documentForm.Mode);

                // The drawing settings are applied last, after the drawers and the 2D operation
                // are fully wired, and then everything is rendered once.
                SetDrawingSetting();

                //描画
                renderer.Render();
                isInitialized = true;
            }
        }

        /// <summary>
        /// 面積-高さ計測を終了
        /// </summary>
        public void Uninitialize()
        {
            // The flag is cleared first so that ROI events raised by DetachRoi below are ignored.
            isInitialized = false;
            // A Clone of the current ROI is saved, or null when the overall area was active. The
            // next Initialize restores from this value.
            appState.Roi = measuringRoi != null ? measuringRoi.Clone() : null;

            commands.SettingCommand.Execute -= new System.EventHandler(SettingCommand_Execute);
            commands.LabelVisibleCommand.Execute -= new System.EventHandler(LabelVisibleCommand_Execute);
            commands.AllMeasurementAreaVisibleCommand.Execute -= new System.EventHandler(AllMeasurementAreaVisibleCommand_Execute);
            commands.RoiCommand.Execute -= new System.EventHandler(RoiCommand_Execute);

            appSetting.ChangedAreaHeightSetting -= new System.EventHandler(appSetting_ChangedAreaHeightSetting);
            appSetting.Preferences.NumberOfDecimalDigitsChanged -= new System.EventHandler(preferences_NumberOfDecimalDigitsChanged);

            fileCommands.ExportToExcelCommand.Execute -= new System.EventHandler(ExportToExcelCommand_Execute);

            document.CalibrationChanged -= new CalibrationChangedEventHandler(document_CalibrationChanged);
            document.Data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(ModelData_Change);
            document.Data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(ApplicationData_Change);
            document.Results.Removed -= new ResultCollectionEventHandler(ResultCollection_Removed);
            document.Results.Added -= new ResultCollectionEventHandler(ResultCollection_Added);
            document.Results.SelectChanged -= new System.EventHandler(ResultCollection_SelectChanged);

            resultListCommands.AddCommand.Execute -= new System.EventHandler(AddCommand_Execute);
            resultController.Uninitialize();

            resultTextRenderer.Uninitialize();

            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                documentForm.D3ViewerControl.SetOperation(null);
            }

            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                // The RoiChanged handler is detached before DetachRoi, and the stopwatch is
                // stopped so a half-finished drag does not carry its timing into the next session.
                d2Operation.RoiChanged -= new System.EventHandler<D2AreaRoiOperationStatus>(d2Operation_RoiChanged);
                d2Operation.DetachRoi();

                documentForm.D2ViewerControl.SetOperation(null);

                roiOperatingTime.Stop();
            }

            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                documentForm.D3ViewerControl.Renderer.FrontModels.Remove(d3RoiDrawer);

                documentForm.D3ViewerControl.Renderer.SetTexturePlugin(null);
            }

            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                var d2 = resultDrawer.D2Drawer;

                d2.Enabled = false;

                documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(d2);
            }

            // The measurement fields are reset after the drawers and text have been detached, so
            // the next Initialize starts from null and either restores or reanalyzes.
            results.Clear();

            resultText.Uninitialize();

            measuringRoi = null;
            measuringResult = null;
            overallAreaResult = null;
            activeResult = null;
        }

        #endregion

        /// <summary>
        /// Excel出力
        /// </summary>
        /// <returns>出力に成功した場合はtrue</returns>
        public bool ExportToExcel()
        {
            // Exports whatever activeResult holds at the time: the live ROI result, the
            // overall-area result, or null. It also passes the current 3D and 2D result texts.
            var maker = new ExcelReportMeasurementItemMaker(
                document, documentForm, resultController, activeResult, resultText.D3Texts.Texts, resultText.D2Texts.Texts,null);
            var writer = new ExcelReportAreaHeightResultWriter();
            var exporter = new ExcelReportMeasurementExporter(writer);
            var invoker = new ExportExcelReportInvoker(documentForm);

            // Returns the invoker's success flag. ExportToExcelCommand_Execute turns false into an
            // error message.
            return invoker.Invoke(maker, exporter);
        }

        /// <summary>
        /// 計測結果が追加されてきたときに発生
        /// </summary>
        private void ResultCollection_Added(object sender, ResultCollectionEventArgs args)
        {
            // The work runs inside the renderer's SuspendRender scope, which ends when the using
            // block is left, including on an exception. Exceptions are logged, not propagated to
            // the collection that raised the event.
            using (renderer.SuspendRender())
            {
                try
                {
                    // When several results arrive together, the last AreaHeightResult in the batch
                    // is the one selected.
                    AreaHeightResult addedResult = null;
                    foreach (IMeasurementResult r in args.Results)
                    {
                        if (r is AreaHeightResult)
                        {
                            addedResult = r as AreaHeightResult;
                            results.Add(addedResult);
                        }
                    }
                    resultDrawer.Results = results.Select(r => new AreaResult(r)).ToArray();

                    if (addedResult != null)
                    {
                        // Setting the selection raises SelectChanged, so
                        // ResultCollection_SelectChanged then loads the new result as the current
                        // measurement.
                        document.Results.SelectedResult = addedResult;       //計測結果選択変更イベント発生
                    }
                }
                catch (System.Exception e)
                {
                    Logging.TraceLog.WriteExceptionInfo(e);
                }
            }
        }

        /// <summary>
        /// 計測結果が削除されたときに発生
        /// </summary>
        private void ResultCollection_Removed(object sender, ResultCollectionEventArgs args)
        {
            using (renderer.SuspendRender())
            {
                try
                {
                    foreach (IMeasurementResult r in args.Results)
                    {
                        if (r is AreaHeightResult)
                        {
                            // Results of other types in the batch are ignored, and a result not in
                            // the local list leaves it unchanged.
                            results.Remove(r as AreaHeightResult);
                        }
                    }

                    resultDrawer.Results = results.Select(r => new AreaResult(r)).ToArray();

                    // ラベルを表示中は再描画する。
                    resultTextRenderer.UpdateText();
                }
                catch (System.Exception e)
                {
                    Logging.TraceLog.WriteExceptionInfo(e);
                }
            }
        }

        /// <summary>
        /// 計測結果の選択が変更されたときに発生
        /// </summary>
        private void ResultCollection_SelectChanged(object sender, System.EventArgs e)
        {
            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                // RoiChanged is detached for the whole method, so any ROI event raised by
                // AttachRoi or DetachRoi below is not handled as a user edit. Such an edit would
                // clear the selection this method is loading.
                d2Operation.RoiChanged -= new System.EventHandler<D2AreaRoiOperationStatus>(d2Operation_RoiChanged);
            }

            using (renderer.SuspendRender())
            {
                try
                {
                    AreaHeightResult selectedResult = document.Results.SelectedResult as AreaHeightResult;

                    if (selectedResult != null)
                    {
                        measuringRoi = selectedResult.Roi.Clone();

                        var validBounds = this.ValidBounds;

                        // A selected result inside the valid bounds becomes the live measurement.
                        // Outside them, it is only highlighted using its stored values, and
                        // activeResult is null, which blanks the palette and disables Add.
                        if (validBounds.Contains(measuringRoi.OuterRectangle))
                        {
                            measuringResult = selectedResult.Clone();
                            activeResult = measuringResult;
                            resultDrawer.Selected = new AreaResult(measuringResult);
                        }
                        else
                        {
                            measuringResult = null;
                            activeResult = null;
                            resultDrawer.Selected = new AreaResult(selectedResult);
                        }

                        DisplayAreaHeightValue(activeResult);

                        if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
                        {
                            d2Operation.AttachRoi(measuringRoi);
                        }
                    }
                    else if (measuringRoi != null && measuringResult == null)
                    {
                        if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
                        {
                            d2Operation.DetachRoi();
                        }
                        measuringRoi = null;
                        ActivateOverallAreaResult();
                    }
                }
                catch (System.Exception exception)
                {
                    Logging.TraceLog.WriteExceptionInfo(exception);
                }
            }

            if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                d2Operation.RoiChanged += new System.EventHandler<D2AreaRoiOperationStatus>(d2Operation_RoiChanged);
            }
        }

        /// <summary>
        /// 追加ボタン押下
        /// </summary>
        private void AddCommand_Execute(object sender, System.EventArgs e)
        {
            // The same result object is never added twice.
            if (document.Results.Contains(activeResult))
            {
                return;
            }

            // The limit is checked again after adding, so the message appears both when this add
            // fills the last slot and when the collection was already full.
            if (resultCountManager.CanAddAreaHeightResult)
            {
                document.Results.Add(activeResult);
            }

            if (!resultCountManager.CanAddAreaHeightResult)
            {
                M3DMessageBox.Show(ResultCountManager.MaximumAreaHeightDataReachedMessage, MessageResource.MessageTitle);
            }
        }

        /// <summary>
        /// [ラベル]ボタン押下
        /// </summary>
        private void LabelVisibleCommand_Execute(object sender, System.EventArgs e)
        {
            // The button's Checked state is written to the app state first, so the saved state and
            // the text groups use the same value.
            appState.MeasurementResultLabelVisible = commands.LabelVisibleCommand.Checked;

            using (renderer.SuspendRender())
            {
                resultText.TextGroupEnabled = appState.MeasurementResultLabelVisible;
            }
        }

        /// <summary>
        /// [計測範囲表示]ボタン押下
        /// </summary>
        private void AllMeasurementAreaVisibleCommand_Execute(object sender, System.EventArgs e)
        {
            appState.MeasurementResultAreaVisible = commands.AllMeasurementAreaVisibleCommand.Checked;

            using (renderer.SuspendRender())
            {
                resultDrawer.ResultsDrawingEnable = appState.MeasurementResultAreaVisible;
            }
        }

        /// <summary>
        /// 設定ボタン押下
        /// </summary>
        private void SettingCommand_Execute(object sender, System.EventArgs e)
        {
            AreaHeightSettingController controller = new AreaHeightSettingController();
            // The settings dialog gets the app setting and the renderer. Resulting changes come
            // back through the ChangedAreaHeightSetting event handled below.
            controller.DoSetup(appSetting, renderer);
        }

        /// <summary>
        /// 「Excelレポート出力」ボタン押下
        /// </summary>
        private void ExportToExcelCommand_Execute(object sender, System.EventArgs e)
        {
            if (!this.ExportToExcel())
            {
                M3DMessageBox.Show(MessageResource.ExportExcelReportFailed);
            }
        }

        /// <summary>
        /// ROIコンボボックス押下
        /// </summary>
        private void RoiCommand_Execute(object sender, System.EventArgs e)
        {
            // Only the ROI type used for the next ROI drawn in the 2D viewer is changed. The
            // current ROI and result are left as they are.
            d2Operation.RoiType = commands.RoiCommand.SelectedValue;
        }

        /// <summary>
        /// キャリブレーション情報が更新されたとき
        /// </summary>
        private void document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            // Only a change of the Z calibration triggers an update; an XY-only change is ignored
            // here. When it does fire, both the live and overall results are updated in place with
            // the new XY and Z values.
            if (!e.OldZCalibration.Equals(e.NewZCalibration))
            {
                analyzer.SetCalibration(e.NewZCalibration);
                measuringResult?.SetCalibration(e.NewXYCalibration, e.NewZCalibration);
                overallAreaResult?.SetCalibration(e.NewXYCalibration, e.NewZCalibration);
                // activeResult normally points at one of the two results updated above, so
                // refreshing the palette shows the recalibrated numbers.
                DisplayAreaHeightValue(activeResult);
            }
        }

        /// <summary>
        /// モデルデータに変化があった場合
        /// </summary>
        private void ModelData_Change(object sender, D3ViewerModelDataChangedEventArgs e)
        {
            try
            {
                // The overall area is always recomputed. A live ROI is re-analyzed only when it
                // has a live result. A ROI without one, such as an out-of-bounds selection, stays
                // as it is.
                AnalyzeOverallArea();
                if (measuringRoi != null)
                {
                    if (measuringResult != null)
                    {
                        measuringResult = analyzer.Analyze(measuringRoi);
                        activeResult = measuringResult;
                        resultDrawer.Selected = new AreaResult(measuringResult);
                        DisplayAreaHeightValue(measuringResult);
                    }
                }
                else
                {
                    ActivateOverallAreaResult();
                }
            }
            catch (System.Exception exception)
            {
                Logging.TraceLog.WriteExceptionInfo(exception);
            }
        }

        /// <summary>
        /// アプリケーションデータが変化した場合
        /// </summary>
        private void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e)
        {
            // Only changes to XY clipping matter, because they move the view bounds that
            // ValidBounds returns.
            if (e.ChangedData != D3ViewerApplicationChangedData.XYClippingData)
            {
                return;
            }

            AnalyzeOverallArea();
            // The overall result is recomputed, but it becomes active only when no ROI is being
            // measured. An existing ROI result is not re-analyzed for the new bounds.
            if (measuringRoi == null)
            {
                ActivateOverallAreaResult();
            }
        }

        /// <summary>
        /// アプリケーション設定[有効桁数設定値]変化時
        /// </summary>
        private void preferences_NumberOfDecimalDigitsChanged(object sender, System.EventArgs e)
        {
            // Redraws the palette so the values are formatted with the new number of decimal
            // digits.
            DisplayAreaHeightValue(activeResult);
        }

        /// <summary>
        /// [面積-高さ計測設定]ボタン押下
        /// </summary>
        private void appSetting_ChangedAreaHeightSetting(object sender, System.EventArgs e)
        {
            using (renderer.SuspendRender())
            {
                SetDrawingSetting();
            }
        }

        /// <summary>
        /// 全体領域を計測する
        /// </summary>
        private void AnalyzeOverallArea()
        {
            var validBounds = this.ValidBounds;

            // The valid bounds are converted to a rectangular ROI unchanged. For example, view
            // bounds at x 10, y 20 with width 100 and height 50 become RectangleRoi(10, 20, 100,
            // 50).
            IRoi roi = new RectangleRoi(validBounds.Left, validBounds.Top, validBounds.Width, validBounds.Height);

            overallAreaResult = analyzer.Analyze(roi);
        }

        /// <summary>
        /// 描画設定を設定する
        /// </summary>
        private void SetDrawingSetting()
        {
            AreaHeightSetting setting = appSetting.AreaHeight;
            // The drawer takes the setting objects as they are, while the 2D operation gets a
            // Clone of the selected-area drawing.
            resultDrawer.ResultDrawing = setting.ResultAreaDrawing;
            resultDrawer.SelectedDrawing = setting.SelectedAreaDrawing;
            d2Operation.DrawingSetting = setting.SelectedAreaDrawing.Clone();
        }

        /// <summary>
        /// ROIの形状が変更された時の処理(D2オペレーション)
        /// </summary>
        private void d2Operation_RoiChanged(object sender, D2AreaRoiOperationStatus status)
        {
            // Events arriving outside an Initialize–Uninitialize pair are ignored.
            if (!isInitialized)
            {
                return;
            }

            using (renderer.SuspendRender())
            {
                if (document.Results.SelectedResult != null)
                {
                    // The selection is cleared with the SelectChanged handler detached, so
                    // ResultCollection_SelectChanged does not run and drop or replace the ROI
                    // being edited.
                    document.Results.SelectChanged -= new System.EventHandler(ResultCollection_SelectChanged);
                    document.Results.SelectedResult = null;
                    document.Results.SelectChanged += new System.EventHandler(ResultCollection_SelectChanged);
                }

                //ROIの情報を保存しておく
                measuringRoi = d2Operation.Roi;

                // D2でのROI処理のステータスによる処理分け
                switch (status)
                {
                    // 新規ROI作成中処理
                    case D2AreaRoiOperationStatus.StartNew:
                        // Starting a new ROI discards any previous measurement. Until the ROI is
                        // fixed, the palette is blank and Add is disabled, and the 3D view shows
                        // only the outline.
                        measuringResult = null;
                        activeResult = null;
                        resultDrawer.Selected = null;
                        DisplayAreaHeightValue(null);

                        if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
                        {
                            d3RoiDrawer.Selected = new DummyAreaResult() { Roi = measuringRoi };
                        }

                        roiOperatingTime.Restart();
                        return;

                    // ROI操作中処理(移動、変形中)
                    case D2AreaRoiOperationStatus.Edit:
                        // The first Edit after the stopwatch was stopped, for example right after
                        // a Fixed, only hides the selected result, shows the outline in 3D and
                        // starts timing, without analyzing.
                        if (!roiOperatingTime.IsRunning)
                        {
                            resultDrawer.Selected = null;
                            if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
                            {
                                d3RoiDrawer.Selected = new DummyAreaResult() { Roi = measuringRoi };
                            }
                            roiOperatingTime.Start();
                            return;
                        }

                        // [msec] ROI操作の描画待ち時間
                        if (roiOperatingTime.ElapsedMilliseconds >= 200)
                        {
                           
                            measuringResult = analyzer.Analyze(measuringRoi);
                            DisplayAreaHeightValue(measuringResult);
                            roiOperatingTime.Restart();
                            return;
                        }
                        break;

                    // ROI決定後処理
                    case D2AreaRoiOperationStatus.Fixed:
                        // Once the ROI is fixed, a full analysis runs regardless of timing, and
                        // the result becomes the active, highlighted and displayed measurement.
                        roiOperatingTime.Stop();

                        measuringResult = analyzer.Analyze(measuringRoi);

                        activeResult = measuringResult;
                        resultDrawer.Selected = new AreaResult(measuringResult);

                        DisplayAreaHeightValue(measuringResult);



                        return;

                    // ROI削除時(クリアボタン/ノイズ除去ボタン/マウス操作)、ROI作成キャンセル時
                    case D2AreaRoiOperationStatus.Clear:
                    case D2AreaRoiOperationStatus.Cancel:
                        roiOperatingTime.Stop();
                        // measuringRoi keeps whatever d2Operation.Roi returned above, while the
                        // overall-area result becomes active.
                        measuringResult = null;
                        ActivateOverallAreaResult();
                        break;
                }
            }
        }

        /// <summary>
        /// 全体領域を有効にする
        /// </summary>
        private void ActivateOverallAreaResult()
        {
            // The overall area is never highlighted as a selected region, so Selected is cleared
            // while its values are shown.
            activeResult = overallAreaResult;
            resultDrawer.Selected = null;
            DisplayAreaHeightValue(activeResult);
        }

        /// <summary>
        /// 面積-高さ計測結果値の表示
        /// </summary>
        private void DisplayAreaHeightValue(AreaHeightResult value)
        {
            var areaHeightValue = new AreaHeightValueText();

            // A null value blanks all five fields and also disables Add, so Add is enabled only
            // while a result is displayed.
            if (value == null)
            {
                areaHeightValue.Min = "";
                areaHeightValue.Max = "";
                areaHeightValue.Mean = "";
                areaHeightValue.Median = "";
                areaHeightValue.StandardDeviation = "";
            }
            else
            {
                // Each statistic is formatted by MeasurementValueStringMaker, which
                // DisplayAreaHeightValue calls again when the decimal-digit preference changes.
                areaHeightValue.Min = MeasurementValueStringMaker.GetMeasurementString(value.Min);
                areaHeightValue.Max = MeasurementValueStringMaker.GetMeasurementString(value.Max);
                areaHeightValue.Mean = MeasurementValueStringMaker.GetMeasurementString(value.Mean);
                areaHeightValue.Median = MeasurementValueStringMaker.GetMeasurementString(value.Median);
                areaHeightValue.StandardDeviation = MeasurementValueStringMaker.GetMeasurementString(value.StandardDeviation);
            }
            palette.ShowResult(areaHeightValue);

            // This is the only place that sets Add's enabled state in this mode.
            resultListCommands.AddCommand.Enabled = (value != null);
        }

        /// <summary>
        /// ROI以外のの計測結果を描画するためのAreaResult実装クラス
        /// </summary>
        private class AreaResult : IAreaResult
        {
            /// <summary>
            /// 計測結果
            /// </summary>
            public AreaHeightResult Result { get; }

            /// <summary>
            /// 計測領域
            /// </summary>
            public System.Drawing.Rectangle ClippingArea { get { return Result.ClippingArea; } }

            /// <summary>
            /// ROI
            /// </summary>
            public IRoi Roi { get { return Result.Roi; } }

            /// <summary>
            /// Result
            /// </summary>
            /// <param name="result"></param>
            public AreaResult(AreaHeightResult result)
            {
                // The wrapped result is used as given. Passing null would make both forwarding
                // properties throw when read.
                Result = result;
            }
        }

        /// <summary>
        /// D3で描画するとき用
        /// </summary>
        private class DummyAreaResult : IAreaResult
        {
            /// <summary>
            /// 計測領域
            /// </summary>
            public System.Drawing.Rectangle ClippingArea { get; set; }

            /// <summary>
            /// ROI
            /// </summary>
            public IRoi Roi { get; set; }

            /// <summary>
            /// Result
            /// </summary>
            public DummyAreaResult()
            {
            }
        }
    }
}
