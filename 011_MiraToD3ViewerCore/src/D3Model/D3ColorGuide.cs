/*
 * Keeps the screen placement and drawing settings for a color guide shown over the 3D view, along
 * with the low-level helpers that draw its pieces. The guide rectangle starts at the full model
 * image size, and the bounds properties then move or resize it. Visible ties display of the guide
 * to the current 3D display mode. FillRectangle, DrawLine and DrawString each set the renderer's
 * material color, map 2D pixel points to 3D through the base class's GetD3Point, and emit
 * immediate-mode OpenGL calls. CreateRoundGraduationList picks rounded tick values for the scale,
 * and CalculateDrawingBounds grows the guide rectangle to cover its value labels.
 */
namespace MiraTo.D3Viewer.Core.D3Model
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Viewer.Core;
    using MiraTo.D3Viewer.Core.Utility;

    public partial class D3ColorGuide : D3ModelBase
    {
        /// <summary>
        /// Supplies the image size for the initial bounds and the display mode read by Visible. It
        /// is null after Dispose, so later calls that read it throw NullReferenceException.
        /// </summary>
        private D3ViewerData m_data;
        private IRenderer m_renderer;
        private System.Drawing.Rectangle m_drawingBounds;
        /// <summary>
        /// The guide rectangle in 2D image pixels. Every position and size property reads and
        /// writes this one struct field, and CalculateDrawingBounds uses it as the minimum area.
        /// </summary>
        private System.Drawing.Rectangle m_bounds;
        private bool m_autoLocation;
        private int m_guideMargin;
        private int m_scaleLineLength;
        private float m_scaleLineWidth;

        public D3ColorGuide(D3ViewerData data, IRenderer renderer)
        {
            // These start values equal the static Default properties (10, 4 and 1), but the two
            // places hold the numbers separately, so changing one does not change the other.
            this.m_autoLocation = true;
            this.m_guideMargin = 10;
            this.m_scaleLineLength = 4;
            this.m_scaleLineWidth = 1f;
            bool completed = false;
            try
            {
                this.m_data = data;
                this.m_renderer = renderer;
                // The guide initially covers the whole model image; for example, a 640 x 480 image
                // gives bounds (0, 0, 640, 480).
                Rectangle rectangle = new Rectangle(0, 0, this.m_data.ModelData.ImageWidth, data.ModelData.ImageHeight);
                this.m_bounds = rectangle;
                completed = true;
            }
            finally
            {
                // If anything above throws, the base object is disposed before the exception
                // leaves the constructor.
                if (!completed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Clears the same two references that Dispose(true) clears.
        /// </summary>
        private void ReleaseResources()
        {
            this.m_data = null;
            this.m_renderer = null;
        }

        public int Left
        {
            get
            {
                return this.m_bounds.Left;
            }
            // Setting Left moves the rectangle without resizing it, so Right shifts too; for
            // example, Left = 50 with Width 100 gives Right 150.
            set
            {
                this.m_bounds.X = value;
            }
        }

        public int Top
        {
            get
            {
                return this.m_bounds.Top;
            }
            set
            {
                this.m_bounds.Y = value;
            }
        }

        /// <summary>
        /// Right and Bottom are derived as X + Width and Y + Height, so they have no setters.
        /// </summary>
        public int Right
        {
            get
            {
                return this.m_bounds.Right;
            }
        }

        public int Bottom
        {
            get
            {
                return this.m_bounds.Bottom;
            }
        }

        public int Width
        {
            get
            {
                return this.m_bounds.Width;
            }
            set
            {
                this.m_bounds.Width = value;
            }
        }

        public int Height
        {
            get
            {
                return this.m_bounds.Height;
            }
            set
            {
                this.m_bounds.Height = value;
            }
        }

        public Point Location
        {
            get
            {
                return this.m_bounds.Location;
            }
            set
            {
                this.m_bounds.Location = value;
            }
        }

        public Size Size
        {
            get
            {
                return this.m_bounds.Size;
            }
            set
            {
                this.m_bounds.Size = value;
            }
        }

        public Rectangle DrawingBounds
        {
            get
            {
                return this.m_drawingBounds;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return this.m_bounds;
            }
            set
            {
                this.m_bounds = value;
            }
        }

        /// <summary>
        /// True only in the Surface, WireFrame and TextureSurfaceBlend display modes; every other
        /// mode hides the guide.
        /// </summary>
        public bool Visible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                int visible;
                if (((this.m_data.ApplicationData.D3DispMode != DisplayMethods.Surface) && (this.m_data.ApplicationData.D3DispMode != DisplayMethods.WireFrame)) && (this.m_data.ApplicationData.D3DispMode != DisplayMethods.TextureSurfaceBlend))
                {
                    visible = 0;
                }
                else
                {
                    visible = 1;
                }
                return (((byte) visible) != 0);
            }
        }

        public bool AutoLocation
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_autoLocation;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.m_autoLocation = value;
            }
        }

        public static int DefaultGuideMargin
        {
            get
            {
                return 10;
            }
        }

        public static int DefaultScaleLineLength
        {
            get
            {
                return 4;
            }
        }

        public static float DefaultScaleLineWidth
        {
            get
            {
                return 1f;
            }
        }

        public int GuideMargin
        {
            get
            {
                return this.m_guideMargin;
            }
            set
            {
                this.m_guideMargin = value;
            }
        }

        public int ScaleLineLength
        {
            get
            {
                return this.m_scaleLineLength;
            }
            set
            {
                this.m_scaleLineLength = value;
            }
        }

        public float ScaleLineWidth
        {
            get
            {
                return this.m_scaleLineWidth;
            }
            set
            {
                this.m_scaleLineWidth = value;
            }
        }

        /// <summary>
        /// Maps each of the four corners separately through GetD3Point and sends them as one OpenGL
        /// quad in top-left, top-right, bottom-right, bottom-left order. The filled area therefore
        /// follows whatever 2D-to-3D mapping the base applies. A zero width or height gives a
        /// degenerate quad that covers nothing.
        /// </summary>
        private void FillRectangle(Color color, int x, int y, int width, int height)
        {
            this.m_renderer.SetMaterialColor(color);
            Point point = new Point(x, y);
            Point3D topLeft = base.GetD3Point(point);
            Point point2 = new Point(x + width, y);
            Point3D topRight = base.GetD3Point(point2);
            int bottom = y + height;
            Point point3 = new Point(x + width, bottom);
            Point3D bottomRight = base.GetD3Point(point3);
            Point point4 = new Point(x, bottom);
            Point3D bottomLeft = base.GetD3Point(point4);
            Module1.glBegin(7);
            Module1.glVertex3d(topLeft.X, topLeft.Y, topLeft.Z);
            Module1.glVertex3d(topRight.X, topRight.Y, topRight.Z);
            Module1.glVertex3d(bottomRight.X, bottomRight.Y, bottomRight.Z);
            Module1.glVertex3d(bottomLeft.X, bottomLeft.Y, bottomLeft.Z);
            Module1.glEnd();
        }

        /// <summary>
        /// Sends a single two-point line segment between the mapped end points in the given color.
        /// </summary>
        private void DrawLine(Color color, int x1, int y1, int x2, int y2)
        {
            this.m_renderer.SetMaterialColor(color);
            Point point = new Point(x1, y1);
            Point3D start = base.GetD3Point(point);
            Point point2 = new Point(x2, y2);
            Point3D end = base.GetD3Point(point2);
            Module1.glBegin(1);
            Module1.glVertex3d(start.X, start.Y, start.Z);
            Module1.glVertex3d(end.X, end.Y, end.Z);
            Module1.glEnd();
        }

        /// <summary>
        /// Sets the raster position at the mapped point, then calls one display list per character,
        /// using the character code as the list number. Text therefore appears only for characters
        /// whose lists exist under those numbers. An empty string only moves the raster position.
        /// </summary>
        private void DrawString(string text, Color color, int x, int y)
        {
            this.m_renderer.SetMaterialColor(color);
            Point point = new Point(x, y);
            Point3D position = base.GetD3Point(point);
            Module1.glRasterPos3d(position.X, position.Y, position.Z);
            int index = 0;
            if (0 < text.Length)
            {
                do
                {
                    Module1.glCallList(text[index]);
                    index++;
                }
                while (index < text.Length);
            }
        }

        /// <summary>
        /// Returns tick values from low to hi, each tagged as main or subsidiary. The raw step,
        /// range / graduationCount, is rounded to 1, 2 or 5 times a power of ten, and bumped one
        /// size up if that would give more than graduationCount + 1 intervals. Subsidiary ticks
        /// fall at half that step. Example: low 0, hi 100, count 5 gives step 20, magnitude 10,
        /// normalized 2.0, factor 2, main step 20 and substep 10. The result is 0, 10 sub, 20, 30
        /// sub, and so on to 90 sub, then 100.
        /// </summary>
        private static List<Graduation> CreateRoundGraduationList(double low, double hi, int graduationCount)
        {
            double range = hi - low;
            double step = range / graduationCount;
            // The sign lets descending ranges (low > hi) work: the step is made positive for the
            // rounding, and the sign is put back into mainStep.
            double sign = Math.Sign(step);
            step = sign * step;
            double magnitude = Math.Pow(10.0, Math.Floor(Math.Log10(step)));
            double normalized = step / magnitude;
            int factor;
            if (normalized < 2.0)
            {
                factor = 1;
            }
            else if (normalized < 2.5)
            {
                factor = 2;
            }
            else
            {
                factor = 5;
            }
            double mainStep = factor * magnitude * sign;
            if (((int) Math.Floor(range / mainStep)) > (graduationCount + 1))
            {
                switch (factor)
                {
                    case 1:
                        factor = 2;
                        break;
                    case 2:
                        factor = 5;
                        break;
                    case 5:
                        factor = 10;
                        break;
                }
                mainStep = factor * magnitude * sign;
            }
            double subStep = mainStep * 0.5;
            // Flooring (low + subStep) / subStep gives the index of the first subStep multiple
            // strictly above low. For example, low 3 with subStep 10 gives 1.3, floored to 1, so
            // the first tick is 10. Both branches round toward negative infinity.
            double start = (subStep + low) / subStep;
            if (start >= 0.0)
            {
                start = Math.Floor(start);
            }
            else
            {
                start = -Math.Ceiling(-start);
            }
            // Passing through decimal trims binary noise from the product; with a zero subStep,
            // the start falls back to low.
            double value = (subStep != 0.0) ? Convert.ToDouble(Convert.ToDecimal(start * subStep)) : low;
            List<Graduation> list = new List<Graduation>();
            decimal subStepDecimal = Convert.ToDecimal(subStep);
            // Values advance in decimal so that repeated steps such as 0.1 land on exact decimal
            // values instead of drifting. The loop walks upward when low < hi, downward when low >
            // hi, and adds nothing when the two are equal, which leaves only the endpoints.
            while (((low < hi) && (value < hi)) || ((low > hi) && (value > hi)))
            {
                double margin = subStep * 0.25;
                // Ticks within a quarter subStep of either end are dropped, because the exact
                // endpoints are added separately after the loop.
                if ((Math.Abs(value - low) > Math.Abs(margin)) && (Math.Abs(value - hi) > Math.Abs(margin)))
                {
                    Graduation graduation = new Graduation();
                    graduation.Value = value;
                    graduation.IsSubsidiary = true;
                    list.Add(graduation);
                }
                value = Convert.ToDouble(decimal.Add(Convert.ToDecimal(value), subStepDecimal));
            }
            // Graduation is a class, so setting IsSubsidiary here changes the objects already in
            // the list.
            foreach (Graduation graduation in list)
            {
                decimal mainStepDecimal = Convert.ToDecimal(mainStep);
                decimal quotient = Convert.ToDecimal(graduation.Value) / mainStepDecimal;
                decimal rounded = (decimal) Convert.ToInt32(quotient);
                // A tick becomes a main tick only when it is an exact multiple of mainStep (its
                // quotient equals its integer rounding) and lies more than a third of mainStep
                // from both ends. In the 0 to 100 example, 20 / 20 = 1 qualifies, while 30 / 20 =
                // 1.5 stays subsidiary.
                if (quotient == rounded)
                {
                    double mainMargin = mainStep / 3.0;
                    if ((Math.Abs(graduation.Value - low) > Math.Abs(mainMargin)) && (Math.Abs(graduation.Value - hi) > Math.Abs(mainMargin)))
                    {
                        graduation.IsSubsidiary = false;
                    }
                }
            }
            // low and hi always come first and last and are always main ticks, even when they are
            // not round numbers.
            Graduation first = new Graduation();
            first.Value = low;
            first.IsSubsidiary = false;
            list.Insert(0, first);
            Graduation last = new Graduation();
            last.Value = hi;
            last.IsSubsidiary = false;
            list.Add(last);
            return list;
        }

        /// <summary>
        /// Returns the smallest rectangle holding every label rectangle and the guide bounds,
        /// extended 5 pixels left and up and 2 pixels down, with no padding on the right. Example:
        /// bounds (10, 10, 20, 100) with one label (35, 5, 30, 12) give left 5, top 0, right 65 and
        /// bottom 112, so the result is (5, 0, 60, 112).
        /// </summary>
        private System.Drawing.Rectangle CalculateDrawingBounds(List<Rectangle> valueStringBoundsList)
        {
            // The extreme int starting values ensure the first rectangle always replaces them.
            // With an empty list, they lose to m_bounds below, so the result is just the padded
            // guide bounds.
            int left = 0x7fffffff;
            int right = -2147483648;
            int top = 0x7fffffff;
            int bottom = -2147483648;
            int index = 0;
            int count = valueStringBoundsList.Count;
            if (0 < count)
            {
                do
                {
                    Rectangle stringBounds = valueStringBoundsList[index];
                    left = Math.Min(left, stringBounds.Left);
                    right = Math.Max(right, stringBounds.Right);
                    top = Math.Min(top, stringBounds.Top);
                    bottom = Math.Max(bottom, stringBounds.Bottom);
                    index++;
                }
                while (index < count);
            }
            Rectangle rectangle = this.m_bounds;
            int minLeft = Math.Min(left, rectangle.Left);
            Rectangle rectangle2 = this.m_bounds;
            int maxRight = Math.Max(right, rectangle2.Right);
            Rectangle rectangle3 = this.m_bounds;
            int y = Math.Min(top, rectangle3.Top);
            Rectangle rectangle4 = this.m_bounds;
            int boundsLeft = minLeft + -5;
            int boundsTop = y + -5;
            int boundsBottom = Math.Max(bottom, rectangle4.Bottom) + 2;
            return new Rectangle(boundsLeft, boundsTop, maxRight - boundsLeft, boundsBottom - boundsTop);
        }

        /// <summary>
        /// When disposing, drops the data and renderer references and then always runs the base
        /// dispose in the finally block. When disposing is false, only the base runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.m_data = null;
                    this.m_renderer = null;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// One tick: its value in data units and whether it is a subsidiary tick.
        /// </summary>
        private class Graduation
        {
            public double Value;
            public bool IsSubsidiary;
        }
    }
}
