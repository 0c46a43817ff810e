/*
 * Draws a straight tube between two 3D points as ten flat side quads with no end caps, using a
 * solid color and a separate alpha. A ring of offsets is built in the XY plane, turned by two
 * rotation matrices derived from the Start-to-End direction, and added to both end points, so both
 * ends share one cross-section. Render casts the renderer to D3ViewOpenGL and turns on blending
 * only when that view's Flags has the 4 bit set.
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
    using MiraTo.D3Viewer.Core.Utility;

    public class D3Cylinder : D3ModelBase
    {
        private IRenderer m_renderer;
        private Point3D m_start;
        private Point3D m_end;
        private System.Drawing.Color m_color;
        private double m_radius;
        private double m_alpha;

        public D3Cylinder(IRenderer renderer)
        {
            bool completed = false;
            try
            {
                this.m_renderer = renderer;
                Point3D start = new Point3D(0.0, 0.0, 0.0);
                this.m_start = start;
                Point3D end = new Point3D(0.0, 0.0, 0.5);
                this.m_end = end;
                System.Drawing.Color white = System.Drawing.Color.White;
                this.m_color = white;
                // Defaults give a white, opaque tube 0.5 long up the Z axis from the origin, with
                // radius 0.03.
                this.m_radius = 0.03;
                this.m_alpha = 1.0;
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

        private void ReleaseResources()
        {
            this.m_renderer = null;
        }

        public Point3D Start
        {
            get
            {
                return this.m_start;
            }
            set
            {
                this.m_start = value;
            }
        }

        public Point3D End
        {
            get
            {
                return this.m_end;
            }
            set
            {
                this.m_end = value;
            }
        }

        public System.Drawing.Color Color
        {
            get
            {
                return this.m_color;
            }
            set
            {
                this.m_color = value;
            }
        }

        /// <summary>
        /// Not range checked; a negative radius mirrors the ring through the axis, which draws the
        /// same tube.
        /// </summary>
        public double Radius
        {
            get
            {
                return this.m_radius;
            }
            set
            {
                this.m_radius = value;
            }
        }

        public double Alpha
        {
            get
            {
                return this.m_alpha;
            }
            // Accepts only values from 0 to 1 inclusive; anything else throws
            // ArgumentOutOfRangeException and keeps the old value.
            set
            {
                if ((value < 0.0) || (1.0 < value))
                {
                    throw new ArgumentOutOfRangeException();
                }
                this.m_alpha = value;
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the renderer is not a D3ViewOpenGL.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public override void Render()
        {
            IRenderer renderer = this.m_renderer;
            D3ViewOpenGL view = (D3ViewOpenGL) renderer;
            renderer.EnableStrictColorLight(true);
            // Of the OpenGL state changes made here, only the blend enable is undone at the end;
            // the others stay in effect for later drawing.
            Module1.glEnable(0xb57);
            Module1.glDisable(0xde1);
            Module1.glPolygonMode(0x408, 0x1b02);
            if ((view.Flags & 4) != 0)
            {
                Module1.glEnable(0xbe2);
                Module1.glBlendFunc(770, 0x303);
            }
            System.Drawing.Color mColor = this.m_color;
            System.Drawing.Color color2 = this.m_color;
            System.Drawing.Color color3 = this.m_color;
            double mAlpha = this.m_alpha;
            // Color channels are scaled from 0–255 to 0–1, and the tube's own Alpha replaces the
            // color's alpha byte; for example, Color.White with Alpha 0.5 sends (1, 1, 1, 0.5).
            Module1.glColor4d(((double) color3.R) / 255.0, ((double) color2.G) / 255.0, ((double) mColor.B) / 255.0, mAlpha);
            try
            {
                Point3D direction = new Point3D((this.m_end.X - this.m_start.X), (this.m_end.Y - this.m_start.Y), (this.m_end.Z - this.m_start.Z));
                Point3D angle = D3Utility.PositionToAngle(direction);
                // The ring lies in the XY plane, so it is rotated about X by angle.X plus a
                // quarter turn, then about Z by angle.Y. Both angles come from PositionToAngle of
                // the direction vector.
                AffineMatrix rotateX = AffineMatrix.GetRotateMatrix(Axis.X, angle.X + 1.5707963267948966);
                AffineMatrix rotateZ = AffineMatrix.GetRotateMatrix(Axis.Z, angle.Y);
                // glBegin is called before the inner try and glEnd sits in its finally, so the
                // primitive is always closed even if a transform throws.
                Module1.glBegin(7);
                try
                {
                    for (int index = 0; index < 10; index++)
                    {
                        // Ten segments of 36 degrees each; index 9 runs from 324 to 360 degrees,
                        // which matches 0, so the ring closes.
                        double angle1 = (((double) index) / 10.0) * 6.2831853071795862;
                        double angle2 = (((double) (index + 1)) / 10.0) * 6.2831853071795862;
                        Point3D offset1 = new Point3D(Math.Cos(angle1) * this.m_radius, Math.Sin(angle1) * this.m_radius, 0.0);
                        offset1 = rotateX.Transform(offset1);
                        offset1 = rotateZ.Transform(offset1);
                        Point3D offset2 = new Point3D(Math.Cos(angle2) * this.m_radius, Math.Sin(angle2) * this.m_radius, 0.0);
                        offset2 = rotateX.Transform(offset2);
                        offset2 = rotateZ.Transform(offset2);
                        // Each quad runs start+o1, start+o2, end+o2, end+o1, so its long edges
                        // join matching points at both ends. When Start equals End, every quad
                        // collapses to nothing.
                        Module1.glVertex3d((this.m_start.X + offset1.X), (this.m_start.Y + offset1.Y), (this.m_start.Z + offset1.Z));
                        Module1.glVertex3d((this.m_start.X + offset2.X), (this.m_start.Y + offset2.Y), (this.m_start.Z + offset2.Z));
                        Module1.glVertex3d((this.m_end.X + offset2.X), (this.m_end.Y + offset2.Y), (this.m_end.Z + offset2.Z));
                        Module1.glVertex3d((this.m_end.X + offset1.X), (this.m_end.Y + offset1.Y), (this.m_end.Z + offset1.Z));
                    }
                }
                finally
                {
                    Module1.glEnd();
                }
            }
            finally
            {
                // Repeats the same flag test to turn blending off again, and does so even when
                // drawing fails.
                if ((view.Flags & 4) != 0)
                {
                    Module1.glDisable(0xbe2);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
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
    }
}
