/*
 * Draws a vertical color legend for the 3D view: a column of value labels, a gradient bar beside
 * them, tick marks and a frame. It draws only in surface, wireframe and texture-blend display
 * modes. On each Draw it reads the Z range, clipping settings, label format, scale color and color
 * mapping from the shared viewer data. Location, size and font are plain settable fields, and the
 * default box is 20 by 100 pixels at the origin.
 */
using System;

using System.Linq;
using System.Drawing;
using MiraTo.D2Model.Drawing;

namespace MiraTo.D3Viewer.Core.D2Model
{
    class D2ColorGuide : ID2Model
    {
        private D3ViewerData m_data;
        private bool m_enabled;
        private Point m_location;
        private Size m_size;
        private Font m_font;

        /////////////////////////////////////////////////////////////////////////
        //公開プロパティ

        public D2ColorGuide(D3ViewerData data)
        {
            m_data = data;
            m_enabled = true;
            m_location = new Point(0, 0);
            m_size = new Size(20, 100);
            m_font = new Font("MSゴシック", 10);
        }

        public virtual Boolean Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Point Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public Font Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        /////////////////////////////////////////////////////////////////////////
        //公開メソッド

        public virtual void Draw(Graphics g, Rectangle clipRect)
        {
            if (m_data.ApplicationData.D3DispMode == DisplayMethods.Surface
                || m_data.ApplicationData.D3DispMode == DisplayMethods.WireFrame
                || m_data.ApplicationData.D3DispMode == DisplayMethods.TextureSurfaceBlend)
            {
                double maxValue;
                // With Z clipping on, the top label is the clip maximum times GCalibration.
                // Otherwise it is the model's full Z size.
                if (m_data.ApplicationData.ClippingData.ClipZ)
                {
                    maxValue = m_data.ApplicationData.ClippingData.MaxZ;
                    maxValue *= m_data.ModelData.GCalibration;
                }
                else
                {
                    maxValue = m_data.ModelData.ZSize;
                }
                int max_width = 0;
                int graduation = m_data.ApplicationData.D2ColorGuideGraduationCount;

                int count = 0;
                // Labels run from the maximum at the top down to 0 at the bottom. With five
                // graduations and a maximum of 100 they read 100, 75, 50, 25 and 0 at offsets 0,
                // H/4, H/2, 3H/4 and H, each centered vertically on its position.
                for (; count < graduation; ++count)
                {
                    double tmp = (double)(graduation - 1 - count) * maxValue / (graduation - 1);
                    string str = tmp.ToString(m_data.ApplicationData.ValueFormat);
                    SizeF strSize = g.MeasureString(str, m_font);
                    Brush tmpBrush = new SolidBrush(m_data.ApplicationData.ScaleColor);
                    g.DrawString(str, m_font, tmpBrush,
                        m_location.X,
                        m_location.Y + m_size.Height * count / (graduation - 1) - strSize.Height / 2);
                    if (tmpBrush != null) ((IDisposable)tmpBrush).Dispose();
                    // The widest label is tracked so the bar can start past every label.
                    max_width = (int)System.Math.Max(max_width, strSize.Width);
                }
                // A 10-pixel gap separates the labels from the bar and leaves room for the ticks
                // drawn around the bar's left edge.
                max_width += 10;

                // The bar is filled one pixel row at a time, skipping the first and last rows,
                // which the frame covers. The color fraction runs from near 1 at the top to near 0
                // at the bottom.
                for (int i = 1; i < m_size.Height - 1; ++i)
                {
                    Brush tmpBrush = new SolidBrush(m_data.GetColor(1 - (double)(i) / (double)(m_size.Height)));
                    g.FillRectangle(tmpBrush, m_location.X + max_width + 1, m_location.Y + i, m_size.Width - 1, 1);
                    if (tmpBrush != null) ((IDisposable)tmpBrush).Dispose();
                }

                Pen pen = new Pen(m_data.ApplicationData.ScaleColor);
                try
                {
                    // Each gap between graduations gets an 8-pixel major tick at its top and a
                    // 4-pixel minor tick at its middle, both centered on the bar's left edge.
                    // Because the positions use integer arithmetic, a height of 100 with five
                    // graduations puts the first gap's ticks at 0 and 12.
                    for (int j = 0; j < graduation - 1; ++j)
                    {
                        g.DrawLine(pen,
                            m_location.X + max_width + 4,
                            m_location.Y + m_size.Height * j * 2 / (graduation - 1) / 2,
                            m_location.X + max_width - 4,
                            m_location.Y + m_size.Height * j * 2 / (graduation - 1) / 2);

                        int tmpY = j * 2 + 1;
                        g.DrawLine(pen,
                            m_location.X + max_width + 2,
                            m_location.Y + m_size.Height * tmpY / (graduation - 1) / 2,
                            m_location.X + max_width - 2,
                            m_location.Y + m_size.Height * tmpY / (graduation - 1) / 2);
                    }
                    // The loop stops one gap short, so the bottom major tick is drawn separately.
                    g.DrawLine(pen,
                            m_location.X + max_width + 4,
                            m_location.Y + m_size.Height,
                            m_location.X + max_width - 4,
                            m_location.Y + m_size.Height);

                    // The frame sits at the same offset as the bar and uses the configured size.
                    Size tmpSize = new Size(max_width, 0);
                    Point midPoint = m_location + tmpSize;
                    Rectangle tmpRect = new Rectangle(midPoint, m_size);
                    g.DrawRectangle(pen, tmpRect);
                }
                finally
                {
                    if (pen != null) ((IDisposable)pen).Dispose();
                }
            }
        }

    }
}
