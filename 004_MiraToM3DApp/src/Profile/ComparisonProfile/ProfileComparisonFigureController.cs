/*
 * Keeps one pair of comparison figures, a vertical height arrow and a horizontal width arrow, for
 * each profile result that reaches the shared result collection with a comparison result, and
 * draws only the pair that belongs to the result passed to DrawChart. The collection's Added and
 * Removed events, subscribed in the constructor, add and remove entries in a ChartFigureManager
 * keyed by result. That same manager instance is handed to ProfileResultFigureOperation, so the
 * mouse operation and the drawing code work on the same figures. Initialize attaches the figure
 * operation to the chart's operation manager, Uninitialize detaches it, and Initialized reports
 * which of the two ran last. DrawChart clips drawing to the displayed chart bounds and colours
 * each figure by whether it is pointed.
 */
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DUI.Profile;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace MiraTo.M3DApp.Profile.ComparisonProfile
{
    /// <summary>
    /// プロファイル比較図形　コントローラー
    /// </summary>
    class ProfileComparisonFigureController
    {
        #region メンバ変数

        /// <summary>
        /// チャートコントロールセット
        /// </summary>
        private ChartControlSet chartControl;

        /// <summary>
        /// 複数結果コレクション
        /// </summary>
        private ResultCollection results;

        /// <summary>
        /// チャート図形マネージャー
        /// </summary>
        private ChartFigureManager figures;

        /// <summary>
        /// 図形操作マネージャー
        /// </summary>
        private readonly M3DControlOperationManager operationManager;

        /// <summary>
        /// プロファイル結果図形操作
        /// </summary>
        private readonly ProfileResultFigureOperation figureOperation;

        /// <summary>
        /// 初期化済み
        /// </summary>
        private bool initialized;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ProfileComparisonFigureController クラスの新しいインスタンスを構築します。
        /// </summary>
        /// <param name="_chartControl">チャートコントロール</param>
        /// <param name="_results">複数結果</param>
        /// <param name="_drawingSetting">チャート図形描画設定値</param>
        public ProfileComparisonFigureController(ChartControlSet _chartControl, ResultCollection _results, ProfileChartDrawingSetting _drawingSetting)
        {
            // Stays false until Initialize installs the figure operation on the chart's operation
            // manager.
            initialized = false;

            DrawingSetting = _drawingSetting;

            chartControl = _chartControl;

            results = _results;
            // Figures are created only from the Added event, so results already in the collection
            // when this controller is built get no figures here.
            results.Added += results_Added;
            results.Removed += results_Removed;

            // One manager instance is shared with figureOperation below, so figures added or
            // removed by the event handlers are the ones the mouse operation sees.
            figures = new ChartFigureManager();

            operationManager = new M3DControlOperationManager(_chartControl.Chart);
            figureOperation = new ProfileResultFigureOperation(_chartControl, figures);
        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 現在の　プロファイル測定結果を　取得または設定する
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get
            {
                // The current result is held by the figure operation, not by this controller, so
                // both sides read one value.
                return figureOperation.CurrentProfileResult;
            }
            set
            {
                figureOperation.CurrentProfileResult = value;
            }
        }

        /// <summary>
        /// 初期化済みを 取得する
        /// </summary>
        public bool Initialized
        {
            get
            {
                return initialized;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// チャート図形描画設定値を 取得または設定する
        /// </summary>
        private ProfileChartDrawingSetting DrawingSetting
        {
            get;
            set;
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Installs the figure operation on the chart through the operation manager built in
            // the constructor.
            this.operationManager.SetOperation(figureOperation);
            initialized = true;
        }

        /// <summary>
        /// 初期化解除
        /// </summary>
        public void Uninitialize()
        {
            // Passing null detaches the figure operation from the chart's operation manager.
            this.operationManager.SetOperation(null);
            initialized = false;
        }

        /// <summary>
        /// チャートに図形を描画する
        /// </summary>
        /// <param name="g">描画用グラフィック</param>
        /// <param name="xUnit">X軸表示単位</param>
        /// <param name="yUnit">Y軸表示単位</param>
        /// <param name="drawingResult">描画する結果</param>
        public void DrawChart(Graphics3D g, CalibrationUnit xUnit, CalibrationUnit yUnit, ProfileResult drawingResult)
        {
            // A null result hides every comparison figure and returns before any clipping or
            // drawing takes place.
            if (drawingResult == null)
            {
                foreach (IMeasurementValueFigure figure in figures.MeasurementValueFigures)
                {
                    figure.Visible = false;
                }
                return;
            }

            // プロファイルチャートグラフィックス作成
            ProfileChartGraphics chartGraphics = new ProfileChartGraphics(chartControl, g);
            // Each figure compares these units with the unit it cached on its last draw to decide
            // whether to recompute its coordinates.
            chartGraphics.XAxisUnit = xUnit;
            chartGraphics.YAxisUnit = yUnit;

            //チャート枠にクリッピングを行う
            g.ClipRectangle(this.chartControl.DisplayChartBounds);

            // The finally block removes the clip set above even if a figure's Draw throws.
            try
            {
                // Read once before the loop; any figure the mouse is pointing at takes this
                // colour.
                Color highlightColor = DrawingSetting.LineHighlightColor;

                // 図形を描画
                foreach (IMeasurementResult result in figures.MeasurementResults)
                {
                    // 描画する結果でない場合
                    if (result != drawingResult)
                    {
                        // 図形を非表示
                        foreach (IMeasurementValueFigure figure in figures[result])
                        {
                            // Figures of every other result are hidden so that only one result's
                            // comparison is visible at a time; the result test is a reference
                            // comparison.
                            figure.Visible = false;
                        }
                        continue;
                    }

                    foreach (IMeasurementValueFigure figure in figures[result])
                    {
                        // Visible is set before Draw because both figure types return from Draw
                        // without drawing when they are hidden.
                        figure.Visible = true;

                        // 高さの垂直線
                        if (figure is ProfileComparisonHeightFigure)
                        {
                            ProfileComparisonHeightFigure hFigure = (ProfileComparisonHeightFigure)figure;

                            // A pointed height arrow takes the highlight colour; otherwise it
                            // takes the colour of the chart's first vertical cursor.
                            hFigure.Color = hFigure.IsPointed ? highlightColor : this.chartControl.VCursor1.Color;
                        }
                        // 幅の水平線
                        else if (figure is ProfileComparisonWidthFigure)
                        {
                            ProfileComparisonWidthFigure wFigure = (ProfileComparisonWidthFigure)figure;

                            // A pointed width arrow takes the highlight colour; otherwise it takes
                            // the colour of the chart's first horizontal cursor.
                            wFigure.Color = wFigure.IsPointed ? highlightColor : this.chartControl.HCursor1.Color;
                        }

                        // 図形描画
                        figure.Draw(chartGraphics);
                    }
                }
            }
            finally
            {
                //クリッピングを解除
                g.UnClip();
            }
        }

        #endregion

        #region イベント処理

        /// <summary>
        /// 結果除去イベント処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="args">引数</param>
        private void results_Removed(object sender, ResultCollectionEventArgs args)
        {
            // 除去された測定結果
            foreach (IMeasurementResult result in args.Results)
            {
                // Results in the removed batch that are not profile results are skipped.
                if (!(result is ProfileResult))
                {
                    continue;
                }

                ProfileResult profileResult = (ProfileResult)result;

                // This is the same test results_Added uses when it creates figures, so only
                // results that were given figures are removed.
                if (profileResult.ComparisonResult != null)
                {
                    this.figures.Remove(profileResult);
                }
            }
        }

        /// <summary>
        /// 結果追加イベント処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="args">引数</param>
        private void results_Added(object sender, ResultCollectionEventArgs args)
        {
            foreach (IMeasurementResult result in args.Results)
            {
                if (!(result is ProfileResult))
                {
                    continue;
                }

                ProfileResult profileResult = (ProfileResult)result;

                if (profileResult.ComparisonResult != null)
                {
                    // Each qualifying result gets exactly two figures, height first and then
                    // width, both built on the same result.
                    IMeasurementValueFigure heightFigure = new ProfileComparisonHeightFigure(profileResult);
                    IMeasurementValueFigure widthFigure = new ProfileComparisonWidthFigure(profileResult);

                    IMeasurementValueFigure[] valueFigures = new IMeasurementValueFigure[] { heightFigure, widthFigure };

                    // The pair is registered under the result, which is the key DrawChart and
                    // results_Removed later use.
                    this.figures.Add(profileResult, valueFigures);
                }
            }
        }

        #endregion
    }
}
