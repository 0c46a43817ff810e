/*
 * Adapts a D2Cross to ID2PointMark: each property and call goes to the single cross, which starts
 * as a white 10x10 cross with line width 2.
 */
using System.Drawing;

using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.Common.ViewerModel
{
	internal class D2PointMark : ID2PointMark
	{
		D2Cross cross;

		public D2PointMark()
		{
			cross = new D2Cross();
			this.cross.Size = new Size(10, 10);
			this.cross.Color = Color.White;
			this.cross.Width = 2;
		}

		public bool Enabled { get { return cross.Enabled; } set { cross.Enabled = value; } }

		public Color Color
		{
			get { return cross.Color; }
			set
			{
				 cross.Color = value;
			}
		}

		/// <summary>
		/// Size reads only the width, and setting it always makes the cross square, so a value of 8
		/// gives an 8x8 cross.
		/// </summary>
		public int Size
		{
			get
			{
				return cross.Size.Width;
			}
			set
			{
				this.cross.Size = new Size(value, value);
			}
		}
		public float LineWidth { get { return cross.Width; } set { cross.Width = value; } }

		public Point Point { get { return cross.Point; } }

		public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle clipRect)
		{
			this.cross.Draw(g, clipRect);
		}

		public void SetPoint(Point point)
		{
			this.cross.Point = point;
		}
	}
}
