/*
 * Lets the user drag the value label of an angle measurement on the profile chart. MouseMove
 * hit-tests the label and shows a hand cursor while marking the angle as pointed. MouseDown runs
 * the same hit test, selects the angle and enters the drag state, which raises BeginDrag.
 * MouseMoveOnDragging then moves the label of the document's selected ExtendAngle, passing each
 * position through LabelPointLimiter, until MouseUp leaves the drag state and raises EndDrag.
 * Every handler ignores angles whose source profile line differs from CurrentProfileResult, and
 * the hit tests read its calibrations and LabelFont, so both are set from outside before mouse
 * input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.AbrasionLoss;
using MiraTo.M3DUI.Profile;
using Logging;

namespace MiraTo.M3DApp.Profile.Extend.Angle {
    /// <summary>
    /// ExtendAngleの編集を行います
    /// </summary>
    internal class ExtendAngleEdittingOperation : IExtendProfileLabelEdittingOperation {
        ////////////////////////////////////////////////////////////////////////
        #region メンバー変数
        /// <summary>ドキュメント</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>チャートオペレータ</summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>チャートコントロール</summary>
        private readonly ChartControlSet chartControl;

        /// <summary>測定結果選択オペレータ</summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>前回のマウス位置</summary>
        private Point prevMouseLocation = Point.Empty;

        /// <summary>
        /// Backing flag for the drag state. Handlers read it directly, and Initialize writes it
        /// directly, so those paths raise neither BeginDrag nor EndDrag.
        /// </summary>
        private bool isDrag;

        /// <summary>対象となるプロファイル測定結果</summary>
        private ProfileResult currentProfileResult;

        #endregion

        ////////////////////////////////////////////////////////////////////////
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_chartOperator">チャートオペレータ</param>
        /// <param name="_chartControl">チャートコントロール</param>
        /// <param name="_selectResultOperation">測定結果選択オペレータ</param>
        public ExtendAngleEdittingOperation(D3MeasurementDocument _document,
                                            ProfileChartOperator _chartOperator,
                                            ChartControlSet _chartControl,
                                            ExtendProfileSelectResultOperation _selectResultOperation) {
            document = _document;
            chartOperator = _chartOperator;
            chartControl = _chartControl;
            selectResultOperation = _selectResultOperation;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>ドラッグ開始イベントハンドラ</summary>
        public event EventHandler BeginDrag;

        /// <summary>ドラッグ終了イベントハンドラ</summary>
        public event EventHandler EndDrag;
        #endregion

        #region プロパティ

        /// <summary>
        /// 対象となるプロファイル測定結果を設定
        /// </summary>
        public ProfileResult CurrentProfileResult {
            // This is write-only. The value is used by every profile-line check and by each
            // calibration-based coordinate conversion in this class.
            set {
                this.currentProfileResult = value;
            }
        }
        
        /// <summary>
        /// ラベルフォントを設定
        /// </summary>
        public Font LabelFont {
            // The getter is private because it is read only here, to measure the label text size
            // for hit tests.
            private get;
            set;
        }
        
        /// <summary>
        /// Events fire only on a real change: false to true raises BeginDrag, and true to false
        /// raises EndDrag. A MouseUp with no drag in progress therefore raises nothing.
        /// </summary>
        private bool IsDrag {
            set {
                if(isDrag != value) {
                    isDrag = value;                    
                    if (isDrag) {
                        BeginDrag?.Invoke(this, EventArgs.Empty);
                    }else {
                        EndDrag?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化を行う
        /// </summary>
        public void Initialize() {
            // Assigns the field rather than IsDrag, so a drag still open at this point ends
            // without an EndDrag notification.
            isDrag = false;
        }
        
        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public void Uninitialize() {            
        }

        /// <summary>
        /// マウスダウンイベントハンドラ
        /// </summary>
        /// <param name="_result">測定結果</param>
        /// <param name="_e">マウスイベントデータ</param>
        /// <returns>true：処理を行った　false：処理を行っていない</returns>
        public bool MouseDown(IMeasurementResult _result, MouseEventArgs _e) {
            // Direct cast that throws for any non-ExtendAngle result. IsOperateTarget reports
            // which results this operation accepts.
            ExtendAngle angle = (ExtendAngle)_result;

            // 選択中のプロファイル測定結果に含まれていない測定線の場合は無視
            if (!angle.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                return false;

            // Hit判定
            SizeF size = DrawingUtility.MeasureString(ExtendProfileUtility.GetAngleMeasurementString(angle.Angle),
                                                       LabelFont, this.chartControl.Chart);

            // LabelPoint holds the normalized coordinates that LabelPointLimiter returns. It is
            // converted with the current profile's calibrations to chart values, then to pixels by
            // ValueToPosition, so it can be compared with the mouse location.
            PointF pointOnChart = ExtendProfileUtility.MakeAdjustedPoint(angle.LabelPoint, currentProfileResult.XYCalibration, currentProfileResult.ZCalibration);
            
            // The hit area is a rectangle the size of the rendered angle text, placed at the
            // label's pixel position.
            if (MathUtility.IsInRectangle(this.chartControl.ValueToPosition(pointOnChart), size, _e.Location)) {
                // The angle is selected before the drag state is set, so BeginDrag handlers
                // already see it as the document's selected result; MouseMoveOnDragging later
                // reads that selection.
                this.selectResultOperation.SelectResult(angle);
                IsDrag = true;                                
                // This is set only here. Every later dragging move is therefore tested against the
                // press point, not against the previous move.
                prevMouseLocation = _e.Location;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// マウスアップイベントハンドラ
        /// </summary>
        /// <param name="_sender">イベント発行オブジェクト</param>
        /// <param name="_e">マウスイベントデータ</param>
        /// <returns>true：処理を行った　false：処理を行っていない</returns>
        public bool MouseUp(object _sender, MouseEventArgs _e) {
            // Always returns false, so the release is reported as unhandled even when it ends a
            // drag.
            this.IsDrag = false;            
            prevMouseLocation = Point.Empty;
            return false;
        }

        /// <summary>
        /// ドラッグ中のマウスムーブイベントハンドラ
        /// </summary>
        /// <param name="_e">マウスイベントデータ</param>
        /// <param name="_cursor">マウスカーソル</param>
        /// <returns>true：処理を行った　false：処理を行っていない</returns>
        public bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor) {
            if (!isDrag)
                return false;
            // Works on the document's selected result rather than a passed one; after MouseDown
            // that is the pressed angle.
            IMeasurementResult result = this.document.Results.SelectedResult;
            if (!(result is ExtendAngle))
                return false;
            ExtendAngle extendAngle = (ExtendAngle)result;

            // 選択中のプロファイル測定結果に含まれていない測定線の場合は無視
            if (!extendAngle.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                return false;
                       
            // ドラッグが小さい場合は無視する。
            if (MouseOperationUtility.IsDragSizeMoved(prevMouseLocation, _e.Location) == false)
                return false;

            // LabelPointLimiter returns either the new normalized point or the unchanged
            // LabelPoint, so a rejected position leaves the label where it is.
            extendAngle.LabelPoint = LabelPointLimiter(extendAngle, _e.Location);
            this.chartOperator.Invalidate();
            
            return true;
        }
        
        /// <summary>
        /// マウスムーブイベントハンドラ
        /// </summary>
        /// <param name="_result">測定結果</param>
        /// <param name="_e">マウスイベントデータ</param>
        /// <param name="_cursor">マウスカーソル</param>
        /// <returns>true：処理を行った　false：処理を行っていない</returns>
        public bool MouseMove(IMeasurementResult _result, MouseEventArgs _e, ref Cursor _cursor) {
            ExtendAngle angle = (ExtendAngle)_result;

            // 選択中のプロファイル測定結果に含まれていない測定線の場合は無視
            if (!angle.SourceProfile.IsSameProfileLine(this.currentProfileResult))
                return false;

            // Hit判定
            SizeF size = DrawingUtility.MeasureString(ExtendProfileUtility.GetAngleMeasurementString(angle.Angle),
                                                       LabelFont, this.chartControl.Chart);

            PointF pointOnChart = ExtendProfileUtility.MakeAdjustedPoint(angle.LabelPoint, currentProfileResult.XYCalibration, currentProfileResult.ZCalibration);

            if (MathUtility.IsInRectangle(this.chartControl.ValueToPosition(pointOnChart), size, _e.Location)) {
                // The hand cursor is applied immediately through Cursor.Current and also handed
                // back to the caller through the ref parameter.
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;

                this.selectResultOperation.PointResult(angle);
                this.chartOperator.Invalidate();
                return true;
            }
            else {
                // Each move that misses this label clears the pointed result and invalidates the
                // chart.
                this.selectResultOperation.PointResult(null);
                this.chartOperator.Invalidate();
                return false;
            }
        }
        
        /// <summary>
        /// 処理対象となる測定結果かどうかを判定する
        /// </summary>
        /// <param name="result">判定対象の測定結果</param>
        /// <returns>true：対象となる測定結果　false：対象とはならない測定結果</returns>
        public bool IsOperateTarget(IMeasurementResult result) {
            // Only the type is checked here; the profile-line match is checked inside each
            // handler.
            return result is ExtendAngle;
        }
        #endregion
        
        #region プライベートメソッド
        /// <summary>
        /// ラベル位置を制限するメソッド
        /// </summary>
        /// <param name="_angle">角度測定結果</param>
        /// <param name="_point">マウスポイント</param>
        /// <returns>位置制限後の座標</returns>
        private PointF LabelPointLimiter(ExtendAngle _angle, Point _point) {
            // Keeps the label inside the angle's sector. Rays run from the intersection of the two
            // lines to Point1, to Point2 and to the mouse, and each gets a direction in radians
            // from GetLineAngle. If the two line rays differ by less than π, the sector lies
            // between them: with 0.5 and 1.5, a mouse at 1.0 is accepted and one at 2.0 is
            // rejected. Otherwise the sector wraps through zero: with 0.3 and 5.9, angles 6.1 and
            // 0.1 are accepted and 3.0 is rejected. A rejected position returns the old
            // LabelPoint.
            PointF pointOnChart = this.chartControl.PositionToValue(_point);
            PointF line1Start = _angle.Point1;
            PointF line2Start = _angle.Point2;
            Calibration xyCalib = this.currentProfileResult.XYCalibration;
            Calibration zCalib = this.currentProfileResult.ZCalibration;

            pointOnChart = ExtendProfileUtility.MakeNormalizedPoint(pointOnChart, xyCalib, zCalib);   // チャート上の位置を正規化された座標に変換してから計算する（座標が異常な値にならないように）
            
            double angle = _angle.Angle.Value;

            try {
                // Any exception in this block is logged by the catch below, and the unrestricted
                // normalized mouse point is then returned.
                PointF intersection = _angle.Line1.Func.GetIntersection(_angle.Line2.Func);

                LineRoiF roi1 = new LineRoiF(intersection, line1Start);
                LineRoiF roi2 = new LineRoiF(intersection, line2Start);
                float angle1 = GetLineAngle(roi1);
                float angle2 = GetLineAngle(roi2);

                LineRoiF mouseRoi = new LineRoiF(intersection, pointOnChart);
                float mouseAngle = GetLineAngle(mouseRoi);
                if (Math.Abs(angle1 - angle2) < Math.PI) {
                    if (Math.Min(angle1, angle2) > mouseAngle) {
                        return _angle.LabelPoint;
                    }else if (Math.Max(angle1, angle2) < mouseAngle) {
                        return _angle.LabelPoint;
                    }
                }else {
                    if (Math.Max(angle1, angle2) > mouseAngle && Math.Min(angle1, angle2) < mouseAngle) {
                        return _angle.LabelPoint;
                    }
                }
            }catch(Exception ex) {
                TraceLog.WriteExceptionInfo(ex);
            }
            return pointOnChart;
        }        

        /// <summary>
        /// 角度の測定のラベル位置を制限する上で使用する補助メソッド
        /// </summary>
        /// <param name="_line">線分</param>
        /// <returns>線分の角度</returns>
        private float GetLineAngle(LineRoiF _line) {
            // The angle to the +X unit vector is mirrored to 2π minus itself when the ray's Y is
            // zero or negative. This spreads directions over a full turn: for example (0,1) gives
            // π/2, (0,-1) gives 3π/2, and a ray along +X, with Y equal to 0, gives 2π.
            double angle = LineRoiF.GetAngle(new LineRoiF(0, 0, 1, 0), _line);  // [rad] X軸正方向の単位ベクトルとの角度           
            if (_line.Vector.Y <= 0) {
                angle = Math.PI * 2 - angle;
            }
            return (float)angle;
        }
        #endregion
    }
}
