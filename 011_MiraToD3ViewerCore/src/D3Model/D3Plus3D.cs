/*
 * Holds the settings of an item placed at a Point3D: a size, a color, a line width and a
 * D3Plus3DOffset choice. The constructor sets defaults of 11 by 11, white and Top, and disposing
 * only drops the renderer and data references, since nothing here owns resources.
 */
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	public partial class D3Plus3D : D3ModelBase
	{
		private IRenderer m_renderer;

		private D3ViewerData m_data;

		private Point3D m_pos;

		private Size m_size;

		private Color m_color;

		private float m_width;

		private static double LineOffset = 0.02;

		private D3Plus3DOffset m_offset;

		public Point3D Point
		{
			get
			{
				return this.m_pos;
			}
			set
			{
				this.m_pos = value;
			}
		}

		public Color Color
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

		public float Width
		{
			get
			{
				return this.m_width;
			}
			set
			{
				this.m_width = value;
			}
		}

		public Size Size
		{
			get
			{
				return this.m_size;
			}
			set
			{
				this.m_size = value;
			}
		}

		public D3Plus3DOffset Offset
		{
			get
			{
				return this.m_offset;
			}
			set
			{
				this.m_offset = value;
			}
		}

		public D3Plus3D(IRenderer renderer, D3ViewerData data)
		{
			// Until flag becomes true, a throw from the assignments makes the finally block
			// dispose the base object.
			bool flag = false;
			try
			{
				this.m_renderer = renderer;
				this.m_data = data;
				this.m_size = new System.Drawing.Size(11, 11);
				this.m_color = System.Drawing.Color.White;
				this.m_offset = D3Plus3DOffset.Top;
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

		/// <summary>
		/// Only an explicit dispose clears the references; the finalizer path just forwards to the
		/// base.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.m_renderer = null;
					this.m_data = null;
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

		private void ReleaseResources()
		{
			this.m_renderer = null;
			this.m_data = null;
		}
	}
}
