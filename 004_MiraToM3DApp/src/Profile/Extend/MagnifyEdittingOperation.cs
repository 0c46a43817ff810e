/*
 * Implements rubber-band zoom on the profile chart. A left press records the start point. Moving
 * with the left button held past the drag threshold switches into drag mode and raises BeginDrag;
 * every later move stores the current corner and invalidates the chart, whose after-draw handler
 * then draws a dashed rectangle between the two corners. Releasing the button zooms the chart to
 * that rectangle through the chart operator, clears both corners and raises EndDrag. Initialize
 * and Uninitialize each add or remove one after-draw subscription, so calls should be paired.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;

using MiraTo.D3Measurement.Profile;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡大編集操作
    /// </summary>
    internal class MagnifyEdittingOperation : IExtendProfileEdittingDragOperation
    {
        #region Private members

        /// <summary>
        /// ProfileChartOperatorインスタンス
        /// </summary>
        private readonly ProfileChartOperator chartOperator;

        /// <summary>
        /// M3D Chart control
        /// </summary>
        private readonly M3DChartControl chartControl;

        /// <summary>
        /// 実比率ボタンのコマンド
        /// </summary>
        private readonly CheckedCommandComponent originalRatioCommand;

        /// <summary>
        /// 現在のプロファイル結果
        /// </summary>
        private ProfileResult currentProfileResult;

        /// <summary>
        /// ドラッグの場合 - true; otherwise - false
        /// </summary>
        private bool isDrag;

        /// <summary>
        /// 開始座標
        /// </summary>
        private Point startPosition = Point.Empty;

        /// <summary>
        /// 終了座標
        /// </summary>
        private Point endPosition = Point.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_chartOperator">プロファイルグラフ操作オブジェクト</param>
        /// <param name="_chartControl">グラフコントロール</param>
        /// <param name="_originalRatioCommand">実比率ボタンのコマンド</param>
        public MagnifyEdittingOperation(ProfileChartOperator _chartOperator, M3DChartControl _chartControl,
                                        CheckedCommandComponent _originalRatioCommand)
        {
            // Only stores the collaborators; nothing is subscribed until Initialize.
            this.chartControl = _chartControl;
            this.chartOperator = _chartOperator;
            this.originalRatioCommand = _originalRatioCommand;
        }
        #endregion

        #region IExtendProfileEdittingDragOperation Members

        /// <summary>
        /// ドラッグ開始イベント
        /// </summary>
        public event EventHandler BeginDrag;

        /// <summary>
        /// ドラッグ終了イベント
        /// </summary>
        public event EventHandler EndDrag;

        #endregion

        #region IExtendProfileOperation Members

        /// <summary>
        /// プロファイル結果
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
        /// プロファイル図形種類
        /// </summary>
        public ExtendProfileFigureType FigureType
        {
            get
            {
                // This operation edits no profile figure, so it reports the Undefined type.
                return ExtendProfileFigureType.Undefined;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// ドラッグの場合 - true; otherwise - false
        /// </summary>
        private bool IsDrag
        {
            set
            {
                // Setting the same value returns early, so BeginDrag and EndDrag fire once per
                // change of drag state rather than on every mouse move.
                if (this.isDrag == value)
                {
                    return;
                }
                this.isDrag = value;

                if (this.isDrag)
                {
                    // Raising is skipped when nobody has subscribed.
                    if (this.BeginDrag != null)
                    {
                        this.BeginDrag(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (this.EndDrag != null)
                    {
                        this.EndDrag(this, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Resets the corners and writes the field rather than the IsDrag property, so no
            // EndDrag is raised during the reset.
            this.startPosition = Point.Empty;
            this.endPosition = Point.Empty;
            this.isDrag = false;

            // Each call adds one subscription; calling it twice without Uninitialize would draw
            // the rectangle twice per paint.
            this.chartControl.M3DChartAfterDraw += this.Chart_AfterDraw;
        }

        /// <summary>
        /// 終了化
        /// </summary>
        public void Uninitialize()
        {
            // Detaches the after-draw handler so the rectangle is no longer drawn.
            this.chartControl.M3DChartAfterDraw -= this.Chart_AfterDraw;
        }

        /// <summary>
        /// マウスのボタンが押されたときのイベント処理を行う。
        /// </summary>
        /// <param name="_sender">イベントソース</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>trueの場合はイベント発生元にOnMouseDown()メソッドの実行を許可します。</returns>
        public bool MouseDown(object _sender, MouseEventArgs _e)
        {
            // Only the left button records a start point; other buttons leave the previous start
            // as it was. The result is always false.
            if (_e.Button == MouseButtons.Left)
            {
                this.startPosition = _e.Location;
            }
            return false;
        }

        /// <summary>
        /// マウスのボタンが離されたときのイベント処理を行う。
        /// </summary>
        /// <param name="_sender">イベントソース</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>trueの場合はイベント発生元にOnMouseUp()メソッドの実行を許可します。</returns>
        public bool MouseUp(object _sender, MouseEventArgs _e)
        {
            // The pointer has moved past the threshold, so the chart is zoomed to the rectangle
            // from start to end, with originalRatioCommand.Checked passed as the third argument.
            if (this.isDrag)
            {
                this.chartOperator.Zoom(this.startPosition, this.endPosition, this.originalRatioCommand.Checked);

                // Corners are cleared before IsDrag is reset, so the next paint draws no rectangle
                // and EndDrag handlers see the cleared state.
                this.startPosition = Point.Empty;
                this.endPosition = Point.Empty;
                this.IsDrag = false;
                return true;
            }

            // A click without a drag just clears the start point. IsDrag is already false here, so
            // EndDrag is not raised.
            this.startPosition = Point.Empty;
            this.endPosition = Point.Empty;
            this.IsDrag = false;
            return false;
        }

        /// <summary>
        /// マウスポインタが移動されたときのイベント処理を行う。
        /// </summary>
        /// <param name="_sender">イベントソース</param>
        /// <param name="_e">イベントデータ</param>
        /// <param name="_cursor">ビューの初期クーソルオブジェクト</param>
        /// <returns>trueの場合はイベント発生元にOnMouseMove()メソッドの実行を許可します。</returns>
        public bool MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            // A start point is required, and Point.Empty is (0,0), so a press at the control's
            // top-left corner never begins a drag.
            if (_e.Button == MouseButtons.Left && !this.startPosition.IsEmpty)
            {
                // Drag mode begins only once MouseOperationUtility reports the pointer has moved
                // far enough from the start, so a plain click never zooms.
                if (MouseOperationUtility.IsDragSizeMoved(this.startPosition, _e.Location))
                {
                    this.IsDrag = true;
                }
            }

            if (this.isDrag)
            {
                // endPosition follows the pointer only while dragging. The invalidation makes the
                // chart repaint so Chart_AfterDraw can draw the rectangle at its new corner.
                this.endPosition = _e.Location;
                this.chartOperator.Invalidate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// マウスホイールが回されたときのイベント処理を行う。
        /// </summary>
        /// <param name="_sender">イベントソース</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>trueの場合はイベント発生元にOnMouseWeel()メソッドの実行を許可します。</returns>
        public bool MouseWheel(object _sender, MouseEventArgs _e)
        {
            // Wheel, enter and leave events are not handled by this operation, and each returns
            // false.
            return false;
        }

        /// <summary>
        /// マウスポインタがコントロールに入ったときのイベント処理を行う。
        /// </summary>
        /// <param name="_sender">イベントソース</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>trueの場合はイベント発生元にOnMouseEnter()メソッドの実行を許可します。</returns>
        public bool MouseEnter(object _sender, EventArgs _e)
        {
            return false;
        }

        /// <summary>
        /// マウスポインタがコントロールから離れたときのイベント処理を行う。
        /// </summary>
        /// <param name="_sender">イベントソース</param>
        /// <param name="_e">イベントデータ</param>
        /// <returns>trueの場合はイベント発生元にOnMouseLeave()メソッドの実行を許可します。</returns>
        public bool MouseLeave(object _sender, EventArgs _e)
        {
            return false;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// グラフ描画後処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="g">3D座標情報</param>
        private void Chart_AfterDraw(object sender, Graphics3D g)
        {
            // Draws only while both corners are set, that is, from the first drag move until the
            // mouse is released.
            if (!this.startPosition.IsEmpty && !this.endPosition.IsEmpty)
            {
                // The temporary dashed pen is disposed by using, and the chart's pen is restored
                // in finally so later drawing is not left dashed.
                using (var pen = new ChartPen(Color.DimGray))
                {
                    pen.Style = DashStyle.Dash;
                    // The current pen is kept so it can be put back after the outline.
                    var oldPen = g.Pen;
                    g.Pen = pen;
                    try
                    {
                        // 矩形枠線を描画
                        g.Line(this.startPosition.X, this.startPosition.Y, this.startPosition.X, this.endPosition.Y);
                        // Together with the line above, these edges join the two corners on both
                        // axes, so dragging up or left draws the same rectangle as dragging down
                        // or right.
                        g.Line(this.startPosition.X, this.endPosition.Y, this.endPosition.X, this.endPosition.Y);
                        g.Line(this.startPosition.X, this.startPosition.Y, this.endPosition.X, this.startPosition.Y);
                        g.Line(this.endPosition.X, this.startPosition.Y, this.endPosition.X, this.endPosition.Y);
                    }
                    finally
                    {
                        g.Pen = oldPen;
                    }
                }
            }
        }
        #endregion
    }
}
