/*
 * Provides the interactive line-fitting tool for the extend profile chart. The user clicks profile
 * indices into pointIndices; consecutive pairs mark ranges, and the profile points inside them are
 * fitted by least squares into an ExtendLine. In single-range mode the line is added and selected
 * on the second click; in multi-range mode points accumulate until the Measure command. While a
 * range is open, cursor moves build a preview guide line, and DrawChart paints marks, translucent
 * bands for closed ranges and the guide. Initialize and Uninitialize must be paired, since they
 * add and remove the event handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Windows.Forms;

using Steema.TeeChart.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.Extend;
using MiraTo.M3DUI.M3DChart;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.Forms;

namespace MiraTo.M3DApp.Profile.Extend.Line
{
    using LinearFunction = MiraTo.D2Model.LinearFunction;
    /// <summary>
    /// 延伸断面用直線計測ツールオブジェクトクラス
    /// </summary>
    public class ExtendLineTool : ExtendProfileToolBase
    {
        #region フィールド

        /// <summary>計測データ文書</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>断面計測用図形描画補助グラフ操作オブジェクト</summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>断面計測用チャートコントロール</summary>
        private readonly IProfileChartControl profileChartControl;

        /// <summary>延伸断面計測コマンドセット</summary>
        private readonly ExtendProfileCommandSet extendCommands;

        /// <summary>延伸断面計測マウス操作オブジェクト</summary>
        private readonly ExtendProfileMouseOperation extendOperation;

        /// <summary>延伸断面計測用設定</summary>
        private readonly ExtendProfileSetting setting;

        /// <summary> 図形描画用断面計測チャート操作オブジェクト </summary>
        private readonly ChartPlottingOperation operation;

        /// <summary>印の位置について定義したリスト</summary>
        private readonly List<int> pointIndices = new List<int>();

        /// <summary>表示中のガイド線</summary>
        private ExtendLine guideLine;

        /// <summary>現在表示している断面計測結果</summary>
        private ProfileResult currentProfileResult;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 延伸断面用直線計測オブジェクトを生成
        /// </summary>
        /// <param name="_document">計測データ文書</param>
        /// <param name="_extendCommands">延伸断面用のコマンドセット</param>
        /// <param name="_chartOperator">断面計測用図形描画グラフ操作オブジェクト</param>
        /// <param name="_extendOperation">延伸断面検査補助オペレータ</param>
        /// <param name="_profileChartControl">断面計測チャートコントロール</param>
        /// <param name="_setting">設定オブジェクト</param>
        /// <param name="_selectResultOperation">延伸断面計測の計測線オブジェクト をOperator側で選択/ポイントするクラス</param>
        public ExtendLineTool(D3MeasurementDocument _document, ExtendProfileCommandSet _extendCommands, ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl, ExtendProfileSetting _setting, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.extendOperation = _extendOperation;
            this.chartOperator = _chartOperator;
            this.extendCommands = _extendCommands;
            this.setting = _setting;
            this.profileChartControl = _profileChartControl;

            //プロット操作用オブジェクトを生成
            M3DChartCursor followLine = this.profileChartControl.ChartControls.FollowLine;
            // The plotting operation receives the tool's own pointIndices list instance, together
            // with the chart and its follow-line cursor.
            this.operation = new ChartPlottingOperation(this.profileChartControl.ChartControls.Chart, followLine, pointIndices);

            //編集操作オブジェクトを生成し、登録
            ExtendLineEdittingOperation operation = new ExtendLineEdittingOperation(_document, _chartOperator, _profileChartControl.ChartControls, _selectResultOperation);
            // The hit-testing operation is registered once here, not in Initialize, and
            // Uninitialize does not remove it.
            _extendOperation.AddEdittingOperation(operation);
        }

        #endregion

        #region IExtendMeasurementTool メンバ

        /// <summary>
        /// 現在表示している断面計測結果をプロパティ代入系で取得・設定。
        /// </summary>
        public override MiraTo.D3Measurement.Profile.ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }
            set
            {
                this.currentProfileResult = value;
                // Forwarded so that the plotting operation works on the same profile as the tool.
                this.operation.CurrentProfileResult = value;
                if (this.Active == true)
                {
                    // Indices placed on the previous profile do not apply to the new one, so an
                    // active tool clears them and asks for a start point again.
                    this.ClearPoints();

                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ツールを初期化する
        /// </summary>
        public override void Initialize()
        {
            // Base initialization runs before the tool's own setup, and Uninitialize calls the
            // base last, reversing this order.
            base.Initialize();

            //マウス操作オブジェクトを決めておく
            this.extendOperation.SetToolOperation(this.operation);

            //コマンドのイベントを登録
            this.extendCommands.LineMultiRangesCommand.Execute += new EventHandler(this.LineMultiRangesCommand_Execute);
            // Each handler added here is removed in Uninitialize with an equal delegate (same
            // target and method). Calling Initialize twice without Uninitialize would subscribe
            // the handlers twice.
            this.extendCommands.LineMeasureCommand.Execute += new EventHandler(this.LineMeasureCommand_Execute);
            this.extendCommands.LineClearCommand.Execute += new EventHandler(this.LineClearCommand_Execute);

            //操作イベントを登録
            this.operation.CursorMove += new EventHandler<MouseEventArgs>(this.operation_CursorMove);
            this.operation.Plot += new EventHandler<MouseEventArgs>(this.operation_Plot);

            //直線を選択してた場合は消す
            if (this.document.Results.SelectedResult != null)
            {
                // Only a selected result that is not a profile, such as an existing line, is
                // deselected; a selected ProfileResult stays selected.
                if (this.document.Results.SelectedResult is ProfileResult == false)
                {
                    this.document.Results.SelectedResult = null;
                }
            }

            //複数測定のチェック状態に合わせて測定ボタンのEnableを設定する
            if (this.extendCommands.LineMultiRangesCommand.Checked == true)
            {
                // Measure is usable only in multi-range mode; in single-range mode the line is
                // created on the second click.
                this.extendCommands.LineMeasureCommand.Enabled = true;
            }
            else
            {
                this.extendCommands.LineMeasureCommand.Enabled = false;
            }

            profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
        }

        /// <summary>
        /// ツールの使用を終了する
        /// </summary>
        public override void Uninitialize()
        {
            // Marks and the guide line are dropped and the chart is repainted before the handlers
            // are detached.
            this.ClearPoints();

            //コマンドのイベントを解除
            this.extendCommands.LineMultiRangesCommand.Execute -= new EventHandler(this.LineMultiRangesCommand_Execute);
            this.extendCommands.LineMeasureCommand.Execute -= new EventHandler(this.LineMeasureCommand_Execute);
            this.extendCommands.LineClearCommand.Execute -= new EventHandler(this.LineClearCommand_Execute);

            //操作イベントを解除
            this.operation.CursorMove -= new EventHandler<MouseEventArgs>(this.operation_CursorMove);
            this.operation.Plot -= new EventHandler<MouseEventArgs>(this.operation_Plot);

            // Passes null to SetToolOperation, undoing the assignment made in Initialize.
            this.extendOperation.SetToolOperation(null);

            base.Uninitialize();
        }

        /// <summary>
        /// ツール固有の描画処理
        /// </summary>
        /// <param name="_g">描画処理</param>
        public override void DrawChart(Steema.TeeChart.Drawing.Graphics3D _g)
        {
            // Nothing is painted while the tool is inactive or no profile is displayed, since
            // marks are positioned from that profile's data.
            if (this.Active == false)
            {
                return;
            }
            if (this.CurrentProfileResult == null)
            {
                return;
            }

            //印を表示
            Size pointSize = M3DApplicationScale.GetProfileChartFigureDrawingSize(PointSize);
            Int32 pointWidth = pointSize.Width;
            Int32 pointHeight = pointSize.Height;
            // Half sizes center each mark. If the scaled size is 5x5, the offsets are 2, so the
            // square starts 2 pixels left of and above the point.
            Int32 pointX = pointWidth / 2;
            Int32 pointY = pointHeight / 2;
            // Marks use the color of the chart's HCursor1.
            using (Brush brush = new SolidBrush(this.profileChartControl.ChartControls.HCursor1.Color))
            {
                for (int i = 0; i < pointIndices.Count; i++)
                {
                    // Each index becomes a chart value (its X position and averaged height) and
                    // then a pixel point.
                    PointF pointf = this.GetMeasurePoint(pointIndices[i]);
                    Point pointOnChart = this.profileChartControl.ChartControls.ValueToPosition(pointf);

                    _g.FillRectangle(brush, pointOnChart.X - pointX, pointOnChart.Y - pointY, pointWidth, pointHeight);
                }
            }

            //グラフの高さ全体の帯を表示
            using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Red)))
            {
                // Axis start and end positions may come in either order, so Min and Abs give the
                // top and height of a band covering the whole plot height.
                Int32 graphTop = this.profileChartControl.ChartControls.VerticalAxis.IStartPos;
                Int32 graphBottom = this.profileChartControl.ChartControls.VerticalAxis.IEndPos;
                Int32 graphY = Math.Min(graphTop, graphBottom);
                Int32 graphHeight = Math.Abs(graphTop - graphBottom);

                // Indices are paired (0,1), (2,3) and so on; a trailing unpaired index gets a mark
                // but no band. Example: indices 10, 40, 70 give one band between 10 and 40 and a
                // lone mark at 70.
                for (int i = 1; i < pointIndices.Count; i += 2)
                {
                    PointF pointf1 = this.GetMeasurePoint(pointIndices[i - 1]);
                    PointF pointf2 = this.GetMeasurePoint(pointIndices[i]);

                    Point pointOnChart1 = this.profileChartControl.ChartControls.ValueToPosition(pointf1);
                    Point pointOnChart2 = this.profileChartControl.ChartControls.ValueToPosition(pointf2);

                    // A band spans the horizontal gap between the two marks of a pair, whichever
                    // side was clicked first.
                    Int32 rectX = Math.Min(pointOnChart1.X, pointOnChart2.X);
                    Int32 rectWidth = Math.Abs(pointOnChart1.X - pointOnChart2.X);

                    _g.FillRectangle(brush, rectX, graphY, rectWidth, graphHeight);
                }
            }

            //ガイド線
            if (this.guideLine != null)
            {
                using (ChartPen pen = new ChartPen(this.setting.GuideColor))
                {
                    // The new pen's own starting width is scaled for the chart, and the canvas pen
                    // is restored in finally even if drawing throws.
                    pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(pen.Width);
                    ChartPen oldPen = _g.Pen;
                    _g.Pen = pen;
                    try
                    {
                        this.DrawLine(_g, this.guideLine.Func);
                    }
                    finally
                    {
                        _g.Pen = oldPen;
                    }
                }
            }
        }

        /// <summary>
        /// 直線の縦断面全体に見える範囲の表示座標を取得
        /// </summary>
        /// <param name="_func">直線</param>
        /// <param name="xyCalib">XY方向キャリブレーション情報</param>
        /// <param name="zCalib">Z方向キャリブレーション情報</param>
        /// <param name="_chartControl">チャートコントロール</param>
        /// <returns>表示座標</returns>
        public static LineRoi GetLineLocationOnChart(LinearFunction _func, Calibration xyCalib, Calibration zCalib, M3DChartControl _chartControl)
        {
            // Wraps the passed chart control to read its axes and to convert values to pixels.
            M3DProfileChartControl profileChartControl = new M3DProfileChartControl(_chartControl);
            CalibrationUnit newUnit = ExtendLine.GetUnit(xyCalib, zCalib);

            // For slopes strictly between -1 and 1, the endpoints are taken at the horizontal axis
            // limits and Z is computed from X. Otherwise (slope -1, 1 or steeper), they are taken
            // at the vertical axis limits and X is computed from Z. Example: slope 0.5 on an axis
            // from 0 to 10 gives Z values of intercept and intercept + 5.
            if ((_func.Slope > -1) && (_func.Slope < 1))
            {
                //Y方向にX軸が割り当てられるパターン
                //チャートのキャリブレーションをXY方向单位に戻してやる
                Double startX = Calibration.Convert(profileChartControl.HorizontalAxis.Minimum, xyCalib.Unit, newUnit);
                // Axis limits are in chart units (the XY unit horizontally), while the function is
                // defined in the common unit from GetUnit, so the limits are converted before
                // evaluation.
                Double endX = Calibration.Convert(profileChartControl.HorizontalAxis.Maximum, xyCalib.Unit, newUnit);

                Double startZ = _func.Calc(startX);
                Double endZ = _func.Calc(endX);

                // The computed points are converted back to the XY and Z units because
                // ValueToPosition expects chart values.
                PointF startPoint = new PointF((Single)Calibration.Convert(startX, newUnit, xyCalib.Unit)
                                             , (Single)Calibration.Convert(startZ, newUnit, zCalib.Unit));

                PointF endPoint = new PointF((Single)Calibration.Convert(endX, newUnit, xyCalib.Unit)
                                           , (Single)Calibration.Convert(endZ, newUnit, zCalib.Unit));

                return new LineRoi(profileChartControl.ValueToPosition(startPoint)
                                 , profileChartControl.ValueToPosition(endPoint));
            }

            //Y方向にZ軸が割り当てられるパターン
            Double startZ1 = Calibration.Convert(profileChartControl.VerticalAxis.Minimum, zCalib.Unit, newUnit);
            Double endZ1 = Calibration.Convert(profileChartControl.VerticalAxis.Maximum, zCalib.Unit, newUnit);

            // The same round trip on the vertical axis: Z limits go from the Z unit to the common
            // unit, X is solved from the function, and both come back to chart units.
            Double startX1 = _func.CalcX(startZ1);
            Double endX1 = _func.CalcX(endZ1);

            PointF startPoint1 = new PointF((Single)Calibration.Convert(startX1, newUnit, xyCalib.Unit)
                                          , (Single)Calibration.Convert(startZ1, newUnit, zCalib.Unit));

            PointF endPoint1 = new PointF((Single)Calibration.Convert(endX1, newUnit, xyCalib.Unit)
                                        , (Single)Calibration.Convert(endZ1, newUnit, zCalib.Unit));

            return new LineRoi(profileChartControl.ValueToPosition(startPoint1)
                             , profileChartControl.ValueToPosition(endPoint1));
        }

        /// <summary>
        /// 直線の縦断面全体に見える範囲の表示座標を取得
        /// </summary>
        /// <param name="_func">直線</param>
        /// <param name="_chartControl">チャートコントロール</param>
        /// <returns>表示座標</returns>
        public static LineRoi GetLineLocationOnChart(LinearFunction _func, M3DChartControl _chartControl)
        {
            // Variant without calibration: the axis limits are fed to the function unchanged, so
            // the function has to be in chart units already.
            M3DProfileChartControl profileChartControl = new M3DProfileChartControl(_chartControl);

            // The same slope split as in the calibrated overload.
            if ((_func.Slope > -1) && (_func.Slope < 1))
            {
                Double startX = profileChartControl.HorizontalAxis.Minimum;
                Double endX = profileChartControl.HorizontalAxis.Maximum;

                Double startZ = _func.Calc(startX);
                Double endZ = _func.Calc(endX);

                PointF startPoint = new PointF((Single)startX, (Single)startZ);
                PointF endPoint = new PointF((Single)endX, (Single)endZ);

                return new LineRoi(profileChartControl.ValueToPosition(startPoint), profileChartControl.ValueToPosition(endPoint));
            }

            Double startZ1 = profileChartControl.VerticalAxis.Minimum;
            Double endZ1 = profileChartControl.VerticalAxis.Maximum;

            Double startX1 = _func.CalcX(startZ1);
            Double endX1 = _func.CalcX(endZ1);

            PointF startPoint1 = new PointF((Single)startX1, (Single)startZ1);
            PointF endPoint1 = new PointF((Single)endX1, (Single)endZ1);

            return new LineRoi(profileChartControl.ValueToPosition(startPoint1), profileChartControl.ValueToPosition(endPoint1));
        }

        /// <summary>
        /// 直線の計測結果オブジェクトを生成
        /// </summary>
        /// <param name="_pointIndices">プロット位置が変わる毎にガイドラインオブジェクトを生成することを想定</param>
        /// <param name="_currentProfileResult">現在表示している断面計測結果</param>
        /// <returns>直線の計測結果オブジェクト</returns>
        public static ExtendLine MakeMeasureResult(List<Int32> _pointIndices, ProfileResult _currentProfileResult)
        {
            // Fewer than two indices cannot form a range, so no result is made and null is
            // returned.
            if (_pointIndices.Count < 2)
            {
                return null;
            }

            //基準となるキャリブレーション(必ずXY方向)
            Calibration calib = _currentProfileResult.XYCalibration;

            //Z方向キャリブレーション
            Calibration zCalib = _currentProfileResult.ZCalibration;

            //計算及び結果表示に使用するキャリブレーション
            CalibrationUnit newUnit = ExtendLine.GetUnit(calib, zCalib);

            //実効値半径
            Double sampleRatio = _currentProfileResult.SlantRatio;

            //新しい線のプロファイル
            Double[] xList = null;
            Double[] yList = null;

            Int32 count = 0;
            Int32 startIndex = 0;
            Int32 counter = 0;

            //プロファイル取得対象の点数を集計
            for (counter = 1, startIndex = 0; counter < _pointIndices.Count; counter += 2, startIndex += 2)
            {
                // Each pair adds the distance between its indices, and a trailing unpaired index
                // is ignored. Example: 10, 40, 70, 60 gives 30 + 10 = 40 points.
                count += Math.Abs(_pointIndices[startIndex] - _pointIndices[counter]);
            }

            xList = new Double[count];
            yList = new Double[count];

            counter = 0;

            for (Int32 index1 = 1, index2 = 0; index1 < _pointIndices.Count; index1 += 2, index2 += 2)
            {
                Int32 startIndexTempl = _pointIndices[index2];
                Int32 endIndexTempl = _pointIndices[index1];

                // A pair may be clicked right to left, so start and end are swapped to ascend;
                // equal indices add no points.
                if (_pointIndices[index2] >= _pointIndices[index1])
                {
                    startIndexTempl = _pointIndices[index1];
                    endIndexTempl = _pointIndices[index2];
                }

                // The range is half open and excludes the larger index, so the pair 10, 40 samples
                // indices 10 through 39.
                for (Int32 temp = startIndexTempl; temp < endIndexTempl; temp++)
                {
                    // X is the calibrated index position scaled by the profile's SlantRatio, then
                    // converted to the common unit.
                    Double xTemple = calib.GetCalibValue(temp) * sampleRatio;
                    xList[counter] = Calibration.Convert(xTemple, calib.Unit, newUnit);
                    Double yTemple = _currentProfileResult.AveHeightList[temp];

                    // The height at the same index in AveHeightList is converted from the Z unit
                    // to the common unit, so both axes share one unit for the fit.
                    yList[counter] = Calibration.Convert(yTemple, zCalib.Unit, newUnit);
                    counter++;
                }
            }

            //範囲内の点から最小二乗法で傾きと切片を求め、モデルを作っておしまい
            MethodOfLeastSquares mols = new MethodOfLeastSquares(MethodOfLeastSquares.Type.NotY, xList, yList);
            // The fitted function is cast to LinearFunction; its slope and intercept are in the
            // common unit that ExtendLine uses.
            LinearFunction func = (LinearFunction)mols.Function;

            // The result refers to the profile on display, whose calibrations the new line copies.
            return new ExtendLine(func, _currentProfileResult);
        }

        #endregion

        #region ローカルメソッド

        /// <summary>
        /// ガイド線・印を消す
        /// </summary>
        private void ClearPoints()
        {
            // Emptying the list also ends any open range, so DrawChart shows no marks or bands
            // afterwards.
            this.pointIndices.Clear();
            this.ClearGuideLine();
            this.chartOperator.Invalidate();
        }

        /// <summary>
        /// チャートのカーソルが動かされた時の処理
        /// </summary>
        /// <param name="_sender">送信元オブジェクト</param>
        /// <param name="_e">MouseEventArgs</param>
        private void operation_CursorMove(object _sender, MouseEventArgs _e)
        {
            //表示中のデータがなければ何もしない
            if (this.CurrentProfileResult == null)
            {
                return;
            }

            Point mousePoint = new Point(_e.X, _e.Y);
            // The pixel position is turned into a profile index from its X value alone.
            Int32 profileIndex = this.GetProfileIndex(mousePoint);

            //現在の座標が表示可能範囲内であるかを確認
            Boolean flag = false;
            //カーソルポジションが計測値チャート中(断面のウィンドウ全域が該当)で且つ
            //断面計測結果のIndexが0以上且つRawDataCount未満の判定をしてガイドライン表示準備
            if (this.profileChartControl.ChartControls.ChartBounds.Contains(mousePoint) && currentProfileResult.IsValidIndex(profileIndex))
            {
                flag = true;
            }

            // Inside the chart and on a valid index, a guide is previewed only while a range is
            // open (an odd number of points) and the cursor is not on an index already placed; in
            // that last case the previous guide stays.
            if (flag == true)
            {
                if (this.pointIndices.Contains(profileIndex) == false)
                {
                    if (this.pointIndices.Count % 2 == 1)
                    {
                        // A copy with the cursor index appended closes the open range for the
                        // preview without touching pointIndices. Example: a placed point at 10 and
                        // the cursor at 25 preview a fit over indices 10 to 24.
                        List<Int32> newIndices = this.MakeNewIndices(profileIndex);
                        this.guideLine = MakeMeasureResult(newIndices, this.currentProfileResult);

                        //再描画
                        this.chartOperator.Invalidate();
                    }
                }
            }
            else
            {
                // Leaving the chart or the profile's valid index range removes the guide.
                this.ClearGuideLine();
            }
        }

        /// <summary>
        /// チャートのカーソルがプロットされた時の処理
        /// </summary>
        /// <param name="_sender">送信元オブジェクト</param>
        /// <param name="_e">MouseEventArgs</param>
        private void operation_Plot(object _sender, MouseEventArgs _e)
        {
            //現在表示中の断面計測結果がなければ何もしない
            if (this.CurrentProfileResult == null)
            {
                return;
            }
            //断面計測結果の位置情報をマウスのXY座標情報に入れる
            Point mousePoint = new Point(_e.X, _e.Y);
            // A click outside the profile's valid index range is ignored without a message.
            Int32 profileIndex = this.GetProfileIndex(mousePoint);

            //断面計測結果のIndexが0以上且つRawDataCount未満の判定
            if (currentProfileResult.IsValidIndex(profileIndex))
            {
                // Each index may be placed once; clicking an existing one shows an error and
                // leaves the list unchanged.
                if (this.pointIndices.Contains(profileIndex) == false)
                {
                    //マウスに持たせた位置を追加
                    this.pointIndices.Add(profileIndex);

                    //複数ポイント計測の場合はメッセージを切り替えるだけ
                    if (this.extendCommands.LineMultiRangesCommand.Checked == true)
                    {
                        // Multi-range mode: after the add, an even count means the last range
                        // closed, so the user may start another range or measure; an odd count
                        // asks for the range's end.
                        if (this.pointIndices.Count == 0)
                        {
                            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
                        }
                        else if (this.pointIndices.Count % 2 == 0)
                        {
                            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPointOrMeasure);
                        }
                        else if (this.pointIndices.Count % 2 == 1)
                        {
                            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineEndPoint);
                        }
                    }

                    //ポイント数が二個の場合ドキュメントに追加して選択結果にする
                    else
                    {
                        // Single-range mode: the first click asks for an end point and the second
                        // click creates the line.
                        if (this.pointIndices.Count == 2)
                        {
                            // The result is built before ClearPoints because MakeMeasureResult
                            // needs the two indices still in the list.
                            ExtendLine resultInput = MakeMeasureResult(this.pointIndices, this.currentProfileResult);

                            //あとはドキュメントに足すだけ
                            this.document.Results.Add(resultInput);

                            //直線はすっと選択状態になるべきなので
                            this.document.Results.SelectedResult = resultInput;

                            //ポイント＆ガイドラインを消す
                            this.ClearPoints();
                            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
                        }
                        else
                        {
                            //終点の指定を促す
                            this.profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineEndPoint);
                        }
                    }
                    // Repaints so that the new mark, and any band it closes, appear.
                    this.chartOperator.Invalidate();
                }
                //同じ位置でクリックすると
                else
                {
                    M3DMessageBox.Show(MessageResource.SamePlotPoint, MessageResource.Error);
                }
            }
        }

        /// <summary>
        /// 新しく追加するIndexからのガイドラインを作りたいので、テンプレートを作る
        /// </summary>
        /// <param name="_profileIndex">断面計測結果のIndex</param>
        /// <returns>任意のIndexを追加したIndices</returns>
        private List<Int32> MakeNewIndices(Int32 _profileIndex)
        {
            // A new list, so the guide preview never modifies pointIndices.
            List<Int32> templateList = new List<Int32>();
            templateList.AddRange(this.pointIndices);
            templateList.Add(_profileIndex);

            return templateList;
        }

        /// <summary>
        /// ガイドラインをクリアし、再描画
        /// </summary>
        private void ClearGuideLine()
        {
            // Invalidates by itself because CursorMove calls this without any other repaint.
            this.guideLine = null;
            this.chartOperator.Invalidate();
        }

        /// <summary>
        /// マウスの位置から計測値の位置を返す
        /// </summary>
        /// <param name="_ptMouse">マウスの位置</param>
        /// <returns>計測値の位置</returns>
        private Int32 GetProfileIndex(Point _ptMouse)
        {
            //マウスポイントを値に変換
            PointF valueF = this.profileChartControl.ChartControls.PositionToValue(_ptMouse);

            //これを断面計測結果で返す
            return this.CurrentProfileResult.XToIndex(valueF.X);
        }

        /// <summary>
        /// 計測値から印を打つポイントを返す
        /// </summary>
        /// <param name="_index">インデックス</param>
        /// <returns>計測データに必要なポイント</returns>
        private PointF GetMeasurePoint(Int32 _index)
        {
            // Gives the chart value of a profile index: its X position from IndexToX and its
            // averaged height.
            return new PointF((Single)this.CurrentProfileResult.IndexToX(_index), (Single)this.CurrentProfileResult.AveHeightList[_index]);
        }

        /// <summary>
        /// チャート上に直線を描く（縦横処理含む）
        /// </summary>
        /// <param name="_g">描画オブジェクト</param>
        /// <param name="_func">直線</param>
        private void DrawLine(Steema.TeeChart.Drawing.Graphics3D _g, LinearFunction _func)
        {
            // Uses the calibrated overload with the displayed profile's calibrations, as
            // ExtendLineDrawer does for saved lines.
            LineRoi location = GetLineLocationOnChart(_func, this.currentProfileResult.XYCalibration, this.currentProfileResult.ZCalibration, this.profileChartControl.ChartControls.Chart);

            _g.Line(location.Start, location.End);
        }

        /// <summary>
        /// [複数測定(R)]
        /// </summary>
        /// <param name="_sender">送信元オブジェクト</param>
        /// <param name="_e">EventArgs</param>
        private void LineMultiRangesCommand_Execute(object _sender, EventArgs _e)
        {
            // Switching modes discards all placed points, so a partly built set does not carry
            // over into the other mode.
            this.ClearPoints();

            // Checked is read as it stands when the command runs.
            if (this.extendCommands.LineMultiRangesCommand.Checked == true)
            {
                this.extendCommands.LineMeasureCommand.Enabled = true;
            }
            else
            {
                this.extendCommands.LineMeasureCommand.Enabled = false;
            }

            profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
        }

        /// <summary>
        /// [測定(M)]
        /// </summary>
        /// <param name="_sender">送信元オブジェクト</param>
        /// <param name="_e">EventArgs</param>
        private void LineMeasureCommand_Execute(object _sender, EventArgs _e)
        {
            // Measures only when at least one range exists and every range is closed; with an odd
            // count the command does nothing.
            if ((this.pointIndices.Count > 0) && (this.pointIndices.Count % 2 == 0))
            {
                //ドキュメントに登録
                ExtendLine resultInput = MakeMeasureResult(this.pointIndices, this.currentProfileResult);

                //あとはドキュメントに足すだけ
                this.document.Results.Add(resultInput);

                //直線はすっと選択状態になるべきなので
                this.document.Results.SelectedResult = resultInput;

                //ポイント＆ガイドラインを消す
                this.ClearPoints();

                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
            }
        }

        /// <summary>
        /// [クリア(M)]
        /// </summary>
        /// <param name="_sender">送信元オブジェクト</param>
        /// <param name="_e">EventArgs</param>
        private void LineClearCommand_Execute(object _sender, EventArgs _e)
        {
            // Drops all points and the guide line and returns to the start-point prompt without
            // adding a result.
            ClearPoints();
            profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.LineStartPoint);
        }

        #endregion

        #region その他自明なフィールド

        /// <summary>プロット位置に打つ印</summary>
        private static readonly Size PointSize = new Size(5, 5);

        #endregion
    }
}
