/*
 * Lets the user draw or drag a rectangular region in image coordinates on a 2D viewer. A left
 * press inside the enabled rectangle starts dragging it, and a press elsewhere starts drawing a
 * new one. Moves update the bounds live, and the left release finishes the gesture and raises
 * Completed. A right press disables the rectangle and also raises Completed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;


namespace MiraTo.M3DApp.D3View
{
	internal class XYClippingOperation : ID2ViewerControlOperation
	{
		/// <summary>
		/// Area that limits dragging; only its right and bottom edges are read.
		/// </summary>
		private Rectangle fieldRect;

		private D2Rectangle rectangle;
		private Point start;
		private bool bCliping;
		private bool bMoving;
		/// <summary>
		/// Bounds at the start of a drag; each move offsets this copy, so errors do not add up.
		/// </summary>
		private Rectangle srcRect;

		public XYClippingOperation(Rectangle _fieldRect, D2Rectangle _rectangle)
		{
			fieldRect = _fieldRect;

			rectangle = _rectangle;
		}

		public void Dispose()
		{
			rectangle = null;
		}

		public event EventHandler Completed;

		public void Initialize()
		{
		}

		public void Uninitialize()
		{
		}

		public void MouseDownOnModel(object sender, D2MouseEventArgs e)
		{
			bCliping = false;
			bMoving = false;

			if((e.Button & MouseButtons.Left) != 0) {
				Point pt = new Point(e.ImageX, e.ImageY);
				start = pt;

				// A press inside an enabled rectangle drags it. Any other left press discards the
				// current region and starts drawing a new one.
				if(rectangle.Enabled) {
					if(rectangle.Roi.Bounds.Contains(new Point(e.ImageX, e.ImageY))) {
						bMoving = true;
						srcRect = rectangle.Roi.Bounds;
						Cursor.Current = Cursors.SizeAll;
						return;
					}
				}

				bCliping = true;
				rectangle.Enabled = false;
			}

			else if((e.Button & MouseButtons.Right) != 0) {
				rectangle.Enabled = false;

				if(Completed != null) {
					Completed(this, EventArgs.Empty);
				}
			}
		}

		public void MouseUpOnModel(object sender, D2MouseEventArgs e)
		{
			if((e.Button & MouseButtons.Left) != 0) {
				Point pt = new Point(e.ImageX, e.ImageY);

				if(bCliping) {
					bCliping = false;

					// Only an exact return to the press point counts as a click. A purely vertical
					// or horizontal drag still enables a rectangle of zero width or height.
					if(start == pt) {
						rectangle.Enabled = false;
					}
					else {
						rectangle.Enabled = true;
						rectangle.Roi.Bounds = new Rectangle(Math.Min(start.X, pt.X), Math.Min(start.Y, pt.Y), Math.Abs(start.X - pt.X), Math.Abs(start.Y - pt.Y));
					}

					if(Completed != null) {
						Completed(this, EventArgs.Empty);
						return;
					}
				}
				else if(bMoving) {
					bMoving = false;

					if(Completed != null) {
						Completed(this, EventArgs.Empty);
					}
				}
			}
		}

		public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
		{
			if(bCliping) {
				rectangle.Enabled = true;
				// Corners are sorted so that dragging up or left works. For example, start (50,40)
				// and current (20,70) give X=20, Y=40, width 30, height 30.
				rectangle.Roi.Bounds = new Rectangle(Math.Min(start.X, e.ImageX), Math.Min(start.Y, e.ImageY), Math.Abs(e.ImageX - start.X), Math.Abs(e.ImageY - start.Y));
			}
			else if(bMoving) {
				Point pt = new Point(e.ImageX, e.ImageY);

				int dx = pt.X - start.X;
				int dy = pt.Y - start.Y;

				Rectangle r = srcRect;
				r.Offset(dx, dy);

				// The drag is clamped at 0 on the left and top, and at fieldRect's right and
				// bottom edges. For example, srcRect (10,10,100,50) with fieldRect.Right 640 and
				// dx=600 gives X=610 and Right=710, which is pulled back to X=540.
				if(r.X < 0) {
					r.X = 0;
				}
				else if(r.Right > fieldRect.Right) {
					r.X = fieldRect.Right - r.Width;
				}

				if(r.Y < 0) {
					r.Y = 0;
				}
				else if(r.Bottom > fieldRect.Bottom) {
					r.Y = fieldRect.Bottom - r.Height;
				}

				rectangle.Roi.Bounds = new Rectangle(r.Location, r.Size);
			}
			else if(!bMoving && rectangle.Enabled) {
				if(rectangle.Roi.Bounds.Contains(new Point(e.ImageX, e.ImageY))) {
					Cursor.Current = Cursors.SizeAll;
				}
			}
		}

		public void MouseWheelOnModel(object sender, D2MouseEventArgs e)
		{
		}
	
		public void MouseEnterOnModel(object sender, EventArgs e)
		{
		}

		public void MouseLeaveOnModel(object sender, EventArgs e)
		{
		}
	}
}
