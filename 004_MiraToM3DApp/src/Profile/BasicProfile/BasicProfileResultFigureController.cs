/*
 * Keeps width and height figures for each basic profile result and draws those of the selected
 * result on the profile chart. Adding a result to the collection creates its height and width
 * figures, and removing it drops them; both happen only for results without a comparison result.
 * DrawChart shows figures only when the selected result matches CurrentProfileResult in profile
 * line, heights and vertical cursors. It colors them by pointer state and draws them inside the
 * clipped plot area. Initialize and Uninitialize attach and detach the figure operation on the
 * chart.
 */
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.Common.ControlOperation;

namespace MiraTo.M3DApp.Profile.BasicProfile
{
    /// <summary>
    /// プロファイル計測結果図形コントローラー。
    /// </summary>
    internal class BasicProfileResultFigureController
    {
        /// <summary>対象となるチャートコントロール</summary>
        private MiraTo.M3DUI.Profile.ChartControlSet chartControl;
        /// <summary>計測結果</summary>
        private ResultCollection results;
        /// <summary>図形コレクション</summary>
        private ChartFigureManager figures;
        /// <summary>このクラスが操作に使用するマネージャ</summary>
        private readonly M3DControlOperationManager operationManager;
        /// <summary>図形操作クラス</summary>
        private readonly ProfileResultFigureOperation figureOperation;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BasicProfileResultFigureController(MiraTo.M3DUI.Profile.ChartControlSet _chartControl, ResultCollection _results,ProfileChartDrawingSetting _drawingSetting)
        {
            this.DrawingSetting = _drawingSetting;
            this.chartControl = _chartControl;
            this.results = _results;
            // Figures follow the result collection only through these events; results already in
            // the collection when the controller is built get no figures from here.
            this.results.Added += new ResultCollectionEventHandler(results_Added);
            this.results.Removed += new ResultCollectionEventHandler(results_Removed);
            this.figures = new ChartFigureManager();

            // The figure operation shares the figure manager that DrawChart reads, so both work on
            // the same figures.
            this.operationManager = new M3DControlOperationManager(_chartControl.Chart);
            this.figureOperation = new ProfileResultFigureOperation(_chartControl, figures);
        }
        /// <summary>計測を表示するプロファイルのソース情報を返却もしくは設定する。</summary>
        public ProfileResult CurrentProfileResult
        {
            // Stored on the figure operation rather than here; DrawChart compares the selected
            // result against it.
            get { return this.figureOperation.CurrentProfileResult; }
            set { this.figureOperation.CurrentProfileResult = value; }
        }
        /// <summary>描画設定</summary>
        private ProfileChartDrawingSetting DrawingSetting { get; set; }
        /// <summary>
        /// 初期。
        /// </summary>
        public void Initialize()
        {
            // Until this runs, the figure operation is not set on the chart's operation manager;
            // Uninitialize reverses this by setting no operation.
            this.operationManager.SetOperation(this.figureOperation);
        }
        /// <summary>
        /// 解放する。
        /// </summary>
        public void Uninitialize()
        {
            this.operationManager.SetOperation(null);
        }
        /// <summary>
        /// プロファイルチャートの図形を描画する。
        /// </summary>
        public void DrawChart(Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit)
        {
            ProfileResult selectedProfile = null;
            ProfileResult result = results.SelectedResult as ProfileResult;
            // A candidate must be a profile result with no comparison profile whose profile line
            // matches the current one.
            if (result != null && result.ComparisonProfile == null && result.IsSameProfileLine(CurrentProfileResult))
            {
                //フィギュアマネージャでは比較対象の情報は扱っていないので、プロファイルラインと高さ情報だけで
                //比較し、同じだったら選択状態とみなす。
                ProfileLine target1 = result.ProfileLine;
                ProfileLine target2 = this.CurrentProfileResult.ProfileLine;
                // Heights are compared with exact double equality, so any difference in either
                // height or either vertical cursor leaves nothing selected.
                if (result.MeasurementHeightY1 == this.CurrentProfileResult.MeasurementHeightY1 &&
                    result.MeasurementHeightY2 == this.CurrentProfileResult.MeasurementHeightY2 &&
                    target1.VerticalCursor1 == target2.VerticalCursor1 &&
                    target1.VerticalCursor2 == target2.VerticalCursor2)
                {
                    //選択状態
                    selectedProfile = result;
                }
            }
            //選択されていなかったら、すべて表示状態を不可にする。
            if (selectedProfile == null)
            {
                // No clipping or graphics wrapper is set up on this path; every figure is only
                // hidden.
                foreach (IMeasurementValueFigure figure in this.figures.MeasurementValueFigures)
                {
                    figure.Visible = false;
                }
                return;
            }

            // One wrapper per call carries the axis units that the figures convert into while
            // drawing.
            ProfileChartGraphics chartGraphics = new ProfileChartGraphics(chartControl, g);
            chartGraphics.XAxisUnit = xUnit;
            chartGraphics.YAxisUnit = yUnit;
            //チャートの描画エリア以外に描かないようにクリッピングする。
            g.ClipRectangle(chartControl.DisplayChartBounds);
            try
            {
                Color highlightColor = this.DrawingSetting.LineHighlightColor;
                // Figures are looked up per result; the selected result is found by reference
                // comparison with the SelectedResult object.
                foreach (IMeasurementResult target in this.figures.MeasurementResults)
                {
                    if (target != selectedProfile)
                    {
                        //選択アイテムでなければ表示状態不可にする。
                        foreach (IMeasurementValueFigure figure in this.figures[target])
                        {
                            figure.Visible = false;
                        }
                    }
                    else
                    {
                        //選択アイテムは、そのアイテムの図形を表示する。
                        foreach (IMeasurementValueFigure figure in this.figures[target])
                        {
                            figure.Visible = true;

                            if (figure is BasicProfileWidthFigure)
                            {
                                BasicProfileWidthFigure basicProfileWidth = (BasicProfileWidthFigure)figure;
                                // A pointed width figure uses the highlight color; otherwise it
                                // takes the first vertical cursor's color.
                                basicProfileWidth.Color = basicProfileWidth.IsPointed ? highlightColor : this.chartControl.VCursor1.Color;
                            }
                            else if (figure is BasicProfileHeightFigure)
                            {
                                BasicProfileHeightFigure basicProfileHeight = (BasicProfileHeightFigure)figure;
                                // Height figures likewise fall back to the first horizontal
                                // cursor's color.
                                basicProfileHeight.Color = basicProfileHeight.IsPointed ? highlightColor : this.chartControl.HCursor1.Color;
                            }

                            //計測値図形を描画する。
                            figure.Draw(chartGraphics);
                        }
                    }
                }
            }
            finally
            {
                //描画が終わったら、クリッピングを解除する。
                g.UnClip();
            }
        }

