/*
 * Draws a draggable line on a chart at a data value on one TeeChart axis, with an optional
 * caption. The owning chart passes in painting and mouse input through the internal Draw,
 * MouseMove, MouseDown and MouseUp methods, and each mouse method returns whether the line handled
 * the event. The value is converted to a pixel position on every use through the axis, so the line
 * follows zoom and scroll. Dragging turns mouse coordinates back into axis values and assigns
 * Value, which raises LineValueChanged. The axis must be assigned before any drawing, style or
 * mouse member runs, because it is dereferenced without a check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.M3DChart
{
    [DefaultProperty("Axis")]
    public class M3DChartColorLine : Component
    {
        /// <summary>
        /// Holds both color and width; Draw strokes the line with it and also builds the caption
        /// brush from its color.
        /// </summary>
        private Pen pen = new Pen(Color.Black);

        private M3DChartControl chart;
        private Steema.TeeChart.Axis axis;
        /// <summary>
        /// Stored in axis units, not pixels; GetPosition converts it at draw and hit-test time.
        /// </summary>
        private double value;
        private bool active = true;
        /// <summary>
        /// True from a left-button press near the line until MouseUp, or until AllowDrag is turned
        /// off.
        /// </summary>
        private bool isDrag;
        private bool allowDrag = true;
        private string caption;
        /// <summary>
        /// Built from the name and size of M3DUIControlFont.DefaultFont, in bold.
        /// </summary>
        private Font captionFont = new Font(M3DUIControlFont.DefaultFont.Name, M3DUIControlFont.DefaultFont.Size, FontStyle.Bold);

        /// <summary>
        /// M3DChartColorLineインスタンスを初期化します。
        /// </summary>
        public M3DChartColorLine()
        {

        }

        /// <summary>
        /// 仮想ラインの値が変更された際の処理を扱う、イベントハンドラが参照するメソッドを表します。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="beforeValue">変更前の値。</param>
        /// <param name="afterValue">変更後の値。</param>
        public delegate void ValueChangedEventHandler(object sender, double beforeValue, double afterValue);
        /// <summary>
        /// 仮想ラインの色が変更されたとき発生します。
        /// </summary>
        public event EventHandler ColorChanged;
        /// <summary>
        /// 仮想ラインの値が変更されたとき発生します。
        /// </summary>
        public event ValueChangedEventHandler LineValueChanged;
        /// <summary>
        /// 仮想ラインのドラッグが開始されたときに発生します。
        /// </summary>
        public event EventHandler BeginDragLine;
        /// <summary>
        /// 仮想ラインへのドラッグが終了したときに発生します。
        /// </summary>
        public event EventHandler EndDragLine;
        /// <summary>
        /// 仮想ラインのドラッグ中に発生します。
        /// </summary>
        public event EventHandler DragLine;

        /// <summary>
        /// このColorLineが設定されているチャートを取得します。
        /// </summary>
        public M3DChartControl Chart
        {
            get { return chart; }
        }

        /// <summary>
        /// ラインの色を取得または設定します。
        /// </summary>
        public Color Color
        {
            get { return pen.Color; }
            // Raises ColorChanged only when the color actually differs, so assigning the same
            // color is silent.
            set
            {
                if (pen.Color != value)
                {
                    pen.Color = value;
                    if (ColorChanged != null) ColorChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// ラインの太さを取得または設定します。
        /// </summary>
        public float Width
        {
            get { return pen.Width; }
            // Rounded to a whole number of pixels, midpoints away from zero: 2.5 becomes 3 and 1.4
            // becomes 1.
            set { pen.Width = (float)(int)Math.Round(value, MidpointRounding.AwayFromZero); }
        }

        /// <summary>
        /// Chartで使用する軸を取得または設定します。
        /// </summary>
        public Steema.TeeChart.Axis Axis
        {
            get { return axis; }
            set
            {
                axis = value;
            }
        }

        /// <summary>
        /// ラインの値を取得または設定します。
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                // An equal value returns early, so LineValueChanged fires only on real changes,
                // carrying the old and the new value.
                if (this.value == value) return;
                double beforeValue = this.value;
                this.value = value;
                if (LineValueChanged != null) LineValueChanged(this, beforeValue, this.value);
            }
        }

        public LineStyle Style
        {
            // The names are inverted on purpose: a horizontal axis places a value at an x pixel,
            // so its line is drawn vertically.
            get
            {
                if (!axis.Horizontal) return LineStyle.Horizontal;
                return LineStyle.Vertical;
            }
        }

        /// <summary>
        /// Lineが表示されているかどうかを取得または設定します。
        /// </summary>
        public bool Active
        {
            get { return active; }
            set
            {
                if (active == value) return;
                active = value;
                // Raises LineValueChanged with identical old and new values, so listeners that
                // repaint on value changes also repaint when visibility toggles.
                if (LineValueChanged != null) LineValueChanged(this, this.value, this.value);
            }
        }

        /// <summary>
        /// Lineの座標を取得します。
        /// </summary>
        private int Position
        {
            get
            {
                return GetPosition(value);
            }
        }

        /// <summary>
        /// 仮想ライン上でドラッグ操作が開始されたかを取得します。
        /// </summary>
        public bool IsDrag
        {
            // Reports false while the line is inactive, even if a drag was left open when it was
            // hidden.
            get { return active && isDrag; }
        }

        /// <summary>
        /// マウス操作でドラッグする場合は true。マウス操作でドラッグできない場合は false。既定値は true。
        /// </summary>
        public bool AllowDrag
        {
            get { return allowDrag; }
            set
            {
                allowDrag = value;
                // Turning dragging off in the middle of a drag ends that drag and raises
                // EndDragLine, so listeners always see the end of a drag they saw begin.
                if (!allowDrag && isDrag)
                {
                    isDrag = false;
                    if (EndDragLine != null) EndDragLine(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 仮想ラインに表示する文字列を取得または設定します。
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public Font CaptionFont
        {
            get { return captionFont; }
            set { captionFont = value; }
        }

        /// <summary>
        /// Returns the pixel strip the line would cover at the given value, or Rectangle.Empty when
        /// that position falls outside the plot. For a vertical line at x 100 with width 3, the
        /// strip starts at 100 - 3/2 = 99 and is 3 wide; its height is taken as chartBounds.Bottom.
        /// </summary>
        internal Rectangle GetBounds(Rectangle chartBounds, double value)
        {
            var position = GetPosition(value);
            if (axis.Horizontal)
            {
                if (position < chartBounds.Left || position > chartBounds.Right) return Rectangle.Empty;
                int width = (int)Width;
                return new Rectangle(position - width / 2, chartBounds.Top, width, chartBounds.Bottom);
            }
            if (position < chartBounds.Top || position > chartBounds.Bottom) return Rectangle.Empty;
            int height = (int)Width;
            return new Rectangle(chartBounds.Left, position - height / 2, chartBounds.Right, height);
        }

        /// <summary>
        /// Skips drawing when the line is inactive or its pixel position lies outside chartBounds,
        /// so a value off the visible axis range draws nothing.
        /// </summary>
        internal void Draw(Graphics g, Rectangle chartBounds)
        {
            if (!active) return;
            if (axis.Horizontal)
            {
                int position = Position;
                if (position < chartBounds.Left || position > chartBounds.Right) return;
                if (String.IsNullOrEmpty(caption))
                {
                    g.DrawLine(pen, position, chartBounds.Top, position, chartBounds.Bottom);
                }
                else
                {
                    var size = g.MeasureString(caption, captionFont);
                    using (var brush = new SolidBrush(Color))
                    {
                        // When the plot's top margin is smaller than the caption height, the text
                        // goes at y 0 and the line starts below it. For example, a top of 10 with
                        // a text height of 14 starts the line at y 14. Otherwise the caption sits
                        // just above chartBounds.Top.
                        if (chartBounds.Top < size.Height)
                        {
                            g.DrawLine(pen, position, size.Height, position, chartBounds.Bottom);
                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                            g.DrawString(caption, captionFont, brush, position - size.Width / 2, 0);
                        }
                        else
                        {
                            g.DrawLine(pen, position, chartBounds.Top, position, chartBounds.Bottom);
                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                            g.DrawString(caption, captionFont, brush, position - size.Width / 2, chartBounds.Top - size.Height);
                        }
                    }
                }
            }
            else
            {
                int position = Position;
                if (position < chartBounds.Top || position > chartBounds.Bottom) return;
                g.DrawLine(pen, chartBounds.Left, position, chartBounds.Right, position);
                if (!String.IsNullOrEmpty(caption))
                {
                    using (var brush = new SolidBrush(Color))
                    {
                        var size = g.MeasureString(caption, captionFont);
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                        // On a horizontal line the caption is left-aligned at the plot edge and
                        // sits directly above the line.
                        g.DrawString(caption, captionFont, brush, chartBounds.Left, position - size.Height);
                    }
                }
            }
        }

        /// <summary>
        /// During a drag, the mouse coordinate along the axis is converted to a value. Only values
        /// within the axis minimum and maximum are assigned, and DragLine is raised only then. The
        /// method still returns true while dragging outside that range. When not dragging, hovering
        /// within one pixel shows a split cursor and also returns true.
        /// </summary>
        internal bool MouseMove(MouseEventArgs e)
        {
            if (!active) return false;
            bool draged = false;
            if (isDrag)
            {
                if (axis.Horizontal)
                {
                    var val = axis.CalcPosPoint(e.X);
                    if (val >= axis.Minimum && val <= axis.Maximum)
                    {
                        Value = val;
                        draged = true;
                    }
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
                }
                else
                {
                    var val = axis.CalcPosPoint(e.Y);
                    if (val >= axis.Minimum && val <= axis.Maximum)
                    {
                        Value = val;
                        draged = true;
                    }
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
                }
                if (draged)
                {
                    if (DragLine != null) DragLine(this, EventArgs.Empty);
                }
                return true;
            }
            else if (allowDrag && IsNear(e.X, e.Y))
            {
                if (axis.Horizontal)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
                }
                else
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts a drag only for the left button within one pixel of the line, and only when the
        /// line is active and dragging is allowed; BeginDragLine fires before the cursor changes.
        /// </summary>
        internal bool MouseDown(MouseEventArgs e)
        {
            if (!active) return false;
            if (allowDrag && e.Button == System.Windows.Forms.MouseButtons.Left && IsNear(e.X, e.Y))
            {
                isDrag = true;
                if (BeginDragLine != null) BeginDragLine(this, EventArgs.Empty);
                if (axis.Horizontal)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
                }
                else
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ends a drag on any button release and raises EndDragLine; returns false when no drag was
        /// in progress.
        /// </summary>
        internal bool MouseUp(MouseEventArgs e)
        {
            if (!active) return false;
            if (isDrag)
            {
                isDrag = false;
                if (EndDragLine != null) EndDragLine(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        internal void SetChart(M3DChartControl chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// Following the WinForms ShouldSerialize naming pattern, returning false keeps the
        /// designer from writing CaptionFont; ShouldSerializeWidth does the same for Width.
        /// </summary>
        private bool ShouldSerializeCaptionFont()
        {
            return false;
        }

        private bool ShouldSerializeWidth()
        {
            return false;
        }

        /// <summary>
        /// Converts an axis value to a pixel coordinate, x for a horizontal axis and y otherwise,
        /// so it depends on the axis' current range and on the chart's layout.
        /// </summary>
        private int GetPosition(double value)
        {
            if (axis.Horizontal)
            {
                return axis.CalcXPosValue(value);
            }
            return axis.CalcYPosValue(value);
        }

        /// <summary>
        /// Tolerance is one pixel on each side: with the line at 100, coordinates 99 through 101
        /// count as near.
        /// </summary>
        private bool IsNear(int x, int y)
        {
            var pos = Position;
            if (axis.Horizontal)
            {
                return Math.Abs(x - pos) <= 1;
            }
            return Math.Abs(y - pos) <= 1;
        }

        /// <summary>
        /// ColorLineのスタイルを表します。
        /// </summary>
        public enum LineStyle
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
