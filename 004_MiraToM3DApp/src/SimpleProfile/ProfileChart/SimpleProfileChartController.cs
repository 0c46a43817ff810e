/*
 * Drives a TeeChart profile graph from a measurement document. It turns the document's profile
 * lines into line series converted from nm to the calibration units, and keeps the horizontal and
 * vertical magnification commands in step with zooming and resizing. After each chart paint it
 * draws corner marks and bracketed line-number labels placed so that they do not overlap.
 * Initialize subscribes to command, chart, setting and document events and Uninitialize removes
 * them, so the two must be paired. Range, zoom and magnification work is delegated to a bounds
 * controller that shares the same chart and drawing data.
 */
namespace MiraTo.M3DApp.SimpleProfile.ProfileChart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Steema.TeeChart;
    using Steema.TeeChart.Drawing;
    using Steema.TeeChart.Styles;

    using D2Model = MiraTo.D2Model;
    using D3Measurement = MiraTo.D3Measurement;
    using Measurement = MiraTo.D3Measurement.SimpleProfile.Measurement;
    using Core = MiraTo.D3Viewer.Core;
    using MiraTo.M3DUI.Profile;
    using MiraTo.M3DApp.Common.ControlOperation;
    using SimpleProfile;
    using MiraTo.M3DApp.M3DProperties;

    /// <summary>
    /// SimpleProfileグラフのコントローラを表す。
    /// </summary>
    internal class SimpleProfileChartController : IDisposable
    {
        #region private 読み取り専用変数

        // 拡大率
        private const double MagnifyRatio = 1.2;

        // 縮小率
        private const double ReduceRatio = 1 / 1.2;

        private const string ProfileLineNumberFormat = "[{0}]";

        // 拡大と縮小のコマンド
        private ChartMagnificationCommandSet commands;

        // チャートコンポーネント
        private ChartControlSet chart;

        // チャートの操作クラス
        private SimpleProfileChartDrawingBoundsController chartOperator;

        // 解放されたかどうか
        private bool isDisposed = false;
        #endregion

        #region private 読み取り専用変数

        //マウスコントロールの操作管理クラス
        private readonly M3DControlOperationManager operationManager;

        // コンテキストメニューのマウスコントロール
        private readonly CancelContextMenuMouseOperation contextMenuOperation;
        #endregion

        #region fields

        // プロファイル画面の設定
        private SimpleProfileChartSetting chartSetting;

        /// <summary>
        /// チャートに描画されている線の情報
        /// </summary>
        private SimpleProfileChartDrawingData chartDrawingData;

        /// <summary>
        /// プロファイル線グラフの線
        /// </summary>
        private List<BaseLine> sectionLines = new List<BaseLine>();
        #endregion

        #region constructors & destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="ArgumentNullException"><para>
        /// <paramref name="chart"/> が <see langword="null"/> 。</para>
        /// <para>または</para>
        /// <para> <paramref name="document"/> が <see langword="null"/> 。</para>
        /// <para>または</para>
        /// <para> <paramref name="chartDrawingData"/> が <see langword="null"/> 。</para>
        /// <para>または</para>
        /// <para> <paramref name="commands"/> が <see langword="null"/> 。</para>
        /// <para>または</para>
        /// <para> <paramref name="chartSetting"/> が <see langword="null"/> 。</para>
        /// </exception>
        public SimpleProfileChartController(
            ChartControlSet chart,
            D3MeasurementDocument document,
            SimpleProfileChartDrawingData chartDrawingData,
            ChartMagnificationCommandSet commands,
            SimpleProfileChartSetting chartSetting)
        {
            this.chart = chart;
            this.Document = document;
            this.commands = commands;
            this.chartSetting = chartSetting;
            this.chartDrawingData = chartDrawingData;
            // The bounds controller works on the same chart and drawing data, so the ranges it
            // sets and the series this class fills act on one chart.
            this.chartOperator = new SimpleProfileChartDrawingBoundsController(document, this.chart, this.chartDrawingData);
            // Both objects are only created here; the context-menu operation is connected to the
            // chart by SetOperation in Initialize.
            this.operationManager = new M3DControlOperationManager(this.chart.Chart);
            this.contextMenuOperation = new CancelContextMenuMouseOperation(this.chart.Chart);
        }

        /// <summary>
        /// 解放処理を行う。
        /// </summary>
        public void Dispose()
        {
            // Only marks the controller as disposed; subscriptions remain until Uninitialize, and
            // the flag lets callbacks queued with BeginInvoke by zoom events skip their work after
            // disposal.
            this.isDisposed = true;
        }
        #endregion

        #region events

        /// <summary>
        /// チャートの表示状態が切り替わったときに発生する
        /// </summary>
        public event EventHandler VisibleChanged;
        #endregion

        #region public 読み取り専用プロパティ

        /// <summary>
        /// Reads the visible range in nm from the bounds controller; setting it shows the given
        /// rectangle and passes along whether the original-ratio command is checked.
        /// </summary>
        public D2Model.RectangleD DisplayNmBounds
        {
            get
            {
                return chartOperator.DisplayNmBounds;
            }
            set
            {
                chartOperator.ShowNmBounds(
                    value.Left,
                    value.Right,
                    value.Top,
                    value.Bottom,
                    this.commands.OriginalRatioCommand.Checked);
            }
        }
        #endregion

        #region private 読み取り専用プロパティ

        private D3MeasurementDocument Document { get; }

        /// <summary>
        /// X values use the document's Calibration unit and Y values its GCalibration unit;
        /// UpdateChartLine converts nm into these, and DrawLineNumber converts back to nm.
        /// </summary>
        private D3Measurement.CalibrationUnit XAxisUnit => this.Document.Calibration.Unit;

        private D3Measurement.CalibrationUnit YAxisUnit => this.Document.GCalibration.Unit;

        /// <summary>
        /// Size in pixels of the corner marks drawn in Chart_AfterDraw.
        /// </summary>
        private int MarkLength => this.chartSetting.ProfileMarkSize;

        private Color MarkColor => this.chartSetting.ProfileMarkColor;

        /// <summary>
        /// プロファイル線のグラフ用データの更新を停止中かどうか。
        /// </summary>
        private bool IsUpdateChartLineSuspending { get; set; } = false;
        #endregion

        #region methods

        /// <summary>
        /// 初期化を行う。
        /// </summary>
        public void Initialize()
        {
            // If the chart control is already disposed, nothing is registered, and a later
            // Uninitialize only removes handlers that were never added.
            if (chart.Chart.IsDisposed)
            {
                return;
            }

            //グラフの範囲を設定
            this.UpdateAxesRange();
            // ApplyGraphRange shows the settings' nm range regardless of LockRange, so it replaces
            // any range that InitializeAxesRange chose in UpdateAxesRange.
            this.ApplyGraphRange();

            // 線グラフ描画設定を反映させる
            this.ApplyDrawSetting();

            // 縮小拡大コマンドの処理を登録
            this.commands.MagnifyCommand.Execute += this.MagnifyCommand_Execute;
            this.commands.ReduceCommand.Execute += this.ReduceCommand_Execute;
            this.commands.OptimizeCommand.Execute += this.OptimizeCommand_Execute;
            this.commands.OriginalRatioCommand.Execute += this.OriginalRatioCommand_Execute;
            // UpdateMagnification temporarily detaches these two magnification handlers while it
            // writes command values.
            this.commands.HorizontalMagnificationCommand.Execute += this.HorizontalMagnificationCommand_Execute;
            this.commands.VerticalMagnificationCommand.Execute += this.VerticalMagnificationCommand_Execute;

            // プロファイルチャート用イベントを登録
            this.chart.Chart.M3DChartAfterDraw += this.Chart_AfterDraw;
            // The resize, zoom and undo-zoom handlers keep the magnification commands and the
            // displayed range in step with changes made on the chart side.
            this.chart.Chart.Resize += this.chartControl_Resize;
            this.chart.Chart.Zoomed += this.TChart_Zoomed;
            this.chart.Chart.UndoneZoom += this.TChart_UndoneZoomed;
            this.chartOperator.Zoomed += this.Chart_Zoomed;
            // The chart's visibility change is re-raised as this controller's VisibleChanged
            // event.
            this.chart.Chart.VisibleChanged += this.TChart_VisibleChanged;

            // プロファイル線のチャート更新のイベントを登録する
            this.chartSetting.PropertyChanged += this.ChartSetting_PropertyChanged;
            // A switch into or out of print mode triggers a Refresh of the bounds controller.
            this.Document.Data.ApplicationData.Change += this.ApplicationData_Change;
            this.Document.CalibrationChanged += Document_CalibrationChanged;

            operationManager.SetOperation(contextMenuOperation);
            // Profile-line changes and calibration changes both rebuild the series through
            // UpdateChartLine.
            chartDrawingData.ProfileLineChanged += ChartDrawingData_ProfileLineChanged;
        }

        /// <summary>
        /// 初期値へ戻す
        /// </summary>
        public void Uninitialize()
        {
            // These are removed before the disposed check so the controller stops reacting to
            // settings, print, calibration and profile-line changes even if the chart is already gone.
            this.chartSetting.PropertyChanged -= this.ChartSetting_PropertyChanged;
            this.Document.Data.ApplicationData.Change -= this.ApplicationData_Change;
            this.Document.CalibrationChanged -= Document_CalibrationChanged;
            chartDrawingData.ProfileLineChanged -= ChartDrawingData_ProfileLineChanged;

            // The command and chart handlers are only removed while the chart control still
            // exists.
            if (this.chart.Chart.IsDisposed)
            {
                return;
            }

            // 縮小拡大コマンドの処理を解放
            this.commands.MagnifyCommand.Execute -= this.MagnifyCommand_Execute;
            this.commands.ReduceCommand.Execute -= this.ReduceCommand_Execute;
            this.commands.OptimizeCommand.Execute -= this.OptimizeCommand_Execute;
            this.commands.OriginalRatioCommand.Execute -= this.OriginalRatioCommand_Execute;
            this.commands.HorizontalMagnificationCommand.Execute -= this.HorizontalMagnificationCommand_Execute;
            this.commands.VerticalMagnificationCommand.Execute -= this.VerticalMagnificationCommand_Execute;

            // プロファイルチャートのイベントを解放
            this.chart.Chart.M3DChartAfterDraw -= this.Chart_AfterDraw;
            this.chart.Chart.Resize -= this.chartControl_Resize;
            this.chart.Chart.Zoomed -= this.TChart_Zoomed;
            this.chart.Chart.UndoneZoom -= this.TChart_UndoneZoomed;
            this.chartOperator.Zoomed -= this.Chart_Zoomed;
            this.chart.Chart.VisibleChanged -= this.TChart_VisibleChanged;

            // プロファイル線のチャート更新のイベントを解放する
            this.Document.Data.ApplicationData.Change -= ApplicationData_Change;

            //描画のリセット
            this.chart.Chart.Series.Clear();
            this.sectionLines.ForEach(line => line.Dispose());
            this.sectionLines.Clear();
        }


        private void chartControl_Resize(object sender, EventArgs e)
        {
            // 画面を更新後に倍率を設定する必要がある
            this.chartOperator.Refresh();
            // The command values, rather than the resized chart, decide the scale after a resize.
            this.chartOperator.SetHorizontalMagnification(this.commands.HorizontalMagnificationCommand.Value);
            this.chartOperator.SetVerticalMagnification(this.commands.VerticalMagnificationCommand.Value);
        }

        private void TChart_Zoomed(object sender, EventArgs e)
        {
            // 画面の再描画より前に呼び出されるので、描画後のタイミングに合わせる
            this.chart.Chart.BeginInvoke(
                new MethodInvoker(() =>
                {
                    // The callback is queued and may run after Dispose, when the chart must no
                    // longer be touched.
                    if (this.isDisposed)
                    {
                        return;
                    }
                    this.UpdateMagnification();
                    this.chartOperator.Refresh();
                    commands.HorizontalMagnificationCommand.Refresh();
                    commands.VerticalMagnificationCommand.Refresh();
                }));

            // 拡大・縮小限界値
            var horizontalMagnification = chartOperator.GetHorizontalMagnification();
            // This clamping runs at once, before the queued callback above, so when the callback
            // copies magnifications into the commands they are already within Minimum..Maximum;
            // e.g. a horizontal magnification of 0.05 with Minimum 0.1 is set back to 0.1.
            if (horizontalMagnification < this.commands.HorizontalMagnificationCommand.Minimum)
            {
                chartOperator.SetHorizontalMagnification(this.commands.HorizontalMagnificationCommand.Minimum);
            }
            else if (horizontalMagnification > this.commands.HorizontalMagnificationCommand.Maximum)
            {
                chartOperator.SetHorizontalMagnification(this.commands.HorizontalMagnificationCommand.Maximum);
            }

            var verticalMagnification = chartOperator.GetVerticalMagnification();
            if (verticalMagnification < this.commands.VerticalMagnificationCommand.Minimum)
            {
                chartOperator.SetVerticalMagnification(this.commands.VerticalMagnificationCommand.Minimum);
            }
            else if (verticalMagnification > this.commands.VerticalMagnificationCommand.Maximum)
            {
                chartOperator.SetVerticalMagnification(this.commands.VerticalMagnificationCommand.Maximum);
            }

            if (this.commands.OriginalRatioCommand.Checked)
            {
                // In original-ratio mode the aspect lock is applied again after clamping, because
                // clamping one axis can change the ratio between X and Y.
                this.chartOperator.LockAspectRatio();
            }
        }

        /// <summary>
        /// An undone zoom is handled as if the Optimize command were clicked, rather than by
        /// restoring the range shown before the zoom.
        /// </summary>
        private void TChart_UndoneZoomed(object sender, EventArgs e)
        {
            // 元に戻す処理は、ズーム完了で実行される。
            // 画面の再描画より前に呼び出されるので、描画後のタイミングに合わせる
            this.chart.Chart.BeginInvoke(
                new MethodInvoker(() =>
                {
                    if (this.isDisposed)
                    {
                        return;
                    }

                    //最適な状態に戻す
                    commands.OptimizeCommand.PerformClick();
                }));
        }

        /// <summary>
        /// Performs the same queued command update as TChart_Zoomed, but without clamping, for zoom
        /// notifications raised by the bounds controller instead of the chart control.
        /// </summary>
        private void Chart_Zoomed(object sender, EventArgs e)
        {
            // 画面の再描画より前に呼び出されるので、描画後のタイミングに合わせる
            this.chart.Chart.BeginInvoke(
                new MethodInvoker(() =>
                {
                    if (this.isDisposed)
                    {
                        return;
                    }
                    this.UpdateMagnification();
                    this.chartOperator.Refresh();
                    commands.HorizontalMagnificationCommand.Refresh();
                    commands.VerticalMagnificationCommand.Refresh();
                }));
        }

        /// <summary>
        /// グラフの見た目を、グラフの数値を参照して更新する
        /// </summary>
        private void UpdateMagnification()
        {
            // While the chart is hidden, the commands keep their previous values.
            if (!this.chart.Chart.Visible)
            {
                return;
            }
            // 倍率設定中にイベントが発生して処理が重複することに対応
            this.commands.HorizontalMagnificationCommand.Execute -= this.HorizontalMagnificationCommand_Execute;
            // Without detaching first, writing Value could re-enter
            // HorizontalMagnificationCommand_Execute and push the value back into the chart; the
            // finally block re-attaches the handler even if reading the magnification throws.
            try
            {
                // 横倍率を更新
                this.commands.HorizontalMagnificationCommand.Value = this.chartOperator.GetHorizontalMagnification();
            }
            finally
            {
                this.commands.HorizontalMagnificationCommand.Execute += this.HorizontalMagnificationCommand_Execute;
            }

            // 縦倍率を更新

            // 倍率設定中にイベントが発生して処理が重複することに対応
            this.commands.VerticalMagnificationCommand.Execute -= this.VerticalMagnificationCommand_Execute;
            try
            {
                double newVerticalMagnification;
                // In original-ratio mode the vertical command mirrors the horizontal
                // magnification, because HorizontalMagnificationCommand_Execute sets both axes to
                // the horizontal value in that mode.
                if (this.commands.OriginalRatioCommand.Checked)
                {
                    // 縦倍率を使用しない時は横倍率から縦倍率を更新
                    newVerticalMagnification = chartOperator.GetHorizontalMagnification();
                }
                else
                {
                    // 縦倍率を使用するときは、縦倍率から縦倍率を更新
                    newVerticalMagnification = chartOperator.GetVerticalMagnification();
                }

                // 値がおかしい時は更新しない対応
                if (!double.IsNaN(newVerticalMagnification) && !double.IsInfinity(newVerticalMagnification))
                {
                    this.commands.VerticalMagnificationCommand.Value = newVerticalMagnification;
                }
            }
            finally
            {
                this.commands.VerticalMagnificationCommand.Execute += this.VerticalMagnificationCommand_Execute;
            }
        }

        private void UpdateAxesRange()
        {
            // With LockRange set, the stored nm range from the settings is shown; otherwise the
            // bounds controller chooses the initial range itself.
            if (this.chartSetting.LockRange)
            {
                this.chartOperator.ShowNmBounds(
                    chartSetting.RangeXMinNm,
                    chartSetting.RangeXMaxNm,
                    chartSetting.RangeYMinNm,
                    chartSetting.RangeYMaxNm,
                    this.commands.OriginalRatioCommand.Checked);
            }
            else
            {
                this.chartOperator.InitializeAxesRange(this.commands.OriginalRatioCommand.Checked);
            }
        }

        /// <summary>
        /// チャート表示状態変更イベント処理
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベント引数</param>
        private void TChart_VisibleChanged(object sender, EventArgs e)
        {
            // Subscribers receive the controller as the sender, not the chart control.
            this.VisibleChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Chart_AfterDraw(object sender, Graphics3D g)
        {
            var chartBounds = this.chart.ChartBounds;

            var left = chartBounds.Left;
            var right = chartBounds.Right;
            var bottom = chartBounds.Bottom;
            // Half the mark size centres each mark on a corner; with integer division a size of 7
            // gives 3, so the mark spans from corner - 3 to corner + 4.
            var shapeLen = this.MarkLength / 2;

            // 座標マークを表示する
            using (var markBrush = new SolidBrush(this.MarkColor))
            {
                // 左下座標
                var ellipseBounds = new Rectangle(
                    left - shapeLen,
                    bottom - shapeLen,
                    this.MarkLength,
                    this.MarkLength);
                // The lower-left mark is a filled circle drawn through the GDI+ canvas and the
                // lower-right mark a filled square, both centred on the bottom corners of
                // ChartBounds.
                g.GDIplusCanvas.FillEllipse(markBrush, ellipseBounds);

                // 右下座標
                g.FillRectangle(markBrush, right - shapeLen, bottom - shapeLen, this.MarkLength, this.MarkLength);
            }

            // 両端以外のプロファイル上にプロファイル線番号を表示するようにする

            var originalFont = g.Font;
            // Stays null until creation succeeds, so the finally block restores the font and clip
            // only when they were actually changed.
            ChartFont font = null;
            try
            {
                // フォント初期化
                font = new ChartFont
                {
                    Name = this.chartSetting.MeasurementLabelFont.Name,
                    Size = (int)(this.chartSetting.MeasurementLabelFont.Size),
                };
                // DrawLineNumber measures text with g.Font, so the label font must be installed
                // first; its size is truncated to an int, e.g. 10.5 becomes 10.
                g.Font = font;

                //描画のクリップ領域を解除する
                g.ClearClipRegions();
                // 描画範囲制限
                var clipRegion = chart.DisplayChartBounds;
                // Shrinks the display bounds by 5 pixels on every side, e.g. a 400x300 area at
                // (0,0) becomes 390x290 at (5,5); labels are clipped to this area, and
                // DrawLineNumber gives up on positions past its right edge.
                clipRegion.Inflate(-5, -5);
                g.ClipRectangle(clipRegion);

                // Rectangles of the labels already drawn in this paint, in line order, so that
                // each later label avoids them.
                var labelDrawBounds = new List<System.Drawing.Rectangle>();
                var profileLines = this.chartDrawingData.ProfileLines;
                // sectionLines is indexed in parallel with ProfileLines, because UpdateChartLine
                // fills the series in the same order.
                for (var i = 0; i < profileLines.Length; i++)
                {
                    var section = this.sectionLines[i];
                    var profileLine = profileLines[i];
                    if (!section.Visible || !profileLine.HasLineNumber)
                    {
                        continue;
                    }
                    // The label text takes the line's colour; one font object is shared by all
                    // lines, and only its Color changes between them.
                    font.Color = profileLine.LineColor;

                    var lineNumberLabelBounds = this.DrawLineNumber(
                        g,
                        clipRegion,
                        section,
                        profileLine.Line,
                        profileLine.LineNumberLabelBackgroundColor,
                        labelDrawBounds);
                    // An empty rectangle means no label was drawn, so no space is reserved for it.
                    if (!lineNumberLabelBounds.IsEmpty)
                    {
                        labelDrawBounds.Add(lineNumberLabelBounds);
                    }
                }
            }
            finally
            {
                if (font != null)
                {
                    // The caller's font is restored before the label font is disposed, so the
                    // graphics object never holds a disposed font.
                    g.Font = originalFont;
                    font.Dispose();

                    g.UnClip();
                }
            }
        }

        /// <summary>
        /// Finds a place for one line's "[n]" label next to its series: it starts at the first
        /// displayed point and steps right until the label no longer overlaps earlier labels, then
        /// fills the background, draws the text and returns the rectangle used, or Empty if nothing
        /// was drawn.
        /// </summary>
        private Rectangle DrawLineNumber(
            Graphics3D g,
            Rectangle chartBounds,
            BaseLine section,
            D3Measurement.SimpleProfile.SimpleProfileLine line,
            Color backgroundColor,
            List<Rectangle> drawingLineNumberBounds)
        {
            System.Drawing.Rectangle drawingBounds;

            var displayedIndex = section.FirstDisplayedIndex();
            // An index outside 0..Count-1 means there is no visible point to anchor the label on.
            if (displayedIndex < 0 || displayedIndex >= section.Count)
            {
                // 描画位置を特定できない場合
                return System.Drawing.Rectangle.Empty;
            }

            // 線番号を描画するデータを探す範囲
            var lineNumberLabelFont = g.Font;

            // 線番号用のフォントで線番号情報を表示する位置を計算する
            var lineNumber = string.Format(ProfileLineNumberFormat, line.LineNumber);
            var lineNumberLabelHeightF = g.TextHeight(lineNumberLabelFont, lineNumber);
            var lineNumberLabelWidthF = g.TextWidth(lineNumberLabelFont, lineNumber);
            // Measured sizes are floored to whole pixels, e.g. a width of 23.8 becomes 23.
            var intLineNumberLabelHeight = (int)Math.Floor(lineNumberLabelHeightF);
            var intLineNumberLabelWidth = (int)Math.Floor(lineNumberLabelWidthF);

            // Candidates must end left of the clip rectangle's right edge, and findRangeBottom
            // holds the clip's top edge, the highest y a label may start at.
            var findRangeRight = chartBounds.Right;
            var findRangeBottom = chartBounds.Top;

            // The first candidate is kept as a fallback for when every later candidate overlaps or
            // runs past the right edge.
            Rectangle? firstBounds = null;
            var isDecided = false;
            do
            {
                var xNm = section.XValues[displayedIndex];
                var xPos = this.chart.HorizontalAxis.CalcXPosValue(xNm);
                // E.g. with the right edge at 500 and a label 30 pixels wide, a point at x 470 or
                // more ends the search.
                if (xPos + intLineNumberLabelWidth >= findRangeRight)
                {
                    // グラフの範囲より後ろ側に描画することになったら、描画を断念する
                    drawingBounds = !firstBounds.HasValue ? Rectangle.Empty : firstBounds.Value;
                    isDecided = true;
                    break;
                }

                var yNm = section.YValues[displayedIndex];
                var yPos = this.chart.VerticalAxis.CalcYPosValue(yNm);
                var convertLabelLocationToBottom = true;
                // Screen y grows downward, so subtracting the height puts the label just above the
                // point; e.g. yPos 40 and height 12 give a top of 28.
                var labelBottomY = yPos - intLineNumberLabelHeight;
                // If that top is above the clip's top edge, e.g. 28 with a clip top of 35, the
                // label is placed below the point (top = yPos), and the below-the-point retry
                // further on is skipped.
                if (labelBottomY < findRangeBottom)
                {
                    // 線の下に表示されてしまうとき
                    convertLabelLocationToBottom = false;
                    labelBottomY = yPos;
                }
                drawingBounds = new Rectangle(xPos, labelBottomY, intLineNumberLabelWidth, intLineNumberLabelHeight);

                if (!firstBounds.HasValue)
                {
                    firstBounds = drawingBounds;
                }

                // For Rectangle, FirstOrDefault yields Rectangle.Empty when no drawn label
                // intersects, which the IsEmpty test below detects.
                var intersectBounds = drawingLineNumberBounds
                    .Where(r => r.IntersectsWith(drawingBounds))
                    .FirstOrDefault();
                if (intersectBounds.IsEmpty)
                {
                    // 重複しない場合は次の計算に進まない
                    isDecided = true;
                    break;
                }

                // A label first tried above the point gets one more try below it (top = yPos)
                // before the search moves right.
                if (convertLabelLocationToBottom)
                {
                    var bottomDrawingBounds = drawingBounds;
                    bottomDrawingBounds.Y = yPos;

                    var bottomIntersectBounds = drawingLineNumberBounds
                        .Where(r => r.IntersectsWith(bottomDrawingBounds))
                        .FirstOrDefault();
                    if (bottomIntersectBounds.IsEmpty)
                    {
                        // 下にすれば重複しないので抜ける
                        drawingBounds = bottomDrawingBounds;
                        isDecided = true;
                        break;
                    }
                }

                // 重複してしまったらずらす
                var right = drawingBounds.Right;
                // The label's right edge is converted to an axis value, then to nm, and the
                // nearest sample is looked up, so the next candidate starts at about the point
                // where the current label ends.
                var findXValue = this.chart.HorizontalAxis.CalcPosPoint(right);
                var findXNm = D3Measurement.Calibration.Convert(findXValue, this.XAxisUnit, D3Measurement.CalibrationUnit.Nm);
                var nextIndex = line.SectionDataNm.GetNearXIndex(findXNm);
                // If the nearest sample is not past the current one, the index advances by one, so
                // the index grows on every pass and the loop ends.
                displayedIndex = nextIndex > displayedIndex ? nextIndex : displayedIndex + 1;
            } while (displayedIndex < section.Count - 1);

            // The loop stops once the index reaches Count - 1; if no candidate was accepted by
            // then, the first one is used even though it overlaps.
            if (!isDecided)
            {
                drawingBounds = !firstBounds.HasValue ? Rectangle.Empty : firstBounds.Value;
            }

            if (!drawingBounds.IsEmpty)
            {
                // The background is filled before the text is drawn so that the series does not
                // show through the number.
                using (var backgroundBrush = new SolidBrush(backgroundColor))
                {
                    g.FillRectangle(backgroundBrush, drawingBounds.X, drawingBounds.Y, drawingBounds.Width, drawingBounds.Height);
                }

                // 線番号を描画する
                g.TextOut(drawingBounds.X, drawingBounds.Y, lineNumber);
            }

            // The rectangle is returned even when it overlaps an earlier label, so the caller
            // reserves its space as well.
            return drawingBounds;
        }

        /// <summary>
        /// 拡大ボタン押下
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベント引数</param>
        private void MagnifyCommand_Execute(object sender, EventArgs e)
        {
            // The view moves to follow the profile line after zooming in.
            chartOperator.Magnify(MagnifyRatio);
            chartOperator.ChaseProfileLine();
        }

        /// <summary>
        /// 縮小ボタン押下
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベント引数</param>
        private void ReduceCommand_Execute(object sender, EventArgs e)
        {
            // MagnifyRatio and ReduceRatio are reciprocals (1.2 and about 0.833), so one magnify
            // followed by one reduce multiplies to 1.
            chartOperator.Magnify(ReduceRatio);
        }

        private void OptimizeCommand_Execute(object sender, EventArgs e)
        {
            // 最適化する
            chartOperator.InitializeAxesRange(commands.OriginalRatioCommand.Checked);
        }

        private void OriginalRatioCommand_Execute(object sender, EventArgs e)
        {
            // 原寸比で表示にする場合は
            if (this.commands.OriginalRatioCommand.Checked)
            {
                // 原寸比に表示を調整する
                this.chartOperator.LockAspectRatio();
            }

            // 原寸比で表示にする場合は
            if (this.commands.OriginalRatioCommand.Checked)
            {
                // 原寸比で表示するときは縮小拡大を無効にする
                this.commands.VerticalMagnificationCommand.Enabled = false;
            }
            else
            {
                // Turning original ratio off only re-enables vertical magnification; the current
                // axes are left as they are.
                this.commands.VerticalMagnificationCommand.Enabled = true;
            }
        }

        /// <summary>
        /// Applies the horizontal command value; in original-ratio mode the same value also goes to
        /// the vertical axis, which is why UpdateMagnification copies the horizontal value into the
        /// vertical command in that mode.
        /// </summary>
        private void HorizontalMagnificationCommand_Execute(object sender, EventArgs e)
        {
            // コマンドから倍率を取得して更新
            this.chartOperator.SetHorizontalMagnification(this.commands.HorizontalMagnificationCommand.Value);

            // 原寸比で表示する場合は
            if (this.commands.OriginalRatioCommand.Checked)
            {
                // 横と縦を同じ倍率にする
                this.chartOperator.SetVerticalMagnification(this.commands.HorizontalMagnificationCommand.Value);

                // プロファイル線追尾
                this.chartOperator.ChaseProfileLine();
            }
        }

        /// <summary>
        /// Vertical changes always follow the profile line, while horizontal changes do so only in
        /// original-ratio mode.
        /// </summary>
        private void VerticalMagnificationCommand_Execute(object sender, EventArgs e)
        {
            // コマンドから倍率を取得して更新
            this.chartOperator.SetVerticalMagnification(this.commands.VerticalMagnificationCommand.Value);

            // プロファイル線追尾
            this.chartOperator.ChaseProfileLine();
        }

        /// <summary>
        /// チャート設定変更イベント処理
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベント引数</param>
        private void ChartSetting_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            // Font and line-width changes need the series and axis fonts applied again; mark
            // colour and size are read during Chart_AfterDraw, so a repaint is enough. Other
            // setting changes, including the range values, are ignored here.
            if (e.ContainsPropertyName(nameof(this.chartSetting.GraphFont))
                || e.ContainsPropertyName(nameof(this.chartSetting.ProfileLineWidth)))
            {
                this.ApplyDrawSetting();
                this.chart.Chart.Invalidate();
            }
            else if (e.ContainsPropertyName(nameof(this.chartSetting.ProfileMarkColor))
                || e.ContainsPropertyName(nameof(this.chartSetting.ProfileMarkSize)))
            {
                this.chart.Chart.Invalidate();
            }
        }

        /// <summary>
        /// グラフ表示範囲を、設定や倍率の情報を参照して更新する
        /// </summary>
        public void ApplyGraphRange()
        {
            // Unlike UpdateAxesRange, this shows the settings' nm range whether or not LockRange
            // is set.
            this.chartOperator.ShowNmBounds(
                this.chartSetting.RangeXMinNm,
                this.chartSetting.RangeXMaxNm,
                this.chartSetting.RangeYMinNm,
                this.chartSetting.RangeYMaxNm,
                this.commands.OriginalRatioCommand.Checked);
        }

        /// <summary>
        /// グラフの表示設定を反映させる
        /// </summary>
        private void ApplyDrawSetting()
        {
            // 折れ線の設定
            this.sectionLines.ForEach(line => {
                // Every existing series gets the configured width here, whereas UpdateChartLine
                // gives every series after the first a width of 1 when it next rebuilds them.
                line.LinePen.Width = this.chartSetting.ProfileLineWidth;
            });

            // チャートコンポーネントの軸の文字色と文字フォント指定
            SetChartFont(this.chart.VerticalAxis.Labels.Font, this.chartSetting.GraphFont);
            SetChartFont(this.chart.HorizontalAxis.Labels.Font, this.chartSetting.GraphFont);
            SetChartFont(this.chart.Chart.Legend.Font, this.chartSetting.GraphFont);

        }

        /// <summary>
        /// グラフの書式設定を反映させる
        /// </summary>
        private static void SetChartFont(ChartFont _chartFont, Font _font)
        {
            _chartFont.Name = _font.Name;
            // The size is truncated to whole points, e.g. 8.25 becomes 8.
            _chartFont.Size = (int)(_font.Size);
        }

        /// <summary>
        /// グラフの画像データを返す
        /// </summary>
        /// <returns>グラフの画像データ</returns>
        public Image GetImage()
        {
            var drawWidth = this.chart.Chart.Width;
            var drawHeight = this.chart.Chart.Height;
            // A control with zero width or height yields null, so no Bitmap with an invalid size
            // is created.
            if (drawWidth <= 0 || drawHeight <= 0)
            {
                return null;
            }

            // チャートを描画して画像を返す
            var image = new Bitmap(drawWidth, drawHeight);
            using (var g = Graphics.FromImage(image))
            {
                this.chart.Chart.DrawChartImage(g);
            }

            // The Bitmap is created here and handed over, so the caller must dispose it.
            return image;
        }

        private void Document_CalibrationChanged(object sender, CalibrationChangedEventArgs e)
        {
            // A calibration change alters the axis units, so the series are rebuilt with the new
            // conversion.
            this.UpdateChartLine();
        }

        /// <summary>
        /// 印刷状態変更イベント処理
        /// </summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベント引数</param>
        private void ApplicationData_Change(object sender, Core.D3ViewerApplicationDataChangedEventArgs e)
        {
            // 印刷状態変更
            if (e.ChangedData == Core.D3ViewerApplicationChangedData.PrintMode)
            {
                // 再描画
                this.chartOperator.Refresh();
            }
        }

        private void ChartDrawingData_ProfileLineChanged(object sender, EventArgs e)
        {
            this.UpdateChartLine();
        }

        /// <summary>
        /// プロファイル線のグラフ用データの更新を一時的に停止する
        /// </summary>
        public void SuspendUpdateChartLine()
        {
            // While suspended, profile-line and calibration changes are dropped, not queued;
            // resuming does not rebuild anything, so UpdateChartLine must be called afterwards to
            // pick up changes made in the meantime.
            this.IsUpdateChartLineSuspending = true;
        }

        /// <summary>
        /// プロファイル線のグラフ用データの更新を再開する。
        /// </summary>
        public void ResumeUpdateChartLine()
        {
            this.IsUpdateChartLineSuspending = false;
        }

        /// <summary>
        /// 呼び出されたタイミングで線グラフの情報を更新する。
        /// </summary>
        public void UpdateChartLine()
        {
            if (this.IsUpdateChartLineSuspending)
            {
                return;
            }

            // すでに描画されているデータは削除する
            this.sectionLines.ForEach(line =>
            {
                // Existing series are emptied but kept, so the loop below reuses them instead of
                // creating new ones.
                line.Clear();
            });

            // 子セクション領域データから、描画用のデータを作成する
            var sectionData = this.chartDrawingData.ProfileLines;
            // With no profile lines, the emptied series stay on the chart and the axes range is
            // left unchanged.
            if (sectionData.Length == 0)
            {
                return;
            }

            // セクションの数だけ用意する
            for (int i = this.sectionLines.Count; i < sectionData.Length; i++)
            {
                // Series are only added here: going from 2 lines to 3 creates one new series,
                // while going from 3 to 2 leaves the third series empty on the chart.
                var line = AppProperties.M3DConfig.ProfileConfig.ChartLineStyle.CreateLine();
                line.Clear();

                this.sectionLines.Add(line);
                // Each new series goes into both sectionLines and the chart, so index i refers to
                // profile line i in both.
                this.chart.Chart.Series.Add(line);
            }

            // 線データセット
            for (var i = 0; i < sectionData.Length; i++)
            {
                var lineData = sectionData[i];
                var line = lineData.Line;
                var chartLine = this.sectionLines[i];
                // EndUpdate is called in finally, so the series does not stay in update mode if a
                // conversion throws partway through.
                chartLine.BeginUpdate();
                try
                {
                    //指定セクションのプロファイル線データ群
                    var data = line.SectionDataNm;
                    //プロファイル点数
                    var dataCnt = data.Count;
                    for (var j = 0; j < dataCnt; j++)
                    {
                        // 単位をグラフ表示用の単位へ変換を行って、
                        // 折れ線用データに追加していく
                        var xDataNm = data.XArray[j];
                        // Samples are stored in nm and converted to the current axis units, so the
                        // axis values are read in calibration units.
                        var yDataNm = data.YArray[j];

                        //ｘのデータ変換
                        xDataNm = D3Measurement.Calibration.Convert(
                            xDataNm,
                            D3Measurement.CalibrationUnit.Nm,
                            this.XAxisUnit);

                        // ｙのデータ変換
                        yDataNm = D3Measurement.Calibration.Convert(
                            yDataNm,
                            D3Measurement.CalibrationUnit.Nm,
                            this.YAxisUnit);

                        //折れ線グラフへ追加
                        chartLine.Add(xDataNm, yDataNm);
                    }

                    chartLine.LinePen.Color = lineData.LineColor;
                    // Only the first line uses the configured width; every later line is drawn
                    // with width 1.
                    if (i == 0)
                    {
                        chartLine.LinePen.Width = this.chartSetting.ProfileLineWidth;
                    }
                    else
                    {
                        chartLine.LinePen.Width = 1;
                    }

                }
                finally
                {
                    chartLine.EndUpdate();
                }
            }

            // 凡例は表示しない
            this.chart.Chart.Legend.Visible = false;

            // 描画範囲はセクション領域の描画範囲を参照して、やっているので本当はいらないが、
            // 初期値にすることもあるので実行しておく
            this.chartOperator.InitializeAxesRange(this.commands.OriginalRatioCommand.Checked);

            // 描画更新
            this.chart.Chart.Invalidate();
        }
        #endregion
    }
}