        /// <summary>
        /// 結果が削除された時。
        /// </summary>
        private void results_Removed(object sender, ResultCollectionEventArgs args)
        {
            foreach (IMeasurementResult result in args.Results)
            {
                if (result is ProfileResult)
                {
                    ProfileResult profile = (ProfileResult)result;
                    // Mirrors results_Added: only results without a comparison result ever
                    // received figures.
                    if (profile.ComparisonResult == null)
                    {
                        //図形を削除する。
                        this.figures.Remove(profile);
                    }
                }
            }
        }
        /// <summary>
        /// 結果が追加された時。
        /// </summary>
        private void results_Added(object sender, ResultCollectionEventArgs args)
        {
            foreach (IMeasurementResult result in args.Results)
            {
                if (result is ProfileResult)
                {
                    ProfileResult profile = (ProfileResult)result;
                    // Each qualifying result gets one height figure and one width figure, stored
                    // together under that result.
                    if (profile.ComparisonResult == null)
                    {
                        //計測値図形を作成する。(高さ)
                        IMeasurementValueFigure heightFigure = new BasicProfileHeightFigure(profile);
                        //計測値図形を作成する。(幅)
                        IMeasurementValueFigure widthFigure = new BasicProfileWidthFigure(profile);
                        //図形セットを作成。
                        IMeasurementValueFigure[] figureCollection = { heightFigure, widthFigure };
                        //図形を追加する
                        this.figures.Add(profile, figureCollection);
                    }
                }
            }
        }
    }
}
