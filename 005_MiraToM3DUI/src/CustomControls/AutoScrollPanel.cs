/*
 * Provides a panel that stacks its child controls at the top, stretches them to its client size,
 * and shows its own vertical scroll bar when a visible child ends up taller than the client area.
 * The bar is created on first need. Resizes, a child becoming visible and ResumeScrollBar all lead
 * into UpdateVScroll, which toggles the bar, raises VScrollBarVisibleChanged and then has
 * AdjustVScroll set the bar's range. Moving the bar shifts every child's Top by the bar value. The
 * suspending flag, set by SuspendScrollBar, makes these handlers skip their work until
 * ResumeScrollBar runs one update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
    /// <summary>
    /// Carries the width reported when the scroll bar is shown or hidden: the client width plus or
    /// minus the bar's width.
    /// </summary>
    public class AutoScrollPanelVScrollBarEventArgs : EventArgs
    {
        public AutoScrollPanelVScrollBarEventArgs(int appropriateWidth)
        {
            AppropriateWidth = appropriateWidth;
        }

        public int AppropriateWidth { get; }
    }

    public class AutoScrollPanel : Panel
    {
        /// <summary>
        /// Raised only when UpdateVScroll changes the bar's visibility; ResetScrollBar hides the
        /// bar without raising it.
        /// </summary>
        public event EventHandler<AutoScrollPanelVScrollBarEventArgs> VScrollBarVisibleChanged;

        /// <summary>
        /// Step for arrow clicks, unless the scrollable range is smaller than this, in which case
        /// AdjustVScroll uses 1.
        /// </summary>
        private const int ScrollSmallChange = 10;

        /// <summary>
        /// Null until SetupVScroll first runs; the properties below treat a missing bar as hidden.
        /// </summary>
        private VScrollBar vScroll;

        private bool suspending = false;

        public AutoScrollPanel()
        {
        }

        [Browsable(false)]
        public bool VScrollVisible
        {
            get { return vScroll?.Visible ?? false; }
        }

        [Browsable(false)]
        public int VScrollWidth
        {
            // Before the bar exists, this reports the system scroll bar width, the same width
            // SetupVScroll later gives it.
            get { return vScroll?.Width ?? SystemInformation.VerticalScrollBarWidth; }
        }

        public void SuspendScrollBar()
        {
            suspending = true;
        }

        public void ResumeScrollBar()
        {
            // An unmatched resume returns here and does no layout work.
            if (!suspending)
            {
                return;
            }

            suspending = false;
            UpdateVScroll();
        }

        /// <summary>
        /// Hides the bar and puts children back at the top at full client width, without raising
        /// VScrollBarVisibleChanged.
        /// </summary>
        public void ResetScrollBar()
        {
            if (vScroll != null)
            {
                vScroll.Visible = false;
            }

            foreach (Control item in GetControls())
            {
                item.Top = ClientRectangle.Top;
                item.Width = ClientSize.Width;
            }
        }

        /// <summary>
        /// Enumerates the live Controls collection lazily and skips the panel's own scroll bar, so
        /// layout code never moves or resizes it.
        /// </summary>
        private IEnumerable<Control> GetControls()
        {
            foreach (Control item in Controls)
            {
                if (item != vScroll)
                {
                    yield return item;
                }
            }
        }

        private void UpdateVScroll()
        {
            bool extended = false;

            foreach (Control item in GetControls())
            {
                // Each child is first set to the client height; a visible child still taller than
                // the client area afterwards marks overflow.
                item.Height = ClientSize.Height;
                if (item.Visible)
                {
                    if (item.Height > ClientRectangle.Height)
                    {
                        extended = true;
                    }
                }
            }

            // Acts only on a change from hidden to shown and resets the view to the top; with
            // client width 300 and bar width 17 this reports 317, and the hiding branch reports
            // 283.
            if (extended && !VScrollVisible)
            {
                if (vScroll == null)
                {
                    SetupVScroll();
                }

                vScroll.Value = 0;
                vScroll.Visible = true;

                VScrollBarVisibleChanged?.Invoke(this, new AutoScrollPanelVScrollBarEventArgs(ClientSize.Width + vScroll.Width));
            }
            else if (!extended && VScrollVisible)
            {
                vScroll.Visible = false;
                foreach (Control item in GetControls())
                {
                    item.Top = ClientRectangle.Top;
                }

                VScrollBarVisibleChanged?.Invoke(this, new AutoScrollPanelVScrollBarEventArgs(ClientSize.Width - vScroll.Width));
            }
            else
            {
                // With no change in visibility, children stretch to the bar's left edge while it
                // is shown, otherwise to the full client width.
                int width = VScrollVisible ? vScroll.Left : ClientSize.Width;
                foreach (Control item in GetControls())
                {
                    item.Width = width;
                }
            }

            if (VScrollVisible)
            {
                AdjustVScroll();
            }
        }

        private void AdjustVScroll()
        {
            // Starting from Rectangle.Empty puts the origin in the union, so the height runs from
            // the higher of 0 and the topmost child to the lowest bottom.
            Rectangle bounds = Rectangle.Empty;
            foreach (Control item in GetControls())
            {
                if (item.Visible)
                {
                    bounds = Rectangle.Union(bounds, item.Bounds);
                }
            }

            // For a content height of 500 and a client height of 200: Maximum 499, LargeChange
            // 200, a gap of 299 so SmallChange is 10, and Value is capped at 299.
            vScroll.Maximum = bounds.Height - 1;
            vScroll.LargeChange = ClientSize.Height;
            vScroll.SmallChange = vScroll.Maximum - vScroll.LargeChange < ScrollSmallChange ? 1 : ScrollSmallChange;

            if (vScroll.Value > vScroll.Maximum - vScroll.LargeChange)
            {
                vScroll.Value = vScroll.Maximum - vScroll.LargeChange;
            }
        }

        private void SetupVScroll()
        {
            vScroll = new VScrollBar();
            vScroll.Width = SystemInformation.VerticalScrollBarWidth;
            vScroll.Left = ClientRectangle.Right - vScroll.Width;
            vScroll.Top = ClientRectangle.Top;
            vScroll.Height = ClientRectangle.Height;
            // The anchors keep the bar on the right edge at full height as the panel resizes.
            vScroll.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            vScroll.Visible = false;

            // vScroll is assigned before this Add, so OnControlAdded recognises the bar and hooks
            // no VisibleChanged handler on it.
            Controls.Add(vScroll);

            vScroll.ValueChanged += VScroll_ValueChanged;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            if (UIDesignMode.IsDesignMode)
            {
                return;
            }

            // Keeps the bar above children that are added after it.
            vScroll?.BringToFront();

            if (e.Control != vScroll)
            {
                e.Control.VisibleChanged += Control_VisibleChanged;
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            if (UIDesignMode.IsDesignMode ||
                !IsHandleCreated ||
                suspending)
            {
                return;
            }

            // Defers the update through the form's message queue instead of running it inside the
            // resize.
            FindForm().BeginInvoke(new MethodInvoker(UpdateVScroll));
        }

        private void VScroll_ValueChanged(object sender, EventArgs e)
        {
            if (UIDesignMode.IsDesignMode ||
                !IsHandleCreated ||
                suspending)
            {
                return;
            }

            // All children share one Top, moved up by the bar value.
            int top = ClientRectangle.Top - vScroll.Value;
            foreach (Control item in GetControls())
            {
                item.Top = top;
            }
        }

        private void Control_VisibleChanged(object sender, EventArgs e)
        {
            if (UIDesignMode.IsDesignMode ||
                !IsHandleCreated ||
                suspending)
            {
                return;
            }

            // Only a child becoming visible triggers an update, after which the view goes back to
            // the top; hiding a child leaves the bar as it is.
            if (((Control)sender).Visible)
            {
                UpdateVScroll();
                if (VScrollVisible)
                {
                    vScroll.Value = 0;
                }
            }
        }
    }

    /// <summary>
    /// A separator carrying a list of tool strip items, edited in the designer through
    /// ToolStripMenuItemSelectingEditor; the list starts as an empty array, not null.
    /// </summary>
    class AutoToolStripSeparetor:ToolStripSeparator
    {
        [Editor(typeof(ToolStripMenuItemSelectingEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ToolStripItem[] ToolStripItems { get; set; } = new ToolStripItem[0];
    }
}
