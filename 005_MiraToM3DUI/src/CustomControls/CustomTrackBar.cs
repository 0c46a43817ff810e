using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.Win32API;

namespace MiraTo.M3DUI.CustomControls
{
    public class CustomTrackBar : TrackBar
    {
        private const uint WM_USER = 0x0400;

        protected const uint TBM_GETPOS = (WM_USER);
        protected const uint TBM_GETRANGEMIN = (WM_USER + 1);
        protected const uint TBM_GETRANGEMAX = (WM_USER + 2);
        protected const uint TBM_GETTIC = (WM_USER + 3);
        protected const uint TBM_SETTIC = (WM_USER + 4);
        protected const uint TBM_SETPOS = (WM_USER + 5);
        protected const uint TBM_SETRANGE = (WM_USER + 6);
        protected const uint TBM_SETRANGEMIN = (WM_USER + 7);
        protected const uint TBM_SETRANGEMAX = (WM_USER + 8);
        protected const uint TBM_CLEARTICS = (WM_USER + 9);
        protected const uint TBM_SETSEL = (WM_USER + 10);
        protected const uint TBM_SETSELSTART = (WM_USER + 11);
        protected const uint TBM_SETSELEND = (WM_USER + 12);
        protected const uint TBM_GETPTICS = (WM_USER + 14);
        protected const uint TBM_GETTICPOS = (WM_USER + 15);
        protected const uint TBM_GETNUMTICS = (WM_USER + 16);
        protected const uint TBM_GETSELSTART = (WM_USER + 17);
        protected const uint TBM_GETSELEND = (WM_USER + 18);
        protected const uint TBM_CLEARSEL = (WM_USER + 19);
        protected const uint TBM_SETTICFREQ = (WM_USER + 20);
        protected const uint TBM_SETPAGESIZE = (WM_USER + 21);
        protected const uint TBM_GETPAGESIZE = (WM_USER + 22);
        protected const uint TBM_SETLINESIZE = (WM_USER + 23);
        protected const uint TBM_GETLINESIZE = (WM_USER + 24);
        protected const uint TBM_GETTHUMBRECT = (WM_USER + 25);
        protected const uint TBM_GETCHANNELRECT = (WM_USER + 26);
        protected const uint TBM_SETTHUMBLENGTH = (WM_USER + 27);
        protected const uint TBM_GETTHUMBLENGTH = (WM_USER + 28);

        protected const int DefaultTickSize = 4;
        protected const int DefaultSubTickSize = 3;
        protected const int DefaultTickMargin = 1;
        protected const int DefaultTickThickness = 1;
        protected const int DefaultThumbSize = 19;
        protected const int DefaultThumbPos = 2;
        protected const int DefaultTrackBarSize = 4;

        /// <summary>
        /// These brushes are shared by every instance and are never disposed. Disabled takes
        /// priority over pressed, and pressed over hover.
        /// </summary>
        protected static readonly Brush NormalThumbBrush = new SolidBrush(Color.FromArgb(0, 120, 214));
        protected static readonly Brush HotThumbBrush = new SolidBrush(Color.FromArgb(23, 23, 23));
        protected static readonly Brush PressedThumbBrush = new SolidBrush(Color.FromArgb(204, 204, 204));
        protected static readonly Brush DisabledThumbBrush = new SolidBrush(Color.FromArgb(204, 204, 204));
        protected static readonly Brush TickBrush = new SolidBrush(Color.FromArgb(196, 196, 196));

