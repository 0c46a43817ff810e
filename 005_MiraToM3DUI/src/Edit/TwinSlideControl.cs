/*
 * Draws a vertical slider with two markers, upper and lower, over an integer range from Minimum to
 * Maximum. Each marker is a horizontal line with a triangle arrow at the left or right edge.
 * Pressing the left button within Near pixels of a marker starts dragging it. Mouse moves then
 * convert Y back to a value, keep lower below upper, and raise the matching change event. Mouse up
 * ends the drag. ValueToPosition and PositionToValue are inverse linear maps shared by
 * hit-testing, dragging and painting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MiraTo.M3DUI.Edit
{
    public class TwinSlideControl : UserControl
    {
        public enum ArrowDirection {
            Left,
            Right
        };

        /// <summary>
        /// Hit tolerance in pixels. The comparison is strict, so a press must land within 4 pixels
        /// of a marker line.
        /// </summary>
        const int Near = 5;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// With the defaults, the range is 0 to 100, upper sits at the top edge and lower at the
        /// bottom edge.
        /// </summary>
        private int maximum = 100;
        private int minimum;
        private int upper = 100;
        private int lower;

        private Color upperColor = Color.Red;
        private Color lowerColor = Color.Blue;
        private ArrowDirection direction;

        /// <summary>
        /// At most one drag flag is set per press, because MouseDown uses else-if.
        /// </summary>
        bool upperDragging = false;
        bool lowerDragging = false;

        /// <summary>
        /// Raised only while dragging with the mouse; setting Upper or Lower in code raises neither
        /// event.
        /// </summary>
        public event System.EventHandler UpperChanged;
        public event System.EventHandler LowerChanged;

        public TwinSlideControl()
        {
            InitializeComponent();
        }

        public int Maximum
        {
            get { return this.maximum; }
            set 
            {
                // Setters store the value as given, with no clamping and no check that lower stays
                // below upper, and then repaint.
                this.maximum = value;
                this.Invalidate();
            }
        }

        public int Minimum
        {
            get { return this.minimum; }
            set
            {
                this.minimum = value;
                this.Invalidate();
            }
        }

        public int Upper
        {
            get { return this.upper; }
            set
            {
                this.upper = value;
                this.Invalidate();
            }
        }

        public int Lower
        {
            get { return this.lower; }
            set
            {
                this.lower = value;
                this.Invalidate();
            }
        }

        public Color UpperColor
        {
            get { return this.upperColor; }
            set
            {
                this.upperColor = value;
                this.Invalidate();
            }
        }

        public Color LowerColor
        {
            get { return this.lowerColor; }
            set
            {
                this.lowerColor = value;
                this.Invalidate();
            }
        }

        public ArrowDirection Direction
        {
            get { return this.direction; }
            set
            {
                this.direction = value;
                this.Invalidate();
            }
        }

        private void TwinSlideControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                // Upper is tested first, so when both markers lie within Near of the press, the
                // upper one is grabbed.
                if (IsNearUpper(e.Y)) upperDragging = true;
                else if (IsNearLower(e.Y)) lowerDragging = true;
            }
        }

        private void TwinSlideControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Cleared for any button, which ends whichever drag was active.
            upperDragging = false;
            lowerDragging = false;
        }

        private void TwinSlideControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (upperDragging)
            {
                int value = PositionToValue(e.Y);
                // A strict comparison keeps upper above lower. A move to a value at or below lower
                // is ignored, and upper stays at its last accepted value.
                if (value > this.lower)
                {
                    this.upper = value;
                    this.Invalidate();

                    if (this.UpperChanged != null)
                        this.UpperChanged(this, EventArgs.Empty);
                }
            }
            else if (lowerDragging)
            {
                int value = PositionToValue(e.Y);
                if (value < this.upper)
                {
                    this.lower = value;
                    this.Invalidate();

                    if (this.LowerChanged != null)
                        this.LowerChanged(this, EventArgs.Empty);
                }
            }
            else
            {
                // Gives a resize cursor as a hover hint when no drag is active.
                if (IsNearUpper(e.Y) || IsNearLower(e.Y))
                {
                    Cursor.Current = Cursors.SizeNS;
                }
            }
        }

        private bool IsNearUpper(int _y)
        {
            int pos = ValueToPosition(this.upper);

            return Math.Abs(_y - pos) < Near;
        }

        private bool IsNearLower(int _y)
        {
            int pos = ValueToPosition(this.lower);

            return Math.Abs(_y - pos) < Near;
        }

        private int ValueToPosition(int _value)
        {
            // Pixels per unit. With a height of 490 and a range of 0 to 100 this is 4.9, so a
            // value of 50 maps to 490 - 245 = 245. Y grows downward, which puts larger values
            // higher.
            double dbl = (double)this.ClientSize.Height / (this.maximum - this.minimum);

            return this.ClientSize.Height - (int)((_value - this.minimum) * dbl);
        }

        private int PositionToValue(int _y)
        {
            double dbl = (double)(this.maximum - this.minimum) / this.ClientSize.Height;

            // The inverse of ValueToPosition: y = 245 gives (490 - 245) * 100 / 490 = 50. The
            // result is truncated and clamped to Minimum..Maximum, so dragging past either edge
            // pins the value at that end.
            return Math.Max(Math.Min((int)((this.ClientSize.Height - _y) * dbl) + this.minimum, this.maximum), this.minimum);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // These locals hold pixel positions and shadow the fields of the same name.
            int upper = this.ValueToPosition(this.upper);
            this.DrawArrow(upper, this.upperColor, g);

            int lower = this.ValueToPosition(this.lower);
            this.DrawArrow(lower, this.lowerColor, g);
        }

        private void DrawArrow(int _y, Color _color, Graphics _g)
        {
            // Line width and arrow size scale with the UI magnification.
            var mag = M3DUIScale.Magnification;
            float size = (float)mag;

            using (Pen p = new Pen(_color, size))
            {
                _g.DrawLine(p, new Point(0, _y), new Point(this.ClientSize.Width, _y));
            }

            using (Brush b = new SolidBrush(_color))
            {
                float xp, xb;

                // For Left, the arrow tip is at x = 0 and its base lies 20 * mag to the right. For
                // Right, the tip is at the right edge and the base lies 20 * mag to the left of
                // it.
                if (this.direction == ArrowDirection.Left)
                {
                    xp = 0f;
                    xb = (float)(20 * mag);
                }
                else
                {
                    xp = this.ClientSize.Width;
                    xb = xp - (float)(20 * mag);
                }

                // The triangle has its tip on the marker line and a base 10 * mag tall centred on
                // the line.
                PointF[] points = {
                                  new PointF(xp, _y),
                                  new PointF(xb, _y - (float)(5 * mag)),
                                  new PointF(xb, _y + (float)(5 * mag))
                              };

                _g.FillPolygon(b, points);
            }

        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TwinSlideControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Name = "TwinSlideControl";
            this.Size = new System.Drawing.Size(31, 494);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TwinSlideControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TwinSlideControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TwinSlideControl_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
