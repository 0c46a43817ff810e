/*
 * Routes mouse and keyboard input from a 2D viewer to whichever operation objects are currently
 * installed. The constructor subscribes to the picture box's mouse events, to a wheel event source
 * built on the viewer control, and to the control's key events. Each mouse handler converts the
 * pixel position into model coordinates through the picture box before forwarding it. Swapping an
 * operation uninitializes the old one before initializing the new one, and Initialize/Uninitialize
 * act on both installed operations together. A separate monitor, if set, receives the model
 * position on every mouse move, whether or not an operation is installed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using MiraTo.D3Viewer.Core.Logging;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core
{
    internal class D2ControlOperationManager
    {
        /// <summary>
        /// Current mouse operation; while null, every mouse event except position monitoring is
        /// dropped.
        /// </summary>
        private ID2ViewerControlOperation m_operation;
        private IViewerControlKeyOperation m_keyOperation;

        private D2ViewerControl m_control;
        private PictureBox2DControl m_pictureBox;
        
        private ID2ControlMouseLocationMonitor m_mouseLocationMonitor = null;
        public D2ControlOperationManager(D2ViewerControl control, PictureBox2DControl pictureBox)
        {
            m_control = control;
            m_pictureBox = pictureBox;

            m_pictureBox.MouseDown += new MouseEventHandler(this.MouseDown);
            m_pictureBox.MouseUp += new MouseEventHandler(this.MouseUp);
            m_pictureBox.MouseMove += new MouseEventHandler(this.MouseMove);

            // The wheel event comes from a MouseEventEx wrapper around the viewer control rather
            // than from the picture box, and the wrapper is not kept in a field.
            MouseEventEx mouseEvent = new MouseEventEx(m_control);
            mouseEvent.MouseWheel += new MouseEventHandlerEx(this.MouseWheel);

            m_pictureBox.MouseEnter += new EventHandler(this.MouseEnter);
            m_pictureBox.MouseLeave += new EventHandler(this.MouseLeave);

            m_control.KeyDown += new KeyEventHandler(this.KeyDown);
            m_control.KeyUp += new KeyEventHandler(this.KeyUp);
        }

        /// <summary>
        /// The old operation is uninitialized before the new one is stored and initialized, so two
        /// operations are never initialized side by side; passing null just removes the current
        /// one.
        /// </summary>
        public void SetOperation(ID2ViewerControlOperation operation)
        {
            m_operation?.Uninitialize();

            m_operation = operation;
            operation?.Initialize();
        }

        /// <summary>
        /// No initialize call is made for the monitor; null turns position reports off.
        /// </summary>
        public void SetMouseLocationMonitor( ID2ControlMouseLocationMonitor monitor )
        {
            m_mouseLocationMonitor = monitor;
        }

        public void SetKeyOperation(IViewerControlKeyOperation operation)
        {
            m_keyOperation?.Uninitialize();

            m_keyOperation = operation;
            operation?.Initialize();
        }

        // 描画操作の初期化
        public void Initialize()
        {
            // Calling this after SetOperation initializes the same operation a second time,
            // because SetOperation has already initialized it.
            m_operation?.Initialize();
            m_keyOperation?.Initialize();
        }

        // 描画操作の終了処理
        public void Uninitialize()
        {
            m_operation?.Uninitialize();
            m_keyOperation?.Uninitialize();
        }

        private void MouseDown(object sender, MouseEventArgs e)
        {
            if (m_operation != null)
            {
                // ScreenToModel clamps into the image, so a press past the image edge reports the
                // nearest edge pixel.
                Point p = m_pictureBox.ScreenToModel(new Point(e.X, e.Y));

                D2MouseEventArgs me = new D2MouseEventArgs(e, p.X, p.Y);
                m_operation.MouseDownOnModel(sender, me);
            }
        }

        private void MouseUp(object sender, MouseEventArgs e)
        {
            if (m_operation != null)
            {
                Point p = m_pictureBox.ScreenToModel(new Point(e.X, e.Y));

                D2MouseEventArgs me = new D2MouseEventArgs(e, p.X, p.Y);
                m_operation.MouseUpOnModel(sender, me);

            }
        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            // The conversion runs before the null check so the monitor still gets the position
            // when no operation is installed.
            Point p = m_pictureBox.ScreenToModel(new Point(e.X, e.Y));

            m_mouseLocationMonitor?.OnChangeMouseLocation(p);

            if (m_operation != null)
            {
                
                D2MouseEventArgs me = new D2MouseEventArgs(e, p.X, p.Y);
                m_operation.MouseMoveOnModel(sender, me);
            }
        }

        private void MouseWheel(object sender, MouseEventArgsEx e)
        {
            if (m_operation != null)
            {
                // AutoScrollPosition is zero or negative when scrolled, so subtracting it shifts
                // the point by the scroll amount: with an offset of (-40,-100), a wheel event at
                // (10,20) becomes (50,120) before conversion.
                Point scrollPoint = m_control.AutoScrollPosition;

                Point screenPoint = new Point(
                    e.X - m_control.AutoScrollPosition.X,
                    e.Y - scrollPoint.Y);

                Point modelPoint = m_pictureBox.ScreenToModel(screenPoint);

                D2MouseEventArgs me = new D2MouseEventArgs(e, modelPoint.X, modelPoint.Y);
                m_operation.MouseWheelOnModel(sender, me);
            }
        }

        private void MouseEnter(object sender, EventArgs e)
        {
            if (m_operation != null)
            {
                // The incoming arguments are discarded; operations always receive EventArgs.Empty.
                m_operation.MouseEnterOnModel(sender, EventArgs.Empty);
            }
        }

        private void MouseLeave(object sender, EventArgs e)
        {
            if (m_operation != null)
            {
                m_operation.MouseLeaveOnModel(sender, EventArgs.Empty);
            }
        }

        private void KeyDown(object sender, KeyEventArgs e)
        {
            // Keys go only to the key operation, never to the mouse operation.
            m_keyOperation?.KeyDown(sender, e);
        }

        private void KeyUp(object sender, KeyEventArgs e)
        {
            m_keyOperation?.KeyUp(sender, e);
        }
    }
}
