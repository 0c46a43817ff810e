/*
 * Runs the extended profile mode of the profile chart: it draws extended results and the current
 * tool's graphics over the chart, and keeps an undo list for deleted results. The constructor
 * builds a mouse operation, a shared result-selection operation and a tool set from the factory.
 * Initialize hooks chart drawing, command, result-collection and setting events and disables zoom,
 * cursors and two D2 commands; Uninitialize undoes all of this. Setting CurrentProfileResult
 * passes the value to the mouse operation, every tool and every drawer, and clears the undo list.
 * When an extended result is removed, the results that depend on it are removed too, and all of
 * them are recorded so CancelDeleteCommand can add them back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.Extend;
using M3DResource=MiraTo.M3DUI.Resources;
using Steema.TeeChart.Drawing;
using Steema.TeeChart;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張断面モードのコントローラー
    /// </summary>
    public class ExtendProfileController : ISubProfileController
    {
        private readonly D3MeasurementDocument document;
        private readonly ExtendProfileCommandSet extendCommands;
        private readonly ProfileChartOperator chartOperator; 
        private readonly ChartControlSet chartControl; 
        private D2ProfileCommandSet d2ProfileCommands;
        private ExtendProfileSetting setting;

        private readonly M3DControlOperationManager operationManager;
        private readonly ExtendProfileMouseOperation extendOperation;
        private ExtendProfileToolSet tools;
        private ExtendProfileToolBase currentProfileTool;
        /// <summary>
        /// True while Results_Removed is running, so that nested Removed events raised by cascading
        /// removals add to removedResults instead of clearing it.
        /// </summary>
        private bool dependencyRemoving = false;
        /// <summary>
        /// Extended results removed by the latest delete, with the newest insert at index 0; a
        /// non-empty list enables CancelDeleteCommand.
        /// </summary>
        private readonly List<IExtendProfileResult> removedResults = new List<IExtendProfileResult>();

        private ProfileResult currentProfileResult;
        /// <summary>
        /// Zoom mouse button saved by Initialize so that Uninitialize can put it back.
        /// </summary>
        private MouseButtons originalZoomButton;
        /// <summary>
        /// Clone taken by BeginUpdateCurrentProfileResult; while set, the setter compares new
        /// values against it instead of currentProfileResult. EndUpdateCurrentProfileResult clears
        /// it.
        /// </summary>
        private ProfileResult oldCurrentProfileResult;
        /// <summary>
        /// True only between the end of Initialize and Uninitialize; the setter's
        /// changed-conditions warning runs only while it is true.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">文書データへの参照</param>
        /// <param name="_commands">プロファイルチャートで使用するコマンド</param>
        /// <param name="_d2ProfileCommands">D2プロファイル全てで使用するコマンド</param>
        /// <param name="_measurementController">測定コントローラー</param>
        /// <param name="_resultController">測定結果一覧コントローラー</param>
        /// <param name="_chartOperator">プロファイルチャートを操作するインスタンス</param>
        /// <param name="_profileChartControl">プロファイルチャートコントロール</param>
        /// <param name="_setting">拡張断面設定</param>
        public ExtendProfileController(
            D3MeasurementDocument _document
            , ProfileChartCommandSet _commands
            , D2ProfileCommandSet _d2ProfileCommands
            , MeasurementController _measurementController
            , IMeasurementResultListController _resultController
            , ProfileChartOperator _chartOperator
            , IProfileChartControl _profileChartControl
            , ExtendProfileSetting _setting
            )
        {
            this.document = _document;
            this.extendCommands = _commands.ExtendCommands;
            this.d2ProfileCommands = _d2ProfileCommands;
            this.chartOperator = _chartOperator;
            this.chartControl = _profileChartControl.ChartControls;
            this.setting = _setting;

            // One selector instance is shared by the mouse operation and the tool set, so both
            // select results through the same object.
            ExtendProfileSelectResultOperation resultSelector=
                    new ExtendProfileSelectResultOperation(_document, _resultController);
            // The manager is attached to the chart; Initialize installs extendOperation in it and
            // Uninitialize removes it by setting null.
            this.operationManager = new M3DControlOperationManager(this.chartControl.Chart);
            this.extendOperation = new ExtendProfileMouseOperation(
                _document, _chartOperator, _profileChartControl.ChartControls, _commands, resultSelector);

            this.tools = M3DFactory.Instance.CreateExtendProfileToolSet(
                _document
                , extendCommands
                , _chartOperator
                , this.extendOperation
                , _measurementController
                , _profileChartControl
                , this.setting
                , resultSelector);
        }
        #region IDisposable メンバ

        /// <summary>
        /// リソース後始末
        /// </summary>
        public void Dispose()
        {
            // 何もしない
        }

        #endregion

        #region ISubProfileController メンバ

        /// <summary>
        /// 現在の断面情報
        /// </summary>
        public MiraTo.D3Measurement.Profile.ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }
            set
            {
                if (initialized)
                {
                    // During an update bracketed by Begin/EndUpdateCurrentProfileResult, the
                    // comparison baseline is the clone taken at Begin rather than the current
                    // value.
                    ProfileResult oldResult =
                        (this.oldCurrentProfileResult != null) ? this.oldCurrentProfileResult : this.currentProfileResult;
                    if (oldResult != null && value != null)
                    {
                        ProfileLineRoi oldLoc = oldResult.ProfileLine.Location;
                        // Only a line with the same start and end location is checked further; a
                        // line that has moved never triggers the warning.
                        if (oldLoc.Equals(value.ProfileLine.Location))
                        {
                            /// 開始／終了位置は同じだが、条件が変更されている場合は
                            /// 警告する・・・測定位置が前後ズレているものは対象外とする
                            if (!IsSameProfileLine(oldResult, value))
                            {
                                // At most one message is shown: the loop breaks at the first
                                // extended result whose source profile matches the old line.
                                foreach (IMeasurementResult mr in this.document.Results)
                                {
                                    if (mr is IExtendProfileResult)
                                    {
                                        if (((IExtendProfileResult)mr).SourceProfile.IsSameProfileLine(
                                            oldResult))
                                        {
                                            M3DMessageBox.Show(
                                                M3DResource.ExtendProfileMessageResource.ProfileChanged);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The new value is applied whether or not the warning was shown; the message does
                // not block the change.
                this.currentProfileResult = value;
                this.extendOperation.CurrentProfileResult = value;
                foreach (ExtendProfileToolBase tool in this.tools.Tools)
                {
                    tool.CurrentProfileResult = value;
                }

                foreach (IExtendProfileDrawer drawer in this.tools.ResultDrawers)
                {
                    drawer.CurrentProfileResult = value;
                }
                // Changing the current profile empties the undo list, so results deleted under the
                // previous profile cannot be restored by CancelDelete.
                this.ClearRemovedResults();
            }
        }

        /// <summary>
        /// 断面線が変更中
        /// </summary>
        public bool ProfileLineChanging
        {
            // The value is ignored; this mode does not react to line changes in progress.
            set
            {
            }
        }

        /// <summary>
        /// 頻繁に測定条件を変更する操作中
        /// </summary>
        public bool IsMeasurementConditionHolding
        {
            get
            {
                // Always false, and the setter ignores the value.
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// 初期化を行う
        /// </summary>
        public void Initialize(IControllerInitializeParameter param)
        {
            // The selected result is captured before the tools are initialized and the events are
            // hooked, so it can be re-selected at the end.
            IMeasurementResult mds = this.document.Results.SelectedResult;
            this.tools.Initialize();
            // 拡大／縮小モードになっていたら解除する
            this.originalZoomButton =  ((TChart)this.chartControl.Chart).Zoom.MouseButton;
            ((TChart)this.chartControl.Chart).Zoom.MouseButton = MouseButtons.None;
            // The two D2 commands are unusable in this mode; Uninitialize re-enables them.
            this.d2ProfileCommands.ParallelLinesCommand.Enabled = false;
            this.d2ProfileCommands.SetNewBaseLineCommand.Enabled = false;
            // カーソルは邪魔なので消しておく
            this.chartControl.VCursor1.Active = false;
            this.chartControl.VCursor2.Active = false;
            this.chartControl.HCursor1.Active = false;
            this.chartControl.HCursor2.Active = false;
            // Chart_AfterDraw forwards to DrawChart, so extended results and tool graphics are
            // painted after each chart draw.
            this.chartControl.Chart.M3DChartAfterDraw += 
                new Steema.TeeChart.PaintChartEventHandler(Chart_AfterDraw);
            this.extendCommands.ProfileToolCommand.Execute +=
                    new EventHandler(ProfileToolCommand_Execute);
            this.extendCommands.CancelDeleteCommand.Execute +=
                    new EventHandler(CancelDeleteCommand_Execute);
            // These handlers keep the chart and the enabled state of CancelDeleteCommand in step
            // with the result collection.
            this.document.Results.Added += new ResultCollectionEventHandler(Results_Added);
            this.document.Results.Removed += new ResultCollectionEventHandler(Results_Removed);
            this.document.Results.SelectChanged += new EventHandler(Results_SelectChanged);
            this.setting.ValueChanged += new EventHandler(setting_ValueChanged);

            // Picks the tool for the type currently selected in ProfileToolCommand.
            this.InitializeProfileTool();
            // The label font is scaled through M3DApplicationScale; setting_ValueChanged repeats
            // this when the setting changes.
            this.extendOperation.LabelFont =
                M3DApplicationScale.ScaleFont(this.setting.LabelFont);
            this.operationManager.SetOperation(this.extendOperation);
            this.ClearRemovedResults();

            /// 選択されている測定結果が拡張断面の結果ならば、
            /// 改めて選択し直して展開する
            if (mds != null && mds is IExtendProfileResult)
            {
                document.Results.SelectedResult = mds;
            }
            this.chartOperator.Invalidate();
            // Set last, so the changed-conditions check in the CurrentProfileResult setter is
            // skipped for the whole of Initialize.
            this.initialized = true;
        }

        /// <summary>
        /// 後始末を行う
        /// </summary>
        public void Uninitialize()
        {
            // Mirrors Initialize. Removing a newly created delegate works because C# delegates
            // with the same target and method compare equal.
            this.tools.Uninitialize();
            this.extendCommands.ProfileToolCommand.Execute -=
                new EventHandler(ProfileToolCommand_Execute);
            this.extendCommands.CancelDeleteCommand.Execute -=
                    new EventHandler(CancelDeleteCommand_Execute);
            this.document.Results.Added -= new ResultCollectionEventHandler(Results_Added);
            this.document.Results.Removed -= new ResultCollectionEventHandler(Results_Removed);
            this.document.Results.SelectChanged -= new EventHandler(Results_SelectChanged);
            this.setting.ValueChanged -= new EventHandler(setting_ValueChanged);

            // The current tool is uninitialized and cleared so that a later InitializeProfileTool
            // finds null and does not uninitialize it a second time.
            if (this.currentProfileTool != null)
            {
                this.currentProfileTool.Uninitialize();
                this.currentProfileTool = null;
            }
            this.chartControl.Chart.M3DChartAfterDraw -=
                new Steema.TeeChart.PaintChartEventHandler(Chart_AfterDraw);
            this.operationManager.SetOperation(null);
            // 消しておいたカーソルを元に戻す
            this.chartControl.VCursor1.Active = true;
            this.chartControl.VCursor2.Active = true;
            this.chartControl.HCursor1.Active = true;
            this.chartControl.HCursor2.Active = true;
            // Both commands disabled in Initialize are re-enabled here; SetNewBaseLine only while
            // parallel lines are on, as D2ProfileController sets it.
            this.d2ProfileCommands.ParallelLinesCommand.Enabled = true;
            this.d2ProfileCommands.SetNewBaseLineCommand.Enabled = this.d2ProfileCommands.ParallelLinesCommand.Checked;
            // 拡大／縮小モードをもとに戻す
            ((TChart)this.chartControl.Chart).Zoom.MouseButton = this.originalZoomButton;
            // From here on the CurrentProfileResult setter skips the changed-conditions warning
            // again.
            this.initialized = false;
        }

        /// <summary>
        /// チャートの描画を行う
        /// </summary>
        /// <param name="g">Graphicsインスタンス</param>
        public void DrawChart(Graphics3D g)
        {
            // Drawing is clipped to the chart's display area; the finally block always removes the
            // clip, even if drawing throws.
            g.ClipRectangle(this.chartControl.DisplayChartBounds);
            try
            {
                if (this.currentProfileResult != null)
                {
                    IExtendProfileDrawer[] drawers = this.tools.ResultDrawers;

                    IMeasurementResult selectedResult = null;
                    IMeasurementResult pointedResult = null;
                    // このブロックはcurrentProfileResultがnullでないと実行されない。
                    foreach (IMeasurementResult result in this.document.Results)
                    {
                        if (result is IExtendProfileResult)
                        {
                            IExtendProfileResult currentResult =
                                (IExtendProfileResult)result;
                            // Pointed is tested before selection, so a result that is both is
                            // drawn only in the pointed pass. Only the last pointed and the last
                            // selected result found are kept for the later passes.
                            if (currentResult.Pointed)
                            {
                                pointedResult = result;
                            }
                            else if (currentResult == this.document.Results.SelectedResult)
                            {
                                selectedResult = result;
                            }
                            else
                            {
                                // The first drawer whose DrawResult returns true handles the
                                // result and the remaining drawers are skipped; if none returns
                                // true, the result is not drawn.
                                foreach (IExtendProfileDrawer drawer in drawers)
                                {
                                    if (drawer.DrawResult(g, result))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // 選択している断面線は優先的に上描きするようにしている
                    if (selectedResult != null)
                    {
                        foreach (IExtendProfileDrawer drawer in drawers)
                        {
                            if (drawer.DrawResult(g, selectedResult))
                            {
                                break;
                            }
                        }
                    }
                    // マウスポイントしている断面線は最優先で描画する
                    if (pointedResult != null)
                    {
                        foreach (IExtendProfileDrawer drawer in drawers)
                        {
                            if (drawer.DrawResult(g, pointedResult))
                            {
                                break;
                            }
                        }
                    }
                }
                // Tools are drawn after all results, even when there is no current profile. An
                // exception from one tool is logged and swallowed, so the other tools still draw
                // and the clip is still removed.
                foreach (ExtendProfileToolBase tool in this.tools.Tools)
                {
                    try
                    {
                        tool.DrawChart(g);
                    }
                    catch (Exception e)
                    {
                        Logging.TraceLog.WriteExceptionInfo(e);
                    }
                }
            }
            finally
            {
                g.UnClip();
            }
        }
        /// <summary>
        /// 作業データをクリアする
        /// </summary>
        public void ClearWorkData()
        {
            // 作業データは持たないので何もしない
        }

        /// <summary>
        /// 文書データへ結果を反映する
        /// </summary>
        public void UpdateResult()
        {
        }

        /// <summary>
        /// 断面線情報の変更開始
        /// </summary>
        public void BeginUpdateCurrentProfileResult()
        {
            if (this.currentProfileResult != null)
            {
                // The clone becomes the baseline that the setter compares against until
                // EndUpdateCurrentProfileResult.
                this.oldCurrentProfileResult = (ProfileResult)this.currentProfileResult.Clone();
            }
            else
            {
                this.oldCurrentProfileResult = null;
            }
        }
        /// <summary>
        /// 断面線情報の変更終了
        /// </summary>
        public void EndUpdateCurrentProfileResult()
        {
            // After this, the setter compares against currentProfileResult again.
            this.oldCurrentProfileResult = null;
        }
        #endregion

        #region IController メンバ

        /// <summary>
        /// 状態を記憶する
        /// </summary>
        public void Memory()
        {
        }

        /// <summary>
        /// 記憶した状態に復元する
        /// </summary>
        public void Restore()
        {
        }

        #endregion

        #region イベントハンドラ

        public void ChartViewInitialized()
        {
            // Forwards the notification to every tool through the tool set.
            this.tools.ChartViewInitialized();
        }
        /// <summary>
        /// 選択されているプロファイルタイプが変更された時に
        /// エディットコントロールの種類を変更する
        /// </summary>
        /// <param name="sender">このイベントのDispatcher</param>
        /// <param name="e">イベントパラメータ（未使用）</param>
        private void ProfileToolCommand_Execute(object sender, EventArgs e)
        {
            this.InitializeProfileTool();
            // Switching tools discards the undo list and disables CancelDeleteCommand.
            this.ClearRemovedResults();
        }

        private void InitializeProfileTool()
        {
            // The previous tool is uninitialized before the new one is looked up. GetTool may
            // return null, which leaves no tool active.
            if (this.currentProfileTool != null)
            {
                this.currentProfileTool.Uninitialize();
            }
            this.currentProfileTool =
                this.tools.GetTool(this.extendCommands.ProfileToolCommand.SelectedExtendProfileType);
            if (this.currentProfileTool != null)
            {
                this.currentProfileTool.Initialize();
            }
        }
        private void Results_Added(object sender, ResultCollectionEventArgs args)
        {
            this.chartOperator.Invalidate();
            this.UpdateCommands();
        }

        private void Results_SelectChanged(object sender, EventArgs e)
        {
            this.chartOperator.Invalidate();
        }

        private void Results_Removed(object sender, ResultCollectionEventArgs args)
        {
            // The flag is saved and restored instead of being reset to false, so nested calls
            // leave it true and only the outermost call clears it. For example, if B depends on A
            // and C depends on B, deleting A gives removedResults = [A, B, C].
            Boolean lastDependencyRemoving = this.dependencyRemoving;
            if (!this.dependencyRemoving)
            {
                // Only the outermost removal starts a fresh undo list.
                this.ClearRemovedResults();
            }
            try
            {
                this.dependencyRemoving = true;
                foreach (IMeasurementResult result in args.Results)
                {
                    if (result is IExtendProfileResult)
                    {
                        this.RemoveDependedResult((IExtendProfileResult)result);
                        // The result is inserted only after its dependents have been handled, so
                        // it lands ahead of them in the list.
                        this.removedResults.Insert(0, (IExtendProfileResult)result);
                    }
                }
            }
            finally
            {
                this.dependencyRemoving = lastDependencyRemoving;
            }
            // Runs for every Removed event, nested ones included.
            this.chartOperator.Invalidate();
            this.UpdateCommands();
        }
        private void RemoveDependedResult(IExtendProfileResult _removedResult)
        {
            // Dependents are collected first and removed afterwards, so document.Results is not
            // modified while it is being enumerated.
            List<IExtendProfileResult> dependedObjects = new List<IExtendProfileResult>();
            foreach (IMeasurementResult mr in this.document.Results)
            {
                if (mr is IExtendProfileResult)
                {
                    IExtendProfileResult searchResult = (IExtendProfileResult)mr;
                    if (searchResult.IsDepended(_removedResult))
                    {
                        dependedObjects.Add(searchResult);
                    }
                }
            }
            foreach (IExtendProfileResult depended in dependedObjects)
            {
                // Each Remove raises Removed again, which re-enters Results_Removed with
                // dependencyRemoving true and cascades to deeper dependents.
                this.document.Results.Remove((IMeasurementResult)depended);
            }
        }

        private void CancelDeleteCommand_Execute(object sender, EventArgs e)
        {
            // Each Add raises Added, whose handler only invalidates and updates commands, so
            // removedResults stays unchanged during this loop.
            foreach (IExtendProfileResult result in this.removedResults)
            {
                // 削除した逆の順序でAddしないといけない為、Insert(0,..)として
                // RemovedResultsには登録してあるのがミソ。
                document.Results.Add(result);
            }
            // After everything has been re-added, the list is emptied and CancelDeleteCommand is
            // disabled.
            this.ClearRemovedResults();
        }

        private void ClearRemovedResults()
        {
            this.removedResults.Clear();
            this.UpdateCommands();
        }

        private void setting_ValueChanged(object sender, EventArgs e)
        {
            this.extendOperation.LabelFont =
                M3DApplicationScale.ScaleFont(this.setting.LabelFont);
            this.chartOperator.Invalidate();
        }
        private void UpdateCommands()
        {
           // CancelDeleteCommand is enabled exactly when there is something to restore.
           if (this.removedResults.Count > 0)
            {
                this.extendCommands.CancelDeleteCommand.Enabled = true;
            }
            else
            {
                this.extendCommands.CancelDeleteCommand.Enabled = false;
            }
        }

        private void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            DrawChart(g);
        }
        #endregion

        #region 断面線サポート

        /// <summary>
        /// 2つの断面線の測定条件が同じか確認する
        /// </summary>
        /// <param name="_profX">断面線データX</param>
        /// <param name="_profY">断面線データY</param>
        /// <returns>同条件ならtrue</returns>
        private static Boolean IsSameProfileLine(ProfileResult _profX, ProfileResult _profY)
        {
            // Compares line width, correction function, XY and Z calibration and section data; the
            // first difference returns false.
            if (_profX.ProfileLine.LineWidth !=
                _profY.ProfileLine.LineWidth)
            {
                return false;
            }
            // A null and a non-null correction function count as different; two nulls pass this
            // check.
            if ((_profX.CorrectFunction == null) !=
                (_profY.CorrectFunction == null))
            {
                return false;
            }
            if (_profX.CorrectFunction != null &&
                !_profX.CorrectFunction.Equals(_profY.CorrectFunction))
            {
                return false;
            }
            // The calibrations are cloned so that the unit adjustment below works on copies rather
            // than on the profiles' own calibrations.
            Calibration xcalX = _profX.XYCalibration.Clone();
            Calibration xcalY = _profY.XYCalibration.Clone();
            if (xcalX.Unit != xcalY.Unit)
            {
                // Unitが違う場合は、Slope及びInterceptで比較
                Calibration.AdjustUnitToLarger(xcalX, xcalY);
                // If the calibrations still differ after the units are aligned, slope and
                // intercept are compared as the strings DataParser.ParseString produces. Values
                // that format to the same string count as equal.
                if (!xcalX.Equals(xcalY))
                {
                    String tmpXCalXSlope =
                        DataParser.ParseString(xcalX.Slope);
                    String tmpXCalYSlope =
                        DataParser.ParseString(xcalY.Slope);
                    if (tmpXCalXSlope != tmpXCalYSlope)
                    {
                        return false;
                    }
                    String tmpXCalXIntercept =
                        DataParser.ParseString(xcalX.Intercept);
                    String tmpXCalYIntercept =
                        DataParser.ParseString(xcalY.Intercept);
                    if (tmpXCalXIntercept != tmpXCalYIntercept)
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (!xcalX.Equals(xcalY))
                {
                    return false;
                }
            }
            // The Z calibration is compared the same way as the XY calibration.
            Calibration zcalX = _profX.ZCalibration.Clone();
            Calibration zcalY = _profY.ZCalibration.Clone();
            if (zcalX.Unit != zcalY.Unit)
            {
                // Unitが違う場合は、Slope及びInterceptで比較
                Calibration.AdjustUnitToLarger(zcalX, zcalY);
                if (!zcalX.Equals(zcalY))
                {
                    String tmpXCalXSlope =
                        DataParser.ParseString(zcalX.Slope);
                    String tmpXCalYSlope =
                        DataParser.ParseString(zcalY.Slope);
                    if (tmpXCalXSlope != tmpXCalYSlope)
                    {
                        return false;
                    }
                    String tmpXCalXIntercept =
                        DataParser.ParseString(zcalX.Intercept);
                    String tmpXCalYIntercept =
                        DataParser.ParseString(zcalY.Intercept);
                    if (tmpXCalXIntercept != tmpXCalYIntercept)
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (!zcalX.Equals(zcalY))
                {
                    return false;
                }
            }
            SectionData[] sdsX = _profX.SectionDatas;
            SectionData[] sdsY = _profY.SectionDatas;
            // Section data are compared index by index, checking X, Y and Sections entries up to
            // the section count of the first profile's element.
            for (int i = 0; i < sdsX.Length; i++)
            {
                SectionData sdX = sdsX[i];
                SectionData sdY = sdsY[i];
                Int32 count = sdX.Sections.Length;
                for (int j = 0; j < count; j++)
                {
                    if (sdX.XAxis[j] != sdY.XAxis[j] ||
                        sdX.YAxis[j] != sdY.YAxis[j] ||
                        sdX.Sections[j] != sdY.Sections[j])
                    {
                        return false;
                    }
                }
            }
            // Reached only when every check above found no difference.
            return true;
        }
        #endregion
    }
}
