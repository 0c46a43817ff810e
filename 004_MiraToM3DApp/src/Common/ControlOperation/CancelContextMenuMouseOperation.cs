/*
 * Hides a control's right-click context menu while the user drags with the right button, and puts
 * it back when the button is released. The constructor saves the control's current
 * ContextMenuStrip as the menu to restore. MouseDown records the press position, MouseMove clears
 * the control's menu once a right-button move passes MouseOperationUtility.IsDragSizeMoved, and
 * MouseUp or Uninitialize restore the saved menu. When the control is disposed, its Disposed event
 * calls Dispose, which drops both references.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// ドラッグした場合、右クリックのコンテキストメニューを非表示にする操作クラス
    /// </summary>
    internal class CancelContextMenuMouseOperation : IMouseOperation
    {
        private Control control;
        private ContextMenuStrip contextMenu = null;

        private Point ptStart;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CancelContextMenuMouseOperation(Control _control)
        {
            this.control = _control;
            // The menu is captured only here; MouseUp and Uninitialize write it back only while
            // the control's menu is null, so a menu assigned to the control later is left in
            // place.
            this.contextMenu = _control.ContextMenuStrip;
            this.control.Disposed += new EventHandler(control_Disposed);
        }

        #region IDisposable メンバ
        public void Dispose()
        {
            // The null check makes a second Dispose do nothing, for example an explicit call after
            // the Disposed event has already run it.
            if (this.control != null)
            {
                this.control.Disposed -= new EventHandler(control_Disposed);
                this.control = null;
                this.contextMenu = null;
            }
        }
        #endregion

        #region IMouseOperation メンバ

        public void Initialize()
        {
        }

        public void Uninitialize()
        {
            if (control.ContextMenuStrip == null)
            {
                this.control.ContextMenuStrip = this.contextMenu;
            }
        }

        public void MouseDown(object _sender, MouseEventArgs _e)
        {
            ptStart = new Point(_e.X, _e.Y);
        }

        public void MouseUp(object _sender, MouseEventArgs _e)
        {
            if (control.ContextMenuStrip == null)
            {
                this.control.ContextMenuStrip = this.contextMenu;
            }
        }

        public void MouseMove(object _sender, MouseEventArgs _e)
        {
            Point pt = new Point(_e.X, _e.Y);
            // Only right-button moves clear the menu, and the distance is measured from ptStart,
            // the position of the last MouseDown.
            if (_e.Button == MouseButtons.Right
                && MouseOperationUtility.IsDragSizeMoved(this.ptStart, pt))
            {
                this.control.ContextMenuStrip = null;
            }
        }
        public void MouseWheel(object _sender, MouseEventArgs _e)
        {
        }
        public void MouseEnter(object _sender, EventArgs _e)
        {
        }

        public void MouseLeave(object _sender, EventArgs _e)
        {
        }
        #endregion

        /// <summary>
        /// コントロール破棄時に参照を破棄する。
        /// </summary>
        private void control_Disposed(object sender, EventArgs e)
        {
            this.Dispose();
        }
    }
}
