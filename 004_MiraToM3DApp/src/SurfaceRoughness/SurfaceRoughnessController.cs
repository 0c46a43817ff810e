/*
 * Drives the surface roughness measurement mode. It builds 3D and 2D renderers, area operations,
 * result text sets, an analyzer with a filter validator, and area result drawers, then attaches
 * them to the document form's viewers in Initialize and detaches them in Uninitialize. Every
 * SurfaceRoughnessResult in the document is mirrored into a local list, which is rewrapped as area
 * results for drawing whenever the document's result collection changes. The selection handler
 * keeps the selected result, its backup copy and the ROI held by the 2D operation in step. Filter
 * commands, the fix command and finished ROI edits all go through Measure, which checks the region
 * size and filter values before analyzing, and new results are added to the document only while
 * the count manager allows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Logging;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SurfaceRoughness;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.AreaMeasurement;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DUI.SurfaceRoughness;

namespace MiraTo.M3DApp.SurfaceRoughness
{
    /// <summary>
    /// 面粗度測定コントローラ
    /// </summary>
    public class SurfaceRoughnessController : IMainMeasureController
    {
        #region private constant members
        
        /// <summary>
        /// Smallest width and height, in ROI coordinate units, that an ROI's outer rectangle may
        /// have; Measure rejects a 19 by 50 region but accepts 20 by 20.
        /// </summary>
        private const int MeasurementAreaMinimumSize = 20;
        #endregion

        #region private Members



        D3MeasurementDocument document;
        IDocumentForm documentForm;
        ComplexedViewerControlRenderer renderer;
        AreaD3ViewerControlRenderer d3Renderer;
        D2ViewerControlRenderer d2Renderer;
        readonly SurfaceRoughnessCommandSet commands;
        readonly ResultListCommandSet resultListCommands;
        readonly MiraTo.M3DUI.FileCommandSet fileCommands;
        readonly ResultCountManager resultCountManager;
        readonly IMeasurementResultListController resultController;
        readonly ApplicationSetting appSetting;
        D3AreaOperation d3Operation;
        D2AreaOperationEx d2Operation;
        ComplexedMeasurementResultTextRenderer resultTextRenderer;
        ComplexedMeasurementResultTextCollection resultTexts;

        /// <summary>
        /// The document's selected result when it is a surface roughness result, otherwise null;
        /// filter and ROI changes are written into it in place.
        /// </summary>
        SurfaceRoughnessResult currentResult;
        /// <summary>
        /// Clone of currentResult taken at selection and after each committed measurement, copied
        /// back into currentResult when an ROI edit is cancelled.
        /// </summary>
        SurfaceRoughnessResult backupResult;
        /// <summary>
        /// Local mirror of the document's surface roughness results, from which the drawer's area
        /// result array is rebuilt after each add or remove.
        /// </summary>
        List<SurfaceRoughnessResult> results = new List<SurfaceRoughnessResult>();

        SurfaceRoughnessAnalyzer analyzer;
        SurfaceRoughnessFilterValueValidator filterValidator;
        ComplexedAreaResultDrawer resultDrawer;
        D3AreaRoiDrawer d3RoiDrawer;
        AreaTexturePlugin texturePlugin;

        #endregion

        public SurfaceRoughnessController(D3MeasurementDocument _document, ICommandSet _commands, IDocumentForm _documentForm, IMeasurementResultListController _resultController, ResultCountManager _resultCountManager, ApplicationSetting _appSetting, MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet)
        {
            // local variables
            document = _document;
            this.commands = _commands.SurfaceRoughnessCommands;
            this.fileCommands = _commands.FileCommands;
            this.documentForm = _documentForm;
            this.resultCountManager = _resultCountManager;
            this.appSetting = _appSetting;
            resultController = _resultController;
            this.resultListCommands = _commands.ResultListCommands;
            // One texture plugin instance is shared by the 3D renderer and the 3D area result
            // drawer; Initialize sets its image size and hands it to the viewer's renderer.
            texturePlugin = new AreaTexturePlugin();

            // viewer controler drawer
            d3Renderer = new AreaD3ViewerControlRenderer(documentForm.D3ViewerControl, texturePlugin);
            d2Renderer = new D2ViewerControlRenderer(documentForm.D2ViewerControl);
            renderer = new ComplexedViewerControlRenderer(documentForm, d3Renderer, d2Renderer);

            // operations
            d3Operation = new D3AreaOperation(
                documentForm.D3ViewerControl,
                d3Renderer,
                _d3ResultTextSet.Operation);                         // D3操作クラス作成
            d2Operation = new D2AreaOperationEx(
                documentForm.D2ViewerControl,
                d2Renderer,
                _d2ResultTextSet.Operation);                          // D2操作クラス作成

            {
                // Combines the supplied 3D and 2D text sets with surface roughness text groups, so
                // one collection serves both views and the Excel export.
                resultTexts = new ComplexedMeasurementResultTextCollection(
                     _d3ResultTextSet.Texts,
                     _d2ResultTextSet.Texts,
                     new SurfaceRoughnessResultTextGroup<SurfaceRoughnessResultD3Flag>(),
                     new SurfaceRoughnessResultTextGroup<SurfaceRoughnessResultD2Label>());


                resultTextRenderer = new ComplexedMeasurementResultTextRenderer(
                    _d3ResultTextSet.Renderer, _d2ResultTextSet.Renderer);
            }

            // The analyzer is bound to the document data; calibration is set on it at each Measure
            // call rather than here.
            analyzer = new SurfaceRoughnessAnalyzer(document.Data);
            // The validator checks filter values against the analyzer and the S filter command's
            // list of values.
            filterValidator = new SurfaceRoughnessFilterValueValidator(analyzer, commands.SFilterCommand.Values);

            D2AreaResultDrawer d2Drawer = new D2AreaResultDrawer();
            // Kept in a field because Initialize adds it to the 3D renderer's front models and the
            // ROI handler sets its selected area.
            d3RoiDrawer = new D3AreaRoiDrawer(documentForm.D3ViewerControl.Renderer, document.Data);
            resultDrawer = new ComplexedAreaResultDrawer(
                new D3AreaResultDrawer(texturePlugin, d3RoiDrawer), d2Drawer);
        }

        #region Implement IController

        /// <summary>
        /// Releases both operations and unhooks the command, document and setting handlers, then
        /// nulls the document and form fields, so Initialize and Uninitialize cannot be called
        /// again afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            d2Operation.Dispose();
            d2Operation = null;
            d3Operation.Dispose();
            d3Operation = null;

            commands.RoiCommand.Execute -= RoiCommand_Execute;
            commands.SFilterCommand.Execute -= FilterCommand_Execute;
            commands.LFilterCommand.Execute -= FilterCommand_Execute;
            commands.FixMeasurementCommand.Execute -= FixMesurementCommand_Execute;

            document.Results.Removed -= ResultCollection_Removed;
            document.Results.Added -= ResultCollection_Added;
            document.Results.SelectChanged -= ResultCollection_SelectChanged;
            document = null;
            documentForm = null;


            fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;

            appSetting.ChangedSurfaceRoughnessSetting -= appSetting_ChangedSurfaceRoughnessSetting;
        }

        /// <summary>
        /// Prepares the result list and texts for the form's mode, gives each visible viewer its
        /// operation, hooks document, setting and command events, registers the drawers, loads
        /// existing results and renders once at the end.
        /// </summary>
        public virtual void Initialize(IControllerInitializeParameter param)
        {
            resultController.Initilize(D3MeasurementMode.SurfaceRoughness);
            resultTexts.Initialize(documentForm.Mode);
            resultTexts.TextGroupEnabled = true;
            resultTextRenderer.Initialize(documentForm.Mode, d3Renderer, d2Renderer);

            // D3作業効果のセット
            if (documentForm.Mode.IsShowD3())
            {
                // The 3D operation is attached only when the form mode shows the 3D view; the 2D
                // view follows the same rule below.
                documentForm.D3ViewerControl.SetOperation(d3Operation);
            }

            // D2作業効果のセット
            if (documentForm.Mode.IsShowD2())
            {
                documentForm.D2ViewerControl.SetOperation(d2Operation);
            }

            //ドキュメントイベント登録
            document.Results.Removed += ResultCollection_Removed;
            document.Results.Added += ResultCollection_Added;
            document.Results.SelectChanged += ResultCollection_SelectChanged;
            appSetting.ChangedSurfaceRoughnessSetting += appSetting_ChangedSurfaceRoughnessSetting;

            // コマンドイベント登録
            fileCommands.ExportToExcelCommand.Execute += ExportToExcelCommand_Execute;

            // D2操作イベント登録
            if (documentForm.Mode.IsShowD2())
            {
                // Hooked only when the 2D view is shown, matching the unhook in Uninitialize and
                // in the selection handler.
                d2Operation.RoiChanged += d2Operation_RoiChanged;
            }

            // 結果描画
            resultDrawer.DocumentFormMode = documentForm.Mode;
            if (documentForm.Mode.IsShowD3())
            {
                // D3描画登録　リソースは終了処理時に開放
                texturePlugin.ImageSize = document.Data.ModelData.ImageSize;
                // Adds the ROI drawer and texture plugin to the viewer's 3D renderer; Uninitialize
                // removes both again.
                documentForm.D3ViewerControl.Renderer.FrontModels.Add(d3RoiDrawer);
                documentForm.D3ViewerControl.Renderer.SetTexturePlugin(texturePlugin);
            }

            if (documentForm.Mode.IsShowD2())
            {
                D2AreaResultDrawer d2Drawer = resultDrawer.D2Drawer;
                {
                    d2Drawer.Enabled = true;
                    documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(d2Drawer);

                    // Moves the result drawer behind the other D2 models already in the manager.
                    documentForm.D2ViewerControl.InnerControl.D2ModelManager.SendToBack(d2Drawer);
                }
            }

            //現在のドキュメントから種類結果を取得する
            results.Clear();
            // Rebuilds the local list from the document, keeping only surface roughness results.
            foreach (var measurementResult in document.Results)
            {
                if (measurementResult is SurfaceRoughnessResult)
                {
                    results.Add((SurfaceRoughnessResult)measurementResult);
                }
            }
            // Each result is wrapped in an AreaResult so the drawer sees its ROI; the wrappers are
            // rebuilt, not updated, on every collection change.
            var areaResults = results.Select(r => new AreaResult(r)).ToArray();
            resultDrawer.Results = areaResults;

            resultDrawer.ResultsDrawingEnable = true;

            //選択されている測定結果を判断する。
            if (document.Results.SelectedResult is SurfaceRoughnessResult)
            {
                // Runs the selection handler directly so that currentResult, backupResult and the
                // 2D ROI match a surface roughness result that was already selected before this
                // mode started.
                ResultCollection_SelectChanged(null, EventArgs.Empty);
            }

            // 面粗度測定コマンド登録
            commands.SFilterCommand.Execute += FilterCommand_Execute;
            commands.LFilterCommand.Execute += FilterCommand_Execute;
            // The ROI type command starts from the operation's current ROI type and is enabled
            // only when the 2D view, where ROIs are drawn, is shown.
            commands.RoiCommand.SelectedValue = d2Operation.RoiType;
            commands.RoiCommand.Execute += RoiCommand_Execute;
            commands.RoiCommand.Enabled = documentForm.Mode.IsShowD2();
            commands.FixMeasurementCommand.Execute += FixMesurementCommand_Execute;
            commands.FixMeasurementCommand.Enabled = true;
            commands.FixMeasurementCommand.Visible = true;
            // Applies the drawing settings now; later setting changes reapply them through
            // appSetting_ChangedSurfaceRoughnessSetting.
            SetDrawingSetting();

            // 描画
            renderer.Render();
        }

        /// <summary>
        /// Reverses Initialize: it unhooks events, detaches operations and drawers from the
        /// viewers, clears the local list, texts and selection state, and re-enables the result
        /// list's auto-add command.
        /// </summary>
        public virtual void Uninitialize()
        {
            // 面粗度測定コマンド登録解除
            commands.RoiCommand.Execute -= RoiCommand_Execute;
            commands.SFilterCommand.Execute -= FilterCommand_Execute;
            commands.LFilterCommand.Execute -= FilterCommand_Execute;
            commands.FixMeasurementCommand.Execute -= FixMesurementCommand_Execute;

            appSetting.ChangedSurfaceRoughnessSetting -= appSetting_ChangedSurfaceRoughnessSetting;

            // コマンドイベント登録解除
            fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;

            // ドキュメントイベント登録解除
            document.Results.Removed -= ResultCollection_Removed;
            document.Results.Added -= ResultCollection_Added;
            document.Results.SelectChanged -= ResultCollection_SelectChanged;

            resultListCommands.AutoAddCommand.Enabled = true;

            commands.FixMeasurementCommand.Visible = false;

            resultController.Uninitialize();
            resultTextRenderer.Uninitialize();

            // D3アプリケーションの次に描画をする可能性があるので描画をRendererから取り除く
            // それ以外は通常の描画の仕組みの作用に置き換わる
            if (documentForm.Mode.IsShowD3())
            {
                documentForm.D3ViewerControl.SetOperation(null);
            }

            if (documentForm.Mode.IsShowD2())
            {
                // 計測終了後は操作を外す。操作を外さないとイベント登録されたままになる。
                d2Operation.RoiChanged -= d2Operation_RoiChanged;

                // 計測終了後は操作を外す。
                documentForm.D2ViewerControl.SetOperation(null);

                // 計測終了後は現在のROIを外す
                d2Operation.DetachRoi();
            }

            // D3アプリケーションの次に描画をする可能性があるので描画をRendererから取り除く
            // それ以外は通常の描画の仕組みの作用に置き換わる
            if (documentForm.Mode.IsShowD3())
            {
                documentForm.D3ViewerControl.Renderer.FrontModels.Remove(d3RoiDrawer);
                documentForm.D3ViewerControl.Renderer.SetTexturePlugin(null);
            }

            if (documentForm.Mode.IsShowD2())
            {
                D2AreaResultDrawer d2Drawer = resultDrawer.D2Drawer;
                {
                    d2Drawer.Enabled = false;
                    documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(d2Drawer);
                }
            }
            // Clearing the selected drawer entry, together with currentResult and backupResult
            // below, leaves no selection for the next Initialize to inherit.
            resultDrawer.Selected = null;

            if (results != null) results.Clear();
            resultTexts.Uninitialize();
            currentResult = null;
            backupResult = null;
        }

        #endregion

        #region Implement IMainMeasureController

        /// <summary>
        /// Builds report items from the document, form, result list, the selected result (possibly
        /// null) and both 3D and 2D text lists, and returns the invoker's success flag;
        /// ExportToExcelCommand_Execute shows an error message when it is false.
        /// </summary>
        public virtual bool ExportToExcel()
        {
            var builder = new ExcelReportMeasurementItemMaker(document, documentForm, resultController, currentResult, resultTexts.D3Texts.Texts, resultTexts.D2Texts.Texts, null);
            var converter = new ExcelReportMeasurementExporter(null);
            var invoker = new ExportExcelReportInvoker(documentForm);
            return invoker.Invoke(builder, converter);
        }
        #endregion

        #region private method

        /// <summary>
        /// Adds every surface roughness result in the event to the local list and rebuilds the
        /// drawer's wrappers with rendering suspended; if several arrive at once, only the last
        /// becomes the document's selection. Exceptions are logged, not rethrown.
        /// </summary>
        void ResultCollection_Added(object sender, ResultCollectionEventArgs args)
        {

            using (renderer.SuspendRender())
            {
                try
                {
                    SurfaceRoughnessResult srResult = null; // 新規としてドキュメントに追加された測定結果を取得
                    foreach (var measurementResult in args.Results)
                    {
                        if (measurementResult is SurfaceRoughnessResult)
                        {
                            srResult = (SurfaceRoughnessResult)measurementResult;
                            results.Add(srResult);
                        }
                    }
                    var areaResults = results.Select(r => new AreaResult(r)).ToArray();
                    resultDrawer.Results = areaResults;

                    // 作成した結果を取り込んだ結果を選択中にする
                    if (srResult != null)
                    {
                        // Selecting it raises SelectChanged, so ResultCollection_SelectChanged
                        // sets currentResult and attaches its ROI.
                        document.Results.SelectedResult = srResult;
                    }
                }
                catch (Exception exception)
                {
                    TraceLog.WriteExceptionInfo(exception);
                }
            }
        }

        /// <summary>
        /// Removes the event's surface roughness results from the local list, rebuilds the wrappers
        /// and refreshes the result texts; results of other kinds are ignored.
        /// </summary>
        void ResultCollection_Removed(object sender, ResultCollectionEventArgs args)
        {
            using (renderer.SuspendRender())
            {
                try
                {
                    foreach (var measurementResult in args.Results)
                    {
                        if (measurementResult is SurfaceRoughnessResult)
                        {
                            results.Remove((SurfaceRoughnessResult)measurementResult);
                        }
                    }
                    var areaResults = results.Select(r => new AreaResult(r)).ToArray();
                    resultDrawer.Results = areaResults;

                    resultTextRenderer.UpdateText();
                }
                catch (Exception exception)
                {
                    TraceLog.WriteExceptionInfo(exception);
                }
            }
        }

        /// <summary>
        /// Syncs currentResult, its backup and the 2D operation's ROI with the document's
        /// selection; a null selection or one of another kind clears all three.
        /// </summary>
        private void ResultCollection_SelectChanged(object sender, EventArgs e)
        {
            if (documentForm.Mode.IsShowD2())
            {
                // Unhooked so the ROI handler does not run while the selection is being swapped;
                // it is rehooked at the end even when an exception was logged.
                d2Operation.RoiChanged -= d2Operation_RoiChanged;
            }

            using (renderer.SuspendRender())
            {
                try
                {
                    currentResult = document.Results.SelectedResult as SurfaceRoughnessResult;
                    // This clone is what the Cancel status restores from.
                    backupResult = currentResult?.Clone();

                    d2Operation.AttachRoi(currentResult?.Roi);
                    // The wrappers are fresh objects, so the entry is found by comparing each
                    // wrapper's underlying result by reference; no match, or a null currentResult,
                    // gives null.
                    resultDrawer.Selected = resultDrawer.Results?.Where(r => ((AreaResult)r).Result == currentResult).FirstOrDefault();  // nullでクリア
                }
                catch (Exception exception)
                {
                    TraceLog.WriteExceptionInfo(exception);
                }
            }

            if (documentForm.Mode.IsShowD2())
            {
                d2Operation.RoiChanged += d2Operation_RoiChanged;
            }
        }

        private void ExportToExcelCommand_Execute(object sender, EventArgs e)
        {
            if (!ExportToExcel())
            {
                M3DMessageBox.Show(MessageResource.ExportExcelReportFailed);
            }
        }

        private void RoiCommand_Execute(object sender, EventArgs e)
        {
            // The ROI type chosen in the command applies to ROIs drawn next in the 2D view.
            d2Operation.RoiType = commands.RoiCommand.SelectedValue;
        }

        /// <summary>
        /// With a selected result, re-measures its ROI with the two command filter values, copies
        /// the outcome into it and refreshes the backup. Without a selection, an ROI held by the 2D
        /// operation is measured as a new result if the count manager allows.
        /// </summary>
        private void FilterCommand_Execute(object sender, EventArgs e)
        {
            if (currentResult != null)
            {
                // 選択測定結果のROIにフィルタをかける
                Measure(currentResult.Roi, commands.SFilterCommand.SelectedValue, commands.LFilterCommand.SelectedValue, out SurfaceRoughnessResult result);
                currentResult.Copy(result);
                backupResult = currentResult.Clone();
            }
            else if (d2Operation.Roi != null)
            {
                if (resultCountManager.CanAddSurfaceRoughnessResult)
                {
                    // フィルタをかけた結果で新規測定を開始
                    // 面粗度測定が行われなかった場合はこれ以下の処理を実施しないようにreturnする
                    if (!Measure(d2Operation.Roi.Clone(), commands.SFilterCommand.SelectedValue, commands.LFilterCommand.SelectedValue, out SurfaceRoughnessResult result)) { return; }
                    document.Results.Add(result);
                }
                // The check is repeated after the add rather than written as an else, so the
                // message shows whenever the manager reports no room at that point.
                if (!resultCountManager.CanAddSurfaceRoughnessResult)
                {
                    M3DMessageBox.Show(ResultCountManager.MaximumSurfaceRoughnessDataReachedMessage, MessageResource.MessageTitle);
                }
            }
        }
        /// <summary>
        /// Chooses by state. With nothing selected and no ROI, the whole view is measured. With a
        /// selected result, a new ROI is started from a copy of its ROI. With an ROI but no
        /// selection, nothing happens.
        /// </summary>
        private void FixMesurementCommand_Execute(object sender, EventArgs e)
        {
            if (currentResult == null && (d2Operation.Roi == null))
            {
                if (resultCountManager.CanAddSurfaceRoughnessResult)
                {
                    // ROIがなにも作成していない場合、全画像に対するROIで面粗度測定を開始
                    Rectangle clientRectangle = document.Data.ApplicationData.ViewBounds;
                    // The whole view bounds become a rectangle ROI; for example, a 640 by 480 view
                    // at the origin gives a 640 by 480 ROI.
                    RectangleRoi roi = new RectangleRoi(clientRectangle.Left, clientRectangle.Top, clientRectangle.Width, clientRectangle.Height);
                    SurfaceRoughnessResult result;
                    try
                    {
                        // The finally block restores the cursor even when Measure returns false
                        // and the method returns early.
                        Cursor.Current = Cursors.WaitCursor;
                        var ret = Measure(roi, commands.SFilterCommand.SelectedValue, commands.LFilterCommand.SelectedValue, out result);
                        if (!ret) { return; }
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    document.Results.Add(result);
                }
                if (!resultCountManager.CanAddSurfaceRoughnessResult)
                {
                    M3DMessageBox.Show(ResultCountManager.MaximumSurfaceRoughnessDataReachedMessage, MessageResource.MessageTitle);
                    return;
                }
            }
            else if (currentResult != null)
            {
                if (!resultCountManager.CanAddSurfaceRoughnessResult)
                {
                    M3DMessageBox.Show(ResultCountManager.MaximumSurfaceRoughnessDataReachedMessage, MessageResource.MessageTitle);
                    return;
                }
                // 選択中の結果のROIを複製する
                IRoi clonedRoi = currentResult.Roi.Clone();
                // The order matters: the selection handler attaches a null ROI, so attaching the
                // clone before clearing the selection would have it replaced.
                document.Results.SelectedResult = null; // 選択中の結果がnullになるイベントが発生する
                d2Operation.AttachRoi(clonedRoi);      // クローンしたROIを引き継いで現在のROI状態にする
            }
        }
        /// <summary>
        /// Reapplies the drawing settings, with rendering suspended, when the surface roughness
        /// settings change.
        /// </summary>
        private void appSetting_ChangedSurfaceRoughnessSetting(object sender, EventArgs e)
        {
            using (renderer.SuspendRender())
            {
                SetDrawingSetting();
            }
        }

        /// <summary>
        /// The result and selected-area drawing both come from the settings; the operation gets its
        /// own clone of the selected-area setting, separate from the instance the drawer holds.
        /// </summary>
        private void SetDrawingSetting()
        {
            var setting = appSetting.SurfaceRoughness;
            resultDrawer.ResultDrawing = setting.ResultAreaDrawing;
            resultDrawer.SelectedDrawing = setting.SelectedAreaDrawing;
            d2Operation.DrawingSetting = setting.SelectedAreaDrawing.Clone();
        }

        /// <summary>
        /// Adapter that exposes a result's ROI to the area drawers with an empty clipping area;
        /// Result is kept so the selected entry can be matched back to currentResult.
        /// </summary>
        private class AreaResult : IAreaResult
        {
            public Rectangle ClippingArea => Rectangle.Empty;
            public SurfaceRoughnessResult Result { get; }
            public IRoi Roi => Result.Roi;

            public AreaResult(SurfaceRoughnessResult result)
            {
                this.Result = result;
            }
        }

        #region 面粗度測定関連

        /// <summary>
        /// Handles the 2D ROI operation's status changes with rendering suspended.
        /// </summary>
        void d2Operation_RoiChanged(object sender, D2AreaRoiOperationStatus status)
        {
            using (renderer.SuspendRender())
            {
                switch (status)
                {
                    case D2AreaRoiOperationStatus.StartNew:
                        if (documentForm.Mode.IsShowD3())
                        {
                            // While a new ROI is being drawn with no result yet, the 3D view shows
                            // it through a placeholder area result that holds just the ROI.
                            d3RoiDrawer.Selected = new DummyAreaResult() { Roi = d2Operation.Roi };
                        }
                        break;

                    case D2AreaRoiOperationStatus.Edit:
                        {
                            if (currentResult != null)
                            {
                                // Edits to a selected result's ROI recompute the filtered values
                                // live with the result's own filters, without Measure's size and
                                // filter checks.
                                SurfaceRoughnessResult result = analyzer.CalculateFilter(d2Operation.Roi, currentResult.SFilter, currentResult.LFilter);
                                currentResult.Copy(result);
                            }
                        }
                        break;

                    case D2AreaRoiOperationStatus.Fixed:
                        {
                            // Roiの確定
                            if (currentResult == null)
                            {
                                // 作成したROIで面粗度測定を開始
                                IRoi roi = d2Operation.Roi.Clone();
                                bool fixMeasDone = false;
                                // The count check comes first, so when no room is left Measure is
                                // never run and no size or filter message appears.
                                if ((resultCountManager.CanAddSurfaceRoughnessResult) && Measure(roi, commands.SFilterCommand.SelectedValue, commands.LFilterCommand.SelectedValue, out SurfaceRoughnessResult result))
                                {
                                    document.Results.Add(result);
                                    fixMeasDone = true;
                                }
                                if (!resultCountManager.CanAddSurfaceRoughnessResult)
                                {
                                    M3DMessageBox.Show(ResultCountManager.MaximumSurfaceRoughnessDataReachedMessage, MessageResource.MessageTitle);
                                }
                                if (!fixMeasDone)
                                {
                                    // When nothing was added, the clone is reattached later
                                    // through BeginInvoke, after this handler has returned, so the
                                    // rejected region stays in the 2D view.
                                    documentForm.AsForm.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        // クローンしたROIを引き継いで現在のROI状態にする
                                        d2Operation.AttachRoi(roi);
                                    }));
                                    return; // D2測定を終了しないように即returnする
                                }
                            }
                            else
                            {
                                //抜けたのでD2測定を終了する。現在の結果にフィルタを掛ける
                                Measure(d2Operation.Roi, currentResult.SFilter, currentResult.LFilter, out SurfaceRoughnessResult result);
                                currentResult.Copy(result);
                                backupResult = currentResult.Clone();
                            }
                        }
                        break;

                    case D2AreaRoiOperationStatus.Cancel:
                        if (currentResult != null)
                        {
                            // Copies the backup back, then reclones it so backupResult stays a
                            // separate object from currentResult.
                            currentResult.Copy(backupResult);
                            backupResult = currentResult.Clone();
                        }
                        else
                        {
                            if (documentForm.Mode.IsShowD3())
                            {
                                if (d3RoiDrawer.Selected != null)
                                {
                                    // With no selection, cancelling removes the placeholder ROI
                                    // that StartNew showed in the 3D view.
                                    d3RoiDrawer.Selected = null;
                                }
                            }
                        }
                        break;

                    case D2AreaRoiOperationStatus.Clear:
                        if (currentResult != null)
                        {
                            // Clearing a selected result's ROI deselects it, and the selection
                            // handler then attaches a null ROI.
                            document.Results.SelectedResult = null;
                        }
                        break;

                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Returns true with an Analyze result only when the ROI's outer rectangle is at least 20
        /// by 20 and the validator accepts both filters. Otherwise it shows a message and returns
        /// false, but still fills result with CalculateFilter output for the same inputs.
        /// Calibration is pushed to the analyzer on every call.
        /// </summary>
        bool Measure(IRoi roi, double sFilter, double lFilter, out SurfaceRoughnessResult result)
        {
            analyzer.SetCalibration(document.Calibration, document.GCalibration);
            Rectangle bounds = roi.OuterRectangle;
            if( bounds.Width < MeasurementAreaMinimumSize || bounds.Height < MeasurementAreaMinimumSize)
            {
                M3DMessageBox.Show(MessageResource.SurfaceRoughInvalidRegion);

                // 不正な解析結果をRoiにセットします。
                result = analyzer.CalculateFilter(roi, sFilter, lFilter);
                return false;
            }
            
            string invalidMessage = null;
            // When the validator rejects the values, it fills invalidMessage with the text shown
            // to the user.
            if (!filterValidator.Validate(roi, sFilter, lFilter, ref invalidMessage))
            {
                M3DMessageBox.Show(invalidMessage);

                // 不正な解析結果をRoiにセットします。
                result = analyzer.CalculateFilter(roi, sFilter, lFilter);
                return false;
            }

            // 正常な値
            result = analyzer.Analyze(roi, sFilter, lFilter);
            return true;
        }

        /// <summary>
        /// Placeholder area result with settable members, used only to show an in-progress ROI in
        /// the 3D view.
        /// </summary>
        class DummyAreaResult : IAreaResult
        {
            public Rectangle ClippingArea { get; set; }
            public IRoi Roi { get; set; }
        }
        #endregion
    }
    #endregion
}
