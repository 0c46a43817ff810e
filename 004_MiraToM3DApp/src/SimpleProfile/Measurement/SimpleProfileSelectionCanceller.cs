/*
 * Turns a short right-click on the profile chart into an Execute event. MouseDown with the right
 * button records the press position, and MouseMove forgets that position once the pointer drifts
 * more than 2 pixels from it. MouseUp raises Execute only if the position is still held. Each
 * handler returns true when it consumed the mouse event and does nothing while Enabled is false,
 * so the chart's down, move and up events must be routed here in that order.
 */
namespace MiraTo.M3DApp.SimpleProfile.Measurement
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using MiraTo.M3DApp.SimpleProfile.ProfileChart;

    /// <summary>
    /// プロファイルチャート上の選択を取り消す処理を行うクラス。
    /// </summary>
    internal class SimpleProfileSelectionCanceller
    {
        /// <summary>
        /// 実行時イベント。
        /// </summary>
        public event EventHandler Execute;

        /// <summary>
        /// 右クリック離し後の操作が行われるかどうか。
        /// </summary>
        public bool IsNextActionWaiting => this.mouseDownPos != null;

        /// <summary>
        /// 機能が有効かどうかを指す値。
        /// </summary>
        public bool Enabled
        {
            get => this.enabled;
            set
            {
                this.enabled = value;
                // Enabling again drops any press recorded earlier, so a press started before the
                // feature was disabled cannot fire Execute after it is re-enabled; disabling
                // leaves the position untouched.
                if (this.enabled)
                {
                    this.mouseDownPos = null;
                }
            }
        }

        private bool enabled = true;
        /// <summary>
        /// Null means no right press is pending; this is what IsNextActionWaiting reports.
        /// </summary>
        private Point? mouseDownPos;

        /// <summary>
        /// マウスを押し下げたときの処理。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">引数。</param>
        /// <returns>イベントが処理された場合は true。それ以外の場合は false。</returns>
        public bool MouseDown(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return false;
            }

            switch (e.MouseEventArgs.Button)
            {
                case MouseButtons.Right:
                    this.mouseDownPos = e.MouseEventArgs.Location;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// マウスを押し上げたときの処理。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">引数。</param>
        /// <returns>イベントが処理された場合は true。それ以外の場合は false。</returns>
        public bool MouseUp(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return false;
            }

            // A release of any button completes a pending press, not only the right button; the
            // position is cleared before Execute is raised, so a handler that checks
            // IsNextActionWaiting sees false.
            if (this.mouseDownPos.HasValue)
            {
                this.mouseDownPos = null;
                this.Execute?.Invoke(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// マウスを動かしたときの処理。
        /// </summary>
        /// <param name="sender">送信元。</param>
        /// <param name="e">引数。</param>
        /// <returns>イベントが処理された場合は true。それ以外の場合は false。</returns>
        public bool MouseMove(object sender, SimpleProfileChartMouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return false;
            }

            if (this.mouseDownPos.HasValue)
            {
                var dx = this.mouseDownPos.Value.X - e.MouseEventArgs.X;
                var dy = this.mouseDownPos.Value.Y - e.MouseEventArgs.Y;
                // Squared distances avoid a square root: a move of (3,0) gives 9 > 4 and cancels
                // the press, while (1,1) gives 2 and keeps it.
                if (dx * dx + dy * dy > 2 * 2)
                {
                    this.mouseDownPos = null;
                }
            }

            // Every path returns false, so mouse moves are never consumed here and still reach
            // other handlers.
            return false;
        }
    }
}
