/*
 * Snaps a screen-space cursor position to an existing point-height measurement. It scans the
 * result collection in order and accepts the first result whose position, converted from model to
 * screen coordinates, lies within 10 pixels. Two result kinds are recognised, and any other result
 * is skipped. On a hit it records the model position, a double-precision location and the result,
 * and shows a target marker there. On a miss it clears all three and hides the marker. The view is
 * re-rendered only when the marker's visibility or position actually changed. While disabled, Snap
 * returns false without touching the marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeightEx;

using MiraTo.M3DApp.Common;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DApp.Common.MeasurementResult;

namespace MiraTo.M3DApp.Common.ControlOperation
{
	/// <summary>
	/// 高さ測定のポイントが既存の測定のポイント位置にあるかどうかを判別するスナップクラス
	/// </summary>
	internal class HeightMeasurementPointSnapping : ID2OperationSnapping
	{
		/// <summary>
		/// Snap radius in screen pixels. The test is inclusive and Euclidean.
		/// </summary>
		private const int Near = 10;

		/// <summary>
		/// Model-space integer position of the current snap target. Null means there is no snap.
		/// </summary>
		private Point? snappingPos;
		private PointD? snappingPosD;
		private IMeasurementResult snappingResult;

		protected D2ViewerCtrl control;
		private ResultCollection results;
		private ID2ViewerControlRenderer renderer;
		private D2HeightMeasurementPosDrawer targetPoint;
		private bool enabled;

		public HeightMeasurementPointSnapping(D2ViewerCtrl control,
			ID2ViewerControlRenderer renderer, ResultCollection results )
		{
			this.control = control;
			this.renderer = renderer;

			this.results = results;

			this.targetPoint = new D2HeightMeasurementPosDrawer();
			this.targetPoint.Enabled = false;
			this.enabled = false;

			this.snappingPos = null;
			this.snappingResult = null;

		}

		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				this.enabled = value;
				// Disabling clears the snap positions but does not hide the marker or clear the
				// snapped result.
				if( ! this.enabled ) {
					this.snappingPos = null;
					this.snappingPosD = null;
				}
			}
		}

		public bool IsSnapping
		{
			// Requires both conditions, so a stale position is not reported as a snap while
			// disabled.
			get { return enabled && snappingPos != null; }
		}

		public Point SnappingPoint
		{
			get { return this.snappingPos == null ? Point.Empty : this.snappingPos.Value; }
		}

		public PointD SnappingPointD
		{
			get { return this.snappingPosD == null ? PointD.Empty : this.snappingPosD.Value; }
		}

		public IMeasurementResult SnappingResult
		{
			get { return this.snappingResult; }
		}

		public PointDrawingSetting TargetPointDrawingSetting
		{
			set
			{
				this.targetPoint.SetDrawing(value);
			}
		}

		public void Initialize()
		{
			this.control.InnerControl.D2ModelManager.Add(this.targetPoint);
			// Brought to the front so the marker draws over the existing measurement drawings.
			this.control.InnerControl.D2ModelManager.BringToFront(this.targetPoint);
		}

		public void Uninitialize()
		{
			this.control.InnerControl.D2ModelManager.Remove(this.targetPoint);
		}

		public bool Snap(Point point)
		{
			if( !this.enabled ) return false;

			// Marker position before this call, or null if hidden. It is compared in finally to
			// decide whether a redraw is needed.
			var old = this.targetPoint.Enabled ? ( PointD? ) this.targetPoint.Point : null;

			try
			{
				foreach( IMeasurementResult result in this.results ) {
					if( result is IPointHeightExResult ) {
						IPointHeightExResult r = ( IPointHeightExResult ) result;

						// For these results the hit test uses HeightMeasurementPosition, but the
						// marker is drawn at the double-precision Location.
						Point posM = r.PointHeight.HeightMeasurementPosition;
						Point posS = control.InnerControl.ModelToScreen( posM );
						if( IsNear( point, posS ) ) {
							this.targetPoint.Point = r.PointHeight.Location;
							this.targetPoint.Enabled = true;

							this.snappingPos = posM;
							this.snappingPosD = r.PointHeight.Location;
							this.snappingResult = r;
							return true;
						}

					}
					else if( result is MiraTo.D3Measurement.PointHeight.PointHeightResult ) {
						MiraTo.D3Measurement.PointHeight.PointHeightResult r = ( MiraTo.D3Measurement.PointHeight.PointHeightResult ) result;

						// For these results a single integer Location serves as both the hit-test
						// position and the marker position.
						Point pos1 = r.Location;
						Point pos2 = control.InnerControl.ModelToScreen( pos1 );
						if( IsNear( point, pos2 ) ) {
							this.targetPoint.SetPoint( pos1 );
							this.targetPoint.Enabled = true;

							this.snappingPos = pos1;
							this.snappingPosD = new PointD( pos1.X, pos1.Y );
							this.snappingResult = r;
							return true;
						}
					}
				}

				this.targetPoint.Enabled = false;
				this.snappingPos = null;
				snappingPosD = null;
				this.snappingResult = null;
				return false;
			}
			finally
			{
				// Redraws when the marker becomes shown or hidden, or moves while staying shown.
				// Repeated snaps to the same point cause no render.
				if( old.HasValue != this.targetPoint.Enabled || old.HasValue && !old.Value.Equals( this.targetPoint.Point ) ) {
					if( this.targetPoint.Enabled ) {
						this.control.InnerControl.D2ModelManager.BringToFront( this.targetPoint );
					}
					this.renderer.Render();
				}
			}
		}

		private static bool IsNear(Point a, Point b)
		{
			Point dif = new Point( a.X - b.X, a.Y - b.Y );
			// Compares squared distances to avoid a square root. For example, an offset of (6,8)
			// gives 36+64=100, which is no more than 100 and so near. An offset of (7,8) gives
			// 113, which is not near.
			return Near * Near >= dif.X * dif.X + dif.Y * dif.Y;
		}

	}
}
