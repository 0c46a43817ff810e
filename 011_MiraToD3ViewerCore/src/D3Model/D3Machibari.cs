/*
 * Draws a pin marker standing on the 3D surface at an image pixel: a vertical line rising from the
 * interpolated surface vertex, topped by a shaded sphere. Line height and head radius are
 * multiplied by the camera distance, so the pin keeps a similar on-screen size as the view zooms.
 * Render draws nothing when X or Y lies outside the image. The renderer must be a D3ViewOpenGL,
 * because its vertices and model-view matrix are read. Strict color lighting is switched on for
 * the drawing and always switched off afterwards.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public class D3Machibari : D3ModelBase
    {
        private D3ViewerData m_data;

        private IRenderer m_renderer;

        /// <summary>
        /// This is an image pixel column. Render accepts only 0 to ImageWidth - 1; Y is checked the
        /// same way against ImageHeight.
        /// </summary>
        private int m_x;

        private int m_y;

        private Color m_headColor;

        private Color m_lineColor;

        /// <summary>
        /// The head size is given relative to LineLength. The drawn radius is this value times the
        /// same distance factor applied to the line.
        /// </summary>
        private double m_headRadius;

        /// <summary>
        /// This is not a world length. Render multiplies it by the camera distance and a
        /// field-of-view term to get the drawn height.
        /// </summary>
        private double m_lineLength;

        private float m_lineWidth;

        public int X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }

        public int Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }

        public Color HeadColor
        {
            get
            {
                return m_headColor;
            }
            set
            {
                m_headColor = value;
            }
        }

        public Color LineColor
        {
            get
            {
                return m_lineColor;
            }
            set
            {
                m_lineColor = value;
            }
        }

        public double HeadRadius
        {
            get
            {
                return m_headRadius;
            }
            set
            {
                m_headRadius = value;
            }
        }

        public double LineLength
        {
            get
            {
                return m_lineLength;
            }
            set
            {
                m_lineLength = value;
            }
        }

        public float LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
            }
        }

        public D3Machibari(D3ViewerData data, IRenderer renderer)
            : base()
        {
            m_data = data;
            m_renderer = renderer;
            m_x = 0;
            m_y = 0;
            m_headColor = Color.Red;
            m_lineColor = Color.Black;
            m_headRadius = 0.03;
            m_lineLength = 0.2;
            m_lineWidth = 1;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public override void Render()
        {
            // Out-of-range coordinates, negative ones included, make Render return without drawing
            // or changing any GL state.
            if (m_x >= 0 && m_x < m_data.ModelData.ImageWidth
                && m_y >= 0 && m_y < m_data.ModelData.ImageHeight)
            {
                m_renderer.EnableStrictColorLight(true);
                try
                {
                    // A renderer of any other type throws here; the outer finally still turns
                    // strict color lighting back off.
                    D3ViewOpenGL openGL = ((D3ViewOpenGL)m_renderer);

                    Point3D vertex = openGL.Vertices.GetInterpolatedVertex(m_x, m_y);
                    // The surface height at the pixel is multiplied by D3RatioZ, and both the line
                    // and the head are built from this scaled point.
                    vertex.Z = m_data.ApplicationData.D3RatioZ * vertex.Z;

                    double h = m_lineLength;
                    // z3 is the negated Z translation of the current model-view matrix. It is
                    // positive when the model is moved toward negative Z, and it grows as the view
                    // zooms out.
                    double z3 = (-1.0) * openGL.CurrentModelView.TranslateMatrix[2, 3];

                    // h = z3 * 0.1 / tan(PerspectiveAngle / 2) * LineLength, with the angle taken
                    // as radians by Math.Tan. For example, z3 = 10, tan(half angle) = 0.5 and
                    // LineLength 0.2 give h = 10 * 0.1 / 0.5 * 0.2 = 0.4.
                    h = z3 * 0.1 / Math.Tan(m_data.ApplicationData.PerspectiveAngle * 0.5) * h;

                    // Texturing is turned off so the line and sphere take the plain material color
                    // instead of the surface image.
                    Module1.glDisable(Module1.GL_TEXTURE_2D);
                    Module1.glPolygonMode(Module1.GL_FRONT_AND_BACK, Module1.GL_FILL);

                    Color lc = m_lineColor;
                    m_renderer.SetMaterialColor(lc);
                    float lw = m_lineWidth;
                    Module1.glLineWidth(lw);
                    Module1.glBegin(Module1.GL_LINES);
                    // The finally block keeps glBegin and glEnd paired even if a vertex call
                    // throws, and resets the line width so later line drawing is not affected.
                    try
                    {
                        Module1.glVertex3d(vertex.X, vertex.Y, vertex.Z);
                        Module1.glVertex3d(vertex.X, vertex.Y, vertex.Z + h);
                    }
                    finally
                    {
                        Module1.glEnd();
                        Module1.glLineWidth(1.0f);
                    }

                    Color hc = m_headColor;
                    m_renderer.SetMaterialColor(hc);
                    Module1.glBegin(Module1.GL_QUADS);

                    double ex = vertex.X;
                    double ey = vertex.Y;
                    double ez = vertex.Z + h;
                    Point3D n3 = new Point3D(ex, ey, ez);

                    double hr = m_headRadius;
                    double ll = m_lineLength;
                    // rr = h / LineLength * HeadRadius, so the head scales with the line. With the
                    // defaults 0.03 / 0.2 = 0.15 and h = 0.4, rr = 0.06.
                    double rr = h / ll * hr;

                    try
                    {
                        double pi2 = Math.PI / 2.0;
                        double pi1 = Math.PI;
                        double pi0 = 2.0 * Math.PI;
                        // The sphere is tessellated into 10x10 quads. The index i steps the angle
                        // o from 0 to 2π in 36° steps, and j steps k from -π/2 to π/2 in 18°
                        // steps.
                        for (int i = 0; i < 10; i++)
                        {
                            for (int j = 0; j < 10; j++)
                            {
                                int i1 = i + 1;
                                int j1 = j + 1;

                                double o = (double)i / 10.0 * pi0;
                                double j0 = (double)i1 / 10.0 * pi0;
                                double k = (double)j / 10.0 * pi1 - pi2;
                                double m = (double)j1 / 10.0 * pi1 - pi2;

                                // Each quad uses the corners (k,o), (m,o), (m,j0) and (k,j0). Each
                                // corner is an offset from AngleToPosition added to the line's top
                                // point n3. Its normal is the negated and normalized offset, so it
                                // points toward the sphere's centre.
                                Point3D pk = D3Utility.AngleToPosition(k, o, rr);
                                Point3D n0 = new Point3D(pk.X + n3.X, pk.Y + n3.Y, pk.Z + n3.Z);
                                Point3D p0 = new Point3D(-pk.X, -pk.Y, -pk.Z);
                                p0.Normalize();

                                Module1.glNormal3d(p0.X, p0.Y, p0.Z);
                                Module1.glVertex3d(n0.X, n0.Y, n0.Z);

                                Point3D pm = D3Utility.AngleToPosition(m, o, rr);
                                Point3D n1 = new Point3D(pm.X + n3.X, pm.Y + n3.Y, pm.Z + n3.Z);
                                Point3D p1 = new Point3D(-pm.X, -pm.Y, -pm.Z);
                                p1.Normalize();

                                Module1.glNormal3d(p1.X, p1.Y, p1.Z);
                                Module1.glVertex3d(n1.X, n1.Y, n1.Z);

                                Point3D pt = D3Utility.AngleToPosition(m, j0, rr);
                                Point3D n2 = new Point3D(pt.X + n3.X, pt.Y + n3.Y, pt.Z + n3.Z);
                                Point3D p2 = new Point3D(-pt.X, -pt.Y, -pt.Z);
                                p2.Normalize();

                                Module1.glNormal3d(p2.X, p2.Y, p2.Z);
                                Module1.glVertex3d(n2.X, n2.Y, n2.Z);

                                Point3D pp = D3Utility.AngleToPosition(k, j0, rr);
                                Point3D n4 = new Point3D(pp.X + n3.X, pp.Y + n3.Y, pp.Z + n3.Z);
                                Point3D p3 = new Point3D(-pp.X, -pp.Y, -pp.Z);
                                p3.Normalize();

                                Module1.glNormal3d(p3.X, p3.Y, p3.Z);
                                Module1.glVertex3d(n4.X, n4.Y, n4.Z);
                            }
                        }
                    }
                    finally
                    {
                        // glEnd closes the quad batch even if a vertex computation throws.
                        Module1.glEnd();
                    }
                }
                finally
                {
                    // Strict color lighting is restored even when the drawing throws.
                    m_renderer.EnableStrictColorLight(false);
                }
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Only the references are dropped; the renderer and data are not disposed by
                    // this object.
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
                base.Dispose(false);
            }
        }
    }
}
