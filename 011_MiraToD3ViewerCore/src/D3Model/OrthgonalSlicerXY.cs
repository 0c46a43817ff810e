/*
 * Holds the display settings for an XY slicing plane: where it cuts as a ratio, its fill color and
 * opacity, and whether a guide is drawn with its own color and width. It only stores values, and
 * Alpha is the one setter that checks its input.
 */
namespace MiraTo.D3Viewer.Core.D3Model
{

    public class OrthgonalSlicerXY : System.IDisposable
    {

        private double m_intersectionRatio;
        private System.Drawing.Color m_color;
        private double m_alpha;
        private bool m_drawGuide;
        private System.Drawing.Color m_guideColor;
        private float m_guideWidth;

        public OrthgonalSlicerXY()
        {
            m_intersectionRatio = 0.0;
            m_color = System.Drawing.Color.White;
            m_alpha = 0.5;
            m_drawGuide = true;
            // Color is a struct, so the guide takes a copy of the initial white, and later changes
            // to Color leave GuideColor unchanged.
            m_guideColor = m_color;
            m_guideWidth = 1.0F;
        }

        private void ReleaseResources()
        {
        }

        public double IntersectionRatio
        {
            get { return m_intersectionRatio; }
            set { m_intersectionRatio = value; }
        }

        public System.Drawing.Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public double Alpha
        {
            get { return m_alpha; }
            // Accepts 0.0 through 1.0 inclusive; 1.2 throws and keeps the old value, while NaN
            // fails both comparisons and is stored.
            set { if (!(value < 0.0) && !(1.0 < value)) {m_alpha = value;} else {throw new System.ArgumentOutOfRangeException();} }
        }

        public bool DrawGuide
        {
            get { return m_drawGuide; }
            set { m_drawGuide = value; }
        }

        public System.Drawing.Color GuideColor
        {
            get { return m_guideColor; }
            set { m_guideColor = value; }
        }

        public float GuideWidth
        {
            get { return m_guideWidth; }
            set { m_guideWidth = value; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) { ReleaseResources(); }
        }
        /// <summary>
        /// Subclasses override Dispose(bool) to release their own resources; this call runs it with
        /// true and then skips finalization.
        /// </summary>
        public void Dispose() { Dispose(true); System.GC.SuppressFinalize(this); }
    }
}
