/*
 * Draws a filled sphere with legacy OpenGL as one batch of quads, one quad per slice and stack
 * cell. Each vertex is placed by D3Utility.AngleToPosition around the center and given a normal.
 * Alpha picks the color path: opaque spheres use the renderer's material color, while translucent
 * ones pass alpha to glColor4d and blend only when bit value 4 of the renderer's Flags is set. The
 * renderer must be a D3ViewOpenGL, or Render fails at the cast.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core.Utility;

namespace MiraTo.D3Viewer.Core.D3Model
{
	public class D3Sphere : D3ModelBase
	{
		private IRenderer m_renderer;

		private Point3D m_center;

		private System.Drawing.Color m_color;

		private double m_radius;

		private double m_alpha;

		private int m_slices;

		private int m_stacks;

		public Point3D Center
		{
			get
			{
				return this.m_center;
			}
			set
			{
				this.m_center = value;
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
			set
			{
				// Alpha is limited to 0 through 1 and is passed straight to glColor4d.
				if (value < 0 || 1 < value)
				{
					throw new ArgumentOutOfRangeException();
				}
				this.m_alpha = value;
			}
		}

		public int Slices
		{
			get
			{
				return this.m_slices;
			}
			set
			{
				// Requiring at least one slice keeps the angle division in Render from dividing by
				// zero, and Stacks follows the same rule.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException();
				}
				this.m_slices = value;
			}
		}

		public int Stacks
		{
			get
			{
				return this.m_stacks;
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException();
				}
				this.m_stacks = value;
			}
		}

		public D3Sphere(IRenderer renderer)
		{
			bool flag = false;
			try
			{
				this.m_renderer = renderer;
				this.m_center = new Point3D(0, 0, 0);
				this.m_color = System.Drawing.Color.White;
				this.m_radius = 0.03;
				this.m_alpha = 1;
				this.m_slices = 10;
				this.m_stacks = 10;
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		protected override void Dispose(bool disposing)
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

		public override void Render()
		{
			int num;
			int slice;
			double elevation;
			double horizontal;
			double halfPi;
			double pi;
			double twoPi;
			int blending;
			double nextHorizontal;
			bool flag;
			D3ViewOpenGL m_renderer;

			if (this.m_alpha >= 1)
			{
				this.m_renderer.EnableStrictColorLight(false);
			}
			else
			{
				this.m_renderer.EnableStrictColorLight(true);
			}
			m_renderer = (D3ViewOpenGL)this.m_renderer;
			// These are the OpenGL constants for color material on, 2D texturing off and filled
			// polygons on both faces. None of them is restored after drawing; only blending is.
			Module1.glEnable(2903u);
			Module1.glDisable(3553u);
			Module1.glPolygonMode(1032u, 6914u);
			if ((m_renderer.Flags & 4u) != 0u)
			{
				blending = ((this.m_alpha < 1) ? 1 : 0);
			}
			else
			{
				blending = 0;
			}
			flag = blending != 0;
			if (flag)
			{
				Module1.glEnable(3042u);
				// Standard alpha blending weights the source by its alpha and the destination by
				// one minus that alpha.
				Module1.glBlendFunc(770u, 771u);
			}
			double alpha = this.m_alpha;
			if (alpha < 1)
			{
				Module1.glColor4d((double)this.m_color.R / 255.0, (double)this.m_color.G / 255.0, (double)this.m_color.B / 255.0, alpha);
			}
			else
			{
				System.Drawing.Color color = this.m_color;
				m_renderer.SetMaterialColor(color);
			}
			try
			{
				// Mode 7 is GL_QUADS, so every inner iteration emits exactly four vertices.
				// Calling glEnd in the finally block keeps the begin and end calls paired even if
				// a vertex step throws.
				Module1.glBegin(7u);
				try
				{
					twoPi = 6.2831853071795862;
					pi = 3.1415926535897931;
					halfPi = 1.5707963267948966;
					for (slice = 0; slice < this.m_slices; slice++)
					{
						num = 0;
						while (num < this.m_stacks)
						{
							int nextSlice = slice + 1;
							int nextStack = num + 1;
							// With 10 slices and 10 stacks, the horizontal angle moves in steps of
							// 2π/10 and the elevation runs from -π/2 toward π/2 in steps of π/10,
							// giving 100 quads.
							horizontal = (double)slice / (double)this.m_slices * twoPi;
							nextHorizontal = ((double)nextSlice / (double)this.m_slices * twoPi);
							elevation = (double)num / (double)this.m_stacks * pi - halfPi;
							double nextElevation = (double)nextStack / (double)this.m_stacks * pi - halfPi;
							double radius = this.m_radius;
							// Corners go in the order (elevation, horizontal), (next elevation,
							// horizontal), (next elevation, next horizontal), (elevation, next
							// horizontal), so each quad winds around its cell.
							Point3D point3D = D3Utility.AngleToPosition(elevation, horizontal, radius);
							Point3D point3D2 = new Point3D(this.m_center.X + point3D.X, this.m_center.Y + point3D.Y, this.m_center.Z + point3D.Z);
							Point3D point3D3 = point3D2;
							// The normal is the negated offset from the center, normalized, so it
							// points toward the center.
							Point3D point3D4 = new Point3D(-point3D.X, -point3D.Y, -point3D.Z);
							Point3D point3D5 = point3D4;
							point3D5.Normalize();
							Module1.glNormal3d(point3D5.X, point3D5.Y, point3D5.Z);
							Module1.glVertex3d(point3D3.X, point3D3.Y, point3D3.Z);
							double radius2 = this.m_radius;
							Point3D point3D6 = D3Utility.AngleToPosition(nextElevation, horizontal, radius2);
							Point3D point3D7 = new Point3D(this.m_center.X + point3D6.X, this.m_center.Y + point3D6.Y, this.m_center.Z + point3D6.Z);
							Point3D point3D8 = point3D7;
							Point3D point3D9 = new Point3D(-point3D6.X, -point3D6.Y, -point3D6.Z);
							Point3D point3D10 = point3D9;
							point3D10.Normalize();
							Module1.glNormal3d(point3D10.X, point3D10.Y, point3D10.Z);
							Module1.glVertex3d(point3D8.X, point3D8.Y, point3D8.Z);
							double radius3 = this.m_radius;
							Point3D point3D11 = D3Utility.AngleToPosition(nextElevation, nextHorizontal, radius3);
							Point3D point3D12 = new Point3D(this.m_center.X + point3D11.X, this.m_center.Y + point3D11.Y, this.m_center.Z + point3D11.Z);
							Point3D point3D13 = point3D12;
							Point3D point3D14 = new Point3D(-point3D11.X, -point3D11.Y, -point3D11.Z);
							Point3D point3D15 = point3D14;
							point3D15.Normalize();
							Module1.glNormal3d(point3D15.X, point3D15.Y, point3D15.Z);
							Module1.glVertex3d(point3D13.X, point3D13.Y, point3D13.Z);
							Point3D point3D16 = D3Utility.AngleToPosition(elevation, nextHorizontal, this.m_radius);
							Point3D point3D17 = new Point3D(this.m_center.X + point3D16.X, this.m_center.Y + point3D16.Y, this.m_center.Z + point3D16.Z);
							Point3D point3D18 = point3D17;
							Point3D point3D19 = new Point3D(-point3D16.X, -point3D16.Y, -point3D16.Z);
							Point3D point3D20 = point3D19;
							point3D20.Normalize();
							Module1.glNormal3d(point3D20.X, point3D20.Y, point3D20.Z);
							Module1.glVertex3d(point3D18.X, point3D18.Y, point3D18.Z);
							num = num + 1;
						}
					}
				}
				finally
				{
					Module1.glEnd();
				}
			}
			finally
			{
				// Blending is switched off again only if it was switched on here.
				if (flag)
				{
					Module1.glDisable(3042u);
				}
			}
		}

		private void ReleaseResources()
		{
			this.m_renderer = null;
		}
	}
}
