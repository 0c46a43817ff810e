/*
 * A fixed tool window that follows an owner form and stays inside a rectangle given in the owner's
 * client coordinates (the display bounds), keeping its offset within that rectangle. Initialize
 * records the owner, its size at that moment, the optional rectangle and the anchor, and must run
 * before the form is shown, because OnShown only subscribes to the owner's Resize, Move and
 * VisibleChanged (and its MDI parent's Move) when an owner is set. User drags are clamped through
 * WM_MOVING, OnMove keeps the stored offset current, and the owner's events move, clamp, hide or
 * show the window from that offset.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MiraTo.M3DUI
{
    public class ToolWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Container disposed in Dispose; this class never assigns it, so it stays null unless a
        /// derived class sets it.
        /// </summary>
        IContainer components;

        /// <summary>
        /// Null until Initialize runs; while null the window neither follows nor clamps.
        /// </summary>
        private Form ownerForm;
        /// <summary>
        /// Owner size captured at Initialize, the reference for shifting right-anchored bounds when
        /// the owner grows or shrinks.
        /// </summary>
        private Size ownerDefaultSize;
        /// <summary>
        /// Null means the owner's whole client rectangle is the display area.
        /// </summary>
        private Rectangle? displayBounds;
        private AnchorStyles anchor;

        /// <summary>
        /// Window position relative to the display area's screen origin, restored when the owner
        /// moves or resizes.
        /// </summary>
        private Point locationOnDispBounds;

        public ToolWindow()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handlers added in OnShown so the owner's events no longer reach a
            // disposed window.
            if (ownerForm != null)
            {
                ownerForm.Resize -= new EventHandler(ownerForm_Resize);
                ownerForm.Move -= new EventHandler(ownerForm_Move);
                ownerForm.VisibleChanged -= new EventHandler(ownerForm_VisibleChanged);
                if (ownerForm.MdiParent != null)
                    ownerForm.MdiParent.Move -= new EventHandler(ownerForm_Move);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        [Browsable(false)]
        public Rectangle DisplayBounds
        {
            get
            {
                if (displayBounds.HasValue)
                    return displayBounds.Value;

                return ownerForm.ClientRectangle;
            }
        }

        [Browsable(false)]
        public Point LocationOnDisplayBounds
        {
            get
            {
                return PointToDisplayBounds(this.Location);
            }
            set
            {
                this.Location = DisplayBoundsPointToScreen(value);
            }
        }

        /// <summary>
        /// Uses a fixed rectangle in owner client coordinates; ownerForm_Resize then restores the
        /// stored offset instead of clamping.
        /// </summary>
        protected void Initialize(Form owner, Rectangle displayBounds, AnchorStyles anchor)
        {
            this.ownerForm = owner;
            this.ownerDefaultSize = ownerForm.Size;
            this.displayBounds = displayBounds;
            this.anchor = anchor;
        }

        /// <summary>
        /// Uses the owner's client rectangle as the display area; owner resizes then clamp the
        /// window into it.
        /// </summary>
        protected void Initialize(Form owner, AnchorStyles anchor)
        {
            this.ownerForm = owner;
            this.ownerDefaultSize = ownerForm.Size;
            this.displayBounds = null;
            this.anchor = anchor;
        }


        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (this.ownerForm != null)
            {
                // The offset is taken at first show, so the starting Location must already be set
                // in screen coordinates.
                locationOnDispBounds = PointToDisplayBounds(this.Location);

                ownerForm.Resize += new EventHandler(ownerForm_Resize);
                ownerForm.Move += new EventHandler(ownerForm_Move);
                ownerForm.VisibleChanged += new EventHandler(ownerForm_VisibleChanged);
                if (ownerForm.MdiParent != null)
                    ownerForm.MdiParent.Move += new EventHandler(ownerForm_Move);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Pulls the window back inside the display area each time it becomes visible.
            if (Visible)
                AdjustPosition();
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            // Runs for every move, including those made by ownerForm_Move, so the offset always
            // matches the current Location.
            this.locationOnDispBounds = PointToDisplayBounds(this.Location);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        const int WM_SYSCOMMAND = 0x0112;
        const int WM_MOVING = 0x0216;

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_SYSCOMMAND:
                    // The low four bits of the command are masked off; only SC_MOVE (0xF010)
                    // reaches default handling, and every other system command is answered with
                    // zero and discarded.
                    if ((m.WParam.ToInt64() & 0xFFF0) != 0xF010)
                    {
                        m.Result = IntPtr.Zero;
                        return;
                    }
                    break;
                case WM_MOVING:
                    if (ownerForm != null)
                    {
                        // LParam points at the proposed window rectangle in screen coordinates;
                        // writing a changed rectangle back changes where the drag puts the window.
                        RECT rect = ((RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT)));
                        Rectangle bounds = new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);

                        Point adjustedPoint = this.GetAdjustmentPosition(bounds);
                        if (adjustedPoint != bounds.Location)
                        {
                            bounds.Location = adjustedPoint;

                            rect.Top = bounds.Top;
                            rect.Left = bounds.Left;
                            rect.Bottom = bounds.Bottom;
                            rect.Right = bounds.Right;

                            Marshal.StructureToPtr(rect, m.LParam, false);
                        }
                    }
                    break;
                default:
                    break;
            }

            base.WndProc(ref m);
        }

        private Rectangle GetDisplayBoundsOnScreen()
        {
            if (this.ownerForm == null)
                return Rectangle.Empty;

            Rectangle displayBounds = this.DisplayBounds;

            Point ownerPoint = this.ownerForm.PointToScreen(displayBounds.Location);
            // With a right anchor the origin shifts by the owner's width change since Initialize,
            // e.g. default width 800, now 1000, shifts X by 200; the result is kept at 0 or above.
            if ((anchor & AnchorStyles.Right) != AnchorStyles.None)
            {
                ownerPoint.X += this.ownerForm.Width - ownerDefaultSize.Width;
                ownerPoint.X = Math.Max(ownerPoint.X, 0);
            }

            return new Rectangle(ownerPoint, displayBounds.Size);
        }

        private Point PointToDisplayBounds(Point point)
        {
            Rectangle cantDisp = GetDisplayBoundsOnScreen();

            point.X -= cantDisp.Left;
            point.Y -= cantDisp.Top;

            return point;
        }

        private Point DisplayBoundsPointToScreen(Point point)
        {
            point.Offset(GetDisplayBoundsOnScreen().Location);

            return point;
        }

        /// <summary>
        /// Shifts the rectangle left or up until it fits inside the display area, then pushes it
        /// right or down to its left or top edge. Example: display X 0..500 and window 400..600
        /// gives left 300; a window wider than the area ends with left at 0, so the left or top
        /// edge takes priority.
        /// </summary>
        private Point GetAdjustmentPosition(Rectangle beforeBounds)
        {
            Rectangle dispBounds = GetDisplayBoundsOnScreen();

            //X
            int left = beforeBounds.Left;
            int top = beforeBounds.Top;
            if (beforeBounds.Right > dispBounds.Right)
                left -= beforeBounds.Right - dispBounds.Right;
            if (left < dispBounds.Left)
                left = dispBounds.Left;

            //Y
            if (beforeBounds.Bottom > dispBounds.Bottom)
                top -= beforeBounds.Bottom - dispBounds.Bottom;
            if (top < dispBounds.Top)
                top = dispBounds.Top;

            return new Point(left, top);
        }

        private void AdjustPosition()
        {
            if (this.ownerForm == null)
                return;

            Point adjustedPoint = this.GetAdjustmentPosition(this.Bounds);
            if (this.Location != adjustedPoint)
                this.Location = adjustedPoint;
        }

        private void ownerForm_VisibleChanged(object sender, EventArgs e)
        {
            this.Visible = ownerForm.Visible;
        }

        private void ownerForm_Move(object sender, EventArgs e)
        {
            this.Location = this.DisplayBoundsPointToScreen(this.locationOnDispBounds);
        }

        private void ownerForm_Resize(object sender, EventArgs e)
        {
            // An empty client size, as when the owner is minimized, hides the tool window; any
            // other size shows it again.
            if (ownerForm.ClientSize == Size.Empty)
            {
                if (this.Visible)
                    this.Visible = false;
            }
            else
            {
                if (!this.Visible)
                    this.Visible = true;

                if (!this.displayBounds.HasValue)
                {
                    this.AdjustPosition();
                }
                else
                {
                    this.Location = this.DisplayBoundsPointToScreen(this.locationOnDispBounds);
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ToolWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 101);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ToolWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ToolWindow";
            this.ResumeLayout(false);
        }
    }
}