        public CustomTrackBar()
        {
            // UserPaint with AllPaintingInWmPaint hands all drawing to OnPaint. ResizeRedraw keeps
            // the scaled geometry current after a resize.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        private bool mouseHoveringOnThumb;

        protected bool MouseHoveringOnThumb
        {
            get => mouseHoveringOnThumb;
            set
            {
                // Only the old thumb area is invalidated, and only when the state actually
                // changes, which avoids repainting the whole control on every mouse move.
                if (mouseHoveringOnThumb != value)
                {
                    mouseHoveringOnThumb = value;
                    Invalidate(thumbBounds);
                }
            }
        }

        private bool mouseDownOnThumb;

        protected bool MouseDownOnThumb
        {
            get => mouseDownOnThumb;
            set
            {
                if (mouseDownOnThumb != value)
                {
                    mouseDownOnThumb = value;
                    Invalidate(thumbBounds);
                }
            }
        }

        private Rectangle thumbBounds;
        protected Rectangle ThumbBounds
        {
            get => thumbBounds;
            set => thumbBounds = value;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseHoveringOnThumb = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hover is frozen while pressed, so the pressed look holds even if the pointer leaves
            // the thumb during a drag.
            if (!MouseDownOnThumb)
            {
                MouseHoveringOnThumb = ThumbBounds.Contains(e.Location);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ThumbBounds.Contains(e.Location))
            {
                MouseDownOnThumb = true;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any button release ends the pressed state, wherever the press started.
            MouseDownOnThumb = false;
        }

        /// <summary>
        /// Sends a trackbar message that fills a RECT through lParam, such as TBM_GETTHUMBRECT or
        /// TBM_GETCHANNELRECT, and returns it as a Rectangle. This needs the window handle. The
        /// unmanaged buffer is freed even if marshalling throws.
        /// </summary>
        protected Rectangle GetWndRect(uint msg)
        {
            IntPtr lParam = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                System.Runtime.InteropServices.Marshal.SizeOf(typeof(User32.RECT)));
            try
            {
                User32.SendMessage(
                    Handle,
                    msg,
                    IntPtr.Zero,
                    lParam
                );
                var wndRect = System.Runtime.InteropServices.Marshal.PtrToStructure<User32.RECT>(lParam);
                return new Rectangle(wndRect.left, wndRect.top, wndRect.right - wndRect.left, wndRect.bottom - wndRect.top);
            }
            finally
            {
                if (lParam != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(lParam);
                }
            }
        }

        /// <summary>
        /// Sets the thumb's cross-axis length in device pixels. The common control ignores
        /// TBM_SETTHUMBLENGTH unless the window has TBS_FIXEDLENGTH (0x40), so the style is added
        /// first under GWL_STYLE (-16).
        /// </summary>
        protected void SetThumbLength(int value)
        {
            int style = User32.GetWindowLong(Handle, (-16));
            style |= 0x000000040;

            _ = User32.SetWindowLong(Handle, (-16), style);

            _ = User32.SendMessage(
                Handle,
                TBM_SETTHUMBLENGTH,
                (IntPtr)value,
                IntPtr.Zero
            );
        }
    }

    public class CustomVerticalTrackBar : CustomTrackBar
    {
        /// <summary>
        /// One renderer per orientation is shared by all instances and created once.
        /// </summary>
        static readonly System.Windows.Forms.VisualStyles.VisualStyleRenderer TrackRenderer;

        static CustomVerticalTrackBar()
        {
            TrackRenderer = new(System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar.TrackVertical.Normal);
        }


