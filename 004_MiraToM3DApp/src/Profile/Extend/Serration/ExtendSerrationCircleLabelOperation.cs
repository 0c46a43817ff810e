/*
 * Lets the user drag the radius label of a serration circle on the profile chart, and keeps the
 * label within a set reach of the circle. The owner passes mouse events to MouseDown, MouseMove
 * and MouseUp. A left press on the label records the press point, and moving past the drag
 * threshold raises BeginDrag. After that, each move turns the pointer into chart values, clamps it
 * with RestrictLabelMovement and stores it as an offset from the circle's center. MouseUp ends the
 * drag and raises EndDrag. Every mouse handler does nothing while CurrentProfileResult is null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model.Roi;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// サーレーションラベルを操作するクラスです。
    /// </summary>
    class ExtendSerrationCircleLabelOperation : IExtendProfileEdittingDragOperation
    {
        #region 定数

        // サーレーション円ラベルの最大距離(中心から伸びる直線の延長線上)
        private const int LabelMaxDistance = 100;
        #endregion

        #region フィールド

        // 編集中断面モデル ※動かすタイミング以外でも参照する必要があるので、フィールドにも保持
        private ProfileResult currentProfileResult;
        // プロファイルチャート操作クラス
        private readonly ProfileChartOperator chartOperator;
        // プロファイルチャートコントロールセット
        private readonly ChartControlSet chartControl;
        // 関連する円
        private ExtendSerrationCircle circle;
        // マウスドラッグ中かどうか
        private bool isDrag;
        // マウス最後の位置
        private Point? beforeMousePos = Point.Empty;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="circle"></param>
        /// <param name="chartOperator"></param>
        /// <param name="chartControl"></param>
        public ExtendSerrationCircleLabelOperation(ExtendSerrationCircle circle, ProfileChartOperator chartOperator, ChartControlSet chartControl)
        {
            // The circle is held by reference, so a label move written here is seen by every other
            // holder of the same object, such as the drawer and the circle-body operation.
            this.circle = circle;
            this.chartOperator = chartOperator;
            this.chartControl = chartControl;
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
            // Always Label, while the circle-body operation on the same circle reports Circle.
            get { return ExtendProfileFigureType.Label; }
        }

        /// <summary>
        /// ラベルフォントを取得・設定します。
        /// </summary>
        public Font LabelFont { private get; set; }
        #endregion

        #region メソッド

        /// <summary>
        /// オペレーションの初期化を行います。
        /// </summary>
        public void Initialize()
        {
            // Clears any press or drag that was only half done, so a press recorded before the
            // operation was removed cannot become a drag after it is added back.
            isDrag = false;
            beforeMousePos = null;
        }

        /// <summary>
        /// オペレーションの終了処理を行います。
        /// </summary>
        public void Uninitialize()
        {
            isDrag = false;
            beforeMousePos = null;
        }

        /// <summary>
        /// マウスのボタンが押されたときの処理を行います。
        /// </summary>
        /// <param name="_sender">イベントの発行元</param>
        /// <param name="_e">イベントのメッセージ引数</param>
        /// <returns>マウスのスクロールを有効にします</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // Nothing can be hit-tested without a profile result, because IsInLabel reads its
            // calibration units.
            if (currentProfileResult == null)
                return false;

            // Only a left press inside the label's text box arms a drag. The press point is kept
            // as the reference for the drag threshold, and true tells the caller that this
            // operation took the press.
            if (_e.Button == MouseButtons.Left && IsInLabel(_e.Location))
            {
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

            // The press point is dropped on every release, so each new drag needs a new press on
            // the label. The method returns true only when a drag actually ended, so a plain click
            // on the label returns false.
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

            // A drag starts only once, and only when the left button is held, a press point is
            // recorded and IsDragSizeMoved is true for the press point and the current point.
            // Small jitter after a click therefore does not move the label.
            if (!isDrag && _e.Button == MouseButtons.Left && beforeMousePos.HasValue && MouseOperationUtility.IsDragSizeMoved(beforeMousePos.Value, _e.Location))
            {
                isDrag = true;

                if (BeginDrag != null)
                    BeginDrag(this, EventArgs.Empty);
            }

            if (isDrag)
            {
                // IChartControlの値にしてラベルの位置を動かす
                PointF positionInValue = chartControl.PositionToValue(_e.Location);
                // ただし、移動範囲には制限がある
                PointF movePosition = RestrictLabelMovement(positionInValue);
                // The clamped point is in the chart's axis units (XY calibration for X, Z
                // calibration for Y). It is converted to the circle's own units before the center
                // is subtracted. Keeping the label as an offset from the center means that a later
                // circle drag, which changes only the center, carries the label with it.
                double x = Calibration.Convert(movePosition.X, currentProfileResult.XYCalibration.Unit, circle.XUnit);
                double y = Calibration.Convert(movePosition.Y, currentProfileResult.ZCalibration.Unit, circle.YUnit);
                circle.RadiusLabelLocation = new PointF((float)(x - circle.Center.X), (float)(y - circle.Center.Y));
                // The redraw shows the label at its new offset at once.
                chartOperator.Invalidate();
                return true;
            }

            // When no drag is running, hovering over the label only switches the cursor to a hand.
            // Both Cursor.Current and the ref parameter are set, and true claims the move.
            if (IsInLabel(_e.Location))
            {
                Cursor.Current = Cursors.Hand;
                _cursor = Cursors.Hand;
                return true;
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
            // Wheel, enter and leave are never handled by this operation, and each of them returns
            // false unconditionally.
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

        #region サブルーチン

        /// <summary>
        /// ラベルのドラッグ操作の位置を制限します。
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private PointF RestrictLabelMovement(PointF point)
        {
            // ラベルテキストの大きさを取得する
            var labelSize = Common.Utility.DrawingUtility.MeasureString(circle.RadiusLabelText, LabelFont, chartControl.Chart);
            // 制限用直線の長さをピクセルに変換する
            const int MaxDistance = LabelMaxDistance;
            // Both axes are compared in one common unit: whichever of the XY and Z units compares
            // lower in the CalibrationUnit ordering.
            var calibrationUnit = (currentProfileResult.XYCalibration.Unit <= currentProfileResult.ZCalibration.Unit) ? currentProfileResult.XYCalibration.Unit : currentProfileResult.ZCalibration.Unit;
            // The reach beyond the circle's outline is 100 pixels plus the label's measured width.
            // It is taken as a horizontal pixel span and turned into an X value span by mapping
            // both ends through PositionToValue. Only the X scale is used, so the reach does not
            // follow the Y scale.
            Point maxDistancePoint = new Point(MaxDistance + (int)System.Math.Round(labelSize.Width), 0);
            PointF maxDistanceValue = chartControl.PositionToValue(maxDistancePoint);
            PointF zero = chartControl.PositionToValue(Point.Empty);

            // Worked example, all in the common unit: a radius of 2.0 and a pixel span worth 1.4
            // give a limit of 3.4 from the center.
            double circleLimit = Calibration.Convert((double)circle.Radius, circle.RadiusUnit, calibrationUnit) + Calibration.Convert(System.Math.Abs(maxDistanceValue.X - zero.X), currentProfileResult.XYCalibration.Unit, calibrationUnit);

            // 円の中心からマウスポインタの直線の長さ
            double centerX = Calibration.Convert(circle.Center.X, circle.XUnit, calibrationUnit);
            double centerY = Calibration.Convert(circle.Center.Y, circle.YUnit, calibrationUnit);
            double pointX = Calibration.Convert(point.X, currentProfileResult.XYCalibration.Unit, calibrationUnit);
            double pointY = Calibration.Convert(point.Y, currentProfileResult.ZCalibration.Unit, calibrationUnit);
            LineRoiF mouseLimit = new LineRoiF((float)centerX, (float)centerY, (float)pointX, (float)pointY);

            // Past the limit the move is not simply refused. With the label now at 3.6, a pointer
            // at 3.5 is accepted because it brings the label closer. A pointer at 4.0 returns the
            // label's present position, so the label stays where it is. A label that is already
            // outside the limit can therefore still be pulled back in.
            if (mouseLimit.Length > circleLimit)
            {
                // The label's present position is rebuilt from the center and its offset. It is
                // the yardstick for deciding whether the pointer moves the label inward.
                double labelX = Calibration.Convert(circle.Center.X + circle.RadiusLabelLocation.X, circle.XUnit, calibrationUnit);
                double labelY = Calibration.Convert(circle.Center.Y + circle.RadiusLabelLocation.Y, circle.YUnit, calibrationUnit);
                LineRoiF labelLimit = new LineRoiF((float)centerX, (float)centerY, (float)labelX, (float)labelY);
                if (mouseLimit.Length < labelLimit.Length)
                {
                    // 移動制限内であるため、移動しても有効
                    return point;
                }
                else
                {
                    // 移動制限外であるとき
                    return new PointF((float)Calibration.Convert(labelX, calibrationUnit, currentProfileResult.XYCalibration.Unit), (float)Calibration.Convert(labelY, calibrationUnit, currentProfileResult.ZCalibration.Unit));
                }
            }
            else
            {
                // 移動制限内であるため、移動しても有効
                return point;
            }
        }

        /// <summary>
        /// ラベルテキストの位置にマウスが存在するかどうかをチェックします。
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool IsInLabel(Point point)
        {
            // ラベルテキストの大きさを取得する
            var labelSize = DrawingUtility.MeasureString(circle.RadiusLabelText, LabelFont, chartControl.Chart);

            // マウスポインタが画面上に存在するかどうかをチェックする
            double radiusLabelX = Calibration.Convert(circle.Center.X + circle.RadiusLabelLocation.X, circle.XUnit, currentProfileResult.XYCalibration.Unit);
            double radiusLabelY = Calibration.Convert(circle.Center.Y + circle.RadiusLabelLocation.Y, circle.YUnit, currentProfileResult.ZCalibration.Unit);
            var radiusLabelPoint = new PointF((float)radiusLabelX, (float)radiusLabelY);
            // The label's absolute position (center plus offset) is converted to axis units and
            // mapped to pixels. MathUtility.IsInRectangle then tests the pointer against a box of
            // the measured text size at that pixel.
            return MathUtility.IsInRectangle(chartControl.ValueToPosition(radiusLabelPoint), labelSize, point);
        }
        #endregion
    }
}
