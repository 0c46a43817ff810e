/*
 * Lets the user drag a depth result's label on the profile chart. MouseMove hit-tests the label's
 * text rectangle to show a hand cursor and mark the result as pointed. MouseDown on the label
 * selects the result, sets the drag flag and raises BeginDrag. While the flag is set,
 * MouseMoveOnDragging moves the LabelPoint of the document's selected depth, and MouseUp clears
 * the flag and raises EndDrag. LabelFont and CurrentProfileResult must be set before mouse events
 * arrive, since the hit tests measure text with that font and compare profile lines.
 */
namespace MiraTo.M3DApp.Profile.Extend.Depth
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using MiraTo.D3Measurement;
    using MiraTo.D3Measurement.Profile;
    using MiraTo.M3DApp.Common.ControlOperation;
    using MiraTo.M3DApp.Common.Utility;

    /// <summary>
    /// ExtendDepth手動編集操作。
    /// </summary>
    internal class ExtendDepthEdittingOperation : IExtendProfileLabelEdittingOperation
    {
        /// <summary>ドラッグ中かどうか。</summary>
        private bool isDrag;

        /// <summary>ドキュメント。</summary>
        private readonly D3MeasurementDocument document;

        /// <summary>チャートオペレータ。</summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>プロファイルラインチャートコントロールセット。</summary>
        private readonly MiraTo.M3DUI.Profile.ChartControlSet chartControl;

        /// <summary>レジスト選択操作。</summary>
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        /// <summary>元となる断面線輪郭線。</summary>
        private ProfileResult currentProfileResult;

        /// <summary>前回のマウス位置。</summary>
        private Point prevMouseLocation = Point.Empty;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="_document">ドキュメント</param>
        /// <param name="_chartOperator">チャートオペレータ</param>
        /// <param name="_chartControl">チャートコントロールセット</param>
        /// <param name="_selectResultOperation">Result選択操作</param>
        public ExtendDepthEdittingOperation(D3MeasurementDocument _document, ProfileChartOperator _chartOperator, MiraTo.M3DUI.Profile.ChartControlSet _chartControl, ExtendProfileSelectResultOperation _selectResultOperation)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.chartControl = _chartControl;
            this.selectResultOperation = _selectResultOperation;
        }

        /// <summary>
        /// ラベルドラッグ開始イベント。
        /// </summary>
        public event EventHandler BeginDrag;

        /// <summary>
        /// ラベルドラッグ終了イベント。
        /// </summary>
        public event EventHandler EndDrag;

        /// <summary>
        /// 現在のプロファイル線輪郭線。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            set { this.currentProfileResult = value; }
        }

        /// <summary>
        /// ラベル用文字列フォント。
        /// </summary>
        public Font LabelFont
        {
            private get; set;
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        public void Initialize()
        {
            // Clears any leftover drag, so MouseMoveOnDragging ignores moves until the next
            // MouseDown on a label.
            this.isDrag = false;
        }

        /// <summary>
        /// 初期化を解除する
        /// </summary>
        public void Uninitialize()
        {
        }

        /// <summary>
        /// MouseDown操作。
        /// </summary>
        /// <param name="_result">結果</param>
        /// <param name="_e">イベント。</param>
        public bool MouseDown(IMeasurementResult _result, MouseEventArgs _e)
        {
            // This is a direct cast, so a result of another type throws InvalidCastException;
            // IsOperateTarget is the type check.
            ExtendDepth depth = (ExtendDepth)_result;

            // ラベルの移動
            if (!depth.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                return false;
            }

            // The hit rectangle is the label's pixel position plus the measured size of the depth
            // string in LabelFont.
            Point labelPos = this.chartControl.ValueToPosition(depth.LabelPoint);
            SizeF measureSize = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(depth.Depth), this.LabelFont, this.chartControl.Chart);
            if (MathUtility.IsInRectangle(labelPos, measureSize, _e.Location))
            {
                // The result is selected before the flag is set, because MouseMoveOnDragging finds
                // its target through the document's SelectedResult.
                this.selectResultOperation.SelectResult(depth);
                this.isDrag = true;
                if (this.BeginDrag != null)
                {
                    this.BeginDrag(this, EventArgs.Empty);
                }

                // True means the press was consumed by a label hit; a press elsewhere returns
                // false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// MouseUp操作。
        /// </summary>
        /// <param name="_sender">sender</param>
        /// <param name="_e">マウスイベント。</param>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            if (this.isDrag)
            {
                this.isDrag = false;
                if (this.EndDrag != null)
                {
                    this.EndDrag(this, EventArgs.Empty);
                }
            }

            // Always returns false, even when it ends a drag, so the release is never reported as
            // consumed.
            return false;
        }

        /// <summary>
        /// ドラッグ中操作。
        /// </summary>
        /// <param name="_e">マウスイベント。</param>
        /// <param name="_cursor">カーソル</param>
        public bool MouseMoveOnDragging(MouseEventArgs _e, ref Cursor _cursor)
        {
            if (!this.isDrag)
            {
                return false;
            }

            // The drag target comes from the document's selection rather than from an argument, so
            // changing the selection mid-drag changes which label moves.
            IMeasurementResult result = this.document.Results.SelectedResult;
            if (!(result is ExtendDepth))
            {
                return false;
            }

            ExtendDepth depth = (ExtendDepth)result;
            if (!depth.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                return false;
            }

            // Moves smaller than the drag threshold measured from prevMouseLocation return false
            // and leave the label where it is.
            if (!MouseOperationUtility.IsDragSizeMoved(this.prevMouseLocation, _e.Location))
            {
                return false;
            }

            Calibration xyCalib = this.currentProfileResult.XYCalibration;
            Calibration zCalib = this.currentProfileResult.ZCalibration;
            // The mouse position is converted to chart values and both heights to the Z unit, so
            // the comparisons below use the same units.
            PointF measurePoint = this.chartControl.PositionToValue(_e.Location);
            double measurePosY = MiraTo.D3Measurement.Calibration.Convert(depth.MeasurementPosY, depth.Unit, zCalib.Unit);
            double lineStartedY = MiraTo.D3Measurement.Calibration.Convert(depth.MeasurementPosBaseY, depth.Unit, zCalib.Unit);
            // max holds the smaller height and min the larger, so the label's Y is clamped between
            // the two heights while X follows the mouse freely; e.g. heights 5 and 2: mouse Y 7
            // gives 5, mouse Y 1 gives 2, mouse Y 3 is kept.
            double max = Math.Min(measurePosY, lineStartedY);
            double min = Math.Max(measurePosY, lineStartedY);

            if (measurePoint.Y < max)
            {
                depth.LabelPoint = new PointF((float)measurePoint.X, (float)max);
            }
            else if (measurePoint.Y > min)
            {
                depth.LabelPoint = new PointF((float)measurePoint.X, (float)min);
            }
            else
            {
                depth.LabelPoint = measurePoint;
            }

            // The chart is redrawn so the label and its arrow follow the mouse.
            this.chartOperator.Invalidate();
            return true;
        }

        /// <summary>
        /// MouseMove操作。
        /// </summary>
        /// <param name="_result">結果</param>
        /// <param name="_e">マウスイベント。</param>
        /// <param name="_cursor">マウスカーソル</param>
        public bool MouseMove(IMeasurementResult _result, MouseEventArgs _e, ref Cursor _cursor)
        {
            ExtendDepth depth = (ExtendDepth)_result;
            if (!depth.SourceProfile.IsSameProfileLine(this.currentProfileResult))
            {
                return false;
            }

            Point labelPos = this.chartControl.ValueToPosition(depth.LabelPoint);
            SizeF measureSize = DrawingUtility.MeasureString(ExtendProfileUtility.GetMeasurementString(depth.Depth), this.LabelFont, this.chartControl.Chart);
            if (MathUtility.IsInRectangle(labelPos, measureSize, _e.Location))
            {
                // Both the current cursor and the ref cursor are set, so the hand also persists
                // for the caller.
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;
                this.selectResultOperation.PointResult(depth);
                this.chartOperator.Invalidate();
                return true;
            }

            // When the mouse is not over the label, any pointed result is cleared and the chart is
            // redrawn on every move.
            this.selectResultOperation.PointResult(null);
            this.chartOperator.Invalidate();
            return false;
        }

        /// <summary>
        /// 操作対象かどうか。
        /// </summary>
        /// <param name="result">結果</param>
        public bool IsOperateTarget(IMeasurementResult result)
        {
            return result is ExtendDepth;
        }
    }
}
