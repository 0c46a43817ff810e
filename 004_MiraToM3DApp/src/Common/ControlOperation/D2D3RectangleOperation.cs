/*
 * Lets the user drag a rectangle with the left button on the 2D view and shows the same rectangle
 * as a model in the 3D view. A press records the start image point. Each move and the release
 * rebuild one RectangleRoi from that start to the current point, push it into both the 2D and 3D
 * rectangle models, and redraw both controls. On release, the 3D rectangle's bounds are raised
 * through Selected as a GraphicsPath. Unselect hides both models and raises Selected with null.
 * Initialize adds the models to the viewers and Uninitialize unselects and removes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.ViewerModel;
using D3Rectangle = MiraTo.M3DApp.Common.ViewerModel.D3Rectangle;

namespace MiraTo.M3DApp.Common.ControlOperation
{
	// D2D3の矩形領域を選択する
	// この矩形領域はD3、D2表示時点の矩形領域(D2Roi、D3Model)である
	internal class D2D3RectangleOperation : ID2ViewerControlOperation, System.IDisposable
	{
		private D2ViewerControl d2Control;
		private D3ViewerControl d3Control;
		private readonly D2Rectangle d2Rect;
		private D3Rectangle d3Rect;

		/// <summary>
		/// Point.Empty means no left-button drag is in progress, and while it holds, move and
		/// release leave the rectangles untouched.
		/// </summary>
		private Point start = Point.Empty;
		
		public D2D3RectangleOperation(D2ViewerControl _d2Control, D3ViewerControl _d3Control)
		{
			this.d2Control = _d2Control;
			this.d3Control = _d3Control;

			this.d2Rect = new D2Rectangle();
			// Both outlines get the application-scaled drawing width for a nominal width of 1, so
			// the 2D and 3D lines match.
			this.d2Rect.Width = M3DApplicationScale.GetLineDrawingWidthF( 1 );

			this.d3Rect = new D3Rectangle( this.d3Control.Renderer, this.d3Control.D3ViewerData );
			this.d3Rect.LineWidth = M3DApplicationScale.GetLineDrawingWidthF( 1 );
		}

		public void Dispose()
		{
			this.d3Control = null;
			this.d2Control = null;
			this.Selected = null;
			this.d3Rect.Dispose();
			this.d3Rect = null;
		}

		public event Action<System.Drawing.Drawing2D.GraphicsPath> Selected;

		public void Unselect()
		{
			this.d2Rect.Enabled = false;
			this.d3Rect.Enabled = false;
			this.d2Control.Render();
			this.d3Control.Render();
			// A null path tells listeners that the selection was cleared rather than changed.
			if(this.Selected!=null) this.Selected(null);
		}

		public void Initialize()
		{
			d2Control.D2ModelManager.Add(d2Rect);
			d3Control.Renderer.BackModels.Add(d3Rect);
		}

		public void Uninitialize()
		{
			// Hides the rectangles and notifies listeners before the models leave the viewers, so
			// no stale selection stays visible or reported.
			this.Unselect();
			d2Control.D2ModelManager.Remove(d2Rect);
			d3Control.Renderer.BackModels.Remove(d3Rect);
		}

		public void MouseDownOnModel(object sender, D2MouseEventArgs e)
		{
			if( e.Button == System.Windows.Forms.MouseButtons.Left ) {
				this.start = new Point( e.ImageX, e.ImageY );
				// The first drag frame is drawn at once, as a rectangle spanning the press point
				// to itself.
				this.SetRectModels( e );
				
			}
		}
		public void MouseUpOnModel(object sender, D2MouseEventArgs e)
		{
			if(!this.start.IsEmpty)
			{
				this.SetRectModels( e );
				if(this.Selected!=null)
				{
					System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();

					// The path comes from the 3D rectangle's bounds, which SetRectModels set from
					// the same ROI as the 2D outline, so both views agree with what is reported.
					p.AddRectangle(this.d3Rect.Rectangle);

					this.Selected(p);
				}
			}
			// Cleared on every release, including right-button releases, so a later move does
			// nothing until a new left press.
			this.start = Point.Empty;
		}
		public void MouseMoveOnModel(object sender, D2MouseEventArgs e)
		{
			if(!this.start.IsEmpty)
			{
				this.SetRectModels( e );
			}
		}
		public void MouseWheelOnModel(object sender, D2MouseEventArgs e) {}
		public void MouseEnterOnModel(object sender, EventArgs e) {}
		public void MouseLeaveOnModel(object sender, EventArgs e) {}

		// 発生したマウスイベントよりD2、D3両方にそれぞれの対応モデルへの切り替えを依頼する
		// 単にD2、D3の矩形情報
		private void SetRectModels(D2MouseEventArgs e)
		{
			// The ROI always spans from the press point to the current image point. The 3D model
			// receives only its bounding rectangle.
			RectangleRoi roi = new RectangleRoi(this.start, new Point( e.ImageX, e.ImageY ));
			this.d2Rect.Roi = roi;
			this.d3Rect.Rectangle = roi.Bounds;
			this.d2Rect.Enabled = true;
			this.d3Rect.Enabled = true;
			this.d2Control.Render();
			this.d3Control.Render();
		}
	}
}
