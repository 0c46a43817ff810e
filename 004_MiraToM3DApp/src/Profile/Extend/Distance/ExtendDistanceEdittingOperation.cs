/*
 * Lets the user drag the normal, vertical and horizontal distance labels of distance results on
 * the current profile chart, and keeps each dragged label inside an allowed range. The three
 * pointer handlers work as one cycle. MouseDown hit-tests the label boxes, selects the result and
 * records which label is held. MouseMoveOnDragging moves that label through LabelPointLimiter.
 * MouseUp clears every drag marker on the profile. MouseMove handles hover only: it shows the hand
 * cursor and highlights the result. CurrentProfileResult and LabelFont must be set before any
 * handler runs, because every hit test reads both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Distance
{
    /// <summary>
    /// 距離拡張機能の編集処理。
    /// </summary>
    internal class ExtendDistanceEdittingOperation : IExtendProfileLabelEdittingOperation
    {
        /// <summary>
        /// True from a press on a label until release. MouseMoveOnDragging reads this field
        /// directly. Writes go through the IsDrag property so BeginDrag and EndDrag fire, except in
        /// Initialize.
        /// </summary>
        private bool isDrag;
        private readonly D3MeasurementDocument document;
        private readonly ProfileChartOperator chartOperator;
        private readonly ChartControlSet chartControl;
        private readonly ExtendProfileSelectResultOperation selectResultOperation;
        /// <summary>
        /// Gives the XY and Z calibrations used for every coordinate conversion, and is the profile
        /// line that every handler filters on. A null value makes each mouse handler throw.
        /// </summary>
        private ProfileResult currentProfileResult;
        /// <summary>
        /// Pointer position at the moment a label was grabbed, used as the reference for the drag
        /// threshold. Point.Empty means no drag is in progress.
        /// </summary>
        private Point prevMouseLocation = Point.Empty;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_document"></param>
        /// <param name="_chartOperator"></param>
        /// <param name="_chartControl"></param>
        /// <param name="_selectResultOperation"></param>
        public ExtendDistanceEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator, ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.chartControl = _chartControl;
            this.selectResultOperation = _selectResultOperation;
        }

        /// <summary>
        /// ドラッグ開始を通知するイベント。
        /// </summary>
        public event EventHandler BeginDrag;

        /// <summary>
        /// ドラッグ終了を通知するイベント。
        /// </summary>
        public event EventHandler EndDrag;

        /// <summary>
        /// カレントプロファイル。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set { currentProfileResult = value; }
        }

        /// <summary>
        /// ラベルフォント。
        /// </summary>
        public Font LabelFont
        {
            // Only used to measure label text, so a label's hit box is the size of its string in
            // this font.
            private get; set;
        }

        /// <summary>
        /// ドラッグ処理中かどうか。
        /// </summary>
        private bool IsDrag
        {
            set
            {
                // Repeated writes of the same value return here, so each press raises at most one
                // BeginDrag and each release at most one EndDrag.
                if (isDrag == value) return;

                isDrag = value;

                if (isDrag)
                    BeginDrag?.Invoke(this, EventArgs.Empty);
                else
                    EndDrag?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 初期化。
        /// </summary>
        public void Initialize()
        {
            // Writes the field and not the property, so resetting here raises no EndDrag even if a
            // drag was active.
            isDrag = false;
        }

        /// <summary>
        /// 終了時の処理。
        /// </summary>
        public void Uninitialize()
        {
        }


        /// <summary>
        /// マウスボタンが押下されたかどうか。
        /// </summary>
        /// <param name="_result"></param>
        /// <param name="_e"></param>
        /// <returns></returns>
        public bool MouseDown(IMeasurementResult _result, System.Windows.Forms.MouseEventArgs _e)
        {
            // The cast throws InvalidCastException for any other result type; IsOperateTarget
            // reports whether a result is an ExtendDistance.
            var result = (ExtendDistance)_result;

            // 選択中のプロファイルでなければ、処理しない。
            if (result.SourceProfile.IsSameProfileLine(currentProfileResult) == false) return false;

            // Calibrations of the current profile, needed to turn the stored label points back
            // into chart values.
            var xyCalib = currentProfileResult.XYCalibration;
            var zCalib = currentProfileResult.ZCalibration;

            // 法線距離を判定
            if (result.IsNormalDistance)
            {
                // Label points are stored in normalized real coordinates (LabelPointLimiter stores
                // them that way). MakeAdjustedPoint turns them into chart values and
                // ValueToPosition turns those into pixels, so they can be compared with the mouse
                // location.
                var labelPointNormalDistance = this.chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(result.NormalDistanceLabelPoint, xyCalib, zCalib));
                var stringSizeNormalDistance = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(result.NormalDistance), this.LabelFont, this.chartControl.Chart);

                // The hit box is anchored at the label's pixel position and has the measured size
                // of the label's formatted distance string.
                if (MathUtility.IsInRectangle(labelPointNormalDistance, stringSizeNormalDistance, _e.Location))
                {
                    // Normal is tested before vertical and horizontal, so where boxes overlap the
                    // normal label wins. The result is selected before the drag starts, so
                    // MouseMoveOnDragging can find it as the document's selected result.
                    this.selectResultOperation.SelectResult(result);
                    result.IsDrag = ExtendDistance.DragedDistance.IsNormalDistance;
                    this.IsDrag = true;
                    this.prevMouseLocation = _e.Location;
                    return true;
                }
            }

            // 垂直距離を判定
            if (result.IsVerticalDistance)
            {
                var labelPointVerticalDistance = this.chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(result.VerticalDistanceLabelPoint, xyCalib, zCalib));
                var stringSizeVerticalDistance = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(result.VerticalDistance), this.LabelFont, this.chartControl.Chart);
                if (MathUtility.IsInRectangle(labelPointVerticalDistance, stringSizeVerticalDistance, _e.Location))
                {
                    this.selectResultOperation.SelectResult(result);
                    result.IsDrag = ExtendDistance.DragedDistance.IsVerticalDistance;
                    this.IsDrag = true;
                    this.prevMouseLocation = _e.Location;
                    return true;
                }
            }

            // 水平距離を判定
            if (result.IsHorizontalDistance)
            {
                var labelPointHorizontalDistance = this.chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(result.HorizontalDistanceLabelPoint, xyCalib, zCalib));
                var stringSizeHorizontalDistance = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(result.HorizontalDistance), this.LabelFont, this.chartControl.Chart);
                if (MathUtility.IsInRectangle(labelPointHorizontalDistance, stringSizeHorizontalDistance, _e.Location))
                {
                    this.selectResultOperation.SelectResult(result);
                    result.IsDrag = ExtendDistance.DragedDistance.IsHorizontalDistance;
                    this.IsDrag = true;
                    this.prevMouseLocation = _e.Location;
                    return true;
                }
            }

            // No enabled label was hit, so the press is left to other handlers and no drag starts.
            return false;
        }

        /// <summary>
        /// Ends any drag: raises EndDrag only if a drag was active, and forgets the grab position.
        /// </summary>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            // カーソルスタイルを戻す。
            this.IsDrag = false;

            // マウスポインタ記憶用の変数を初期化する。
            this.prevMouseLocation = Point.Empty;

            // Clears the drag marker on every distance result of the current profile line, not
            // only the selected one, so no label stays marked as held.
            foreach (var result in document.Results)
            {
                if (result is ExtendDistance)
                {
                    var extendDistance = (ExtendDistance)result;

                    // 選択中のプロファイルでなければ、処理しない。
                    if (extendDistance.SourceProfile.IsSameProfileLine(currentProfileResult) == false) continue;

                    extendDistance.IsDrag = ExtendDistance.DragedDistance.None;
                }
            }

            // Always returns false, even when a drag has just ended.
            return false;
        }

        public bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor)
        {
            // Runs only while a label is held, that is, after a MouseDown hit and before MouseUp.
            if (this.isDrag == false) return false;

            // Relies on MouseDown having selected the grabbed result. If something else became
            // selected meanwhile, the move is ignored.
            var result = document.Results.SelectedResult;
            if (result is ExtendDistance == false) return false;

            var extendDistance = (ExtendDistance)result;

            // 選択中のプロファイルでなければ、処理しない。
            if (extendDistance.SourceProfile.IsSameProfileLine(currentProfileResult) == false) return false;

            // ドラッグ中は、MouseMoveイベントが呼ばれる度に処理すると重くなるため、
            // 一定以上動かした場合だけ処理するようにする。
            if (M3DApp.Common.ControlOperation.MouseOperationUtility.IsDragSizeMoved(prevMouseLocation, _e.Location) == false) return false;

            // prevMouseLocation is not updated on each move. The threshold is measured from the
            // grab point, so once the pointer has left that small area, every later move is
            // processed.
            var xyCalib = currentProfileResult.XYCalibration;
            var zCalib = currentProfileResult.ZCalibration;

            // Only the label marked at MouseDown is moved. If the marker is None, no label
            // changes, but the chart is still redrawn and true is returned.
            if (extendDistance.IsDrag == ExtendDistance.DragedDistance.IsNormalDistance)
            {
                extendDistance.NormalDistanceLabelPoint = ExtendDistanceEdittingOperation.LabelPointLimiter(_e.Location, extendDistance, this.chartControl, xyCalib, zCalib);
            }
            else if (extendDistance.IsDrag == ExtendDistance.DragedDistance.IsVerticalDistance)
            {
                extendDistance.VerticalDistanceLabelPoint = ExtendDistanceEdittingOperation.LabelPointLimiter(_e.Location, extendDistance, this.chartControl, xyCalib, zCalib);
            }
            else if (extendDistance.IsDrag == ExtendDistance.DragedDistance.IsHorizontalDistance)
            {
                extendDistance.HorizontalDistanceLabelPoint = ExtendDistanceEdittingOperation.LabelPointLimiter(_e.Location, extendDistance, this.chartControl, xyCalib, zCalib);
            }

            // Redraws so the label appears at its new, or kept, position.
            this.chartOperator.Invalidate();

            return true;
        }

        /// <summary>
        /// Hover handling with no drag: the same hit tests and order as MouseDown, but it only
        /// changes the cursor and the pointed-at highlight.
        /// </summary>
        public bool MouseMove(IMeasurementResult _result, System.Windows.Forms.MouseEventArgs _e, ref System.Windows.Forms.Cursor _cursor)
        {
            var result = (ExtendDistance)_result;

            // 選択中のプロファイルでなければ、処理しない。
            if (result.SourceProfile.IsSameProfileLine(currentProfileResult) == false) return false;

            var xyCalib = currentProfileResult.XYCalibration;
            var zCalib = currentProfileResult.ZCalibration;

            if (result.IsNormalDistance)
            {
                var labelPointNormalDistance = this.chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(result.NormalDistanceLabelPoint, xyCalib, zCalib));
                var stringSizeNormalDistance = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(result.NormalDistance), this.LabelFont, this.chartControl.Chart);

                if (MathUtility.IsInRectangle(labelPointNormalDistance, stringSizeNormalDistance, _e.Location))
                {
                    // Sets both the live cursor and the caller's ref cursor, so the hand stays
                    // after the caller applies its own cursor.
                    Cursor.Current = System.Windows.Forms.Cursors.Hand;
                    _cursor = System.Windows.Forms.Cursors.Hand;
                    this.selectResultOperation.PointResult(result);
                    this.chartOperator.Invalidate();
                    return true;
                }
            }

            if (result.IsVerticalDistance)
            {
                var labelPointVerticalDistance = this.chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(result.VerticalDistanceLabelPoint, xyCalib, zCalib));
                var stringSizeVerticalDistance = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(result.VerticalDistance), this.LabelFont, this.chartControl.Chart);

                if (MathUtility.IsInRectangle(labelPointVerticalDistance, stringSizeVerticalDistance, _e.Location))
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Hand;
                    _cursor = System.Windows.Forms.Cursors.Hand;
                    this.selectResultOperation.PointResult(result);
                    this.chartOperator.Invalidate();
                    return true;
                }
            }

            if (result.IsHorizontalDistance)
            {
                var labelPointHorizontalDistance = this.chartControl.ValueToPosition(ExtendProfileUtility.MakeAdjustedPoint(result.HorizontalDistanceLabelPoint, xyCalib, zCalib));
                var stringSizeHorizontalDistance = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(result.HorizontalDistance), this.LabelFont, this.chartControl.Chart);

                if (MathUtility.IsInRectangle(labelPointHorizontalDistance, stringSizeHorizontalDistance, _e.Location))
                {
                    Cursor.Current = System.Windows.Forms.Cursors.Hand;
                    _cursor = System.Windows.Forms.Cursors.Hand;
                    this.selectResultOperation.PointResult(result);
                    this.chartOperator.Invalidate();
                    return true;
                }
            }

            // The pointer is not over any label of this result, so the hover highlight is cleared
            // and the chart is redrawn.
            this.selectResultOperation.PointResult(null);
            this.chartOperator.Invalidate();
            return false;
        }

        /// <summary>
        /// Accepts only ExtendDistance, the one type the handlers above can cast to.
        /// </summary>
        public bool IsOperateTarget(IMeasurementResult result)
        {
            return result is ExtendDistance;
        }

        /// <summary>
        /// ラベル位置の制限。
        /// </summary>
        /// <param name="_point"></param>
        /// <param name="_distance"></param>
        /// <param name="_chartControl"></param>
        /// <param name="_xyCalib"></param>
        /// <param name="_zCalib"></param>
        /// <returns></returns>
        public static PointF LabelPointLimiter(Point _point, ExtendDistance _distance, ChartControlSet _chartControl, Calibration _xyCalib, Calibration _zCalib)
        {
            // ドラッグで移動されたマウスポインタの座標を取得する。
            var mousePoint = _chartControl.PositionToValue(_point);

            // 実座標に変換する。
            mousePoint = ExtendProfileUtility.MakeNormalizedPoint(mousePoint, _xyCalib, _zCalib);

            // Turns a dragged pointer position into a label point in normalized real coordinates.
            // If the pointer is outside the allowed range, it returns the label's current point
            // unchanged, so the label stays at its last valid place and does not jump. Range
            // checks for the normal label use pixels; checks for the vertical and horizontal
            // labels use real coordinates.
            var position1 = _distance.Position1.Position;
            var position2 = _distance.Position2.Position;
            // Corner of the right triangle formed by the two measured points: X of the first point
            // and Y of the second. The vertical leg runs from the first point to this corner.
            var crossPoint = new PointF(_distance.Position1.Position.X, _distance.Position2.Position.Y);

            // 軸に対して垂直な結線の端点位置座標を取得する。
            var p1 = _chartControl.ValueToPosition(position1);
            // Pixel positions of the two measured points. These decide whether the connecting line
            // is axis-aligned on screen.
            var p2 = _chartControl.ValueToPosition(position2);

            // The slope line is built only when the points differ in both pixel X and pixel Y, so
            // no vertical or flat line is built. It is only used in the diagonal branch below,
            // where that condition holds.
            var lnLine = new MiraTo.D2Model.LinearFunction();
            if (p1.X != p2.X && p1.Y != p2.Y)
                lnLine = new MiraTo.D2Model.LinearFunction(p1, p2);

            // From here on position1, position2 and crossPoint are in the same normalized space as
            // mousePoint.
            position1 = ExtendProfileUtility.MakeNormalizedPoint(position1, _xyCalib, _zCalib);
            position2 = ExtendProfileUtility.MakeNormalizedPoint(position2, _xyCalib, _zCalib);
            crossPoint = ExtendProfileUtility.MakeNormalizedPoint(crossPoint, _xyCalib, _zCalib);

            // ドラッグして移動したラベルが制限範囲を超えているか判定する。
            if (_distance.IsDrag == ExtendDistance.DragedDistance.IsNormalDistance)
            {
                // 結線が水平または垂直の場合は、画面に表示されている範囲にだけ動かすことが出来る。
                if (p1.X == p2.X || p1.Y == p2.Y)
                {
                    // 垂直方向に移動する場合は、範囲制限を行う。
                    if (p1.X == p2.X)
                    {
                        // ドラッグしているマウスの位置が最小値より上にある場合の制限。
                        if (Math.Min(p1.Y, p2.Y) > _point.Y)
                        {
                            // The line is vertical on screen and the pointer is above both ends,
                            // so the label keeps its current point.
                            return _distance.NormalDistanceLabelPoint;
                        }

                        // ドラッグしているマウスの位置が最大値より下にある場合の制限。
                        if (Math.Max(p1.Y, p2.Y) < _point.Y)
                        {
                            // Pointer is below both ends. Pixel X is not limited in this vertical
                            // case.
                            return _distance.NormalDistanceLabelPoint;
                        }
                    }
                    // 水平方向に移動する場合は、範囲制限を行う。
                    else
                    {
                        // ドラッグしているマウスの位置が最小値より左にある場合の制限。
                        // ドラッグしているマウスの位置が最大値より右にある場合の制限。
                        if (Math.Min(p1.X, p2.X) > _point.X || Math.Max(p1.X, p2.X) < _point.X)
                        {
                            // The line is horizontal on screen, so only pixel X is limited, to the
                            // span between the two ends.
                            return _distance.NormalDistanceLabelPoint;
                        }
                    }
                }
                else
                {
                    // 画面上に描かれている法線の終点直線平衡方程式。
                    var lnNormalEnd = new MiraTo.D2Model.LinearFunction(position1, position2);

                    // 法線の終点直線 → 垂直線。
                    var lnVerticalEnd = lnNormalEnd.GetVerticalLine(mousePoint);

                    // 法線の終点直線の平衡方程式と垂直線の交点。
                    var vectEnd = lnNormalEnd.GetIntersection(lnVerticalEnd);

                    // 初期化する。
                    _distance.IsNormalDistanceReverse = false;

                    // Sets the reverse flag from the triangle type and the side of the
                    // perpendicular foot, vectEnd, the pointer lies on. This happens before the
                    // range check, so the flag is updated even when the band check below rejects
                    // the move.
                    switch (_distance.TriangleType)
                    {
                        // このケースのとき、法線の終点座標を逆順にして描画を行います。
                        case ExtendDistance.TriangleTypes.BottomRight:
                            // BottomRight and TopLeft reverse when the pointer is left of and
                            // above the foot in real Y. BottomLeft and TopRight reverse when it is
                            // left of and below it.
                            if (mousePoint.X < vectEnd.X && mousePoint.Y > vectEnd.Y)
                            {
                                _distance.IsNormalDistanceReverse = true;
                            }
                            break;
                        // このケースのとき、法線の終点座標を逆順にして描画を行います。
                        case ExtendDistance.TriangleTypes.BottomLeft:
                            if (mousePoint.X < vectEnd.X && mousePoint.Y < vectEnd.Y)
                            {
                                _distance.IsNormalDistanceReverse = true;
                            }
                            break;
                        // このケースのとき、法線の終点座標を逆順にして描画を行います。
                        case ExtendDistance.TriangleTypes.TopRight:
                            if (mousePoint.X < vectEnd.X && mousePoint.Y < vectEnd.Y)
                            {
                                _distance.IsNormalDistanceReverse = true;
                            }
                            break;
                        // このケースのとき、法線の終点座標を逆順にして描画を行います。
                        case ExtendDistance.TriangleTypes.TopLeft:
                            if (mousePoint.X < vectEnd.X && mousePoint.Y > vectEnd.Y)
                            {
                                _distance.IsNormalDistanceReverse = true;
                            }
                            break;
                    }

                    // 垂直線に垂直な直線の最大値。
                    if (p1.Y > p2.Y)
                    {
                        // ドラッグしているマウスの座標を通る、
                        // 傾きこの直線に対して逆数で左右反転した直線を描く。
                        var lnMaxRange = new MiraTo.D2Model.LinearFunction(-1 / lnLine.Slope, p1);
                        // Two lines with the perpendicular slope, one through each end, bound a
                        // band across the line segment. The pointer must stay between them.
                        // Example, reading LinearFunction(slope, point) as the line through point
                        // with that slope: p1=(0,100) and p2=(100,0) give slope -1 and
                        // perpendicular slope 1, so the max line is y=x+100 and the min line is
                        // y=x-100. Pointer (50,50) lies between 150 and -50 and is accepted;
                        // pointer (0,150) exceeds 100 and is rejected.
                        var lnMinRange = new MiraTo.D2Model.LinearFunction(-1 / lnLine.Slope, p2);
                        if (_point.Y > lnMaxRange.Calc(_point.X) || _point.Y < lnMinRange.Calc(_point.X))
                            return _distance.NormalDistanceLabelPoint;
                    }
                    // 垂直線に垂直な直線の最大値。
                    else
                    {
                        // ドラッグしているマウスの座標を通る、
                        // 傾きこの直線に対して逆数で左右反転した直線を描く。
                        var lnMaxRange = new MiraTo.D2Model.LinearFunction(-1 / lnLine.Slope, p2);
                        // Same band as above, with the ends swapped so that the max line always
                        // passes through the end with the larger pixel Y.
                        var lnMinRange = new MiraTo.D2Model.LinearFunction(-1 / lnLine.Slope, p1);
                        if (_point.Y > lnMaxRange.Calc(_point.X) || _point.Y < lnMinRange.Calc(_point.X))
                            return _distance.NormalDistanceLabelPoint;
                    }
                }
            }
            else if (_distance.IsDrag == ExtendDistance.DragedDistance.IsVerticalDistance)
            {
                // Vertical label: only real Y is limited, to the span of the vertical leg from the
                // first point to the corner. Real X is free.
                var position1_M = position1;
                var crossPoint_M = crossPoint;

                // 実座標
                var mouseP_M = mousePoint;

                // 垂直方向に移動する場合は、範囲制限を行う。
                // ドラッグしているマウスの位置が最小値より上にある場合の制限。
                // ドラッグしているマウスの位置が最大値より下にある場合の制限。
                if (Math.Min(position1_M.Y, crossPoint_M.Y) > mouseP_M.Y
                    || Math.Max(position1_M.Y, crossPoint_M.Y) < mouseP_M.Y)
                {
                    // Outside the vertical leg, so the vertical label keeps its current point.
                    return _distance.VerticalDistanceLabelPoint;
                }
            }
            else if (_distance.IsDrag == ExtendDistance.DragedDistance.IsHorizontalDistance)
            {
                // Horizontal label: only real X is limited, to the span between the two measured
                // points. Real Y is free.
                var position2_M = position2;
                var position1_M = position1;

                // 実座標
                var mouseP_M = mousePoint;

                // 水平方向に移動する場合は、範囲制限を行う。
                // ドラッグしているマウスの位置が最小値より左にある場合の制限。
                // ドラッグしているマウスの位置が最大値より右にある場合の制限。
                if (Math.Min(position2_M.X, position1_M.X) > mouseP_M.X
                    || Math.Max(position2_M.X, position1_M.X) < mouseP_M.X)
                {
                    // Outside the horizontal span, so the horizontal label keeps its current
                    // point.
                    return _distance.HorizontalDistanceLabelPoint;
                }
            }

            // Accepted: the pointer position in normalized real coordinates becomes the new label
            // point, the form that MouseDown converts back with MakeAdjustedPoint.
            return mousePoint;
        }
    }
}
