/*
 * Draws a line segment for a SegmentD, converting its end points to float before passing them to
 * GDI+. Draw skips an empty segment or a Color.Empty colour. It scales the pen width by the
 * inverse of the smaller axis scale so the line keeps about Width device pixels. It applies
 * DashPattern only with the custom dash style. The attributes are plain stored values with no
 * change notification.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

using MiraTo.D2Model.Roi;

namespace MiraTo.D2Model.Drawing
{
    /// <summary>
    /// 線分を描写する
    /// </summary>
    public class D2SegmentD : ID2Model
    {
        private bool enabled = true;
        private Color color = Color.White;
        private Color backColor = Color.Transparent;
        private float width = 1.0f;
        private DashStyle dashStyle;
        private float[] dashPattern;
        private SegmentD segment;

        public D2SegmentD()
            : base()
        {
            // Starts empty, so Draw draws nothing until a segment is assigned.
            segment = SegmentD.Empty;
        }

        #region プロパティ

        public float[] DashPattern
        {
            get
            {
                return dashPattern;
            }
            set
            {
                dashPattern = value;
            }
        }

        public SegmentD Segment
        {
            get
            {
                return segment;
            }
            set
            {
                segment = value;
            }
        }
        #endregion

        #region ID2Model メンバ

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        public float Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                return dashStyle;
            }
            set
            {
                dashStyle = value;
            }
        }


        public void Draw(Graphics g, Rectangle clipRect)
        {
            if(segment.IsEmpty)
            {
                return;
            }

            if(Color == Color.Empty)
            {
                return;
            }

            Matrix m = g.Transform;
            // Example: a scale of 0.25 on both axes gives ratio 4, so Width 2 becomes an 8-unit
            // pen that shows 2 pixels wide.
            float ratio = Math.Max(1.0f / m.Elements[0], 1.0f / m.Elements[3]);

            using(Pen pen = new Pen(Color, Width * ratio))
            {
                pen.DashStyle = DashStyle;
                if(DashStyle == DashStyle.Custom)
                {
                    // The array is passed to the pen only for DashStyle.Custom; for any other
                    // style the stored pattern is ignored.
                    pen.DashPattern = DashPattern;
                }
                // Each coordinate is cast to float for this GDI+ overload, so values beyond single
                // precision are rounded there.
                g.DrawLine(pen, (float)segment.Point1.X, (float)segment.Point1.Y, (float)segment.Point2.X, (float)segment.Point2.Y);
            }
        }

        #endregion
    }
}
