/*
 * Lets the user drag a section curve on the chart to shift it. MouseDown stores the start point in
 * axis values and keeps a clone of CurrentSectionData as the source. MouseMove and MouseUp then
 * measure the offset from that start and rewrite the current arrays as source plus offset, then
 * invalidate the chart so it redraws. The moving flag links the three handlers, so outside a drag
 * MouseMove only sets the cursor. CurrentSectionData must be assigned before a drag begins.
 */
using System;
using System.Linq;
using MiraTo.M3DUI.Profile;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.ControlOperation;

namespace MiraTo.M3DApp.Profile.Extend.Component
{
    /// <summary>
    /// ExtendSectionDataOperation
    /// 展開形状データマウス操作クラス
    /// </summary>
    class ExtendSectionDataOperation : IChartMouseOperation
    {
        // チャート
        private readonly ChartControlSet chartControl = null;

        // 現在の参照元情報
        private ExtendSectionData currentSectionData = null;

        // 移動前の参照元情報
        private ExtendSectionData srcSectionData = null;

        // 現在の断面情報
        private ProfileResult currentProfile = null;

        // キー操作キー
        private MouseButtons moveDragMouseButtons = MouseButtons.Left;

        // 移動開始X座標
        private double startX = 0.0f;

        // 移動開始Y座標
        private double startY = 0.0f;

        // 移動操作中フラグ
        private bool moving = false;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtendSectionDataOperation( ChartControlSet chartControl )
        {
            this.chartControl = chartControl;
        }

        /// <summary>
        /// CurrentSectionData
        /// </summary>
        public ExtendSectionData CurrentSectionData
        {
            get { return this.currentSectionData; }
            set { this.currentSectionData = value; }
        }

        /// <summary>
        /// CurrentProfileResult
        /// </summary>
        public ProfileResult CurrentProfileResult
        {
            get { return this.currentProfile; }
            set { this.currentProfile = value; }
        }

        /// <summary>
        /// MoveDragMouseButtons
        /// </summary>
        public MouseButtons MoveDragMouseButtons
        {
            get
            {
                return this.moveDragMouseButtons;
            }
            set
            {
                this.moveDragMouseButtons = value;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            // Sets the move cursor and drops any unfinished drag, but keeps CurrentSectionData,
            // which the owner assigns through the property.
            this.chartControl.Chart.Cursor = Cursors.SizeAll;

            this.moving = false;
        }

        /// <summary>
        /// Uninitialize
        /// </summary>
        public void Uninitialize()
        {
            // With the references cleared, a new CurrentSectionData has to be assigned before the
            // next drag.
            this.chartControl.Chart.Cursor = Cursors.Default;

            this.currentSectionData = null;
            this.currentProfile = null;
        }

        /// <summary>
        /// マウス ボタン  ダウン
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">マウス イベントデータ</param>
        public void MouseDown(object _sender, MouseEventArgs _e)
        {
            // 移動キーが押されていなければ処理を中断
            if ((_e.Button & this.moveDragMouseButtons) != this.moveDragMouseButtons)
            {
                // Every button in moveDragMouseButtons must be pressed: with the default Left, a
                // left press alone or together with right passes, and a right press alone stops
                // here.
                return;
            }

            // チャート描画外なら処理を中断
            if (!this.chartControl.DisplayChartBounds.Contains(_e.Location))
            {
                // A press outside the plot area starts no drag.
                return;
            }

            // The start is kept in axis values, not pixels, so later offsets come out in axis
            // units.
            this.startX = this.chartControl.HorizontalAxis.CalcPosPoint( _e.X );
            // After the start point, the flag is raised and a clone of the current data is saved,
            // so each move is offset from the original position rather than from the last move.
            this.startY = this.chartControl.VerticalAxis.CalcPosPoint( _e.Y );

            // フラグ設定
            this.moving = true;

            // 移動前データを退避
            this.srcSectionData = (ExtendSectionData)this.currentSectionData.Clone();
        }

        /// <summary>
        /// マウス ボタン  アップ
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">マウス イベントデータ</param>
        public void MouseUp(object _sender, MouseEventArgs _e)
        {
            // 移動操作中フラグを確認
            if (!this.moving)
            {
                // A release with no drag in progress is ignored.
                return;
            }

            // 移動キーが押されていなければ処理を中断
            if ((_e.Button & this.moveDragMouseButtons) != this.moveDragMouseButtons)
            {
                // Releasing a different button leaves the drag open.
                return;
            }

            // フラグ解除
            this.moving = false;

            // Final offset from the start: a start x of 10 and a release x of 13 give distX 3,
            // which is added to every source x.
            double distX = this.chartControl.HorizontalAxis.CalcPosPoint( _e.X ) - this.startX;
            double distY = this.chartControl.VerticalAxis.CalcPosPoint( _e.Y ) - this.startY;
            this.MoveSectionData(distX, distY);

            // The snapshot is dropped; the shifted values stay in CurrentSectionData.
            this.srcSectionData = null;
        }

        /// <summary>
        /// マウス ムーヴ
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">マウス イベントデータ</param>
        /// <param name="_cursor">カーソル</param>
        public void MouseMove(object _sender, MouseEventArgs _e, ref Cursor _cursor)
        {
            // Outside a drag, the cursor is set only over the plot area.
            if (!this.moving)
            {
                if (this.chartControl.DisplayChartBounds.Contains(_e.Location))
                {
                    _cursor = Cursors.SizeAll;
                }
                return;
            }

            _cursor = Cursors.SizeAll;

            // グラフ移動
            double distX = this.chartControl.HorizontalAxis.CalcPosPoint( _e.X ) - this.startX;
            double distY = this.chartControl.VerticalAxis.CalcPosPoint( _e.Y ) - this.startY;
            // The offset is recomputed from the start and the snapshot on every move, so offsets
            // from successive events do not add up.
            this.MoveSectionData(distX, distY);
        }

        /// <summary>
        /// マウス ムーブ
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">マウス イベントデータ</param>
        public void MouseMove(object _sender, MouseEventArgs _e)
        {
        }

        /// <summary>
        /// マウス ホイール
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">マウス イベントデータ</param>
        public void MouseWheel(object _sender, MouseEventArgs _e)
        {
            // 何もしない
        }

        /// <summary>
        /// マウス エンター
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">イベントデータ</param>
        public void MouseEnter(object _sender, EventArgs _e)
        {
            // Restores the move cursor when the pointer comes back over the chart.
            this.chartControl.Chart.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// マウス リーブ
        /// </summary>
        /// <param name="_sender">イベント発生 Object ＝ Chart</param>
        /// <param name="_e">イベントデータ</param>
        public void MouseLeave(object _sender, EventArgs _e)
        {
            // 何もしない
        }

        /// <summary>
        /// 移動
        /// </summary>
        private void MoveSectionData( double shiftX, double shiftY )
        {
            // Writes through the arrays returned by the properties, changing the current data in
            // place. It reads the snapshot at the same indices, and the snapshot has that length
            // because Clone copies Length values.
            for (int i = 0; i < this.currentSectionData.Length; i++)
            {
                this.currentSectionData.YValues[i] = this.srcSectionData.YValues[i] + shiftY;
                this.currentSectionData.XValues[i] = this.srcSectionData.XValues[i] + shiftX;
            }
            // Invalidate makes the chart repaint, which redraws the moved curve.
            this.chartControl.Chart.Invalidate();
        }
    }
}
