/*
 * Keeps a WinForms ListView in step with the document's collection of measurement results. It
 * builds the columns, fills one row per result with that result as the row's Tag, mirrors
 * selection both ways, and runs the list's remove, remove-all, filter, settings and CSV-save
 * commands. The constructor subscribes to document events, while Initilize and Uninitialize attach
 * and detach the command, view and settings handlers for one measurement mode, so those two are
 * called in pairs. GetColumns picks the candidate columns and GetVisibleColumns drops the hidden
 * ones; ApplyColumns then rebuilds the headers and UpdateResults the rows. The updating flag and
 * temporary handler removal stop selection changes from echoing between the list and the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Angle;
using MiraTo.D3Measurement.AreaHeight;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Measurement.PointHeightEx;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.Radius;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.D3Measurement.Width;
using MiraTo.M3DApp.Common.Csv;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.MeasurementResultListColumn;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Profile.Extend;
using Logging;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common
{
    /// <summary>
    /// 計測リストの表示を直接操作する部品
    /// </summary>
    public class MeasurementResultListController : IMeasurementResultListController, IDisposable
    {
        #region 定数

        /// <summary>
        /// 既定の幅
        /// </summary>
        private const int DefaultColumnWidth = 60;

        /// <summary>
        /// 列ヘッダーの文字列に追加する幅
        /// </summary>
        private const int ColumnWidthMergin = 15;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="_document"></param>
        /// <param name="_commands"></param>
        /// <param name="_ucResultList"></param>
        /// <param name="_windowController"></param>
        /// <param name="_setting"></param>
        /// <param name="_displayColumns"></param>
        public MeasurementResultListController(
            D3MeasurementDocument _document,
            ResultListCommandSet _commands,
            ProfileChartCommandSet _chartCommands,
            ResultListControl _ucResultList,
            WindowController _windowController,
            ApplicationSetting _setting,

            IDisplayMeasurementColumn[] _displayColumns,
            bool _outputDataEnable)
        {
            // The constructor subscribes only document-level events. Command, list-view and
            // settings handlers are attached by Initilize and detached by Uninitialize or Dispose,
            // so an uninitialised controller reacts only to result additions, removals, selection
            // changes and calibration or XY changes.
            document = _document;
            commands = _commands;
            chartCommands = _chartCommands;
            ucResultList = _ucResultList;
            windowController = _windowController;
            setting = _setting;
            // outputDataEnable is read only in Initilize, where it decides whether the CSV save
            // command is enabled.
            outputDataEnable = _outputDataEnable;

            // results is the same collection as document.Results; the handlers below are hooked on
            // document.Results, and the rest of the class works through this field.
            results = document.Results;

            // xyCalib and zCalib are the calibrations used to build header unit text.
            // document_CalibrationChanged replaces them, and CreateColumnHeader clones them to
            // build the CSV header text.
            xyCalib = document.Calibration;
            zCalib = document.GCalibration;

            // The array is stored as given. The DisplayMeasurementColumns setter also stores
            // without copying, and GetColumns returns it directly under the All filter.
            displayColumns = _displayColumns;

            // Added, Removed and SelectChanged keep rows and selection in step with the collection
            // even while the list is uninitialised, because they are removed only in Dispose.
            document.Results.Added += ResultCollection_Added;
            document.Results.Removed += ResultCollection_Removed;
            document.Results.SelectChanged += ResultCollection_SelectChanged;

            // Calibration or XY-coordinate changes do not rebuild at once. They set
            // isDocumentDataChanged and, when the list has a window handle, queue a rebuild on the
            // UI thread.
            document.CalibrationChanged += document_CalibrationChanged;
            document.XYCoordinateChanged += document_XYCoodinateChanged;
        }

        #endregion

        #region IDisposable メンバー

        /// <summary>
        /// 解放
        /// </summary>
        public virtual void Dispose()
        {
            // Clearing the ListView drops its columns and items. csvColumnText is cleared too,
            // because its keys are the ColumnHeader objects of those columns.
            csvColumnText.Clear();
            ucResultList.ResultListView.Clear();

            document.Results.Added -= ResultCollection_Added;
            document.Results.Removed -= ResultCollection_Removed;
            document.Results.SelectChanged -= ResultCollection_SelectChanged;

            document.CalibrationChanged -= document_CalibrationChanged;
            document.XYCoordinateChanged -= document_XYCoodinateChanged;

            // Command, view and preference handlers are removed here as well as in Uninitialize,
            // so Dispose detaches them whether or not the controller is still initialised.
            commands.RemoveCommand.Execute -= RemoveCommand_Execute;
            commands.RemoveAllCommand.Execute -= RemoveAllCommand_Execute;
            commands.FilterCommand.Execute -= FilterCommand_Execute;

            commands.SaveCsvCommand.Execute -= SaveCsvCommand_Execute;

            commands.Settings.Execute -= Settings_Execute;

            ucResultList.ResultListView.SelectedIndexChanged -= MainResultListView_SelectedIndexChanged;

            ucResultList.VisibleChanged -= ucResultList_VisibleChanged;

            setting.Preferences.NumberOfDecimalDigitsChanged -= preferences_NumberOfDecimalDigitsChanged;
            setting.ExtendProfile.ValueChanged -= extendProfileSetting_ValueChanged;
        }

        #endregion

        #region IResultListController メンバー

        /// <summary>
        /// 現在の表示の内容
        /// </summary>
        public string[][] Cells
        {
            get
            {
                // Builds a snapshot of what the list shows. Row 0 holds the header texts and each
                // later row the sub-item texts of one list item, in column order. For example, 4
                // columns and 2 items give a 3-row array of 4 strings each; with no items only the
                // header row is returned.
                ListView listView = ucResultList.ResultListView;
                ListView.ColumnHeaderCollection columns = listView.Columns;

                // Items.Count counts only the rows shown, so results filtered out by IsPathFilter
                // do not appear in the snapshot.
                int columnCount = columns.Count;
                int dataCount = listView.Items.Count;

                string[][] cells = new string[dataCount + 1][];
                cells[0] = new string[columnCount];

                //ヘッダ
                for (int i = 0; i < columnCount; i++)
                {
                    cells[0][i] = columns[i].Text;
                }

                //明細
                for (int rowIndex = 0; rowIndex < dataCount; rowIndex++)
                {
                    cells[rowIndex + 1] = new string[columnCount];

                    for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                    {
                        // Each item has one sub-item per column because CreateListViewItem adds
                        // one cell for every column present when the row is made.
                        cells[rowIndex + 1][columnIndex] = listView.Items[rowIndex].SubItems[columnIndex].Text;
                    }
                }

                return cells;
            }
        }

        /// <summary>
        /// 表示計測列
        /// </summary>
        public IDisplayMeasurementColumn[] DisplayMeasurementColumns
        {
            get
            {
                // The getter hands out a shallow copy, so callers cannot reorder this controller's
                // array; it returns null when no columns were set.
                IDisplayMeasurementColumn[] columns = this.displayColumns;
                if (columns == null)
                    return null;

                IDisplayMeasurementColumn[] result = new IDisplayMeasurementColumn[columns.Length];
                Array.Copy(columns, result, result.Length);
                return result;
            }
            // The setter stores the reference as given and does not touch the list. The columns
            // shown change only on the next Update, UpdateColumns or other rebuild.
            set { this.displayColumns = value; }
        }

        #endregion

        /// <summary>
        /// 表示対象とする計測データの計測パターン
        /// </summary>
        private D3MeasurementMode MeasurementMode { get; set; }

        #region IMeasurementResultListController メンバー

        /// <summary>
        /// CSVの列定義(ヘッダー名とカラム定義)
        /// </summary>
        protected readonly Dictionary<ColumnHeader, string> csvColumnText = new Dictionary<ColumnHeader, string>();

        /// <summary>
        /// 計測データドキュメント
        /// </summary>
        protected readonly D3MeasurementDocument document;

        /// <summary>
        /// コマンドセット
        /// </summary>
        private readonly ResultListCommandSet commands;

        /// <summary>
        /// プロファイル用の表示制御コマンド
        /// </summary>
        private readonly ProfileChartCommandSet chartCommands;

        /// <summary>
        /// 計測リスト
        /// </summary>
        protected readonly ResultListControl ucResultList;

        /// <summary>
        /// 副作用用
        /// </summary>
        private readonly WindowController windowController;

        /// <summary>
        /// 計測データ一覧
        /// </summary>
        private readonly ResultCollection results;

        /// <summary>
        /// 各種設定
        /// </summary>
        private readonly ApplicationSetting setting;

        /// <summary>
        /// XY軸のキャリブレーション
        /// </summary>
        private Calibration xyCalib;

        /// <summary>
        /// Z軸のキャリブレーション
        /// </summary>
        private Calibration zCalib;

        /// <summary>
        /// 各内部情報の更新中？
        /// </summary>
        private bool updating;

        /// <summary>
        /// ドキュメントのデータ（キャリブレーションやXY座標）が更新されていて、
        /// 計測値の内容が最新でない場合は、true
        /// </summary>
        private bool isDocumentDataChanged;

        /// <summary>
        /// 計測リストで表示する列定義
        /// </summary>
        private IDisplayMeasurementColumn[] displayColumns;

        /// <summary>
        /// 計測結果をCsv出力可能とするか
        /// </summary>
        private bool outputDataEnable;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="measurementMode">表示対象とする計測データの計測パターン</param>
        public void Initilize(D3MeasurementMode measurementMode)
        {
            // Once the list control is disposed, nothing here runs: no handlers are attached and
            // no command states change.
            if (ucResultList.IsDisposed)
            {
                return;
            }

            // The mode must be stored before the columns are built, because GetColumns,
            // GetVisibleColumns and IsPathFilter all read it.
            this.MeasurementMode = measurementMode;

            //列の表示定義
            this.ApplyColumns(this.GetVisibleColumns());

            // Each call attaches these handlers again, so calls to Initilize and Uninitialize have
            // to alternate; a second Initilize without Uninitialize would attach them twice.
            commands.RemoveCommand.Execute += RemoveCommand_Execute;
            commands.RemoveAllCommand.Execute += RemoveAllCommand_Execute;
            commands.FilterCommand.Execute += FilterCommand_Execute;

            commands.SaveCsvCommand.Execute += SaveCsvCommand_Execute;

            commands.Settings.Execute += Settings_Execute;

            ucResultList.ResultListView.SelectedIndexChanged += MainResultListView_SelectedIndexChanged;

            ucResultList.VisibleChanged += ucResultList_VisibleChanged;

            setting.Preferences.NumberOfDecimalDigitsChanged += preferences_NumberOfDecimalDigitsChanged;
            setting.ExtendProfile.ValueChanged += extendProfileSetting_ValueChanged;

            //列ごとのヘッダ表示設定
            this.setting.MeasurementResultListColumns.AllColumnChanged += MeasurementResultListColumns_AllColumnChanged;
            // The three column-setting events cover the All view, a measurement mode and a profile
            // chart mode. Each handler rebuilds columns only when the change matches what is
            // currently shown.
            this.setting.MeasurementResultListColumns.MeasurementColumnChanged += MeasurementResultListColumns_MeasurementColumnChanged;
            this.setting.MeasurementResultListColumns.ProfileColumnChanged += MeasurementResultListColumns_ProfileColumnChanged;

            ListView listView = ucResultList.ResultListView;
            // BeginUpdate/EndUpdate stop the ListView from repainting for every added row, and the
            // finally block makes drawing resume even if building a row throws.
            listView.BeginUpdate();
            try
            {
                this.UpdateResults();
            }
            finally
            {
                listView.EndUpdate();
            }

            // Selection is restored only after the rows exist, because SetSelectedResult looks for
            // the item whose Tag is the selected result. UpdateDeleteEnables then reads that
            // selection.
            this.SetSelectedResult(results.SelectedResult, listView);
            this.UpdateDeleteEnables();

            // Adding comes back with the list that Uninitialize took it from; the modes that add
            // only under a condition (AreaHeight, PointHeightEx) set it again after this.
            commands.AddCommand.Enabled = true;
            commands.AutoAddCommand.Enabled = true;

            // CSV saving follows the flag given to the constructor, while add and auto-add are
            // switched on unconditionally above.
            commands.SaveCsvCommand.Enabled = outputDataEnable;
        }

        /// <summary>
        /// 未初期化
        /// </summary>
        public void Uninitialize()
        {
            if (ucResultList.IsDisposed)
            {
                return;
            }

            // Detaches exactly the handlers Initilize attached. The document-level handlers from
            // the constructor stay attached until Dispose.
            commands.RemoveCommand.Execute -= RemoveCommand_Execute;
            commands.RemoveAllCommand.Execute -= RemoveAllCommand_Execute;
            commands.FilterCommand.Execute -= FilterCommand_Execute;

            commands.SaveCsvCommand.Execute -= SaveCsvCommand_Execute;

            commands.Settings.Execute -= Settings_Execute;

            ucResultList.ResultListView.SelectedIndexChanged -= MainResultListView_SelectedIndexChanged;

            ucResultList.VisibleChanged -= ucResultList_VisibleChanged;

            setting.Preferences.NumberOfDecimalDigitsChanged -= preferences_NumberOfDecimalDigitsChanged;
            setting.ExtendProfile.ValueChanged -= extendProfileSetting_ValueChanged;

            //列ごとのヘッダ表示設定
            this.setting.MeasurementResultListColumns.AllColumnChanged -= MeasurementResultListColumns_AllColumnChanged;
            this.setting.MeasurementResultListColumns.MeasurementColumnChanged -= MeasurementResultListColumns_MeasurementColumnChanged;
            this.setting.MeasurementResultListColumns.ProfileColumnChanged -= MeasurementResultListColumns_ProfileColumnChanged;

            // Only the rows are cleared; the column headers and csvColumnText stay until the next
            // ApplyColumns.
            ucResultList.ResultListView.Items.Clear();

            // Every list command is disabled here, including add and auto-add, which the next
            // Initilize enables again.
            commands.SaveCsvCommand.Enabled = false;
            commands.AutoAddCommand.Enabled = false;
            commands.AddCommand.Enabled = false;
            commands.RemoveAllCommand.Enabled = false;
            commands.RemoveCommand.Enabled = false;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Rebuilds headers for the current filter, then all rows, then reapplies the
            // collection's selection and the remove buttons. Unlike ChangeColumns, it selects the
            // collection's selected result rather than whatever row the list had selected.
            this.ApplyColumns(this.GetVisibleColumns());
            this.UpdateResults();
            this.SetSelectedResult(results.SelectedResult, ucResultList.ResultListView);
            this.UpdateDeleteEnables();
        }

        /// <summary>
        /// フィルタ変更時に呼び出される
        /// </summary>
        public void UpdateColumns()
        {
            // Goes through ChangeColumns so that the first selected row is selected again after
            // the rebuild.
            this.ChangeColumns(this.GetVisibleColumns());
        }

        /// <summary>
        /// 選択項目の表示位置までスクロールして、
        /// 必ず選択項目が見えるように再描画する。
        /// </summary>
        public void EnsureVisibleSelectedResult()
        {
            // Uses only the first selected index and does nothing when no row is selected. Update
            // forces an immediate repaint so the row scrolled into view is drawn at once.
            if (0 < ucResultList.ResultListView.SelectedItems.Count)
            {
                int index = ucResultList.ResultListView.SelectedIndices[0];
                ucResultList.ResultListView.EnsureVisible(index);//選択項目の表示位置までスクロール

                ucResultList.ResultListView.Update();//必ず選択項目が見えるように再描画
            }
        }

        #endregion

        /// <summary>
        /// 表示対象となっている計測リスト列
        /// </summary>
        /// <returns></returns>
        private IDisplayMeasurementColumn[] GetVisibleColumns()
        {
            // Starts from GetColumns, then drops the columns the user has hidden. Under the Mode
            // filter the hidden set is the one for the selected profile chart mode when measuring
            // profiles, or the one for the measurement mode otherwise. Under any other filter it
            // is the single set for the All view. The fixed number and name columns are added
            // later by CreateColumns and are never filtered here.
            IDisplayMeasurementColumn[] columns = GetColumns();

            if (commands.FilterCommand.SelectedValue == ResultListFilterIndex.Mode)
            {
                if (this.MeasurementMode == D3MeasurementMode.Profile)
                {
                    // For profiles, each column is cast to IDisplayProfileColumn so its hidden
                    // state can be looked up per chart mode.
                    return columns.Where(c => !setting.MeasurementResultListColumns.IsHidden(
                        this.chartCommands.ModeCommand.SelectedValue, (IDisplayProfileColumn)c)).ToArray();
                }
                else
                {
                    return columns.Where(c => !setting.MeasurementResultListColumns.IsHidden(
                        this.MeasurementMode, c)).ToArray();
                }
            }

            return columns.Where(c => !setting.MeasurementResultListColumns.IsHidden(c)).ToArray();
        }

        /// <summary>
        /// 表示列一覧を取得する
        /// </summary>
        /// <returns></returns>
        private IDisplayMeasurementColumn[] GetColumns()
        {
            // Under the Mode filter, the stored columns are narrowed to those visible for the
            // current mode. In Profile mode, profile columns must also be visible for the chart
            // mode selected in chartCommands, and roughness columns are left out while roughness
            // is off in the chart settings. For example, a roughness column in Profile mode with
            // RoughnessEnabled false is skipped even if its chart mode would show it.
            List<IDisplayMeasurementColumn> result = new List<IDisplayMeasurementColumn>();
            if (commands.FilterCommand.SelectedValue == ResultListFilterIndex.Mode)
            {
                //レスポンス向上のためにdisplayColumnsを再構築しないで取得する
                //フィルター変更やセーブ→ロード時などのdisplayColumnsを直接変更する可能性のあるタイミングで初期化する
                foreach (var column in this.displayColumns)
                {
                    //計測モードによって表示する列を絞り込む
                    if (column.IsVisible(this.MeasurementMode))
                    {
                        //プロファイルの設定によって表示する列を絞り込む
                        if (column is IDisplayProfileColumn && this.MeasurementMode == D3MeasurementMode.Profile)
                        {
                            //粗さパラメータの表示設定がオフなら列に追加しない
                            if (column is IDisplayRoughnessColumn && !setting.ProfileChart.RoughnessEnabled)
                            {
                                continue;
                            }
                            if (((IDisplayProfileColumn)column).IsVisible(this.chartCommands.ModeCommand.SelectedValue))
                            {
                                result.Add(column);
                            }
                        }
                        else
                        {
                            result.Add(column);
                        }
                    }
                }

                return result.ToArray();
            }

            // Under any other filter the stored array itself is returned, with no mode filtering
            // and no copy.
            return this.displayColumns;
        }

        /// <summary>
        /// 列を入れ替える
        /// </summary>
        private void ChangeColumns(IDisplayMeasurementColumn[] _columns)
        {
            // The selection is captured before Items.Clear, since clearing drops it; only the
            // first selected result is selected again afterwards.
            IMeasurementResult[] selectedResults = GetSelectedResults(ucResultList.ResultListView);

            ListView listView = ucResultList.ResultListView;
            listView.BeginUpdate();
            try
            {
                // Rows are cleared before the columns are replaced, so no item is left with
                // sub-items laid out for the old columns.
                listView.Items.Clear();

                ApplyColumns(_columns);

                UpdateResults();
            }
            finally
            {
                listView.EndUpdate();
            }

            // GetSelectedResults returns null, not an empty array, when nothing was selected,
            // hence both checks.
            if (selectedResults != null && selectedResults.Length > 0)
            {
                SetSelectedResult(selectedResults[0], ucResultList.ResultListView);
            }
        }

        /// <summary>
        /// 単位の乗数表示や更新を行った場合に想定
        /// </summary>
        private void ApplyColumns(IDisplayMeasurementColumn[] _columns)
        {
            // Rebuilds every header from _columns and keeps the user's widths when the new layout
            // matches the old one. Matching means the same number of headers and, position by
            // position, the same header text and the same Tag type. For example, running Update
            // again under the same filter keeps the widths, while a calibration change that alters
            // any header's text gives every column its freshly measured width.
            ListView listView = this.ucResultList.ResultListView;

            //列の再生成前に、現在の列の物をSaveしておく。
            //→同じ存在の列だったらWidthは維持しておきたい。
            List<ColumnHeader> preColumnHeaders = new List<ColumnHeader>();
            // The old headers are copied out before Columns.Clear so that their Text, Tag and
            // Width can still be compared.
            foreach (ColumnHeader preColumnHeader in listView.Columns)
            {
                preColumnHeaders.Add(preColumnHeader);
            }

            listView.Columns.Clear();
            // csvColumnText is keyed by header object, so entries for the discarded headers are
            // dropped before CreateColumns adds one for each new header.
            csvColumnText.Clear();

            //列追加
            ColumnHeader[] columns = this.CreateColumns(_columns);

            // Widths are carried over only when the counts match; with a different count, every
            // header keeps the width CreateColumnHeader gave it.
            if (preColumnHeaders.Count == columns.Length)
            {
                //列の数が等しければ、種類を比較。
                bool indexDiffer = false;
                for (int i = 0; i < preColumnHeaders.Count; i++)
                {
                    string preColumnText = columns[i].Text;
                    Type preColumnType = columns[i].Tag.GetType();

                    // A difference at any single position marks the whole layout as changed, so no
                    // widths are copied at all.
                    if (preColumnText != preColumnHeaders[i].Text ||
                        !preColumnType.Equals(preColumnHeaders[i].Tag.GetType()))
                    {
                        indexDiffer = true;
                    }
                }

                if (!indexDiffer)
                {
                    //列の順と名前、種類が等しければ、Widthは等しくする。
                    for (int i = 0; i < preColumnHeaders.Count; i++)
                    {
                        columns[i].Width = preColumnHeaders[i].Width;
                    }
                }
            }
            // AddRange adds all headers at once, and Details view is set so that the columns are
            // shown.
            listView.Columns.AddRange(columns);
            listView.View = View.Details;
        }

        /// <summary>
        /// 指定の計測リスト列から実際に表示される列の定義一覧を作成する
        /// </summary>
        /// <remarks>
        /// 通番や計測点順の列は常に表示されるので特別扱いする
        /// </remarks>
        /// <param name="_columns"></param>
        /// <returns></returns>
        private ColumnHeader[] CreateColumns(IDisplayMeasurementColumn[] _columns)
        {
            // The number and name columns always come first, so column 0 holds the per-result
            // number that RemoveResults renumbers and column 1 the name. The given columns follow
            // in their order.
            ListView listView = ucResultList.ResultListView;
            List<ColumnHeader> columns = new List<ColumnHeader>();

            ColumnHeader columnHeader;

            // 通番の表示
            columnHeader = this.CreateColumnHeader(listView, new DataNumberColumn());
            // These fixed widths replace the text-based width from CreateColumnHeader and scale
            // with the application magnification. At 1.5, for example, they become (int)37.5 = 37
            // and 120 pixels.
            columnHeader.Width = (int)(25 * M3DApplicationScale.Magnification);
            columns.Add(columnHeader);

            // 計測名の表示
            columnHeader = this.CreateColumnHeader(listView, new NameColumn());
            columnHeader.Width = (int)(80 * M3DApplicationScale.Magnification);
            columns.Add(columnHeader);

            foreach (IDisplayMeasurementColumn _column in _columns)
            {
                columnHeader = this.CreateColumnHeader(listView, _column);

                // 基準点の場合は計測ファイル名の表示幅以上にする
                if (_column is BasePointColumn && columnHeader.Width < columns[1].Width)
                {
                    // A base-point column is widened to at least the name column's width. At
                    // magnification 1, a base-point header measured at 70 pixels is raised to 80.
                    columnHeader.Width = columns[1].Width;
                }
                columns.Add(columnHeader);
            }

            return columns.ToArray();
        }

        /// <summary>
        /// カラムヘッダー作成
        /// </summary>
        /// <param name="listView">列を定義する対象の表示</param>
        /// <param name="col">計測リスト列</param>
        /// <returns></returns>
        private ColumnHeader CreateColumnHeader(ListView listView, IDisplayMeasurementColumn col)
        {
            // Builds one header with its display text and records the matching CSV header text in
            // csvColumnText. The unit text comes from the column and the cached calibrations; with
            // no unit, the header is just the column name. The width starts at the scaled default
            // and, for any non-empty text, becomes the measured text width plus the scaled margin:
            // a 100-pixel text at magnification 1 gives 115.
            ColumnHeader columnHeader = new ColumnHeader();

            columnHeader.TextAlign = HorizontalAlignment.Left;
            columnHeader.Width = (int)(DefaultColumnWidth * M3DApplicationScale.Magnification);

            string unitText = col.GetValueUnit(this.xyCalib, this.zCalib);
            if (!string.IsNullOrEmpty(unitText))
            {
                columnHeader.Text = string.Format("{0} {1}", col.ColumnName, MeasurementValueStringMaker.GetMeasurementUnitString(unitText));
            }
            else
            {
                columnHeader.Text = col.ColumnName;
            }

            //Csvには元の列名を出力
            ICalibrationUnitDisplayString bigUnitFormat = new CsvCalibrationUnitDisplayString();
            // The CSV header uses clones of both calibrations with a CSV unit display string set,
            // so the unit in the CSV header can be spelled differently from the one on screen.
            var xyCalib = this.xyCalib.Clone();
            xyCalib.UnitDisplayString = bigUnitFormat;
            var zCalib = this.zCalib.Clone();
            zCalib.UnitDisplayString = bigUnitFormat;
            string csvUnitText = col.GetValueUnit(xyCalib, zCalib);
            if (!string.IsNullOrEmpty(csvUnitText))
            {
                csvUnitText = string.Format("{0} {1}", col.ColumnName, MeasurementValueStringMaker.GetMeasurementUnitString(csvUnitText));
            }
            else
            {
                csvUnitText = col.ColumnName;
            }
            // The entry is keyed by the header object; the CSV writer receives this map together
            // with the ListView in SaveCsv.
            csvColumnText.Add(columnHeader, csvUnitText);

            if (!string.IsNullOrEmpty(columnHeader.Text))
            {
                // リストの表示幅に合わせる
                using (Graphics g = Graphics.FromHwnd(listView.Handle))
                {
                    // Graphics.FromHwnd needs the list's window handle, and the text is measured
                    // with the list's own font. The using block disposes the Graphics object
                    // afterwards.
                    SizeF size = g.MeasureString(columnHeader.Text, listView.Font);
                    columnHeader.Width = (int)(size.Width + (ColumnWidthMergin * M3DApplicationScale.Magnification));
                }
            }

            // The Tag carries the column definition. CreateListViewItem reads it to fill each
            // cell, and ApplyColumns compares its type when deciding whether to keep widths.
            columnHeader.Tag = col;

            return columnHeader;
        }

        #region 計測リストの項目追加と削除

        /// <summary>
        /// 計測リストに項目を追加する
        /// </summary>
        /// <param name="_results"></param>
        /// <param name="_bSelect"></param>
        private void AddResults(IMeasurementResult[] _results, bool _bSelect)
        {
            // Appends one row for every given result, in order, and leaves the list untouched for
            // null input. When _bSelect is true, all existing rows are deselected first, and each
            // new row is selected and made the collection's selected result in turn, so after
            // several additions the last one is the collection's selection.
            ListView listView = ucResultList.ResultListView;

            if (_results != null)
            {
                listView.BeginUpdate();

                //挿入前に全選択を解除しておく
                if (_bSelect)
                {
                    foreach (ListViewItem item in listView.Items)
                    {
                        item.Selected = false;
                    }
                }

                //計測リストに項目追加
                foreach (IMeasurementResult _result in _results)
                {
                    // GetNumber supplies the result's number from the collection, which
                    // CreateListViewItem puts in the first column.
                    ListViewItem item = this.CreateListViewItem(results.GetNumber(_result), _result);
                    listView.Items.Add(item);

                    // EnsureVisible on each new last row scrolls the list to the bottom as rows
                    // arrive.
                    listView.EnsureVisible(listView.Items.Count - 1);

                    if (_bSelect)
                    {
                        item.Selected = true;

                        results.SelectedResult = _result;
                    }
                }

                listView.EndUpdate();
            }
        }

        /// <summary>
        /// 計測リストから項目を削除する
        /// </summary>
        /// <param name="_results"></param>
        private void RemoveResults(IMeasurementResult[] _results)
        {
            // For each given result, removes the row whose Tag is the same object, compared by
            // reference, and stops at the first match. Afterwards, every remaining row's first
            // cell is rewritten with the number the collection now reports, since removing results
            // can shift the numbers of the others. The remove buttons are refreshed even when
            // _results is null.
            ListView listView = ucResultList.ResultListView;

            if (_results != null)
            {
                listView.BeginUpdate();

                try
                {
                    //計測リストから項目削除
                    foreach (IMeasurementResult _result in _results)
                    {
                        foreach (ListViewItem item in listView.Items)
                        {
                            if (item.Tag == _result)
                            {
                                listView.Items.Remove(item);
                                // Clearing Tag drops the removed row's reference to the result.
                                // The break is required because the foreach must not continue over
                                // the item collection it has just changed.
                                item.Tag = null;
                                break;
                            }
                        }
                    }

                    //同期をとる
                    foreach (ListViewItem listViewItem in listView.Items)
                    {
                        // Column 0 is always the DataNumberColumn added first by CreateColumns, so
                        // SubItems[0] is the number cell.
                        int no = results.GetNumber((IMeasurementResult)listViewItem.Tag);
                        listViewItem.SubItems[0].Text = no.ToString();
                    }
                }
                finally
                {
                    listView.EndUpdate();
                }
            }

            this.UpdateDeleteEnables();
        }

        /// <summary>
        /// 計測リストを更新する
        /// </summary>
        private void UpdateResults()
        {
            // Clears the rows and refills them from the whole collection, in collection order,
            // keeping only results that pass IsPathFilter. Columns and selection are untouched, so
            // callers restore the selection afterwards.
            ListView listView = ucResultList.ResultListView;

            listView.Items.Clear();
            foreach (IMeasurementResult _result in results)
            {
                if (this.IsPathFilter(_result))
                {
                    ListViewItem item = this.CreateListViewItem(results.GetNumber(_result), _result);
                    listView.Items.Add(item);
                }
            }
        }

        #endregion

        /// <summary>
        /// 指定の計測値は計測リストに表示する対象となるか
        /// </summary>
        /// <param name="_result"></param>
        /// <returns></returns>
        private bool IsPathFilter(IMeasurementResult _result)
        {
            // Under the All filter every result is listed. Under the Mode filter, a result is
            // listed only if its type belongs to the current measurement mode. For profiles the
            // chart mode chooses the type; Basic and Comparison both take ProfileResult but split
            // on whether ComparisonProfile is set. Modes or chart modes not named here list
            // nothing.
            if (commands.FilterCommand.SelectedValue == ResultListFilterIndex.All)
            {
                return true;
            }

            // モード毎の表示
            switch (this.MeasurementMode)
            {
                case D3MeasurementMode.PointHeight:
                    return _result is PointHeightResult;
                case D3MeasurementMode.Profile:
                    switch ((ProfileChartModeIndex)chartCommands.ModeCommand.SelectedValue)
                    {
                        case ProfileChartModeIndex.Basic:
                            return (_result is ProfileResult) && (((ProfileResult)_result).ComparisonProfile == null);
                        case ProfileChartModeIndex.Angle:
                            return _result is AngleResult;
                        case ProfileChartModeIndex.Radius:
                            return _result is RadiusResult;
                        case ProfileChartModeIndex.StepHigh:
                            return _result is StepHighResult;
                        case ProfileChartModeIndex.Extend:
                            return _result is IExtendProfileResult;
                        case ProfileChartModeIndex.Width:
                            return _result is WidthResult;
                        case ProfileChartModeIndex.Comparison:
                            return (_result is ProfileResult) && (((ProfileResult)_result).ComparisonProfile != null);
                    }
                    break;
                case D3MeasurementMode.Geometry:
                    return _result is GeometryResult;
                case D3MeasurementMode.Circle:
                case D3MeasurementMode.LineIntersection:
                case D3MeasurementMode.RelativePoint:
                    // Circle, line-intersection and relative-point modes share one list, which
                    // also includes point-height results.
                    return (_result is CircleResult) ||
                        (_result is LineIntersectionResult) ||
                        (_result is RelativePointResult) ||
                        (_result is PointHeightResult);
                case D3MeasurementMode.AreaHeight:
                    return _result is AreaHeightResult;
            }

            return false;
        }

        /// <summary>
        /// リストに表示する計測値の項目を作成する
        /// </summary>
        /// <param name="iNo">通番（計測パターン別）</param>
        /// <param name="result">計測値</param>
        /// <returns></returns>
        private ListViewItem CreateListViewItem(int iNo, IMeasurementResult result)
        {
            // Builds one row laid out against the list's current columns, so ApplyColumns must
            // have run before rows are made. A column without an IDisplayMeasurementColumn tag
            // gets an empty cell, the number column gets iNo, and every other column formats its
            // value from the result.
            GetVisibleColumns();
            ListViewItem item = new ListViewItem();
            item.SubItems.Clear();
            item.Tag = result;

            for (int i = 0; i < ucResultList.ResultListView.Columns.Count; i++)
            {
                ColumnHeader col = ucResultList.ResultListView.Columns[i];

                string s = "";

                IDisplayMeasurementColumn column = col.Tag as IDisplayMeasurementColumn;
                if (column != null)
                {
                    // 通番
                    if (column is DataNumberColumn)
                    {
                        s = iNo.ToString();
                    }
                    else
                    {
                        s = column.GetValueString(result);
                    }
                }

                // A new ListViewItem already has a first sub-item for its own text, so cell 0
                // replaces it and later cells are appended. This keeps sub-item i under column i.
                if (i == 0)
                {
                    //先頭は置き換え
                    item.SubItems[0].Text = s;
                }
                else
                {
                    //二つ目の項目以降は項目追加
                    item.SubItems.Add(s);
                }
            }

            return item;
        }

        #region 計測リストの項目選択

        /// <summary>
        /// 選択項目の計測値情報を取得する
        /// </summary>
        /// <param name="listView">リストコンポーネント</param>
        /// <returns>選択項目の計測値情報</returns>
        IMeasurementResult[] GetSelectedResults(ListView listView)
        {
            #region 選択項目のタグから計測情報を取得
            // Collects the Tag of every selected row. It returns null rather than an empty array
            // when nothing is selected, and every caller checks for that.
            List<IMeasurementResult> selectedResults = new List<IMeasurementResult>();
            if (listView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    selectedResults.Add((IMeasurementResult)item.Tag);
                }
            }
            IMeasurementResult[] measurementResults = null;
            #endregion
            //戻り値
            if (selectedResults.Count > 0)
            {
                measurementResults = selectedResults.ToArray();
            }

            return measurementResults;
        }

        /// <summary>
        /// 指定の計測値を計測リスト上で選択状態にする
        /// </summary>
        /// <param name="result">選択を行いたい計測値</param>
        /// <param name="listView">リストコンポーネント</param>
        private void SetSelectedResult(IMeasurementResult result, ListView listView)
        {
            // updating is raised so that MainResultListView_SelectedIndexChanged ignores the
            // selection events caused below and does not write them back to the collection;
            // finally resets it even on an exception. All rows are deselected, then at most one
            // row, matched by reference, is selected. A null result, or one not shown under the
            // current filter, leaves nothing selected.
            updating = true;

            try
            {
                #region 一旦全選択状態を解除
                foreach (ListViewItem item in listView.Items)
                {
                    item.Selected = false;
                }
                #endregion

                #region 選択を行いたい計測値の項目を特定し、選択状態に変更
                if (result != null)
                {
                    foreach (ListViewItem item in listView.Items)
                    {
                        if (item.Tag == result)
                        {
                            item.Selected = true;
                            break;
                        }
                    }
                }
                #endregion
            }
            finally
            {
                updating = false;
            }
        }

        #endregion

        #region イベント処理

        /// <summary>
        /// 計測リストの選択項目の変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainResultListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pushes the list's selection to the collection: exactly one selected row becomes the
            // selected result, while none or several set it to null. The collection's
            // SelectChanged handler is detached around the assignment so that
            // ResultCollection_SelectChanged does not reselect the rows the user just chose.
            if (updating)
            {
                return;
            }

            #region 計測情報選択
            IMeasurementResult[] selectedResults = GetSelectedResults(ucResultList.ResultListView);
            IMeasurementResult selectedResult = null;
            if (selectedResults != null && selectedResults.Length == 1)
            {
                selectedResult = selectedResults[0];
            }
            #endregion

            #region 選択中の計測情報と比較
            results.SelectChanged -= ResultCollection_SelectChanged;
            results.SelectedResult = selectedResult;
            results.SelectChanged += ResultCollection_SelectChanged;
            #endregion

            #region サブプロセス
            // If the collection ends up holding a different result than the one assigned, the list
            // is re-synced to it; otherwise only the remove buttons are updated.
            if (results.SelectedResult != selectedResult)
            {
                SetSelectedResult(results.SelectedResult, ucResultList.ResultListView);
            }
            else
            {
                UpdateDeleteEnables();
            }
            #endregion
        }

        /// <summary>
        /// 削除等のボタンの状態を制御する
        /// </summary>
        private void UpdateDeleteEnables()
        {
            #region 計測情報を取得
            // Remove is enabled when at least one row is selected. Remove-all is enabled when the
            // list shows any row, which under the Mode filter can be fewer rows than the
            // collection holds.
            IMeasurementResult[] selectedResults = GetSelectedResults(ucResultList.ResultListView);
            #endregion

            #region 削除コマンド状態制御
            if (selectedResults == null || selectedResults.Length == 0)
            {
                commands.RemoveCommand.Enabled = false;
            }
            else
            {
                commands.RemoveCommand.Enabled = true;
            }
            #endregion

            #region 消去コマンド状態制御
            if (ucResultList.ResultListView.Items.Count == 0)
            {
                commands.RemoveAllCommand.Enabled = false;
            }
            else
            {
                commands.RemoveAllCommand.Enabled = true;
            }
            #endregion
        }

        /// <summary>
        /// ドキュメントや計測値が変更されている場合に、リスト表示の更新する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucResultList_VisibleChanged(object sender, EventArgs e)
        {
            // When the list becomes visible, performs the rebuild that isDocumentDataChanged
            // recorded while it could not be done.
            if (this.ucResultList.Visible && this.isDocumentDataChanged)
            {
                this.UpdateByDocumentDataChanged();
            }
        }

        /// <summary>
        /// ドキュメントや計測値が変更されている場合に、リスト表示の更新する
        /// 表示状態によらず、即更新する。
        /// </summary>
        private void UpdateByDocumentDataChanged()
        {
            //計測モードで表示する計測値のフィルター
            this.ChangeColumns(this.GetVisibleColumns());

            //フラグ制御
            this.isDocumentDataChanged = false;
        }

        /// <summary>
        /// 計測データ一覧で計測データ追加時のサブプロセス
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ResultCollection_Added(object sender, ResultCollectionEventArgs args)
        {
            #region 追加
            // SelectedIndexChanged is detached while rows are added so that no list event reaches
            // MainResultListView_SelectedIndexChanged during the insertion; with _bSelect false,
            // the selection is not changed anyway.
            ucResultList.ResultListView.SelectedIndexChanged -= MainResultListView_SelectedIndexChanged;

            AddResults(args.Results, false);

            ucResultList.ResultListView.SelectedIndexChanged += MainResultListView_SelectedIndexChanged;
            #endregion

            #region サブプロセス
            // Refresh repaints the whole control once the rows have changed.
            UpdateDeleteEnables();
            ucResultList.Refresh();
            #endregion
        }

        /// <summary>
        /// 計測データ一覧で計測データ削除時のサブプロセス
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ResultCollection_Removed(object sender, ResultCollectionEventArgs args)
        {
            #region 選択状態の整合性をとる
            // Before the rows go, the selection is moved off each removed result. The row right
            // after it is selected, or, when it is the last row, the row before it. index is set
            // to the previous row's index on every pass, so when the loop runs to the end it
            // points at the row before the last. For example, with rows 0, 1 and 2, removing row 0
            // selects row 1, and removing row 2 ends with index 1 and also selects row 1.
            foreach (IMeasurementResult _result in args.Results)
            {
                bool _selected = false;

                int index = -1;

                bool _visited = false;

                foreach (ListViewItem listViewItem in ucResultList.ResultListView.Items)
                {
                    index = listViewItem.Index - 1;
                    if (_visited)
                    {
                        //Tag = _result の直後の項目に選択を移行する
                        listViewItem.Selected = true;

                        _selected = true;
                        break;
                    }

                    if (listViewItem.Tag == _result)
                    {
                        _visited = true;
                    }
                }

                //直後に移行できなかった場合は、一つ前の項目に選択を移行する
                if (!_selected && index >= 0)
                {
                    //Tag = _result の一つ前が存在するはず。
                    ucResultList.ResultListView.Items[index].Selected = true;
                }
            }
            #endregion

            #region 削除
            // RemoveResults then deletes the rows, renumbers the rest and refreshes the remove
            // buttons.
            RemoveResults(args.Results);
            #endregion

            #region サブプロセス
            UpdateDeleteEnables();
            ucResultList.Refresh();
            #endregion
        }

        /// <summary>
        /// 計測データ一覧で選択変更時のサブプロセス
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResultCollection_SelectChanged(object sender, EventArgs e)
        {
            // Follows a selection made through the collection. SetSelectedResult raises updating,
            // so this does not echo back through the list's own handler.
            ListView listView = ucResultList.ResultListView;

            SetSelectedResult(results.SelectedResult, listView);
            UpdateDeleteEnables();
            ucResultList.Refresh();
        }

        #endregion

        #region コマンド処理

        /// <summary>
        /// 削除コマンド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveCommand_Execute(object sender, EventArgs e)
        {
            // All results selected in the list are removed. The list rows are updated
            // through the Removed event.
            IMeasurementResult[] removeResults = GetSelectedResults(ucResultList.ResultListView);

            // With no selection GetSelectedResults gives null, and nothing is removed.
            if (removeResults != null)
            {
                results.Remove(removeResults);
            }
        }

        /// <summary>
        /// 全削除コマンド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveAllCommand_Execute(object sender, EventArgs e)
        {
            // After a Yes/No confirmation, removes only the results shown as rows, so under the
            // Mode filter results of other modes stay in the collection. The rows disappear
            // through ResultCollection_Removed.
            ListView listView = ucResultList.ResultListView;

            if (listView.Items.Count > 0)
            {
                if (M3DMessageBox.Show(
                    MessageResource.ConfirmDeleteAll,
                    MessageResource.Confirm,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The results are collected into an array first, so the removal does not walk
                    // the ListView items while the Removed handler changes them.
                    List<IMeasurementResult> lResult = new List<IMeasurementResult>();
                    foreach (ListViewItem listViewItem in listView.Items)
                    {
                        lResult.Add((IMeasurementResult)listViewItem.Tag);
                    }
                    IMeasurementResult[] resultArray = lResult.ToArray();

                    results.Remove(resultArray);
                }
            }
        }

        /// <summary>
        /// 全計測点と表示中の計測点フィルターを切り換える
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FilterCommand_Execute(object sender, EventArgs e)
        {
            // Switching between All and Mode changes both the column set and which results pass
            // IsPathFilter. Headers and rows are therefore rebuilt together, and the first
            // selected row is kept.
            this.ChangeColumns(this.GetVisibleColumns());

            UpdateDeleteEnables();
        }

        /// <summary>
        /// CSVファイルへセーブコマンド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SaveCsvCommand_Execute(object sender, EventArgs e)
        {
            // When auto-save is on and the document has been saved, the CSV goes next to the
            // document with the extension replaced; for example, folder\scan.dat becomes
            // folder\scan.csv. An existing file is overwritten only after a Yes, while a No opens
            // the save dialog preset to that path. In every other case the dialog opens with an
            // empty name. Cancelling either dialog returns without saving.
            string fileName = null;

            //自動保存が有効で、ドキュメントファイルを保存済みならばファイル名を自動作成
            if (!string.IsNullOrEmpty(document.Data.FileName) && setting.MeasurementResultCsv.AutoSave)
            {
                string path = document.Data.FileName;
                string dirPath = Path.GetDirectoryName(path);

                string nameNoExt = Path.GetFileNameWithoutExtension(path);
                string csvFileName = string.Format("{0}.csv", nameNoExt);

                fileName = Path.Combine(dirPath, csvFileName);

                //すでにファイルが存在した場合の確認
                if (File.Exists(fileName))
                {
                    if (M3DMessageBox.Show(
                    string.Format(MessageResource.ConfirmSaveAs, fileName),
                    MessageResource.ConfirmSaveAsCaption,
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        //上書きしない場合は、ダイアログから選択
                        SaveFileDialog saveDialog = windowController.MainForm.SaveCsvDialog;

                        // Presetting FileName to the automatic path lets the user confirm it or
                        // pick another location in the dialog.
                        saveDialog.FileName = fileName;

                        if (ShowFileDialogInvoker.ShowDialog(saveDialog) != DialogResult.OK)
                        {
                            return;
                        }

                        fileName = saveDialog.FileName;
                    }
                }
            }

            //計測作成していない・自動保存設定が無効の場合は、ファイルダイアログ表示
            else
            {
                SaveFileDialog saveDialog = windowController.MainForm.SaveCsvDialog;

                // FileName is cleared because the dialog object comes from the main form and may
                // still hold a name from earlier use.
                saveDialog.FileName = "";

                if (ShowFileDialogInvoker.ShowDialog(saveDialog) != DialogResult.OK)
                {
                    return;
                }

                fileName = saveDialog.FileName;
            }

            // Any exception from writing is logged and reported in a message box instead of
            // propagating to the command source.
            try
            {
                this.SaveCsv(fileName, this.document.DisplayName);
            }
            catch (Exception ex)
            {
                TraceLog.WriteExceptionInfo(ex);
                M3DMessageBox.Show(
                    MessageResource.SaveFileFailed,
                    MessageResource.Error);
            }
        }

        /// <summary>
        /// 計測リストをファイルに保存する
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="_dataTitle"></param>
        private void SaveCsv(string fileName, string _dataTitle)
        {
            //Csv出力
            var writer = new MeasurementResultListCsvWriter();
            // The writer gets the ListView and csvColumnText, so the file holds the rows and
            // columns currently shown, under the CSV header texts recorded when the columns were
            // built.
            writer.Output(fileName, _dataTitle,
                this.ucResultList.ResultListView, this.csvColumnText);
        }


        /// 設定变更ボタン
        private void Settings_Execute(object sender, EventArgs e)
        {
            // Opens the column settings form for the columns of the current scope, leaving out the
            // name and number columns. Each ColumnSetting starts visible unless the hidden set for
            // that scope hides it. The scope is the All view under the All filter, otherwise the
            // profile chart mode or the measurement mode, as in GetVisibleColumns.
            IDisplayMeasurementColumn[] columns = this.GetColumns();
            columns = columns.Where(p => !(p is NameColumn) && !(p is DataNumberColumn)).ToArray();

            // columnSettings[i] belongs to columns[i], and apply relies on this index match when
            // it reads back Visible.
            ResultListSettingForm.ColumnSetting[] columnSettings = new ResultListSettingForm.ColumnSetting[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                IDisplayMeasurementColumn column = columns[i];

                ResultListSettingForm.ColumnSetting cs = new ResultListSettingForm.ColumnSetting();

                columnSettings[i] = cs;
                cs.Name = column.ColumnName;

                if (commands.FilterCommand.SelectedValue == ResultListFilterIndex.All)
                {
                    cs.Visible = !setting.MeasurementResultListColumns.IsHidden(column);
                }
                else
                {
                    if (this.MeasurementMode == D3MeasurementMode.Profile)
                    {
                        cs.Visible = !setting.MeasurementResultListColumns.IsHidden(
                            this.chartCommands.ModeCommand.SelectedValue, (IDisplayProfileColumn)(object)column);
                    }
                    else
                    {
                        cs.Visible = !setting.MeasurementResultListColumns.IsHidden(this.MeasurementMode, column);
                    }
                }
            }

            // apply turns every setting left invisible into the hidden-column list and stores it
            // for the same scope the settings were read from. It reads the same ColumnSetting
            // objects that were handed to the form, so it picks up whatever the form changed on
            // them.
            Action apply = () =>
            {
                List<IDisplayMeasurementColumn> hiddenColumns = new List<IDisplayMeasurementColumn>();
                for (int i = 0; i < columns.Length; i++)
                {
                    if (!columnSettings[i].Visible)
                    {
                        IDisplayMeasurementColumn column = columns[i];
                        hiddenColumns.Add(column);
                    }
                }
                //名前列番号列は必ず含む
                if (commands.FilterCommand.SelectedValue == ResultListFilterIndex.All)
                {
                    this.setting.MeasurementResultListColumns.SetHiddenColumns(hiddenColumns.ToArray());
                }
                else
                {
                    if (this.MeasurementMode == D3MeasurementMode.Profile)
                    {
                        this.setting.MeasurementResultListColumns.SetHiddenColumns(
                            this.chartCommands.ModeCommand.SelectedValue,
                            hiddenColumns.Select(c => (IDisplayProfileColumn)c).ToArray());
                    }
                    else
                    {
                        this.setting.MeasurementResultListColumns.SetHiddenColumns(this.MeasurementMode, hiddenColumns.ToArray());
                    }
                }
            };

            // apply runs from the form's own apply command and again when the dialog closes with
            // OK. The using block disposes the form once the dialog is closed.
            using (ResultListSettingForm f = M3DFactory.Instance.CreateResultListSettingForm())
            {
                f.ApplyCommand.Execute += (s, ea) => { apply(); };
                // Message tells the form which view it is editing; modes or chart modes not listed
                // below leave it at whatever the factory set.
                if (commands.FilterCommand.SelectedValue == ResultListFilterIndex.All)
                {
                    f.Message = ResultListViewMode.All;
                }
                else
                {
                    switch (this.MeasurementMode)
                    {
                        case D3MeasurementMode.Profile:
                            switch ((ProfileChartModeIndex)this.chartCommands.ModeCommand.SelectedValue)
                            {
                                case ProfileChartModeIndex.Basic:
                                    f.Message = ResultListViewMode.ProfileBasic;
                                    break;
                                case ProfileChartModeIndex.Extend:
                                    f.Message = ResultListViewMode.ProfileExtension;
                                    break;
                                case ProfileChartModeIndex.Width:
                                    f.Message = ResultListViewMode.ProfileWidth;
                                    break;
                                case ProfileChartModeIndex.Angle:
                                    f.Message = ResultListViewMode.ProfileAngle;
                                    break;
                                case ProfileChartModeIndex.Radius:
                                    f.Message = ResultListViewMode.ProfileRadius;
                                    break;
                                case ProfileChartModeIndex.StepHigh:
                                    f.Message = ResultListViewMode.ProfileZAverage;
                                    break;
                                case ProfileChartModeIndex.Comparison:
                                    f.Message = ResultListViewMode.ProfileComparison;
                                    break;
                            }
                            break;
                        case D3MeasurementMode.AreaHeight:
                            f.Message = ResultListViewMode.AreaHeight;
                            break;
                        case D3MeasurementMode.Circle:
                            f.Message = ResultListViewMode.Circle;
                            break;
                        case D3MeasurementMode.Geometry:
                            f.Message = ResultListViewMode.Geometry;
                            break;
                        case D3MeasurementMode.LineIntersection:
                            f.Message = ResultListViewMode.LineIntersection;
                            break;
                        case D3MeasurementMode.PointHeight:
                            f.Message = ResultListViewMode.PointHeiht;
                            break;
                        case D3MeasurementMode.RelativePoint:
                            f.Message = ResultListViewMode.RelativePoint;
                            break;
                    }
                }
                f.SetColumnSettings(columnSettings);
                // ShowDialog is modal, so the OK branch runs only after the user closes the form.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    apply();
                }
            }
        }

        #endregion

        #region ドキュメントからの通知イベント処理

        /// <summary>
        /// キャリブレーション変更時に呼び出される
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            // The cached calibrations are replaced first so that the headers built by the later
            // rebuild use the new units. The flag records that a rebuild is owed, and BeginInvoke
            // queues it on the list's UI thread when the window handle exists. Without a handle,
            // only the flag is set, and the VisibleChanged handler picks it up when the list is
            // shown.
            this.xyCalib = this.document.Calibration;
            this.zCalib = this.document.GCalibration;

            this.isDocumentDataChanged = true;

            //ここからも更新することで、
            //PropertyGridで数値を変更したら、列定義も更新
            //して、キャリブレーションウィンドウにキャリブレーションを行った場合に、
            //列定義が変わるようにリアルタイムに対応できる
            if (this.ucResultList.IsHandleCreated)
            {
                this.ucResultList.BeginInvoke(
                    (MethodInvoker)delegate() { this.UpdateByDocumentDataChanged(); });
            }
        }

        /// <summary>
        /// XY座標の表示の修正時に呼び出される
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void document_XYCoodinateChanged(object sender, EventArgs e)
        {
            // The same deferred rebuild as for calibration changes, with no new calibrations to
            // store.
            this.isDocumentDataChanged = true;

            if (this.ucResultList.IsHandleCreated)
            {
                this.ucResultList.BeginInvoke(
                    (MethodInvoker)delegate() { this.UpdateByDocumentDataChanged(); });
            }
        }

        /// <summary>
        /// 小数点桁設定が変わったときに呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void preferences_NumberOfDecimalDigitsChanged(object sender, EventArgs e)
        {
            // Only the rows are rebuilt: a change of decimal digits alters the cell text but not
            // the headers, so the columns and their widths stay.
            RefreshResultList();
        }

        /// <summary>
        /// 拡張プロファイルの設定が変わったときに呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void extendProfileSetting_ValueChanged(object sender, EventArgs e)
        {
            // Extended profile settings affect cell values, so the rows are rebuilt with the
            // columns left as they are.
            RefreshResultList();
        }

        /// <summary>
        /// 計測リスト全体を再取得して表示しなおす
        /// </summary>
        private void RefreshResultList()
        {
            // Refills the rows under BeginUpdate and reselects the collection's selected result.
            // The columns and remove buttons are left as they are.
            ListView listView = ucResultList.ResultListView;

            listView.BeginUpdate();

            try
            {
                this.UpdateResults();
            }
            finally
            {
                listView.EndUpdate();
            }

            this.SetSelectedResult(results.SelectedResult, ucResultList.ResultListView);
        }


        /// <summary>
        /// 設定内容が変更されたときに呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeasurementResultListColumns_AllColumnChanged(object sender, EventArgs e)
        {
            // Reacts only while the All view is shown, since a change to the All view's hidden set
            // does not affect the Mode view.
            if (this.commands.FilterCommand.SelectedValue == ResultListFilterIndex.All)
            {
                this.UpdateColumns();
            }
        }

        /// <summary>
        /// 設定内容が変更されたときに呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeasurementResultListColumns_MeasurementColumnChanged(object sender, D2Model.MD3EventArgs<D3MeasurementMode> e)
        {
            // Rebuilds only if the Mode filter is active and the changed set belongs to the mode
            // on display; for example, a change for Profile is ignored while PointHeight is shown.
            if (this.commands.FilterCommand.SelectedValue == ResultListFilterIndex.Mode &&
                this.MeasurementMode == e.Data)
            {
                this.UpdateColumns();
            }
        }

        /// <summary>
        /// 設定内容が変更されたときに呼ばれるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeasurementResultListColumns_ProfileColumnChanged(object sender, D2Model.MD3EventArgs<ProfileChartModeIndex> e)
        {
            // For profile chart settings, the measurement mode must also be Profile, and the chart
            // mode selected in chartCommands must equal the one that changed.
            if (this.commands.FilterCommand.SelectedValue == ResultListFilterIndex.Mode &&
                this.MeasurementMode == D3MeasurementMode.Profile && this.chartCommands.ModeCommand.SelectedValue == e.Data)
            {
                this.UpdateColumns();
            }
        }

        #endregion
    }
}
