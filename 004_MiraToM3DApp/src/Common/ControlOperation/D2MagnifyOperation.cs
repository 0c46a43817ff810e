/*
 * Pans and zooms a 2D viewer control with the mouse. A right-button press followed by movement
 * past the drag threshold turns on dragging, and each later move scrolls the view by the
 * screen-pixel change since the previous move. The wheel zooms by a fixed factor around a point on
 * the model. That point is reused while the cursor stays where the last wheel step left it, and is
 * recomputed from the cursor once the mouse has moved. After a zoom the cursor is moved to the
 * screen point that SetMagnification returns, so it stays over the same model point. Holding Ctrl
 * always zooms around the current cursor position and ignores the configured wheel direction.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

namespace MiraTo.M3DApp.Common.ControlOperation
{
	public class D2MagnifyOperation : MiraTo.D3Viewer.Core.ID2ViewerControlOperation, IDisposable
	{
		/// <summary>
		/// Zoom factor passed to SetMagnification on every wheel event, whether zooming in or out.
		/// </summary>
		private const double Magnification = 1.05;

		private MiraTo.M3DUI.D2View.D2ViewerCtrl control;

		/// <summary>
		/// Screen position at the press. It is used only to test whether the drag threshold has
		/// been passed.
		/// </summary>
		private Point ptStart;
		/// <summary>
		/// Screen position at the previous scroll step. Scroll deltas are measured from here.
		/// </summary>
		private Point ptOld;
		private bool dragging;
		private Cursor oldCursor;

		private MiraTo.D3Viewer.Core.V2D3ViewerControlOperationSetting setting;

		/// <summary>
		/// Model-space point that the zoom is anchored to. It stays valid only while zoomMousePoint
		/// matches the cursor.
		/// </summary>
		private PointF zoomBasePointOnModel;
		/// <summary>
		/// Cursor screen position recorded after the last non-Ctrl wheel zoom. Null forces the next
		/// wheel event to recompute the anchor.
		/// </summary>
		private Nullable<Point> zoomMousePoint;

		public D2MagnifyOperation(MiraTo.M3DUI.D2View.D2ViewerCtrl _control,
			MiraTo.D3Viewer.Core.V2D3ViewerControlOperationSetting _setting)
		{
			this.control = _control;
			this.setting = _setting;
		}

		public void Dispose()
		{
			this.control = null;
		}

		public bool IsDragging
		{
			get { return this.dragging; }
		}

		public void Initialize()
		{
			this.zoomMousePoint = null;
		}

		public void Uninitialize()
		{
		}

		public void MouseDownOnModel(object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e)
		{
			// Screen coordinates are used, not the event's image coordinates, so panning deltas
			// are in screen pixels whatever the zoom.
			this.ptStart = Control.MousePosition;
			this.ptOld = Control.MousePosition;
			// Every press resets dragging. Only a right-button move past the threshold sets it
			// again.
			this.dragging = false;

			if( e.Button == MouseButtons.Right ) {
				// Remembered so the normal cursor can be restored on right-button release.
				this.oldCursor = Cursor.Current;
				Cursor.Current = M3DUI.CustomCursors.M3DCursors.GloveGrip;
			}
		}

		public void MouseUpOnModel(object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e)
		{
			this.dragging = false;
			if( e.Button == MouseButtons.Right ) {
				Cursor.Current = this.oldCursor;
			}
		}
		public void MouseMoveOnModel(object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Right ) {

				// The threshold is measured from the press point, so slow movement still turns
				// into a drag once the total distance is large enough.
				if( MouseOperationUtility.IsDragSizeMoved( this.ptStart, Control.MousePosition ) ) {
					this.dragging = true;
				}
				Cursor.Current = M3DUI.CustomCursors.M3DCursors.GloveGrip;
			}

			if( this.dragging ) {
				// Incremental scroll. For example, with ptOld at (100,100) and the mouse at
				// (105,98), Scroll(5,-2) is called and ptOld becomes (105,98).
				this.control.Scroll( Control.MousePosition.X - this.ptOld.X, Control.MousePosition.Y - this.ptOld.Y );
				this.ptOld = Control.MousePosition;
			}

			// マウスが動いたら初回起点保存動作を実行するようにする
			if( this.zoomMousePoint != null && this.zoomMousePoint.Value != Cursor.Position ) {
				this.zoomMousePoint = null;
			}
		}
		public void MouseWheelOnModel(object sender, MiraTo.D3Viewer.Core.D2MouseEventArgs e)
		{
			// Null when the source event is not a MouseEventArgsEx. The Ctrl branch is then
			// skipped.
			MiraTo.D3Viewer.Core.MouseEventArgsEx args = e.Src as MiraTo.D3Viewer.Core.MouseEventArgsEx;
			Point screenPoint = Control.MousePosition;
			Point newScreenPoint;
			bool magnified = false;

			// Ctrlキー押下時はマウスポインタの場所によらず、マウス中心の拡大縮小に設定
			if( args != null && ( args.Key & Keys.Control ) != 0 ) {
				// かならず初回起点保存動作を実行するようにする
				this.zoomMousePoint = null;

				// Screen to client to model conversion gives the model point currently under the
				// cursor.
				Point p1 = ( ( Control ) this.control.InnerControl ).PointToClient( screenPoint );
				PointF basePointOnModel = this.control.InnerControl.ScreenToModel( p1 );
				// In this branch a non-negative delta always sets the flag, regardless of the
				// setting. The returned screen point is ignored and the cursor is not moved.
				this.control.SetMagnification( Magnification, ( e.Delta >= 0 ), basePointOnModel, screenPoint, out newScreenPoint );
				return;
			}

			bool saveBasePointOnModel = false;
			// The anchor is recomputed on the first wheel event, and whenever the cursor has moved
			// since the last zoom.
			if( this.zoomMousePoint == null ) {
				saveBasePointOnModel = true;
			}
			else if( this.zoomMousePoint.Value != screenPoint ) {
				saveBasePointOnModel = true;
			}

			if( saveBasePointOnModel ) {
				Point p = ( ( Control ) this.control.InnerControl ).PointToClient( screenPoint );
				this.zoomBasePointOnModel = this.control.InnerControl.ScreenToModel( p );
			}

			// With no setting, or with WheelZoomDirection false, the direction flag is inverted
			// relative to the true case.
			if( setting != null && setting.WheelZoomDirection == true ) {
				magnified = this.control.SetMagnification( Magnification, ( e.Delta >= 0 ), this.zoomBasePointOnModel, screenPoint, out newScreenPoint );
			}
			else {
				magnified = this.control.SetMagnification( Magnification, ( e.Delta < 0 ), this.zoomBasePointOnModel, screenPoint, out newScreenPoint );
			}

			// Moves the pointer to where the anchored model point now appears on screen.
			if( magnified && screenPoint != newScreenPoint ) {
				Cursor.Position = newScreenPoint;
			}

			// Recorded after any cursor move, so the next wheel event without user movement reuses
			// the same model anchor.
			this.zoomMousePoint = Cursor.Position;
		}


		public void MouseEnterOnModel(object sender, EventArgs e) {}
		public void MouseLeaveOnModel(object sender, EventArgs e) {}


	}
}
