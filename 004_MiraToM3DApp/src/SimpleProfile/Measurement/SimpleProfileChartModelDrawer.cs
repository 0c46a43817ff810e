/*
 * Draws profile measurement results and figures on top of the 3D chart each time the chart
 * finishes drawing. The constructor builds one editing-mark drawer and one label drawer, and
 * shares them among five dispatchers. Initialize hooks the chart and setting events and copies the
 * setting values into each dispatcher's template drawers. On every after-draw pass, the template
 * drawer for each figure is cloned, given its width, point size and editing-mark flag, then drawn
 * in layers. The layer order is: unselected results, defined figures, the selected result,
 * additional figures, guide figures, and finally the collection's figures. Each clone is recorded
 * per figure, and the curve figures among them are handed to the chart drawing data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.SimpleProfile.ProfileChart;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;
using MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Height;
using MiraTo.D3Measurement.SimpleProfile.Measurement.StepHigh;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Width;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Comparison;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;

namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    /// <summary>
    /// Callers set the results, figures, selection and units, and call Initialize, before the chart
    /// repaints; Uninitialize detaches the same handlers.
    /// </summary>
    internal class SimpleProfileChartModelDrawer
    {
        /// <summary>
        /// Holds colors, widths and sizes. The width and size properties below read it on every
        /// access, so a changed value takes effect at the next draw.
        /// </summary>
        private SimpleProfileChartSetting chartSetting; // 描画設定

        // 描画器
        private SimpleProfileFigureDrawerDispatcher figureDispatcher; // 図形描画ディスパッチャ
        /// <summary>
        /// Its template color is overwritten on each clone from the result's type color, so only
        /// its other settings matter.
        /// </summary>
        private SimpleProfileFigureDrawerDispatcher measurementFigureDispather; // 測定結果図形描画ディスパッチャ
        /// <summary>
        /// Its templates get the additional-line color and width from the settings. Draw code does
        /// not override these per figure.
        /// </summary>
        private SimpleProfileFigureDrawerDispatcher additionalFigureDispatcher; // 補助図形描画ディスパッチャ
        /// <summary>
        /// Used when a figure implements the base interface but not the meas one, because the meas
        /// check comes first.
        /// </summary>
        private SimpleProfileFigureDrawerDispatcher stepHighBaseFigureDispatcher; // ステップ差（基準線）図形描画ディスパッチャ
        /// <summary>
        /// Takes any figure implementing the meas interface, even one that also implements the base
        /// interface.
        /// </summary>
        private SimpleProfileFigureDrawerDispatcher stepHighMeasureFigureDispatcher; // ステップ差（測定線）図形描画ディスパッチャ
        /// <summary>
        /// One instance is passed to the label drawer and all five dispatchers, so setting its
        /// color and size once reaches all of them.
        /// </summary>
        private SimpleProfileFigureEditingMarkDrawer editingMarkDrawer; // 編集マーク描画器
        private SimpleProfileLabelDrawer labelDrawer; // ラベル描画器

        // チャートに表示中の結果/図形
        private ISimpleProfileResult[] results; // 測定結果
        /// <summary>
        /// Drawn with the normal width and without editing marks.
        /// </summary>
        private ISimpleProfileFigure[] figures; // 図形データ

        // 測定結果毎の色
        private Color MeasurementResultDefaultColor { get; } = Color.Navy;
        /// <summary>
        /// Keyed by result type, which may be a base class or interface.
        /// GetMasurementResultFigureColor resolves through it.
        /// </summary>
        private Dictionary<Type, Color> measurementResultColors;

        // 表示設定
        private MeasurementResultString measurementResultString; // 測定結果テキスト設定
        private MeasurementItemFilter measurementItemFilter; // 測定項目フィルタ

        /// <summary>
        /// Copied into the chart graphics at the start of each after-draw pass.
        /// </summary>
        public CalibrationUnit XUnit { private get; set; } // X軸単位
        public CalibrationUnit YUnit { private get; set; } // Y軸単位

        /// <summary>
        /// Like the sizes below, it is read live from chartSetting rather than cached.
        /// </summary>
        private int LineWidth   // 図形線幅
        {
            get { return chartSetting.FigureLineWidth; }
        }
        private int HighlightingLineWidth   // 図形選択時線幅
        {
            get { return chartSetting.SelectedFigureLineWidth; }
        }
        private int PointSize   // 点のサイズ
        {
            get { return chartSetting.PointSize; }
        }
        private int HighlightingPointSize   // 選択時の点のサイズ
        {
            get { return chartSetting.SelectedPointSize; }
        }
        private bool EditingMarkVisible // 編集点の表示/非表示
        {
            get { return chartSetting.EditingMarkVisible; }
        }

        /// <summary>
        /// 選択中の結果
        /// </summary>
        public ISimpleProfileResult SelectedResult { private get; set; }

        /// <summary>
        /// 生成した図形と描画器の関連付け。描画器のパラメータが設定されている。
        /// </summary>
        public ReadOnlyDictionary<ISimpleProfileFigure, ISimpleProfileFigureDrawer> Drawers
        {
            get
            {
                // ReadOnlyDictionary wraps the live dictionary instead of copying it. A held
                // wrapper therefore shows later draws, and is emptied at the start of each pass.
                return new ReadOnlyDictionary<ISimpleProfileFigure, ISimpleProfileFigureDrawer>(drawers);
            }
        }
        /// <summary>
        /// Maps each figure to the clone last used for it. A figure drawn twice in one pass keeps
        /// only the later clone.
        /// </summary>
        private Dictionary<ISimpleProfileFigure, ISimpleProfileFigureDrawer> drawers; 

        /// <summary>
        /// M3Dの3Dチャート
        /// </summary>
        private ChartControlSet Chart { get; }

        /// <summary>
        /// 各図形の表示データ
        /// </summary>
        private SimpleProfileDrawingFigureCollection Figures { get; }

        /// <summary>
        /// 結果ラベルを検索するインスタンス
        /// </summary>
        private ISimpleProfileResultLabelFinder Labels { get; }

        /// <summary>
        /// Receives the curve figures drawn in each pass.
        /// </summary>
        private SimpleProfileChartDrawingData chartDrawingData;    // チャート描画データ

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="chart">M3DのChart</param>
        /// <param name="chartSetting">描画設定</param>
        /// <param name="figures">描画する図形状態管理</param>
        /// <param name="labels">結果の種類から対応するラベルを検索する</param>
        /// <param name="measurementResultString">測定結果テキスト設定</param>
        /// <param name="measurementItemFilter">測定項目フィルタ</param>
        /// <param name="chartDrawingData">チャートに表示する図形データ</param>
        public SimpleProfileChartModelDrawer(ChartControlSet chart,
                                            SimpleProfileChartSetting chartSetting,
                                            SimpleProfileDrawingFigureCollection figures,
                                            ISimpleProfileResultLabelFinder labels,
                                            MeasurementResultString measurementResultString,
                                            MeasurementItemFilter measurementItemFilter,
                                            SimpleProfileChartDrawingData chartDrawingData)
        {
            Chart = chart;
            this.chartSetting = chartSetting;
            Figures = figures;
            Labels = labels;
            this.chartDrawingData = chartDrawingData;
            this.measurementResultString = measurementResultString;
            this.measurementItemFilter = measurementItemFilter;
            // Empty arrays let the after-draw loops run before SetResults or SetFigures is called.
            results = new ISimpleProfileResult[0];
            this.figures = new ISimpleProfileFigure[0];

            // Created first because the label drawer and every dispatcher take it.
            editingMarkDrawer = new SimpleProfileFigureEditingMarkDrawer();
            labelDrawer = new SimpleProfileLabelDrawer(editingMarkDrawer, this.measurementResultString, this.measurementItemFilter);
            figureDispatcher = new SimpleProfileFigureDrawerDispatcher(editingMarkDrawer, labelDrawer);
            additionalFigureDispatcher = new SimpleProfileFigureDrawerDispatcher(editingMarkDrawer, labelDrawer);
            stepHighBaseFigureDispatcher = new SimpleProfileFigureDrawerDispatcher(editingMarkDrawer, labelDrawer);
            stepHighMeasureFigureDispatcher = new SimpleProfileFigureDrawerDispatcher(editingMarkDrawer, labelDrawer);
            measurementFigureDispather = new SimpleProfileFigureDrawerDispatcher(editingMarkDrawer, labelDrawer);

            measurementResultColors = new Dictionary<Type, Color>();
            drawers = new Dictionary<ISimpleProfileFigure, ISimpleProfileFigureDrawer>();
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        public void Initialize()
        {
            // Each call adds one more set of handlers, so pair each Initialize with one
            // Uninitialize.
            Chart.Chart.M3DChartAfterDraw += new Steema.TeeChart.PaintChartEventHandler(Chart_AfterDraw);
            measurementResultString.DecimalDigitsChanged += MeasurementResultString_DecimalDigitsChanged;
            measurementItemFilter.Changed += MeasurementItemFilter_Changed;
            chartSetting.PropertyChanged += ChartSetting_PropertyChanged;
            // Pushes the current settings into the template drawers and invalidates the chart.
            SetDrawSettingToDrawer();
        }
        /// <summary>
        /// 後処理。
        /// </summary>
        public void Uninitialize()
        {
            Chart.Chart.M3DChartAfterDraw -= Chart_AfterDraw;
            measurementResultString.DecimalDigitsChanged -= MeasurementResultString_DecimalDigitsChanged;
            measurementItemFilter.Changed -= MeasurementItemFilter_Changed;
            chartSetting.PropertyChanged -= ChartSetting_PropertyChanged;
        }

        /// <summary>
        /// 表示する測定結果を設定。
        /// </summary>
        /// <param name="results">測定結果。</param>
        public void SetResults(ISimpleProfileResult[] results)
        {
            // Null becomes an empty array. A non-null array is kept by reference, so the caller's
            // later edits to it show at the next draw.
            if (results == null)
            {
                this.results = new ISimpleProfileResult[0];
                return;
            }
            this.results = results;
        }

        /// <summary>
        /// 表示する図形を設定。
        /// </summary>
        /// <param name="figures">図形。</param>
        public void SetFigures(ISimpleProfileFigure[] figures)
        {
            // Same null rule as SetResults. The array is drawn with normal width and no editing
            // marks.
            if (figures == null)
            {
                this.figures = new ISimpleProfileFigure[0];
                return;
            }
            this.figures = figures;
        }

        /// <summary>
        /// 図形描画器の有効無効設定。
        /// </summary>
        /// <typeparam name="T">設定する図形。</typeparam>
        /// <param name="enabled">true:有効、false:無効</param>
        public void SetFigureDrawerEnabled<T>(bool enabled) where T : ISimpleProfileFigure
        {
            // Changes the template only in figureDispatcher. Figures routed through the step,
            // additional or measurement dispatchers are unaffected.
            figureDispatcher.Dispatch(typeof(T)).Enabled = enabled;
        }

        /// <summary>
        /// 図形の色を設定。
        /// </summary>
        /// <typeparam name="T">設定する図形。</typeparam>
        /// <param name="color">設定する色。</param>
        public void SetFigureColor<T>(Color color) where T : ISimpleProfileFigure
        {
            // Applies to the template in figureDispatcher only. SetDrawSettingToDrawer calls this,
            // so a later setting change overwrites a color set here.
            figureDispatcher.Dispatch(typeof(T)).Color = color;
        }

        /// <summary>
        /// Looks up an exact type match first. Otherwise it returns the first entry whose key is an
        /// implemented interface or a base class, and Navy if nothing matches. For example, a
        /// subclass of SimpleProfileWidthResult with no entry of its own gets WidthColor. If
        /// several base entries match, whichever the dictionary enumerates first wins.
        /// </summary>
        private Color GetMasurementResultFigureColor(ISimpleProfileResult result)
        {

            // 完全一致
            Type resultType = result.GetType();
            if (measurementResultColors.ContainsKey(resultType))
            {
                return measurementResultColors[resultType];
            }

            // 基底クラス、実装インターフェース探し
            foreach (var kvp in measurementResultColors)
            {
                Type type = kvp.Key;
                if (type.IsInterface)
                {
                    if (resultType.GetInterfaces().Contains(type))
                    {
                        return kvp.Value;
                    }
                }
                else
                {
                    if (resultType.IsSubclassOf(type))
                    {
                        return kvp.Value;
                    }
                }
            }

            // 一致なし
            return MeasurementResultDefaultColor;
        }

        /// <summary>
        /// Runs after each chart paint, overlaying all figures in layers. Later layers draw over
        /// earlier ones.
        /// </summary>
        private void Chart_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
        {
            // Cleared so that Drawers holds only the clones from this pass.
            drawers.Clear();

            // Wraps the TeeChart 3D graphics together with the axis units used for drawing.
            ProfileChartGraphics graphics = new ProfileChartGraphics(Chart, g);
            graphics.XAxisUnit = XUnit;
            graphics.YAxisUnit = YUnit;

            // The selected result is skipped here and drawn later with highlighting, so it sits
            // above the others.
            foreach (ISimpleProfileResult result in results)
            {
                IEnumerable<SimpleProfileResultLabel> labels = Labels.Find(result);
                if (result != SelectedResult)
                {
                    // 非選択の結果
                    DrawResultFigure(graphics, result, labels, false);
                }
            }

            // 図形定義
            foreach (ISimpleProfileFigure figure in figures)
            {
                // ステップ差（最大線）と（平均線）はそれぞれ専用の色を設定できる
                SimpleProfileFigureDrawerDispatcher dispather = figureDispatcher;
                // The meas interface is tested before the base one, so a figure implementing both
                // goes to the meas dispatcher.
                if (figure is ISimpleProfileStepHighMeasFigure)
                {
                    dispather = stepHighMeasureFigureDispatcher;
                }
                else if (figure is ISimpleProfileStepHighBaseFigure)
                {
                    dispather = stepHighBaseFigureDispatcher;
                }

                ISimpleProfileFigureDrawer drawer = CreateDrawer(dispather, figure);
                // Defined figures never show editing marks and use the normal width.
                drawer.IsDrawEditingMark = false;
                drawer.LineWidth = LineWidth;

                // Only point drawers have a point size; other drawers keep their template's
                // values.
                if (drawer is ISimpleProfilePointDrawer)
                {
                    ((ISimpleProfilePointDrawer)drawer).PointSize = PointSize;
                }

                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // ハイライト表示中の図形(ラベルを含む)
            if(SelectedResult!=null)
            {
                // Drawn after the defined figures with highlighting sizes. A SelectedResult that
                // is not in the results array is still drawn here.
                IEnumerable<SimpleProfileResultLabel> labels = Labels.Find(SelectedResult);
                DrawResultFigure(graphics, SelectedResult, labels, true);
            }

            // 補助図形
            foreach (ISimpleProfileFigure figure in Figures.AdditionalFigures)
            {
                // No width or size override, so the additional-line settings from the template
                // apply.
                ISimpleProfileFigureDrawer drawer = CreateDrawer(additionalFigureDispatcher, figure);
                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // ガイド図形（サブモード＞ガイド）
            foreach (ISimpleProfileFigure figure in Figures.GuideFigures)
            {
                // Guide figures always use figureDispatcher, even step-type figures.
                ISimpleProfileFigureDrawer drawer = CreateDrawer(figureDispatcher, figure);
                drawer.IsDrawEditingMark = false;
                drawer.LineWidth = LineWidth;

                if (drawer is ISimpleProfilePointDrawer)
                {
                    ((ISimpleProfilePointDrawer)drawer).PointSize = PointSize;
                }

                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // 図形（編集中は編集点を表示）
            foreach (ISimpleProfileFigure figure in Figures.Figures)
            {
                // Only the figure being edited gets editing marks, and only when the setting makes
                // them visible.
                bool selected = Figures.IsEditing(figure);

                // ステップ差（最大線）と（平均線）はそれぞれ専用の色を設定できる
                SimpleProfileFigureDrawerDispatcher dispather = figureDispatcher;
                if (figure is ISimpleProfileStepHighMeasFigure)
                {
                    dispather = stepHighMeasureFigureDispatcher;
                }
                else if (figure is ISimpleProfileStepHighBaseFigure)
                {
                    dispather = stepHighBaseFigureDispatcher;
                }

                ISimpleProfileFigureDrawer drawer = CreateDrawer(dispather, figure);
                drawer.IsDrawEditingMark = selected && EditingMarkVisible;
                // Every figure in this collection uses the highlighting width, whether it is being
                // edited or not.
                drawer.LineWidth = HighlightingLineWidth;
                if (drawer is ISimpleProfilePointDrawer)
                {
                    ((ISimpleProfilePointDrawer)drawer).PointSize = HighlightingPointSize;
                }

                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // 表示中の描画データを上書き

            ISimpleProfileCurve[] curves = drawers
                            .Values
                            .Where(d => d is ISimpleProfileCurveDrawer)
                            .Select(d => (ISimpleProfileCurve)d.Figure)
                            .ToArray();

            // Gathers the figures of curve drawers from this pass, each once because the
            // dictionary is keyed by figure. The cast to ISimpleProfileCurve throws if a curve
            // drawer holds a non-curve figure.
            chartDrawingData.SetCurves(curves);
        }

        /// <summary>
        /// Draws one result in layers: additional figures, plain figures, tool figures, measurement
        /// figures in the result's color, then labels.
        /// </summary>
        private void DrawResultFigure(ProfileChartGraphics graphics,
                                       ISimpleProfileResult result,
                                       IEnumerable<SimpleProfileResultLabel> labels,
                                       bool selected)
        {
            // Selected results use the highlighting width and point size, and unselected ones use
            // the normal values.
            int lineWidth = selected ? HighlightingLineWidth : LineWidth;
            int pointSize = selected ? HighlightingPointSize : PointSize;


            // 補助図形を最初に書く。
            foreach (ISimpleProfileFigure figure in result.AdditionalFigures)
            {
                ISimpleProfileFigureDrawer drawer = CreateDrawer(additionalFigureDispatcher, figure);
                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // ツール図形とそれ以外の図形を区別
            List<ISimpleProfileFigure> nonMeasurementFigures = new List<ISimpleProfileFigure>();
            // When the result is not selected, this list stays empty, so every figure in
            // result.Figures goes through the plain loop below.
            if (selected) // 未選択にツール図形は存在しない
            {
                nonMeasurementFigures.AddRange(result.Tool);
            }
            // Except drops the tool figures and also yields each remaining figure once. A figure
            // listed twice in result.Figures is therefore drawn once.
            foreach (ISimpleProfileFigure figure in new List<ISimpleProfileFigure>(result.Figures).Except(nonMeasurementFigures).ToList())
            {
                // ステップ差（最大線）と（平均線）はそれぞれ専用の色を設定できる
                SimpleProfileFigureDrawerDispatcher dispather = figureDispatcher;
                if (figure is ISimpleProfileStepHighMeasFigure)
                {
                    dispather = stepHighMeasureFigureDispatcher;
                }
                else if (figure is ISimpleProfileStepHighBaseFigure)
                {
                    dispather = stepHighBaseFigureDispatcher;
                }

                ISimpleProfileFigureDrawer drawer = CreateDrawer(dispather, figure);
                drawer.IsDrawEditingMark = false;
                drawer.LineWidth = lineWidth;

                if (drawer is ISimpleProfilePointDrawer)
                {
                    ((ISimpleProfilePointDrawer)drawer).PointSize = pointSize;
                }

                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // ツール図形
            foreach (ISimpleProfileFigure figure in nonMeasurementFigures)
            {
                // ステップ差（最大線）と（平均線）はそれぞれ専用の色を設定できる
                SimpleProfileFigureDrawerDispatcher dispather = figureDispatcher;
                if (figure is ISimpleProfileStepHighMeasFigure)
                {
                    dispather = stepHighMeasureFigureDispatcher;
                }
                else if (figure is ISimpleProfileStepHighBaseFigure)
                {
                    dispather = stepHighBaseFigureDispatcher;
                }

                ISimpleProfileFigureDrawer drawer = CreateDrawer(dispather, figure);
                // Tool figures exist only for a selected result, so here editing marks depend only
                // on the visibility setting.
                drawer.IsDrawEditingMark = EditingMarkVisible;
                drawer.LineWidth = lineWidth;

                if (drawer is ISimpleProfilePointDrawer)
                {
                    ((ISimpleProfilePointDrawer)drawer).PointSize = pointSize;
                }

                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // 測定線は最後に上書きする。
            Color figureColor = GetMasurementResultFigureColor(result);
            // A tool figure that is also a measurement figure is drawn twice. Drawers keeps the
            // clone from this loop.
            foreach (ISimpleProfileFigure figure in result.MeasurementFigures)
            {
                ISimpleProfileFigureDrawer drawer = CreateDrawer(measurementFigureDispather, figure);
                // Remove returns true only for the first occurrence. A measurement figure listed
                // twice therefore shows editing marks on its first draw only.
                if (nonMeasurementFigures.Remove(figure))
                {
                    // ツール図形
                    drawer.IsDrawEditingMark = EditingMarkVisible;
                }
                else
                {
                    // ツール図形が紐付けられているときは選択状態でも編集点は表示しない
                    drawer.IsDrawEditingMark = false;
                }
                drawer.LineWidth = lineWidth;

                if (drawer is ISimpleProfilePointDrawer)
                {
                    ((ISimpleProfilePointDrawer)drawer).PointSize = pointSize;
                }
                else if (drawer is SimpleProfileSegmentDrawer)
                {
                    ((SimpleProfileSegmentDrawer)drawer).IsStartCapArrow = true;
                    ((SimpleProfileSegmentDrawer)drawer).IsEndCapArrow = true;
                }

                // Set on the clone, so the shared template color in measurementFigureDispather is
                // left unchanged.
                drawer.Color = figureColor;
                drawer.Figure = figure;
                drawer.Draw(graphics);
            }

            // ラベル
            foreach (SimpleProfileResultLabel figure in labels)
            {
                // Labels go through figureDispatcher as figures. Editing marks appear only on
                // labels of the selected result when marks are visible.
                ISimpleProfileFigureDrawer drawer = CreateDrawer(figureDispatcher, figure);
                drawer.IsDrawEditingMark = selected && EditingMarkVisible;
                drawer.Figure = figure;
                drawer.Draw(graphics);
            }
        }

        private void MeasurementResultString_DecimalDigitsChanged(object sender, EventArgs e)
        {
            // The label drawer holds this same settings instance, so a repaint is enough to show
            // the new digit count.
            Chart.Chart.Invalidate();
        }

        private void MeasurementItemFilter_Changed(object sender, EventArgs e)
        {
            // The label drawer holds this filter instance, so the repaint picks up the change.
            Chart.Chart.Invalidate();
        }

        private void ChartSetting_PropertyChanged(object sender, SettingPropertyChangedEventArgs e)
        {
            // Any setting change reapplies every color, width, mark and font value, then
            // invalidates the chart.
            SetDrawSettingToDrawer();
        }

        /// <summary>
        /// Writes setting values into the template drawers and the shared editing-mark and label
        /// drawers. Clones made in later passes start from these values.
        /// </summary>
        private void SetDrawSettingToDrawer()
        {
            // 図形の色・線の幅

            /// 補助線
            SetColorToAllDrawer(additionalFigureDispatcher , chartSetting.AdditionalLineColor);
            // Only the additional dispatcher gets a template width. Other widths are set per clone
            // at draw time.
            SetLineWidthToAllDrawer(additionalFigureDispatcher , chartSetting.AdditionalLineWidth);

            /// ステップ差
            SetColorToAllDrawer(stepHighBaseFigureDispatcher , chartSetting.StepHighBaseSectionColor);
            // Only colors are set for the step dispatchers; their widths come per clone at draw
            // time.
            SetColorToAllDrawer(stepHighMeasureFigureDispatcher , chartSetting.StepHighMeasSectionColor);

            // 図形の色
            SetFigureColor<ISimpleProfilePoint>(chartSetting.PointColor);
            // Each call sets the template that figureDispatcher returns for the given type.
            SetFigureColor<ISimpleProfileLine>(chartSetting.LineColor);
            SetFigureColor<ISimpleProfileHorizontalLine>(chartSetting.HorizontalLineColor);
            // The segment type shares the horizontal line color.
            SetFigureColor<SimpleProfileHorizontalSegment>(chartSetting.HorizontalLineColor);
            SetFigureColor<ISimpleProfileVerticalLine>(chartSetting.VerticalLineColor);
            // Alpha 50 out of 255 makes both comparison areas roughly 20% opaque, so the profile
            // stays visible beneath them.
            SetFigureColor<SimpleProfileUpperAreaPolygon>(Color.FromArgb(50, chartSetting.ComparisonUpperAreaColor));
            SetFigureColor<SimpleProfileLowerAreaPolygon>(Color.FromArgb(50, chartSetting.ComparisonLowerAreaColor));
            SetFigureColor<ISimpleProfileCircle>(chartSetting.CircleColor);


            // 測定結果の色
            SetMeasurementFigureColor<SimpleProfileMaxMinHeightResult>(chartSetting.MaxMinHeightColor);
            // These colors are stored by result type and resolved per result at draw time, not
            // pushed into a dispatcher.
            SetMeasurementFigureColor<SimpleProfileHeightResult>(chartSetting.HeightColor);
            SetMeasurementFigureColor<SimpleProfileStepHighResult>(chartSetting.StepHighColor);
            SetMeasurementFigureColor<SimpleProfileWidthResult>(chartSetting.WidthColor);
            SetMeasurementFigureColor<SimpleProfileAngleResult>(chartSetting.AngleColor);
            SetMeasurementFigureColor<SimpleProfileComparisonResult>(chartSetting.ComparisonColor);
            SetMeasurementFigureColor<SimpleProfileCircleResult>(chartSetting.RadiusColor);


            // 編集マーク
            editingMarkDrawer.Color = chartSetting.EditingMarkColor;
            // Set once on the shared instance, which covers the label drawer and every dispatcher.
            editingMarkDrawer.Size = chartSetting.EditingMarkSize;

            // ラベル
            labelDrawer.Font = chartSetting.MeasurementLabelFont;
            // Label font and colors are applied to the single label drawer that all dispatchers
            // share.
            labelDrawer.ForeColor = chartSetting.MeasurementLabelForeColor;
            labelDrawer.BackColor = chartSetting.MeasurementLabelBackColor;

            // 再描画
            Chart.Chart.Invalidate();
        }


        /// <summary>
        /// Replaces any earlier color for the same type.
        /// </summary>
        private void SetMeasurementFigureColor<T>(Color color) where T : ISimpleProfileResult
        {
            measurementResultColors[typeof(T)] = color;
        }

        /// <summary>
        /// Sets the color on every template in the dispatcher, regardless of figure type.
        /// </summary>
        private static void SetColorToAllDrawer(SimpleProfileFigureDrawerDispatcher dispatcher, Color color)
        {
            foreach (ISimpleProfileFigureDrawer drawer in dispatcher.Drawers)
            {
                drawer.Color = color;
            }
        }

        /// <summary>
        /// Used only for the additional dispatcher, whose width is not overridden per figure.
        /// </summary>
        private static void SetLineWidthToAllDrawer(SimpleProfileFigureDrawerDispatcher dispatcher, int lineWidth)
        {
            foreach (ISimpleProfileFigureDrawer drawer in dispatcher.Drawers)
            {
                drawer.LineWidth = lineWidth;
            }
        }

        /// <summary>
        /// Clones the dispatcher's template so per-figure settings do not alter the template. The
        /// clone is recorded under the figure, and a later draw of the same figure in the pass
        /// replaces it.
        /// </summary>
        private ISimpleProfileFigureDrawer CreateDrawer(SimpleProfileFigureDrawerDispatcher dispatcher, ISimpleProfileFigure figure)
        {
            ISimpleProfileFigureDrawer originalDrawer = dispatcher.Dispatch(figure);
            ISimpleProfileFigureDrawer clonedDrawer = (ISimpleProfileFigureDrawer)originalDrawer.Clone();
            drawers[figure] = clonedDrawer;
            return clonedDrawer;
        }
    }
}
