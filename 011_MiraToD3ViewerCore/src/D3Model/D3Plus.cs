/*
 * Stores a 2D point and a size, and forwards color, width and dotted style to an owned D3Line, so
 * those three settings live only in that line. The constructor creates the line and sets an 11 by
 * 11 size, and Dispose releases the line and drops the renderer and data references.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core.D3Model
{
	public partial class D3Plus : D3ModelBase
	{
		private IRenderer m_renderer;

		private D3ViewerData m_data;

		private Point m_pos;

		private Size m_size;

		private static int LineDivideCount = 200;

		private static double LineOffset = 0.02;

		private D3Line m_pLine;

		public System.Drawing.Point Point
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

		public System.Drawing.Color Color
		{
			// Reads through to the line, so it works only between construction and Dispose, which
			// sets the line to null.
			get
			{
				return this.m_pLine.Color;
			}
			set
			{
				this.m_pLine.Color = value;
			}
		}

		public float Width
		{
			get
			{
				return this.m_pLine.Width;
			}
			set
			{
				this.m_pLine.Width = value;
			}
		}

		public bool Dotted
		{
			get
			{
				return this.m_pLine.Dotted;
			}
			set
			{
				this.m_pLine.Dotted = value;
			}
		}

		public System.Drawing.Size Size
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

		public D3Plus(IRenderer renderer, D3ViewerData data)
		{
			// If any step throws, flag stays false and the base object is disposed before the
			// exception leaves the constructor.
			bool flag = false;
			try
			{
				this.m_renderer = renderer;
				this.m_data = data;
				this.m_pLine = new D3Line(renderer, data);
				this.m_size = new System.Drawing.Size(11, 11);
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

		private void ReleaseResources()
		{
			this.m_renderer = null;
			this.m_data = null;
			if (this.m_pLine != null)
			{
				this.m_pLine.Dispose();
				this.m_pLine = null;
			}
		}
	}
}
