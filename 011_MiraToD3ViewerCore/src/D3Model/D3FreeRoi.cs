/*
 * Adapts a FreeRoi to the figure base so it can be drawn in the 3D view. SetRoi and the Roi
 * property swap in the outline; Render draws it only when the outline has a non-empty bounding
 * size and a positive width. SetLine breaks one 2D segment into one-unit steps along its longer
 * axis and adds each step inside the clip bounds as a 3D segment, with a dash counter shared
 * across calls through pointers.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public partial class D3FreeRoi : D3FigureBase
    {
        private FreeRoi m_roi;

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^.
        /// </summary>
        public D3FreeRoi(IRenderer renderer, D3ViewerData data) : base(renderer, data)
        {
            m_roi = null;
        }

        public override Type RoiType
        {
            get { return typeof(FreeRoi); }
        }

        public FreeRoi Roi
        {
            get { return m_roi; }
            set { this.m_roi = value; }
        }

        public override void SetRoi(IRoi roi)
        {
            // A null roi is stored as null; any ROI that is not a FreeRoi throws
            // InvalidCastException.
            var newRoi = (FreeRoi)roi;
            this.m_roi = newRoi;
        }

        public override void Render()
        {
            // Needs an ROI to be set; with none, reading OuterRectangle throws
            // NullReferenceException.
            Size outer = this.m_roi.OuterRectangle.Size;
            if (!outer.IsEmpty && !(this.Width <= 0))
            {
                base.Render();
            }
        }

        private unsafe void SetLine(Point start, Point end, Rectangle clippingBounds, int* dotCount, bool* dot)
        {
            // Shallow lines step along X and steep ones along Y, so each step moves the stepped
            // axis by exactly one. Equal start and end points give an empty step range and add
            // nothing.
            if (Math.Abs(start.X - end.X) >= Math.Abs(start.Y - end.Y))
            {
                double slope = (double)(end.Y - start.Y) / (double)(end.X - start.X);
                int virtualY = (int)(start.X * slope);
                // Intercept of the line at x = 0, truncated. Example: (0,0) to (10,3) gives slope
                // 0.3 and intercept 0; the step at x=3 runs from (3,0) to (4,1), since 0.9 and 1.2
                // truncate.
                int startLine = start.Y - virtualY;

                double xStart = Math.Min(start.X, end.X);
                double xEnd = Math.Max(start.X, end.X);

                while (xStart < xEnd)
                {
                    int x = (int)xStart;
                    int y = (int)(x * slope) + startLine;
                    double xEnd2 = xStart + 1;
                    int x2 = (int)xEnd2;
                    int y2 = (int)(x2 * slope) + startLine;

                    // A step is used only when both ends lie inside the clip bounds; steps outside
                    // do not advance the dash counter.
                    if (clippingBounds.Contains(x, y) && clippingBounds.Contains(x2, y2))
                    {
                        if (!Dotted || *dot)
                        {
                            Point end2 = new Point(x2, y2);
                            Point start2 = new Point(x, y);
                            SetLineVertex(start2, end2);
                        }
                        *dotCount = (*dotCount) + 1;
                        // Dotted lines alternate two drawn steps with two skipped ones; because
                        // the counter and phase live in the caller's variables, the pattern
                        // carries on from one segment into the next.
                        if (*dotCount >= 2)
                        {
                            *dotCount = 0;
                            *dot = !*dot;
                        }
                    }
                    xStart = xEnd2;
                }
            }
            else
            {
                // Same stepping with the axes swapped: here x and y hold the Y and X coordinates,
                // so points are built as (y, x).
                double slope = (double)(end.X - start.X) / (double)(end.Y - start.Y);
                int virtualX = (int)(start.Y * slope);
                int startLine = start.X - virtualX;

                double xStart = Math.Min(start.Y, end.Y);
                double xEnd = Math.Max(start.Y, end.Y);

                while (xStart < xEnd)
                {
                    int x = (int)xStart;
                    int y = (int)(x * slope) + startLine;
                    double xEnd2 = xStart + 1;
                    int x2 = (int)xEnd2;
                    int y2 = (int)(x2 * slope) + startLine;

                    if (clippingBounds.Contains(y, x) && clippingBounds.Contains(y2, x2))
                    {
                        if (!Dotted || *dot)
                        {
                            Point end2 = new Point(y2, x2);
                            Point start2 = new Point(y, x);
                            SetLineVertex(start2, end2);
                        }
                        *dotCount = (*dotCount) + 1;
                        if (*dotCount >= 2)
                        {
                            *dotCount = 0;
                            *dot = !*dot;
                        }
                    }
                    xStart = xEnd2;
                }
            }
        }

    }
}
