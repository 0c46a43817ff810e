/*
 * Lets the user hover over and drag the serration circle itself on the profile chart. A left press
 * near the center or the outline records the press point. Once the pointer passes the drag
 * threshold, BeginDrag is raised, and each move shifts the circle's center by the pointer's
 * movement since the last event, converted from chart axis units to the circle's units. Without a
 * drag, hovering near the circle sets its IsMousePoint flag and clears the pointed result in the
 * shared selection operation. The ResultPointed handler clears the flag again when a result is
 * pointed, so the two highlights do not stay on together. Initialize and Uninitialize must be
 * paired, because they add and remove that subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーション円を操作するクラスです。
    /// </summary>
    class ExtendSerrationCircleOperation : IExtendProfileEdittingDragOperation
    {
        #region フィールド

        // 編集中断面モデル ※動かすタイミング以外でも参照する必要があるので、フィールドにも保持
        private ProfileResult currentProfileResult;
        // プロファイルチャート操作クラス
        private readonly ProfileChartOperator chartOperator;
        // プロファイルチャートコントロールセット
        private readonly ChartControlSet chartControl;
        // プロファイル切断結果選択オペレーション
        private readonly ExtendProfileSelectResultOperation selectResultOperation;

        // 編集中の円
        private readonly ExtendSerrationCircle circle;
        // マウスドラッグ中かどうか
        private bool isDrag;
        // マウス最後の位置
        private Point? beforeMousePos;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="circle"></param>
        /// <param name="chartOperator"></param>
        /// <param name="chartControl"></param>
        public ExtendSerrationCircleOperation(ExtendSerrationCircle circle, ProfileChartOperator chartOperator, ChartControlSet chartControl, ExtendProfileSelectResultOperation selectResultOperation)
        {
            // The circle is the same object that the label operation and the drawer use. Moving
            // its center here also moves the label, whose position is stored relative to the
            // center.
            this.circle = circle;
            this.chartOperator = chartOperator;
            this.chartControl = chartControl;
            this.selectResultOperation = selectResultOperation;
        }
        #endregion

        #region イベント

        /// <summary>
        /// ドラッグ開始イベントです。
        /// </summary>
        public event EventHandler BeginDrag;
        /// <summary>
        /// ドラッグ終了イベントです。
        /// </summary>
        public event EventHandler EndDrag;
        #endregion

        #region プロパティ

        /// <summary>
        /// 現在のプロファイル測定結果を取得・設定します。
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get { return currentProfileResult; }
            set { currentProfileResult = value; }
        }

        /// <summary>
        /// 拡張プロファイルの図形の種類を表します。
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            // Always Circle, while the label operation on the same circle reports Label.
            get { return ExtendProfileFigureType.Circle; }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// オペレーションの初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // Resets the drag state and subscribes to ResultPointed. Calling this twice without
            // Uninitialize in between would subscribe the handler twice.
            isDrag = false;
            beforeMousePos = null;

            // 結果が指された場合に選択を解除する
            selectResultOperation.ResultPointed += new EventHandler(selectResultOperation_ResultPointed);
        }

        /// <summary>
        /// オペレーションの終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            // Removal with a new delegate works because delegates compare equal by target and
            // method, so the handler added in Initialize is the one removed.
            isDrag = false;
            beforeMousePos = null;

            // イベントを解除する
            selectResultOperation.ResultPointed -= new EventHandler(selectResultOperation_ResultPointed);
        }

        /// <summary>
        /// マウスのボタンが押されたときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        /// <returns>マウスのスクロールを有効にします</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // Without a profile result IsNear has no calibration units, so every mouse handler
            // returns false.
            if (currentProfileResult == null)
                return false;

            // Only a left press near the center or the outline arms a drag. True claims the press
            // even before any drag begins.
            if (_e.Button == MouseButtons.Left && IsNear(_e.Location))
            {
                // 近くをクリックしたとき
                beforeMousePos = _e.Location;
                return true;
            }

            return false;
        }

        /// <summary>
        /// マウスのボタンが離されたときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            if (currentProfileResult == null)
                return false;

            // The press point is cleared on every release. True is returned, and EndDrag raised,
            // only when a drag actually ended.
            beforeMousePos = null;
            if (isDrag)
            {
                isDrag = false;
                beforeMousePos = null;
                
                if (EndDrag != null)
                    EndDrag(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// マウスが移動したときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        /// <param name="_cursor">マウスカーソルです。</param>
        public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            if (currentProfileResult == null)
                return false;

            // A drag starts only once, with the left button held, a press point recorded and
            // IsDragSizeMoved true between the press point and the current point.
            if (!isDrag && _e.Button == MouseButtons.Left && beforeMousePos.HasValue && MouseOperationUtility.IsDragSizeMoved(beforeMousePos.Value, _e.Location))
            {
                // 少しマウスが動いたとき
                isDrag = true;

                if (BeginDrag != null)
                    BeginDrag(this, EventArgs.Empty);
            }

            if (isDrag)
            {
                // IChartControlの値にして円の中心を動かす
                PointF positionInValue = chartControl.PositionToValue(_e.Location);
                // Unlike the label drag, the circle moves by the difference between this pointer
                // position and the previous one. Grabbing the outline away from the center
                // therefore does not make the center jump to the pointer. Example: a previous
                // point of (1.0, 0.5) in axis values and a current point of (1.2, 0.4) give a
                // shift of (0.2, -0.1), which is converted to the circle's X and Y units before it
                // is added.
                PointF beforeInValue = chartControl.PositionToValue(beforeMousePos.Value);
                double diffX = positionInValue.X - beforeInValue.X;
                double diffY = positionInValue.Y - beforeInValue.Y;
                double x = circle.Center.X + (float)Calibration.Convert(diffX, currentProfileResult.XYCalibration.Unit, circle.XUnit);
                double y = circle.Center.Y + (float)Calibration.Convert(diffY, currentProfileResult.ZCalibration.Unit, circle.YUnit);
                circle.Center = new PointF((float)x, (float)y);
                // The reference point moves forward on each event, so the next difference is taken
                // from here and not from the first press.
                beforeMousePos = _e.Location;
                chartOperator.Invalidate();
                return true;
            }

            if (IsNear(_e.Location))
            {
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;

                // The flag is set, and any pointed result cleared, on every move over the circle,
                // followed by a redraw.
                circle.IsMousePoint = true;

                // 結果のポイントを解除する
                selectResultOperation.PointResult(null);
                chartOperator.Invalidate();
                return true;
            }
            else
            {
                // Moving away clears the flag. A redraw happens only if the flag was set, so
                // ordinary moves elsewhere cause no repaint.
                if (circle.IsMousePoint)
                {
                    circle.IsMousePoint = false;
                    chartOperator.Invalidate();
                }
            }

            return false;
        }

        /// <summary>
        /// マウスホイールが回されたときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        /// <returns>マウスの選択を有効にします</returns>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            // The wheel, enter and leave events are never claimed by this operation.
            return false;
        }

        /// <summary>
        /// マウスがコントロール内に入ってきたときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        /// <returns>マウスの選択を有効にします</returns>
        public bool MouseEnter(object _sender, EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// マウスがコントロール外に出て行ったときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        public bool MouseLeave(object _sender, EventArgs _e)
        {
            return false;
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 結果がポイントされたときの処理を行います。<br/>
        /// 
        /// 円選択を無効にします。
        /// </summary>
        /// <param name="sender">呼び出し元</param>        
        /// <param name="e">イベントメッセージ</param>  
        private void selectResultOperation_ResultPointed(object sender, EventArgs e)
        {
            // 円の選択を解除する
            circle.IsMousePoint = false;
        }
        #endregion

        #region サブルーチン 

        /// <summary>
        /// 円の近くをクリックしたときはtrue、そうでないときはfalseを返します。
        /// </summary>
        /// <param name="_point">チャート座標系のクリック位置</param>
        /// <returns></returns>
        private bool IsNear(Point _point)
        {
            // 中心がクリック位置に近いとき
            PointF circleCenter = circle.Center;
            // The center hit test works in pixels: the distance is truncated to an int before it
            // is compared with 5. For example, 4.9 pixels counts as near and 5.0 does not.
            if ((int)MathUtility.GetDistance(chartControl.ValueToPosition(circleCenter), _point) < 5)
            {
                return true;
            }

            // 円の線がクリック位置に近いとき

            CalibrationUnit xyUnit = currentProfileResult.XYCalibration.Unit;
            CalibrationUnit zUnit = currentProfileResult.ZCalibration.Unit;
            // Center and radius are brought into the common unit, whichever of the XY and Z units
            // compares lower. ExtendCircleUtility.IsNearByCircle then tests the outline with the
            // same 5-pixel tolerance.
            CalibrationUnit baseUnit = (xyUnit <= zUnit) ? xyUnit : zUnit;
            double x = Calibration.Convert(circle.Center.X, circle.XUnit, baseUnit);
            double y = Calibration.Convert(circle.Center.Y, circle.YUnit, baseUnit);
            double radius = Calibration.Convert((double)circle.Radius, circle.RadiusUnit, baseUnit);
            return ExtendCircleUtility.IsNearByCircle(chartControl, currentProfileResult, new PointF((float)x, (float)y), radius, _point, 5);
        }
        #endregion
    }
}
