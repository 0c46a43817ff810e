/*
 * Stores the endpoints, color and width of a 3D line segment, together with the renderer and
 * viewer data it was built with. The properties only store and return values. Dispose drops the
 * two shared references before handing off to the base disposal.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public partial class D3Line3D : D3ModelBase
    {
        private IRenderer m_renderer;

        private D3ViewerData m_data;

        private Point3D m_start;

        private Point3D m_end;

        private Color m_color;

        private float m_width;

        public Point3D Start
        {
            get
            {
                return m_start;
            }
            set
            {
                m_start = value;
            }
        }

        public Point3D End
        {
            get
            {
                return m_end;
            }
            set
            {
                m_end = value;
            }
        }

        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        public float Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        public D3Line3D(IRenderer renderer, D3ViewerData data)
            : base()
        {
            m_renderer = renderer;
            m_data = data;
            m_color = Color.White;
            // The defaults are a white line of width 1. Start and End stay at the default Point3D
            // value until they are set.
            m_width = 1;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // On explicit disposal only the references are cleared; the renderer and data
            // themselves are not disposed here. The finally block makes the base disposal run
            // either way.
            if (disposing)
            {
                try
                {
                    m_data = null;
                    m_renderer = null;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path the managed references are left alone and only the base
                // cleans up.
                base.Dispose(false);
            }
        }
    }
}
