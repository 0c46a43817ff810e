/*
 * Draws the cross-section where a plane cuts the data's bounding box, as a translucent filled
 * polygon. The box spans the image and the full 16-bit height range, narrowed per axis by the
 * clipping settings. Render intersects the plane with the box's 12 edges, maps the hit points into
 * model coordinates, builds triangles fanned from the first point and emits them with blending on
 * and depth writes off. The Z scale, blending, depth mask and lighting changes are undone in
 * nested finally blocks, so the GL state is restored even when drawing throws. The renderer must
 * be a D3ViewOpenGL.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    public class D3Plane : D3ModelBase
    {
        private IRenderer m_openGL;

        private D3ViewerData m_data;

        private Plane m_plane;

        /// <summary>
        /// This factor converts X and Y pixel indices into the plane's coordinate units;
        /// PlaneGCalibration does the same for Z. Both start at 1.0.
        /// </summary>
        private double m_planeCalibration;

        private double m_planeGCalibration;

        private Color m_color;

        /// <summary>
        /// The alpha value goes straight into glColor4d. The setter accepts 0 to 1 inclusive and
        /// throws ArgumentOutOfRangeException outside that range.
        /// </summary>
        private double m_alpha;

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

        public double Alpha
        {
            get
            {
                return m_alpha;
            }
            set
            {
                if (value < 0.0 || value > 1.0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                m_alpha = value;
            }
        }

        public Plane Plane
        {
            get
            {
                return m_plane;
            }
            set
            {
                m_plane = value;
            }
        }

        public double PlaneCalibration
        {
            get
            {
                return m_planeCalibration;
            }
            set
            {
                m_planeCalibration = value;
            }
        }

        public double PlaneGCalibration
        {
            get
            {
                return m_planeGCalibration;
            }
            set
            {
                m_planeGCalibration = value;
            }
        }

        public D3Plane(IRenderer openGL, D3ViewerData data)
            : base()
        {
            m_openGL = openGL;
            m_data = data;
            m_color = Color.White;
            m_alpha = 0.5;
            m_planeCalibration = 1.0;
            m_planeGCalibration = 1.0;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public override void Render()
        {
            // A renderer of any other type throws here, before any GL state has been changed.
            D3ViewOpenGL d3VOpenGL = (D3ViewOpenGL)m_openGL;

            Module1.glDisable(Module1.GL_TEXTURE_2D);
            Module1.glDisable(Module1.GL_LIGHTING);
            // A zero ratio skips the scale, so the inverse scale in the final finally never
            // divides by zero. Both places check the same condition.
            if (m_data.ApplicationData.D3RatioZ != 0.0)
            {
                Module1.glScaled(1.0, 1.0, m_data.ApplicationData.D3RatioZ);
            }
            // Blending is enabled only when bit value 4 is set in Flags. Without it the alpha in
            // the color has no visible effect.
            if ((d3VOpenGL.Flags & 4u) != 0u)
            {
                Module1.glEnable(Module1.GL_BLEND);
                Module1.glBlendFunc(Module1.GL_SRC_ALPHA, Module1.GL_ONE_MINUS_SRC_ALPHA);
            }
            Module1.glPolygonMode(Module1.GL_FRONT_AND_BACK, Module1.GL_FILL);
            try
            {
                // Depth writes are turned off so the translucent plane does not stop later
                // geometry from drawing behind it. The outer finally sets the mask back to 1.
                Module1.glDepthMask(0);
                try
                {
                    int crMinX = 0, crMinY = 0, crMinZ = 0;
                    // The default box covers pixels 0 to width - 1, 0 to height - 1, and heights 0
                    // to 65535.
                    int crMaxX = m_data.ModelData.ImageWidth - 1, crMaxY = m_data.ModelData.ImageHeight - 1, crMaxZ = ushort.MaxValue;
                    // Each clipped axis replaces its default range with the clipping range.
                    if (m_data.ApplicationData.ClippingData.ClipX)
                    {
                        crMinX = m_data.ApplicationData.ClippingData.MinX;
                        crMaxX = m_data.ApplicationData.ClippingData.MaxX;
                    }

                    if (m_data.ApplicationData.ClippingData.ClipY)
                    {
                        crMinY = m_data.ApplicationData.ClippingData.MinY;
                        crMaxY = m_data.ApplicationData.ClippingData.MaxY;
                    }

                    if (m_data.ApplicationData.ClippingData.ClipZ)
                    {
                        crMinZ = m_data.ApplicationData.ClippingData.MinZ;
                        crMaxZ = m_data.ApplicationData.ClippingData.MaxZ;
                    }

                    double pc = m_planeCalibration;
                    double lc = m_planeGCalibration;
                    // The box corners are scaled into the plane's units. For example, pc = 0.5 and
                    // crMaxX = 511 give xe = 255.5.
                    double xs = crMinX * pc;
                    double ys = crMinY * pc;
                    double zs = crMinZ * lc;
                    double xe = crMaxX * pc;
                    double ye = crMaxY * pc;
                    double ze = crMaxZ * lc;

                    // The corner index bits choose the ends of each axis: value 4 selects the X
                    // end, 2 the Y end and 1 the Z end. So f5 is (xe, ys, ze).
                    Vector3D f0 = new Vector3D(xs, ys, zs);
                    Vector3D f1 = new Vector3D(xs, ys, ze);
                    Vector3D f2 = new Vector3D(xs, ye, zs);
                    Vector3D f3 = new Vector3D(xs, ye, ze);
                    Vector3D f4 = new Vector3D(xe, ys, zs);
                    Vector3D f5 = new Vector3D(xe, ys, ze);
                    Vector3D f6 = new Vector3D(xe, ye, zs);
                    Vector3D f7 = new Vector3D(xe, ye, ze);

                    // The twelve pairs are the box edges, and each pair's indices differ in
                    // exactly one bit. An edge the plane misses yields null, and those entries are
                    // removed below.
                    Vector3D l0_4 = m_plane.IntersectLine(f0, f4);
                    Vector3D l0_2 = m_plane.IntersectLine(f0, f2);
                    Vector3D l0_1 = m_plane.IntersectLine(f0, f1);
                    Vector3D l4_5 = m_plane.IntersectLine(f4, f5);
                    Vector3D l4_6 = m_plane.IntersectLine(f4, f6);
                    Vector3D l1_3 = m_plane.IntersectLine(f1, f3);
                    Vector3D l1_5 = m_plane.IntersectLine(f1, f5);
                    Vector3D l5_7 = m_plane.IntersectLine(f5, f7);
                    Vector3D l3_2 = m_plane.IntersectLine(f3, f2);
                    Vector3D l3_7 = m_plane.IntersectLine(f3, f7);
                    Vector3D l6_7 = m_plane.IntersectLine(f6, f7);
                    Vector3D l6_2 = m_plane.IntersectLine(f6, f2);

                    //--------------------------
                    // Cube and plane collide region
                    //--------------------------
                    var cr = new List<Vector3D>();

                    cr.Add(l0_4);
                    cr.Add(l0_2);
                    cr.Add(l0_1);

                    cr.Add(l4_5);
                    cr.Add(l4_6);

                    cr.Add(l1_3);
                    cr.Add(l1_5);

                    cr.Add(l5_7);

                    cr.Add(l3_2);
                    cr.Add(l3_7);

                    cr.Add(l6_7);

                    cr.Add(l6_2);

                    // The loop walks backwards so RemoveAt does not shift entries that have not
                    // been checked yet.
                    for (int i = cr.Count - 1; i >= 0; i--)
                    {
                        if (ReferenceEquals(cr[i], null))
                        {
                            cr.RemoveAt(i);
                        }
                    }

                    // Fewer than three hits cannot form an area, so nothing is drawn. The finally
                    // blocks still restore the GL state.
                    if (cr.Count >= 3)
                    {
                        for (int i = 0; i < cr.Count; i++)
                        {
                            var v = cr[i];
                            // The calibration is divided back out to return to pixel and height
                            // units before ModelToD3. For example, 255.5 / 0.5 = 511.
                            v = new Vector3D(v.X / pc, v.Y / pc, v.Z / lc);
                            cr[i] = v;
                        }

                        //--------------------------
                        // 3D -> Model3D
                        //--------------------------
                        for (int i = 0; i < cr.Count; i++)
                        {
                            var v = cr[i];
                            var p = new Point3D(v.X, v.Y, v.Z);

                            var mv = d3VOpenGL.ModelToD3(p, false, true);
                            v = new Vector3D(mv.X, mv.Y, mv.Z);
                            cr[i] = v;
                        }

                        //--------------------------
                        // 面を作る
                        //--------------------------
                        var triangles = new List<D3Triangle>();
                        // The triangles form a fan around cr[0]. A pair (i, j) becomes an edge
                        // only if IsConvexMost is false for every other point k. The reversed pair
                        // is then rejected when a triangle with V1 = j1 and V2 = i1 already
                        // exists, so each outer edge is used once.
                        var c0 = cr[0];
                        for (int i = 1; i < cr.Count; i++)
                        {
                            var i1 = cr[i];
                            for (int j = 1; j < cr.Count; j++)
                            {
                                if (i != j)
                                {
                                    var j1 = cr[j];
                                    bool isContinue = false;

                                    //凸最外面かどうか
                                    for (int k = 1; k < cr.Count; k++)
                                    {
                                        if (j != k)
                                        {
                                            var k1 = cr[k];
                                            if (Module1.IsConvexMost(i1, j1, c0, k1))
                                            {
                                                isContinue = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!isContinue)
                                    {
                                        bool flag = false;
                                        foreach (var t in triangles)
                                        {
                                            // The comparison is by reference, which works because
                                            // every triangle holds the same objects stored in cr.
                                            if (
                                                (ReferenceEquals(t.V1, j1) && ReferenceEquals(t.V2, i1))
                                            )
                                            {
                                                flag = true;
                                                break;
                                            }
                                        }

                                        if (!flag)
                                        {
                                            triangles.Add(new D3Triangle(c0, i1, j1));
                                        }
                                    }
                                }
                            }
                        }

                        // The color's byte channels are scaled to 0 to 1, and lighting is off, so
                        // this color is drawn unchanged with the chosen alpha.
                        Module1.glColor4d(this.m_color.R / 255.0, this.m_color.G / 255.0, this.m_color.B / 255.0, m_alpha);
                        Module1.glBegin(Module1.GL_TRIANGLES);

                        try
                        {
                            foreach (var t in triangles)
                            {
                                var ts = t.Vectors;
                                for (int i = 0; i < ts.Length; i++)
                                {
                                    var v = ts[i];
                                    var x = v.X;
                                    var y = v.Y;
                                    var z = v.Z;
                                    var p = new Point3D(x, y, z);

                                    // The vertices go through the renderer's SetVertex rather than
                                    // directly to glVertex.
                                    m_openGL.SetVertex(p);
                                }
                            }
                        }
                        finally
                        {
                            // glEnd runs even if SetVertex throws, keeping glBegin and glEnd
                            // paired.
                            Module1.glEnd();
                        }
                    }
                }
                finally
                {
                    Module1.glDepthMask(1);
                }
            }
            finally
            {
                // The changes are undone in reverse order. Lighting is re-enabled no matter what
                // its state was before Render.
                if ((d3VOpenGL.Flags & 4u) != 0u)
                {
                    Module1.glDisable(Module1.GL_BLEND);
                }
                if (m_data.ApplicationData.D3RatioZ != 0.0)
                {
                    Module1.glScaled(1.0, 1.0, 1.0 / m_data.ApplicationData.D3RatioZ);
                }
                Module1.glEnable(Module1.GL_LIGHTING);
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    m_openGL = null;
                    m_data = null;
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
        /// Holds references to three points of cr. Vectors returns a new array on every call, in
        /// V0, V1, V2 order.
        /// </summary>
        private class D3Triangle
        {
            public Vector3D V0;

            public Vector3D V1;

            public Vector3D V2;

            public Vector3D[] Vectors
            {
                get
                {
                    Vector3D[] vectors = new Vector3D[3];
                    vectors[0] = V0;
                    vectors[1] = V1;
                    vectors[2] = V2;
                    return vectors;
                }
            }

            public D3Triangle(Vector3D v0, Vector3D v1, Vector3D v2)
            {
                V0 = v0;
                V1 = v1;
                V2 = v2;
            }
        }
    }
}
