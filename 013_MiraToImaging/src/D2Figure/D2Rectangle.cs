/*
 * Keeps an integer rectangle whose right and bottom edges are inclusive, and converts it to the
 * GDI+ form and the native form. After construction, only SetPosition changes the edges, and it
 * raises Changed once when any edge differs.
 */
using System;

namespace MiraTo.D2Figure
{
	/// <summary>
	/// 矩形の図形。Left～Right、Top～Bottom の画素を含みます（右端、下端を含む）。
	/// 座標が変わると Changed が発生します。
	/// </summary>
	public class D2Rectangle : ICloneable
	{
		private int left;
		private int top;
		private int right;
		private int bottom;

		public event EventHandler Changed;

		public D2Rectangle()
		{
		}

		/// <summary>
		/// Edges are stored as given, and no ordering of left against right or top against bottom
		/// is enforced here.
		/// </summary>
		public D2Rectangle(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// 2点を対角とする矩形を作ります。
		/// </summary>
		public D2Rectangle(D2Point p1, D2Point p2)
			: this(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y))
		{
		}

		public D2Rectangle(D2Rectangle value)
			: this(value.left, value.top, value.right, value.bottom)
		{
		}

		public int Left
		{
			get { return this.left; }
		}

		public int Top
		{
			get { return this.top; }
		}

		public int Right
		{
			get { return this.right; }
		}

		public int Bottom
		{
			get { return this.bottom; }
		}

		/// <summary>
		/// GDI+ の矩形（幅、高さは Right - Left、Bottom - Top）
		/// </summary>
		public System.Drawing.Rectangle Rectangle
		{
			// FromLTRB treats right and bottom as exclusive, so the GDI+ rectangle is one pixel
			// narrower and shorter than the covered area: left 2 and right 5 give width 3.
			get { return System.Drawing.Rectangle.FromLTRB(this.left, this.top, this.right, this.bottom); }
		}

		/// <summary>
		/// ネイティブ関数に渡す矩形（右端、下端の画素を含む幅、高さ）
		/// </summary>
		public VsRect VsRect
		{
			get
			{
				VsRect r = new VsRect();
				r.X = this.left;
				r.Y = this.top;
				// Adds 1 because the right edge is inclusive: left 2 and right 5 cover pixels 2 to
				// 5, which is a width of 4.
				r.Width = this.right - this.left + 1;
				r.Height = this.bottom - this.top + 1;
				return r;
			}
		}

		/// <summary>
		/// 4辺の位置をまとめて設定します（変わった場合、Changed は1回発生します）。
		/// </summary>
		public void SetPosition(int left, int top, int right, int bottom)
		{
			// When all four edges are equal, it returns before notifying, so listeners never see a
			// no-op change.
			if (this.left == left && this.top == top && this.right == right && this.bottom == bottom)
			{
				return;
			}
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}

		public object Clone()
		{
			// The copy constructor takes the edges only, so Changed handlers are not copied.
			return new D2Rectangle(this);
		}
	}
}
