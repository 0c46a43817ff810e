/*
 * Draws a filled dot of diameter Size, in pixels, at a given position. On a GDI+ canvas it fills
 * an ellipse directly. On any other Graphics3D it builds the disc from a cross plus horizontal and
 * vertical chords, using the chart's own pen, and restores the previous pen afterwards.
 */
using System;
using System.Drawing;
using Steema.TeeChart.Drawing;

namespace MiraTo.M3DUI.M3DChart
{
    public class M3DChartLineCirclePoint : IM3DChartLinePoint
    {
        /// <summary>
        /// Diameter in pixels; the default of 2 gives a tiny dot.
        /// </summary>
        private int size = 2;

        public int Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        public void Draw(Graphics3D g, Color color, int x, int y)
        {
            var g3DGdi = (g as Graphics3DGdiPlus);
            if (g3DGdi != null)
            {
                var gdi = g3DGdi.GDIplusCanvas;
                using (var b = new SolidBrush(color))
                {
                    // A float radius keeps odd sizes centered: size 5 gives r 2.5 and a 5 by 5 box
                    // from x - 2.5 to x + 2.5.
                    float r = this.size / 2.0f;
                    RectangleF vRect = new RectangleF(x - r, y - r, this.size, this.size);
                    gdi.FillEllipse(b, vRect);
                }
            }
            else
            {
                // Integer radius: sizes 4 and 5 both give r 2. A size of 2 gives r 1, so only the
                // cross is drawn. A size of 1 gives r 0, so the lines have zero length.
                int r = this.size / 2;
                using (ChartPen p = new ChartPen(color))
                {
                    ChartPen cp = g.Pen;
                    try
                    {
                        g.Pen = p;
                        g.Line(x - r, y, x + r, y);
                        g.Line(x, y - r, x, y + r);
                        // Each offset i draws chords of half-length sqrt(r² - i²) at ±i. For r 3
                        // and i 1, dx is about 2.83, which rounds to a chord from x - 3 to x + 3;
                        // for i 2, dx is about 2.24, giving x - 2 to x + 2.
                        for (int i = 1; i < r; i++)
                        {
                            double dx = Math.Sqrt(r * r - i * i);
                            int xi = (int)Math.Round(x - dx);
                            int xi2 = (int)Math.Round(x + dx);
                            g.Line(xi, y + i, xi2, y + i);
                            g.Line(xi, y - i, xi2, y - i);

                            int yi = (int)Math.Round(y - dx);
                            int yi2 = (int)Math.Round(y + dx);
                            g.Line(x + i, yi, x + i, yi2);
                            g.Line(x - i, yi, x - i, yi2);
                        }
                    }
                    finally
                    {
                        // Restores the caller's pen so that later lines drawn by M3DChartFastLine
                        // keep their own pen.
                        g.Pen = cp;
                    }
                }
            }
            
        }
    }
}
