/*
 * Places a label annotation beside the mouse cursor and flips it to the other side of the cursor
 * when it would reach the right or bottom edge of the drawing area. SetMouseLocation only stores
 * the point; the position is worked out on each Render, just before the base annotation draws.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.Common.ViewerModel
{
	class D3MouseCursorAnnotation : D3Annotation
	{
		D3ViewerControl d3Control;
		Point mousePoint;
		private int cursorOffsetX = 5;
		private int cursorOffsetY = -5;

		public D3MouseCursorAnnotation(D3ViewerControl d3Control, int cursorOffsetX, int cursorOffsetY) :
			base(d3Control.D3ViewerData, d3Control.Renderer)
		{
			this.d3Control = d3Control;
			this.cursorOffsetX = cursorOffsetX;
			this.cursorOffsetY = cursorOffsetY;
		}

		protected override void Dispose(bool p)
		{
			d3Control = null;
			base.Dispose(p);
		}

		public void SetMouseLocation(Point point)
		{
			mousePoint = point;
		}

		public override void Render()
		{
			Size imageSize = this.LabelSize;

			Size drawingSize = d3Control.ImageDrawingSize;
			// Example: with the cursor at x 600, offset 5, a label 100 wide and a drawing area 650
			// wide, 605 + 100 >= 650, so posX becomes 600 - 100 - 5 = 495, to the left of the
			// cursor.
			int posX = mousePoint.X + cursorOffsetX;
			if (posX + imageSize.Width >= drawingSize.Width)
			{
				posX = mousePoint.X - imageSize.Width - cursorOffsetX;
			}

			int posY = mousePoint.Y + cursorOffsetY;
			if (posY + imageSize.Height >= drawingSize.Height)
			{
				// The offset is subtracted to mirror the placement; with an offset of -5 the label
				// ends at the cursor's Y + 5.
				posY = mousePoint.Y - imageSize.Height - cursorOffsetY;
			}

			Location = new Point(posX, posY);

			base.Render();
		}
	}
}
