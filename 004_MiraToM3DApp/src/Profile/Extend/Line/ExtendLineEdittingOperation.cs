/*
 * Hit-tests mouse input against the ExtendLine results already drawn for the displayed profile so
 * they can be selected or highlighted. A left-button MouseDown selects the first line near the
 * click. MouseMove points at the first nearby line, switches to the hand cursor and repaints, or
 * clears the pointed result and repaints when no line is near. Lines are found by scanning the
 * document's results in order and keeping those whose source profile matches CurrentProfileResult,
 * which must be assigned before hit testing because IsNearLine reads its calibrations. Wheel,
 * enter, leave and up events are reported as unhandled.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Line
{
    /// <summary>
    /// 延伸断面用の直線描画ツールの補助操作用オブジェクト
    /// </summary>
    class ExtendLineEdittingOperation : IExtendProfileEdittingOperation
    {
        #region フィールド

        /// <summary>計測データ文書</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>断面計測用チャート操作オブジェクト</summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>断面計測用チャートコントロール</summary>
        private readonly ChartControlSet chartControl;

        /// <summary>計測結果線択操作オブジェクト</summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>現在表示している断面計測結果</summary>
        private ProfileResult currentProfileResult;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// currentProfileResult is not set here; it stays null until the CurrentProfileResult
        /// property is assigned.
        /// </summary>
        public ExtendLineEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator, ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.chartControl = _chartControl;
            this.selectResultOperation = _selectResultOperation;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 現在表示している断面計測結果
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }
            set
            {
                this.currentProfileResult = value;
            }
        }

        /// <summary>
        /// 延伸断面計測の図形種別プロパティ
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            get
            {
                // Always Line, marking this operation as the line tool's helper.
                return ExtendProfileFigureType.Line;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 依存している延伸断面計測ツール側から操作を開始するときのメソッド
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// 依存している延伸断面計測ツール側から操作を終了するときのメソッド
        /// </summary>
        public void Uninitialize()
        {
        }

        /// <summary>
        /// MouseDown操作のオーバーライドメソッド
        /// </summary>
        /// <param name="_sender">イベント発生オブジェクト</param>
        /// <param name="_e">MouseEventArgs</param>
        /// <returns>処理有り：True、操作無し：False</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // Only the left button selects; any other button is reported as unhandled.
            if (_e.Button != MouseButtons.Left)
            {
                return false;
            }

            //既に表示されている直線計測結果を調べ、クリックされた座標が既存結果のどれかの何点以内にあるかを判定
            foreach (IMeasurementResult result in this.document.Results)
            {
                // Only ExtendLine results on the same profile line as the displayed one are
                // hit-tested. The scan stops at the first match, so where lines overlap, the one
                // earlier in the result list wins.
                if (result is ExtendLine)
                {
                    ExtendLine line = (ExtendLine)result;
                    if (line.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                    {
                        if (IsNearLine(line, _e.Location) == true)
                        {
                            //既存の直線の近くをクリックしたらその直線を選択する
                            this.selectResultOperation.SelectResult(line);
                            // true marks the click as consumed.
                            return true;
                        }
                    }
                }
            }
            // A click away from every line returns false and leaves the current selection
            // untouched here.
            return false;
        }

        /// <summary>
        /// MouseUp操作のオーバーライドメソッド
        /// </summary>
        /// <param name="_sender">イベント発生オブジェクト</param>
        /// <param name="_e">MouseEventArgs</param>
        /// <returns>処理有り：True、操作無し：False</returns>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// MouseMove操作のオーバーライドメソッド
        /// </summary>
        /// <param name="_sender">イベント発生オブジェクト</param>
        /// <param name="_e">MouseEventArgs</param>
        /// <param name="_cursor">マウスカーソル</param>
        /// <returns>処理有り：True、操作無し：False</returns>
        public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            //既に表示されている直線計測結果を調べ、クリックされた座標が既存結果のどれかの何点以内にあるかを判定
            foreach (IMeasurementResult result in this.document.Results)
            {
                if (result is ExtendLine)
                {
                    ExtendLine line = (ExtendLine)result;
                    if (line.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                    {
                        // Cursor.Current changes the cursor at once, and the ref parameter hands
                        // the same cursor back to the caller.
                        if (IsNearLine(line, _e.Location) == true)
                        {
                            //カーソルを手の形にする
                            Cursor.Current = Cursors.Hand;
                            _cursor = Cursors.Hand;

                            //直線の上にポイントが来た
                            this.selectResultOperation.PointResult(line);

                            //現在表示中の全測定結果を再描画してもらう
                            this.chartOperator.Invalidate();
                            // Stops at the first nearby line, so only that line is passed to
                            // PointResult.
                            return true;
                        }
                    }
                }
            }

            // With no line near, pointing is cleared with null and the chart is repainted on every
            // such move, not only when the pointed line changes.
            this.selectResultOperation.PointResult(null);

            //現在表示中の全測定結果を再描画してもらう
            this.chartOperator.Invalidate();

            // Returns false even though pointing was cleared, so the move still counts as
            // unhandled.
            return false;
        }

        /// <summary>
        /// MouseWheel操作のオーバーライドメソッド
        /// </summary>
        /// <param name="_sender">イベント発生オブジェクト</param>
        /// <param name="_e">MouseEventArgs</param>
        /// <returns>処理有り：True、操作無し：False</returns>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// MouseEnter操作のオーバーライドメソッド
        /// </summary>
        /// <param name="_sender">イベント発生オブジェクト</param>
        /// <param name="_e">EventArgs</param>
        /// <returns>処理有り：True、操作無し：False</returns>
        public bool MouseEnter(object _sender, EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// MouseLeave操作のオーバーライドメソッド
        /// </summary>
        /// <param name="_sender">イベント発生オブジェクト</param>
        /// <param name="_e">EventArgs内</param>
        /// <returns>処理有り：True、操作無し：False</returns>
        public bool MouseLeave(object _sender, EventArgs _e)
        {
            return false;
        }

        #endregion

        #region ローカルメソッド

        /// <summary>
        /// 指定点が指定直線のそばにあるかどうか判定
        /// </summary>
        /// <param name="_line">直線オブジェクト</param>
        /// <param name="_point">チャート座標</param>
        /// <returns>線上なら true 、それ以外は false</returns>
        private bool IsNearLine(ExtendLine _line, Point _point)
        {
            // Endpoints are recomputed from the displayed profile's calibrations on every call,
            // with the same computation ExtendLineDrawer uses to draw the line.
            D2Model.Roi.LineRoi location = ExtendLineTool.GetLineLocationOnChart(_line.Func, this.currentProfileResult.XYCalibration, this.currentProfileResult.ZCalibration, this.chartControl.Chart);
            // Nearness is judged by MathUtility.IsNearLine against the two chart-edge endpoints
            // with a tolerance of 5.
            return MathUtility.IsNearLine(_point, location.Start, location.End, 5);
        }

        #endregion

    }
}
