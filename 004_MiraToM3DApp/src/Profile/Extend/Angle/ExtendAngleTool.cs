/*
 * Runs the two-click angle measurement. Each mouse-driven selection of an ExtendLine is recorded
 * as the first line together with the cursor pixel. Selecting a second, different, non-parallel
 * line then builds an ExtendAngle from both click positions, which are converted to chart values
 * and normalized with the current profile's calibrations. The new angle is added to the document
 * and selected. Prompt messages track which line is expected next. Selecting a non-line result,
 * running the clear command, removing the first line, or changing the current profile while active
 * all drop the pending first line. The constructor also registers an ExtendAngleEdittingOperation,
 * so existing angle labels can be dragged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Steema.TeeChart.Drawing;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.Line;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Angle {
    /// <summary>
    /// 解析ツールとして角度を測定する機能を提供します。
    /// </summary>
    public class ExtendAngleTool : ExtendProfileToolBase {
        /// <summary>
        /// Passed into every ExtendAngle built by MakeMeasureResult.
        /// </summary>
        private const int ArcRadius = 100; //[pix] 交点のマークArcの半径

        /// <summary>ドキュメント</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>チャートオペレータ</summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>プロファイル測定機能のチャートコントロールセット</summary>
        private readonly IProfileChartControl profileChartControl;

        /// <summary>特異点測定機能のコマンドセット</summary>
        private readonly ExtendProfileCommandSet extendCommands;

        /// <summary>特異点測定用マウスオペレータ</summary>
        private readonly ExtendProfileMouseOperation extendOperation;

        /// <summary>測定結果選択オペレータ</summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>１回目に選択した線分</summary>
        private ExtendLine firstSelected;

        /// <summary>１回目に選択したときのマウス位置</summary>
        private Point firstMousePosition = Point.Empty;

        /// <summary>現在のプロファイル測定結果</summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_extendCommands">特異点測定機能のコマンドセット</param>
        /// <param name="_chartOperator">チャートオペレータ</param>
        /// <param name="_extendOperation">特異点測定用マウスオペレータ</param>
        /// <param name="_profileChartControl">プロファイル測定機能用チャートコントロール</param>
        /// <param name="_selectResultOperation">測定結果選択オペレータ</param>
        public ExtendAngleTool(D3MeasurementDocument _document,
                               ExtendProfileCommandSet _extendCommands,
                               ProfileChartOperator _chartOperator,
                               ExtendProfileMouseOperation _extendOperation,
                               IProfileChartControl _profileChartControl,
                               ExtendProfileSelectResultOperation _selectResultOperation) {
            document = _document;
            extendOperation = _extendOperation;
            chartOperator = _chartOperator;
            extendCommands = _extendCommands;
            selectResultOperation = _selectResultOperation;
            profileChartControl = _profileChartControl;

            // The editing operation is not kept in a field. It shares this tool's document, chart
            // operator, selection operator and chart controls, so both classes use the same
            // pixel-to-value conversions.
            ExtendAngleEdittingOperation edittingOperation = new ExtendAngleEdittingOperation(_document, _chartOperator, _profileChartControl.ChartControls, _selectResultOperation);
            _extendOperation.AddLabelEdittingOperation(edittingOperation);
        }

        #region プロパティ

        /// <summary>
        /// 対象となるプロファイル測定結果を設定
        /// </summary>
        public override ProfileResult CurrentProfileResult {
            get { return this.currentProfileResult; }
            set {
                // A pending first line belongs to the previous profile, so when the tool is active
                // it is dropped and the first-line prompt is shown again.
                this.currentProfileResult = value;

                if (Active) {
                    firstSelected = null;
                    firstMousePosition = Point.Empty;
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleFirstLine);
                }
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化を行う
        /// </summary>
        public override void Initialize() {
            // Subscribes three handlers; Uninitialize removes the same three.
            base.Initialize();
            this.extendCommands.AngleClearCommand.Execute += AngleClearCommand_Execute;
            this.document.Results.SelectChanged += Results_SelectChanged;
            this.document.Results.Removed += Results_Removed;

            // On start, any selected result other than a ProfileResult is deselected, while a
            // selected profile is kept.
            if ((this.document.Results.SelectedResult != null) && !(this.document.Results.SelectedResult is ProfileResult)) {
                this.document.Results.SelectedResult = null;
            }            
            firstSelected = null;
            firstMousePosition = Point.Empty;
            profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleFirstLine);
        }
        
        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public override void Uninitialize() {
            // Redraws once before unsubscribing; base.Uninitialize runs last, mirroring
            // Initialize, which calls the base first.
            this.chartOperator.Invalidate();
            this.extendCommands.AngleClearCommand.Execute -= AngleClearCommand_Execute;
            this.document.Results.SelectChanged -= Results_SelectChanged;
            this.document.Results.Removed -= Results_Removed;
            base.Uninitialize();
        }
                
        /// <summary>
        /// グラフを再描画する
        /// </summary>
        public override void DrawChart(Graphics3D _g) {           
        }
        #endregion

        #region public static メソッド
        /// <summary>
        /// 測定点からExtendAngleインスタンスを作成する
        /// </summary>
        /// <param name="_line1">最初に選択した直線</param>
        /// <param name="_line2">ふたつ目に選択した直線</param>
        /// <param name="_point1">最初に選択した直線のマウスの選択位置</param>
        /// <param name="_point2">ふたつめに選択した直線のマウスの選択位置</param>
        /// <param name="_currentProfileResult">現在のプロファイル測定結果 </param>
        /// <returns>作成されたExtendAngle</returns>
        public static ExtendAngle MakeMeasureResult(ExtendLine _line1, ExtendLine _line2,
                                                    PointF _point1, PointF _point2,
                                                    ProfileResult _currentProfileResult) {
            // A returned intersection equal to PointF.Empty, which is (0,0), is treated as no
            // intersection and yields null.
            if (_line1.Func.GetIntersection(_line2.Func) == PointF.Empty) //交点が求められなかった場合
                return null;

            return new ExtendAngle(_line1, _line2, _point1, _point2, ArcRadius, _currentProfileResult);
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 測定結果選択イベントハンドラ
        /// </summary>
        /// <param name="_sender">イベント発行オブジェクト</param>
        /// <param name="_e">イベントデータ</param>
        private void Results_SelectChanged(object _sender, EventArgs _e) {          
            // Acts only when selectResultOperation reports MouseSelected; otherwise nothing
            // changes and the chart is not invalidated.
            if (!this.selectResultOperation.MouseSelected)
                return;

            IMeasurementResult measurement = this.document.Results.SelectedResult;

            // A null selection leaves the pending state as it is and only redraws.
            if (measurement != null) {
                if ((measurement) is ExtendLine) {
                    if (firstSelected == null) {
                        firstSelected = (ExtendLine)measurement;
                        // The cursor is read when the selection event arrives and stored as a
                        // chart-client pixel; it becomes the first click point of the angle.
                        firstMousePosition = GetMousePositionOnChart();
                        profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleSecondLine);
                    }else {
                        // Reference comparison: re-selecting the first line keeps waiting for a
                        // second line, and returns without a redraw.
                        if (measurement == firstSelected) {
                            return; //最初に選択したのと同じものを選択した場合は無視
                        }

                        ExtendLine line1 = firstSelected;
                        ExtendLine line2 = (ExtendLine)measurement;

                        // Exact slope equality counts as parallel. The error is shown and the
                        // first line stays pending, so another second line can be chosen.
                        if (line1.Func.Slope == line2.Func.Slope) {
                            M3DMessageBox.Show(MessageResource.CannotMeasureAngle, MessageResource.Error);
                            return; //測定対象の直線が平行であったら角度を測る対象とはならないので
                        }
                        
                        Point point1 = firstMousePosition;
                        Point point2 = GetMousePositionOnChart();

                        // Both stored pixels are converted with the chart's axes as they are at
                        // the moment of the second selection.
                        PointF pointOnChart1 = profileChartControl.ChartControls.PositionToValue(point1);
                        PointF pointOnChart2 = profileChartControl.ChartControls.PositionToValue(point2);
                        Calibration xyCalib = CurrentProfileResult.XYCalibration;
                        Calibration zCalib = CurrentProfileResult.ZCalibration;

                        pointOnChart1 = ExtendProfileUtility.MakeNormalizedPoint(pointOnChart1, xyCalib, zCalib);            // チャート上の位置を正規化された座標に変換
                        pointOnChart2 = ExtendProfileUtility.MakeNormalizedPoint(pointOnChart2, xyCalib, zCalib);            // チャート上の位置を正規化された座標に変換

                        // When MakeMeasureResult returns null, nothing is added, but the pending
                        // state is still reset below.
                        ExtendAngle angleMeasurement = MakeMeasureResult(line1, line2, pointOnChart1, pointOnChart2, currentProfileResult);
                        if (angleMeasurement != null) {
                            this.document.Results.Add(angleMeasurement);
                            // Selecting the new angle raises SelectChanged again. If that pass
                            // runs, the angle is not an ExtendLine, so it only repeats the reset
                            // of already-cleared state.
                            this.document.Results.SelectedResult = angleMeasurement;
                        }
                        firstSelected = null;
                        firstMousePosition = Point.Empty;
                        profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleFirstLine);
                    }
                }else {
                    // Any other result type cancels a pending first line.
                    firstSelected = null;
                    firstMousePosition = Point.Empty;
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleFirstLine);
                }
            }
            this.chartOperator.Invalidate();
        }
        
        /// <summary>
        /// 現在のマウス位置をチャート上のポイントに変換する
        /// </summary>
        /// <returns>チャート上のポインタ位置</returns>
        private Point GetMousePositionOnChart() {
            // Control.MousePosition is in screen coordinates; PointToClient makes it relative to
            // the chart control.
            return this.profileChartControl.ChartControls.Chart.PointToClient(Control.MousePosition);
        }
        
        /// <summary>
        /// 測定結果削除イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="args">イベントデータ</param>
        private void Results_Removed(object sender, ResultCollectionEventArgs args) {
            // A removal can carry several results. Only the pending first line, compared by
            // reference, causes a reset and the first-line prompt.
            foreach(IMeasurementResult result in args.Results) {
                if (result is ExtendLine) {
                    if (((ExtendLine)result) == firstSelected) {
                        this.firstSelected = null;
                        profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleFirstLine);
                    }
                }
            }
        }
        
        /// <summary>
        /// 角度クリアコマンドイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void AngleClearCommand_Execute(object sender, EventArgs e) {
            // Clearing the selection first raises SelectChanged with null, which the handler
            // ignores; the pending state is then reset here.
            this.document.Results.SelectedResult = null;
            this.firstSelected = null;
            this.firstMousePosition = Point.Empty;
            profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.AngleFirstLine);
        }
        #endregion
    }
}
