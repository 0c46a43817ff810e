/*
 * Draws an ellipse region by turning it into a closed polyline and handing that to an inner
 * D3FreeRoi for rendering. The ellipse's vertexes are copied into the free ROI only while
 * m_roiChanged is set; both the Roi setter and the ellipse's Changed event set it. Every Render
 * copies the current clip, color, width and dot style across before drawing.
 */
namespace MiraTo.D3Viewer.Core.D3Model
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Viewer.Core;

    public class D3Ellipse : D3FigureBase
    {
        private EllipseRoi m_roi;
        private D3FreeRoi m_freeRoi;
        /// <summary>
        /// Set by the Roi setter and by the Changed handler, and cleared by Render once the
        /// vertexes are rebuilt. It starts false, so the first rebuild waits for a Roi assignment.
        /// </summary>
        private bool m_roiChanged;

        public D3Ellipse(IRenderer renderer, D3ViewerData data) : base(renderer, data)
        {
            this.m_roi = null;
            bool completed = false;
            try
            {
                this.m_freeRoi = new D3FreeRoi(renderer, data);
                this.m_freeRoi.Roi = new FreeRoi();
                // Closed, so the last vertex joins the first and the outline forms a loop.
                this.m_freeRoi.Roi.Closed = true;
                this.m_roiChanged = false;
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Unhooks the Changed handler so the ROI no longer holds a delegate to this figure, then
        /// empties and disposes the inner free ROI.
        /// </summary>
        private void ReleaseResources()
        {
            if (this.m_roi != null)
            {
                this.m_roi.Changed -= new EventHandler(this.RoiChanged);
            }
            D3FreeRoi freeRoi = this.m_freeRoi;
            if (freeRoi != null)
            {
                freeRoi.Roi.ClearVertexes();
                IDisposable disposable = this.m_freeRoi;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this.m_freeRoi = null;
            }
        }

        public override Type RoiType
        {
            get
            {
                return typeof(EllipseRoi);
            }
        }

        public EllipseRoi Roi
        {
            get
            {
                return this.m_roi;
            }
            set
            {
                // Moves the Changed subscription from the old ROI to the new one. Assigning null
                // is allowed here, but Render then throws because it reads m_roi.OuterRectangle.
                if (this.m_roi != null)
                {
                    this.m_roi.Changed -= new EventHandler(this.RoiChanged);
                }
                this.m_roi = value;
                if (value != null)
                {
                    this.m_roi.Changed += new EventHandler(this.RoiChanged);
                }
                this.m_roiChanged = true;
            }
        }

        public override void SetRoi(IRoi roi)
        {
            // Throws InvalidCastException for any IRoi that is not an EllipseRoi; RoiType tells
            // callers which type to pass.
            this.Roi = (EllipseRoi) roi;
        }

        public override void Render()
        {
            Color color;
            Rectangle rectangle;
            Rectangle outerRectangle = this.m_roi.OuterRectangle;
            Size size = outerRectangle.Size;
            // Nothing is drawn when the line width is zero or less, or when the outer rectangle's
            // width and height are both zero. A zero width with a nonzero height still draws.
            if (!size.IsEmpty && !(base.Width <= 0f))
            {
                if (this.m_roiChanged)
                {
                    this.m_roiChanged = false;
                    this.m_freeRoi.Roi.ClearVertexes();
                    this.m_freeRoi.Roi.AddVertexes(this.m_roi.GetVertexes());
                }
                this.m_freeRoi.Unclip = base.Unclip;
                rectangle = base.Clip;
                this.m_freeRoi.Clip = rectangle;
                color = base.Color;
                this.m_freeRoi.Color = color;
                this.m_freeRoi.Width = base.Width;
                this.m_freeRoi.Dotted = base.Dotted;
                this.m_freeRoi.Render();
            }
        }

        /// <summary>
        /// Empty because all line drawing goes through the inner free ROI.
        /// </summary>
        protected override void SetFigureLine(IRenderer renderer)
        {
        }

        private void RoiChanged(object sender, EventArgs e)
        {
            this.m_roiChanged = true;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseResources();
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
