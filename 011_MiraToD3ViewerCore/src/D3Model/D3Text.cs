/*
 * Keeps a string, a left and top position and a color for text drawn through a D3ViewOpenGL
 * renderer. The renderer is cast at construction, so passing another IRenderer fails there and the
 * base object is disposed. Dispose drops the data and renderer references.
 */
using System.Drawing;

namespace MiraTo.D3Viewer.Core.D3Model
{
	public partial class D3Text : D3ModelBase
	{
		private static double ZOffset = 0.05;

		private D3ViewerData m_data;

		private D3ViewOpenGL m_renderer;

		private string m_text;

		private int m_left;

		private int m_top;

		private System.Drawing.Color m_color;

		public string Text
		{
			get
			{
				return this.m_text;
			}
			set
			{
				this.m_text = value;
			}
		}

		public int Left
		{
			get
			{
				return this.m_left;
			}
			set
			{
				this.m_left = value;
			}
		}

		public int Top
		{
			get
			{
				return this.m_top;
			}
			set
			{
				this.m_top = value;
			}
		}

		public System.Drawing.Point Location
		{
			// Location is not stored. It is built from Left and Top and split back into them, so
			// all three stay in step.
			get
			{
				return new System.Drawing.Point(this.m_left, this.m_top);
			}
			set
			{
				this.m_left = value.X;
				this.m_top = value.Y;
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

		public D3Text(D3ViewerData data, IRenderer renderer)
		{
			bool flag = false;
			try
			{
				this.m_data = data;
				this.m_renderer = (D3ViewOpenGL)renderer;
				// Color starts white, and the string stays null until Text is set.
				this.m_color = System.Drawing.Color.White;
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
			this.m_data = null;
			this.m_renderer = null;
		}
	}
}
