/*
 * Gives mouse handlers the WinForms MouseEventHandler and EventHandler signatures, so an
 * implementation's methods can be attached straight to a control's events; the Initialize and
 * Uninitialize pair is inherited.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.ControlOperation
{
    public interface IMouseOperation : IControlOperation
    {
        #region マウス操作オブジェクトが対象とするコントロールイベント
        void MouseDown(Object _sender, MouseEventArgs _e);

        void MouseUp(Object _sender, MouseEventArgs _e);

        void MouseMove(Object _sender, MouseEventArgs _e);

        void MouseWheel(Object _sender, MouseEventArgs _e);

        void MouseEnter(Object _sender, EventArgs _e);

        void MouseLeave(Object _sender, EventArgs _e);
        #endregion
    }
}