        public CustomVerticalTrackBar()
        {
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            switch (m.Msg)
            {
                default:
                    break;
                // 0x2115 is the reflected WM_VSCROLL that a vertical trackbar sends its parent
                // while the thumb moves. Raising ValueChanged here reports every drag step, not
                // only the final value.
                case 0x2115:
                    // A WParam of 8 is SB_ENDSCROLL, which only ends a drag and carries no new
                    // position, so it raises no event.
                    if (m.WParam.ToInt64() != 8)
                    {
                        OnValueChanged(EventArgs.Empty);
                    }
                    break;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            double magnification = M3DUIScale.Magnification;
            // The thumb length is the control's width in unscaled units minus 7, capped at 19,
            // then scaled back. For example, at 1.5x with Width 45: 45 / 1.5 = 30, 30 - 7 = 23,
            // capped to 19, and 19 * 1.5 = 28.5, which Math.Round takes to 28.
            int value = (int)Math.Round(Math.Min(((int)(Width / magnification) - 7), 19) * magnification);
            var wndRect = GetWndRect(TBM_GETTHUMBRECT);
            if (wndRect.Width != value)
            {
                int newRight = wndRect.Left + value;
                int minMargin = (int)(DefaultTickMargin * magnification);
                int tickWidth = newRight + minMargin;
                int minTickLength = (int)(4 * magnification);
                // The thumb is shortened when it would leave no room for the margin and a 4-unit
                // tick to the right of it inside the control.
                if (tickWidth + minTickLength > Width)
                {
                    value = Width - (minMargin + minTickLength) - wndRect.Left;
                }
                if (value != wndRect.Width)
                {
                    SetThumbLength(value);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Only the background is painted by the base class; the native trackbar visuals are
            // never drawn.
            base.OnPaintBackground(pevent);
            Graphics g = pevent.Graphics;
            double magnification = M3DUIScale.Magnification;
            // channelRect is filled from TBM_GETTHUMBRECT and thumbRect from TBM_GETCHANNELRECT.
            // Everything below, including the swapped width and height of the vertical thumb, uses
            // them in that sense.
            var channelRect = GetWndRect(TBM_GETTHUMBRECT);
            int height = channelRect.Width;
            int width = channelRect.Height;
            var thumbRect = GetWndRect(TBM_GETCHANNELRECT);

            int trackWidth = (int)Math.Round(DefaultTrackBarSize * magnification);
            Rectangle trackRect = new(
                thumbRect.Top + (thumbRect.Height - trackWidth),
                thumbRect.Left,
                trackWidth,
                thumbRect.Width
            );

            // The track is never drawn wider than half the thumb's cross size. When it is
            // narrowed, or when it would start at or before the thumb's edge, it is centred across
            // the thumb.
            if (trackRect.Width > (height / 2))
            {
                var tw = height / 2;
                var l = ((height - tw) / 2) + channelRect.Left;
                trackRect.X = l;
                trackRect.Width = tw;
            }
            else if (trackRect.Left <= channelRect.Left)
            {
                var l = ((height - trackRect.Width) / 2) + channelRect.Left;
                trackRect.X = l;
            }

            TrackRenderer.DrawBackground(g, trackRect);

            int minValue = Minimum;
            // Value runs bottom to top, so Minimum maps to the lowest position. Both ends are
            // inset by half the thumb's length, so the thumb centre stays inside the track.
            int minPos = trackRect.Bottom - 1 - (width / 2);
            int maxValue = Maximum;
            int maxPos = trackRect.Top + (width / 2);
            double valueWidth = (double)(maxValue - minValue);
            double posWidth = (double)(maxPos - minPos);
            // This maps a value linearly onto the pixel span between minPos and maxPos, rounded to
            // the nearest pixel.
            Func<int, int> calcTickPos = (value) =>
            {
                return (int)Math.Round((value - minValue) / valueWidth * posWidth) + minPos;
            };

            int thumbPos = calcTickPos(Value);

            Rectangle thumbPaintRect = new(
                channelRect.Left,
                thumbPos - (width / 2),
                height,
                width
            );
            // Clipping to the control's thumb rectangle keeps the painted shape within the area
            // the control reports for its thumb.
            thumbPaintRect.Intersect(channelRect);
            Brush thumbBrush = NormalThumbBrush;
            if (!Enabled)
            {
                thumbBrush = DisabledThumbBrush;
            }
            else if (MouseDownOnThumb)
            {
                thumbBrush = PressedThumbBrush;
            }
            else if (MouseHoveringOnThumb)
            {
                thumbBrush = HotThumbBrush;
            }

            // The pointer is a triangle half the thumb's length deep, pointing right, taken out of
            // the thumb's width; the remaining part is filled as a rectangle.
            int tri = thumbPaintRect.Height / 2;
            int rectWidth = thumbPaintRect.Width - tri;

            Rectangle rect = new(thumbPaintRect.Left, thumbPaintRect.Top, rectWidth, thumbPaintRect.Height);
            g.FillRectangle(thumbBrush, rect);
            Point[] triangle = {
                new Point(rect.Right,rect.Top-1),
                new Point(rect.Right+tri,rect.Top + tri),
                new Point(rect.Right,rect.Bottom),
            };
            g.FillPolygon(thumbBrush, triangle);

            // Hit testing for hover and press uses the shape painted last, so it only follows the
            // thumb after a repaint.
            ThumbBounds = thumbPaintRect;

            // This is a ceiling division plus one for the final tick. For example, with a range of
            // 0 to 10 and frequency 3, the count is (10 + 2) / 3 + 1 = 5: ticks at 0, 3, 6 and 9,
            // plus Maximum. The end ticks are pinned to minPos and maxPos, not computed.
            int tickCount = (maxValue - minValue + TickFrequency - 1) / TickFrequency + 1;
            var arr = new int[tickCount];
            arr[0] = minPos;
            int tickValue = minValue;
            for (int i = 1; i < tickCount - 1; i++)
            {
                tickValue += TickFrequency;
                arr[i] = calcTickPos(tickValue);
            }
            arr[tickCount - 1] = maxPos;

            // Ticks sit to the right of the thumb, one scaled margin away. The end ticks use the
            // longer length and the inner ticks use the sub-tick length.
            int tickLeft = channelRect.Right + (int)(DefaultTickMargin * magnification);
            int tickLength = (int)(DefaultTickSize * magnification);
            int subTickLength = (int)(DefaultSubTickSize * magnification);
            int tickWeight = (int)(DefaultTickThickness * magnification);

            g.FillRectangle(TickBrush, new Rectangle(tickLeft, arr[0], tickLength, tickWeight));
            int lastPos = arr[0];
            Rectangle subTickRect = new(tickLeft, 0, subTickLength, tickWeight);
            for (int i = 1; i < tickCount - 1; i++)
            {
                int pos = arr[i];
                if (lastPos != pos)
                {
                    subTickRect.Y = pos;
                    g.FillRectangle(TickBrush, subTickRect);
                }
            }
            g.FillRectangle(TickBrush, new Rectangle(tickLeft, arr[tickCount - 1], tickLength, tickWeight));
        }
    }

    public class CustomHorizontalTrackBar : CustomTrackBar
    {
        static readonly System.Windows.Forms.VisualStyles.VisualStyleRenderer TrackRenderer;

        static CustomHorizontalTrackBar()
        {
            TrackRenderer = new(System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar.Track.Normal);
        }


        public CustomHorizontalTrackBar()
        {
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            switch (m.Msg)
            {
                default:
                    break;
                // 0x2114 is the reflected WM_HSCROLL from a horizontal trackbar. Each drag step
                // raises ValueChanged; SB_ENDSCROLL (8) is skipped because it carries no new
                // position.
                case 0x2114:
                    if (m.WParam.ToInt64() != 8)
                    {
                        OnValueChanged(EventArgs.Empty);
                    }
                    break;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            double magnification = M3DUIScale.Magnification;
            // The thumb length is the control's height in unscaled units minus 7, capped at 19,
            // then rescaled. For example, at 1.5x with Height 45 this gives 28.
            int value = (int)Math.Round(Math.Min(((int)(Height / magnification) - 7), 19) * magnification);
            var wndRect = GetWndRect(TBM_GETTHUMBRECT);
            if (wndRect.Height != value)
            {
                int newBottom = wndRect.Top + value;
                int minMargin = (int)(DefaultTickMargin * magnification);
                int tickTop = newBottom + minMargin;
                int minTickLength = (int)(4 * magnification);
                // The thumb is shortened when it would leave no room for the margin and a 4-unit
                // tick below it inside the control.
                if (tickTop + minTickLength > Height)
                {
                    value = Height - (minMargin + minTickLength) - wndRect.Top;
                }
                if (value != wndRect.Height)
                {
                    SetThumbLength(value);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            Graphics g = pevent.Graphics;
            double magnification = M3DUIScale.Magnification;
            var channelRect = GetWndRect(TBM_GETTHUMBRECT);
            int width = channelRect.Width;
            int height = channelRect.Height;
            var thumbRect = GetWndRect(TBM_GETCHANNELRECT);

            int trackWidth = (int)Math.Round(DefaultTrackBarSize * magnification);
            Rectangle trackRect = new(
                thumbRect.Left,
                thumbRect.Top + (thumbRect.Height - trackWidth),
                thumbRect.Width,
                trackWidth
            );

            // The track is never taller than half the thumb's height. When it is shrunk, or when
            // it would start at or above the thumb's top, it is centred across the thumb.
            if (trackRect.Height > (height / 2))
            {
                var th = height / 2;
                var t = ((height - th) / 2) + channelRect.Top;
                trackRect.Y = t;
                trackRect.Height = th;
            }
            else if (trackRect.Top <= channelRect.Top)
            {
                var t = ((height - trackRect.Height) / 2) + channelRect.Top;
                trackRect.Y = t;
            }

            TrackRenderer.DrawBackground(g, trackRect);

            int minValue = Minimum;
            // Minimum maps to the left end and Maximum to the right. Both are inset by half the
            // thumb's width, so the thumb stays over the track.
            int minPos = trackRect.Left + (width / 2);
            int maxValue = Maximum;
            int maxPos = trackRect.Right - 1 - (width / 2);
            double valueWidth = (double)(maxValue - minValue);
            double posWidth = (double)(maxPos - minPos);
            Func<int, int> calcTickPos = (value) =>
            {
                return (int)Math.Round((value - minValue) / valueWidth * posWidth) + minPos;
            };

            int thumbPos = calcTickPos(Value);

            Rectangle thumbPaintRect = new(
                thumbPos - (width / 2),
                channelRect.Top,
                width,
                height
            );
            thumbPaintRect.Intersect(channelRect);
            Brush thumbBrush = NormalThumbBrush;
            if (!Enabled)
            {
                thumbBrush = DisabledThumbBrush;
            }
            else if (MouseDownOnThumb)
            {
                thumbBrush = PressedThumbBrush;
            }
            else if (MouseHoveringOnThumb)
            {
                thumbBrush = HotThumbBrush;
            }

            // The pointer is a triangle half the thumb's width deep, pointing down, taken out of
            // the thumb's height.
            int tri = thumbPaintRect.Width / 2;
            int rectHeight = thumbPaintRect.Height - tri;

            Rectangle rect = new(thumbPaintRect.Left, thumbPaintRect.Top, thumbPaintRect.Width, rectHeight);
            g.FillRectangle(thumbBrush, rect);
            Point[] triangle = {
                new Point(rect.Left + 1,rect.Bottom),
                new Point(rect.Left + tri,rect.Bottom + tri),
                new Point(rect.Right - 1,rect.Bottom)
            };
            g.FillPolygon(thumbBrush, triangle);

            ThumbBounds = thumbPaintRect;

            // This is a ceiling division plus one. For example, a range of 0 to 10 with frequency
            // 3 gives 5 ticks, and the first and last are pinned to the track ends.
            int tickCount = (maxValue - minValue + TickFrequency - 1) / TickFrequency + 1;
            var arr = new int[tickCount];
            arr[0] = minPos;
            int tickValue = minValue;
            for (int i = 1; i < tickCount - 1; i++)
            {
                tickValue += TickFrequency;
                arr[i] = calcTickPos(tickValue);
            }
            arr[tickCount - 1] = maxPos;

            // Ticks sit below the thumb, one scaled margin away. The end ticks are longer than the
            // inner ones.
            int tickBelow = channelRect.Bottom + (int)(DefaultTickMargin * magnification);
            int tickWidth = (int)(DefaultTickSize * magnification);
            int subTickWidth = (int)(DefaultSubTickSize * magnification);
            int tickHeight = (int)(DefaultTickThickness * magnification);

            g.FillRectangle(TickBrush, new RectangleF(
                arr[0],
                tickBelow,
                tickHeight,
                tickWidth
                ));
            int lastPos = arr[0];
            Rectangle subTickRect = new(0, tickBelow, tickHeight, subTickWidth);
            for (int i = 1; i < tickCount - 1; i++)
            {
                int pos = arr[i];
                if (lastPos != pos)
                {
                    subTickRect.X = pos;
                    g.FillRectangle(TickBrush, subTickRect);
                }
            }
            g.FillRectangle(TickBrush, new RectangleF(
                arr[tickCount - 1],
                tickBelow,
                tickHeight,
                tickWidth
                ));
        }
    }
}
