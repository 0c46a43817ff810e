/*
 * Draws a circle by turning it into a closed free-form outline and rendering that outline. The
 * constructor creates a D3FreeRoi holding a closed FreeRoi; Color, Width and Clip read and write
 * that object directly, while Circle is stored here. Each Render rebuilds the outline's vertex
 * list from the current circle, so a new Circle takes effect on the next Render.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public class D3Circle : D3ModelBase
    {
        /// <summary>
        /// ƒfپ[ƒ^.
        /// </summary>
        private D3ViewerData m_data = null;
        /// <summary>
        /// •`ˆو‹@.
        /// </summary>
        private IRenderer m_renderer;

        /// <summary>
        /// ‰~‚ج‚½‚ك‚ج•`‰وڈî•ٌ.
        /// </summary>
        private Circle m_circle;
        private D3FreeRoi m_freeRoi;

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^.
        /// </summary>
        /// <param name="data">ƒfپ[ƒ^</param>
        public D3Circle(IRenderer renderer, D3ViewerData data)
        {
            m_data = data;
            m_renderer = renderer;

            bool transfered = false;
            try
            {
                // If creating the free ROI throws, transfered stays false and the finally block
                // releases the base resources before the exception propagates.
                m_freeRoi = new D3FreeRoi(renderer, data);
                m_freeRoi.Roi = new FreeRoi();
                m_freeRoi.Roi.Closed = true;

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
        /// Called only from Dispose(true); clears the outline's vertices, then disposes the free
        /// ROI and sets the field to null.
        /// </summary>
        private void DrawSupport()
        {
            if (m_freeRoi != null)
            {
                m_freeRoi.Roi.ClearVertexes();
                
                if (m_freeRoi != null)
                {
                    m_freeRoi.Dispose();
                    m_freeRoi = null;
                }
            }
        }

        /// <summary>
        /// گF.
        /// </summary>
        public Color Color
        {
            // Usable only before disposal, since the free ROI field is null afterwards.
            get { return m_freeRoi.Color; }
            set { m_freeRoi.Color = value; }
        }
        public float Width
        {
            get { return m_freeRoi.Width; }
            set { m_freeRoi.Width = value; }
        }
        /// <summary>
        /// ‰~‚ج‚½‚ك‚ج•`‰وڈî•ٌ.
        /// </summary>
        public Circle Circle
        {
            get { return m_circle; }
            set { m_circle = value; }
        }


        /// <summary>
        /// ƒNƒٹƒbƒsƒ“ƒOگ³Œ`.
        /// </summary>
        public Rectangle Clip
        {
            get { return this.m_freeRoi.Clip; }
            set { this.m_freeRoi.Clip = value; }
        }

        public override void Render()
        {
            // A NaN or non-positive radius draws nothing and leaves the previous vertices in
            // place.
            if (!double.IsNaN(m_circle.Radius) && m_circle.Radius > 0.0)
            {
                // m_circle is passed by reference, so GetCirclePoints may update the stored
                // circle. The old vertices are cleared before the new points are added so outlines
                // do not pile up across renders.
                List<Point> vertexes = Module1.GetCirclePoints(ref m_circle);
                this.m_freeRoi.Roi.ClearVertexes();
                this.m_freeRoi.Roi.AddVertexes(vertexes.ToArray());
                this.m_freeRoi.Clip = this.m_freeRoi.Clip;
                this.m_freeRoi.Render();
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
