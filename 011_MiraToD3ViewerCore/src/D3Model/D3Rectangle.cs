/*
 * Turns a RectangleRoi into line segments one pixel long. It walks the four sides in turn and
 * hands each segment that fits inside a clip rectangle to the base class through SetLineVertex.
 * SetRoi must supply the roi before Render, which draws only when the bounds have a size and the
 * line width is positive.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
	public class D3Rectangle : D3FigureBase
	{
		private RectangleRoi m_roi;

		public override Type RoiType
		{
			get
			{
				return typeof(RectangleRoi);
			}
		}

		public RectangleRoi Roi
		{
			get
			{
				return this.m_roi;
			}
			set
			{
				this.m_roi = value;
			}
		}

		public D3Rectangle(IRenderer renderer, D3ViewerData data) : base(renderer, data)
		{
			this.m_roi = null;
		}

		public override void Render()
		{
			if (!this.m_roi.Bounds.Size.IsEmpty && (base.Width > 0f))
			{
				base.Render();
			}
		}

		public override void SetRoi(IRoi roi)
		{
			RectangleRoi m_roi = (RectangleRoi)roi;
			this.m_roi = m_roi;
		}

		protected override void SetFigureLine(IRenderer renderer)
		{
			Rectangle rectangle = default(Rectangle);
			// With Unclip set, the data bounds are the limit. Otherwise the renderer's clipping
			// bounds are narrowed by Clip, or replaced by Clip when they are empty.
			if (!base.Unclip)
			{
				rectangle = renderer.GetClippingBounds();
				if (!base.Clip.Size.IsEmpty)
				{
					if (rectangle.Size.IsEmpty)
					{
						rectangle = base.Clip;
					}
					else
					{
						rectangle.Intersect(base.Clip);
					}
				}
			}
			else
			{
				rectangle = renderer.GetDataBounds();
			}
			Rectangle bounds = this.m_roi.Bounds;
			// The sides run top left to right, right top to bottom, bottom right to left, and left
			// bottom to top, and each call starts its dash pattern afresh.
			this.SetHorizontalLineVertex(bounds.Top, bounds.Left, bounds.Right, rectangle);
			this.SetVerticalLineVertex(bounds.Right, bounds.Top, bounds.Bottom, rectangle);
			this.SetHorizontalLineVertex(bounds.Bottom, bounds.Right, bounds.Left, rectangle);
			this.SetVerticalLineVertex(bounds.Left, bounds.Bottom, bounds.Top, rectangle);
		}

		private void SetVerticalLineVertex(int x, int y0, int y1, Rectangle clippingBounds)
		{
			bool flag = true;
			int num = 0;
			int direction = -1;
			if (y0 < y1)
			{
				direction = -direction;
			}
			int step = direction;
			for (int i = y0; i != y1; i += step)
			{
				// A step counts only when both ends lie in the clip, and Rectangle.Contains
				// excludes the right and bottom edges. For dotted lines two kept steps are drawn
				// and the next two skipped: from 0 to 6, steps 0-1 and 1-2 draw, 2-3 and 3-4 do
				// not, and 4-5 and 5-6 draw.
				if (clippingBounds.Contains(x, i) && clippingBounds.Contains(x, i + step))
				{
					if (!this.Dotted || flag)
					{
						this.SetLineVertex(new System.Drawing.Point(x, i), new System.Drawing.Point(x, i + step));
					}
					num++;
					if (num >= 2)
					{
						num = 0;
						flag = !flag;
					}
				}
			}
		}

		private void SetHorizontalLineVertex(int y, int x0, int x1, Rectangle clippingBounds)
		{
			bool flag = true;
			int num = 0;
			int direction = -1;
			if (x0 < x1)
			{
				direction = -direction;
			}
			int step = direction;
			for (int i = x0; i != x1; i += step)
			{
				if (clippingBounds.Contains(i, y) && clippingBounds.Contains(i + step, y))
				{
					if (!this.Dotted || flag)
					{
						this.SetLineVertex(new System.Drawing.Point(i, y), new System.Drawing.Point(i + step, y));
					}
					num++;
					if (num >= 2)
					{
						num = 0;
						flag = !flag;
					}
				}
			}
		}
	}
}
