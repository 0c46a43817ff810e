/*
 * Shows a line across the chart plot that follows the mouse. The owning chart feeds it with Draw,
 * MouseMove and MouseLeave. The position is kept in pixels, and Value turns it into an axis value
 * through the chart's left or bottom axis. The enter flag records whether the mouse is inside the
 * plot along the tracked direction; the cursor is drawn only while enter is set. Leaving that
 * range raises the change events once. MouseMove repaints the chart immediately whenever the
 * position changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.M3DChart
{
    public class M3DChartCursor : Component
    {
        /// <summary>
        /// Pixel coordinate, x for a vertical cursor and y for a horizontal one; it keeps its last
        /// value after the mouse leaves.
        /// </summary>
        private int pos;
        private Pen pen = new Pen(Color.Black);
        private bool active = true;
        private CursorStyle style = CursorStyle.Horizontal;
        private bool followMouse = true;
        /// <summary>
        /// Set on the first move inside the plot and cleared when the mouse leaves; Draw shows
        /// nothing while it is false.
        /// </summary>
        private bool enter;
        private M3DChartControl chart;

        public M3DChartCursor()
        {
            
        }

        /// <summary>
        /// Internal counterpart of ValueChanged that carries the pixel positions before and after
        /// the move.
        /// </summary>
        internal delegate void PositionChangedEventHandler(object sender, int beforePosition, int afterPosition);
        /// <summary>
        /// M3DChartCursorの表示状態が変更されたとき発生します。
        /// </summary>
        public event EventHandler ActiveChanged;
        /// <summary>
        /// M3DChartCursorの値が変更されたとき発生します。
        /// </summary>
        public event EventHandler ValueChanged;
        internal event PositionChangedEventHandler PositionChanged;

        /// <summary>
        /// M3DChartCursorの色を取得または設定します
        /// </summary>
        public Color Color
        {
            get { return pen.Color; }
            // Unlike Active, changing the color raises no event and triggers no repaint.
            set { pen.Color = value; }
        }

        /// <summary>
        /// M3DChartCursorの太さを取得または設定します。
        /// </summary>
        public float Width
        {
            get { return pen.Width; }
            // Rounded to whole pixels with midpoints away from zero, as in M3DChartColorLine: 0.5
            // becomes 1.
            set { pen.Width = (float)(int)Math.Round(value, MidpointRounding.AwayFromZero); }
        }

        /// <summary>
        /// M3DChartCursorの向きを取得または設定します。
        /// </summary>
        public CursorStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// M3DChartCursorが表示されているかどうかを取得または設定します。
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                if (active == value) return;
                active = value;
                if (ActiveChanged != null) ActiveChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// M3DChartCursorがマウスの座標に追従するかどうかを取得または設定します。
        /// </summary>
        public bool FollowMouse
        {
            get { return followMouse; }
            set { followMouse = value; }
        }

        /// <summary>
        /// A horizontal cursor maps its y pixel through the left axis, and a vertical one maps its
        /// x pixel through the bottom axis. SetChart must have been called first, because chart is
        /// used without a check.
        /// </summary>
        public double Value
        {
            get
            {
                if (style == CursorStyle.Horizontal)
                {
                    return chart.Chart.Axes.Left.CalcPosPoint(pos);
                }
                return chart.Chart.Axes.Bottom.CalcPosPoint(pos);
            }
        }

        /// <summary>
        /// Returns the strip at the given pixel position, Pen.Width thick, or Rectangle.Empty when
        /// that position lies outside chartBounds along the cursor's direction.
        /// </summary>
        internal Rectangle GetBounds(Rectangle chartBounds, int pos)
        {
            if (style == CursorStyle.Vertical)
            {
                if (pos < chartBounds.Left || pos > chartBounds.Right) return Rectangle.Empty;
                return new Rectangle(pos, chartBounds.Top, (int)pen.Width, chartBounds.Bottom);
            }
            if (pos < chartBounds.Top || pos > chartBounds.Bottom) return Rectangle.Empty;
            return new Rectangle(chartBounds.Left, pos, chartBounds.Right, (int)pen.Width);
        }

        internal void Draw(Graphics g, Rectangle chartBounds)
        {
            if (!active || !enter) return;

            if (style == CursorStyle.Vertical)
            {
                g.DrawLine(pen, pos, chartBounds.Top, pos, chartBounds.Bottom);
            }
            else
            {
                g.DrawLine(pen, chartBounds.Left, pos, chartBounds.Right, pos);
            }
        }

        /// <summary>
        /// Does nothing unless both FollowMouse and Active are set. Only the coordinate along the
        /// cursor's direction is tested against chartBounds.
        /// </summary>
        internal void MouseMove(MouseEventArgs e, Rectangle chartBounds)
        {
            if (!followMouse) return;
            if (!active) return;
            var before = pos;
            try
            {
                if (style == CursorStyle.Vertical)
                {
                    if (e.X < chartBounds.Left || e.X > chartBounds.Right)
                    {
                        // On leaving, both events fire once with no movement, and then enter is
                        // cleared. Further moves outside raise nothing.
                        if (enter)
                        {
                            if (PositionChanged != null) PositionChanged(this, before, before);
                            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
                            enter = false;
                        }
                        return;
                    }
                    pos = e.X;
                }
                else
                {
                    if (e.Y < chartBounds.Top || e.Y > chartBounds.Bottom)
                    {
                        if (enter)
                        {
                            if (PositionChanged != null) PositionChanged(this, before, before);
                            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
                            enter = false;
                        }
                        return;
                    }
                    pos = e.Y;
                }
                // On first entry, before is reset to the new position, so PositionChanged does not
                // report a jump from the stale position left by the previous visit.
                if (!enter)
                {
                    before = pos;
                    enter = true;
                }
                if (PositionChanged != null) PositionChanged(this, before, pos);
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
            finally
            {
                // Runs on every path. After an early return pos equals before, so nothing is
                // repainted. Otherwise it invalidates a region starting at the new position and
                // calls Update to repaint at once.
                if (before != pos)
                {
                    Rectangle bounds;
                    if (style == CursorStyle.Vertical)
                    {
                        bounds = new Rectangle(pos, chartBounds.Top, pos, chartBounds.Bottom);
                    }
                    else
                    {
                        bounds = new Rectangle(chartBounds.Left, pos, chartBounds.Right, pos);
                    }
                    chart.Invalidate(bounds);
                    chart.Update();
                }
            }
        }

        /// <summary>
        /// Clears enter and raises PositionChanged with no movement; unlike leaving through
        /// MouseMove, it does not raise ValueChanged.
        /// </summary>
        internal void MouseLeave()
        {
            if (enter)
            {
                enter = false;
                if (PositionChanged != null) PositionChanged(this, pos, pos);
            }
        }

        internal void SetChart(M3DChartControl chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// Returning false keeps the WinForms designer from serializing Width.
        /// </summary>
        private bool ShouldSerializeWidth()
        {
            return false;
        }

        /// <summary>
        /// M3DChartCursorの向きを表します。
        /// </summary>
        public enum CursorStyle
        {
            /// <summary>
            /// 縦線を表します。
            /// </summary>
            Vertical,
            /// <summary>
            /// 横線を表します。
            /// </summary>
            Horizontal
        }
    }
}
