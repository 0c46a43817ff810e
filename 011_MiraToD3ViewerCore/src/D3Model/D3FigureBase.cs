/*
 * Abstract base for line figures drawn in the 3D view: it holds the drawing style shared by all
 * figures (colour, width, dotted flag, clip rectangle, unclip flag) and collects line segments as
 * pairs of 3D vertices. Subclasses state their ROI type, accept an ROI through SetRoi and build
 * their lines in SetFigureLine, calling SetLineVertex for each segment.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public abstract partial class D3FigureBase : D3ModelBase
    {
        private IRenderer m_renderer;

        /// <summary>ƒfپ[ƒ^.</summary>
        private D3ViewerData m_data = null;

        /// <summary>گF.</summary>
        private Color m_color;
        private float m_width;
        /// <summary>“_گüپB</summary>
        private bool m_dotted;

        private Rectangle m_clip;

        private bool m_unclip;

        private List<Point3D> m_lineVertces;

        protected D3FigureBase(IRenderer renderer, D3ViewerData data)
        {
            // If any assignment throws, the finally block releases the base resources before the
            // exception propagates.
            bool transfered = false;
            try
            {
                m_renderer = renderer;

            m_data = data;

            // Defaults: white, width 1, solid line, empty clip rectangle, unclip off.
            m_color = Color.White;
            m_width = 1;

            m_dotted = false;

            m_clip = Rectangle.Empty;
            m_unclip = false;
            transfered = true;
        }
            finally
            {
                if (!transfered)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Called only from Dispose(true); drops the references to the data and the renderer.
        /// </summary>
        private void DrawSupport()
        {
            m_data = null;
            m_renderer = null;
        }

        /// <summary>
        /// گF
        /// </summary>
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }
        public float Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
        public bool Dotted
        {
            get { return m_dotted; }
            set { m_dotted = value; }
        }
        /// <summary>
        /// ƒNƒٹƒbƒsƒ“ƒOگ³Œ`
        /// </summary>
        public Rectangle Clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }
        public bool Unclip
        {
            get { return m_unclip; }
            set { m_unclip = value; }
        }

        public abstract Type RoiType { get; }

        public abstract void SetRoi(IRoi roi);

        /// <summary>
        /// Static, so a change applies to every figure subclass at once.
        /// </summary>
        protected static int LineDivideCount = 200;
        protected static double LineOffset = 0.02;


        protected abstract void SetFigureLine(IRenderer renderer);

        /// <summary>
        /// Maps two 2D points to 3D through the renderer's interpolated vertex grid; the renderer
        /// must be a D3ViewOpenGL, or the cast throws InvalidCastException.
        /// </summary>
        private protected void SetLineVertex(Point start, Point end)
        {
            D3ViewOpenGL renderer = (D3ViewOpenGL)m_renderer;

            Point3D omp1 = renderer.Vertices.GetInterpolatedVertex(start.X, start.Y);
            Point3D omp2 = renderer.Vertices.GetInterpolatedVertex(end.X, end.Y);
            // Both ends must map to non-empty points; if either is empty the whole segment is
            // dropped, so the list keeps start/end pairs.
            if (!omp1.IsEmpty && !omp2.IsEmpty)
            {
                this.m_lineVertces.Add(omp1);
                this.m_lineVertces.Add(omp2);
            }
        }

        /// <summary>
        /// Maps 3D model points through ModelZRangeToD3, so this overload works with any IRenderer;
        /// the same pair rule applies.
        /// </summary>
        private protected void SetLineVertex(Point3 start, Point3 end)
        {
            Point3D omp1 = m_renderer.ModelZRangeToD3(start);
            Point3D omp2 = m_renderer.ModelZRangeToD3(end);
            if (!omp1.IsEmpty && !omp2.IsEmpty)
            {
                this.m_lineVertces.Add(omp1);
                this.m_lineVertces.Add(omp2);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DrawSupport();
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
    }
}
